namespace TalnoZa.Progress {
        
    public class XProgressControl : System.Windows.Forms.UserControl {
        
        #region Método Dispose substituído para limpar lista de componentes.
        protected override void Dispose(bool disposing) {                                                 
            if (disposing && (this.components != null)) {
                this.components.Dispose(); 
            }
            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo desse método com o editor de código.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        [System.ComponentModel.Browsable(true)]
        public long Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (_maximum != value)
                {
                    _maximum = value;
                    this.Invalidate();
                }
            }
        }
        [System.ComponentModel.Browsable(true)]
        public long Current
        {
            get
            {
                return _current;
            }
            set
            {
                if (_current != value)
                {
                    if (value > _maximum)
                    {
                        _current = _maximum;
                    }
                    else
                    {
                        _current = value;
                    }
                    this.Invalidate();
                }
            }
        }

        private long _current = 0;
        private long _maximum = 100;

        public XProgressControl() {

            this.InitializeComponent();
            this.SetStyle(
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(
                System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(
                System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        }

        public void DrawBar(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
        {            
            if (rect.Height == 0)
            {
                return;
            }
            if (rect.Width == 0)
            {
                return;
            }            
            System.Drawing.Drawing2D.LinearGradientBrush objLinearGradient = new System.Drawing.Drawing2D.LinearGradientBrush(rect, System.Drawing.Color.White, System.Drawing.Color.Yellow, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.ColorBlend mobjColorBlend = new System.Drawing.Drawing2D.ColorBlend(5);
            mobjColorBlend.Colors = new System.Drawing.Color[] { 
                   System.Drawing.Color.FromArgb(0, 99, 233), 
                   System.Drawing.Color.FromArgb(0, 99, 233), 
                   System.Drawing.Color.FromArgb(146, 225, 254),
                   System.Drawing.Color.White,
                   System.Drawing.Color.SteelBlue};
            mobjColorBlend.Positions = new float[] { 
                    0f, 0.1f, 0.4f, 0.7f, 1f};
            objLinearGradient.InterpolationColors = mobjColorBlend;
            g.FillRectangle(objLinearGradient, rect);
            g.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.SteelBlue), rect);          
        }

        public void DrawShadow(System.Drawing.Graphics g, System.Drawing.Rectangle rect, System.Drawing.Color color)
        {
            if (rect.Height == 0)
            {
                return;
            }
            if (rect.Width == 0)
            {
                return;
            }            
            System.Drawing.Rectangle shadowRect = rect;
            int shadowTrasparency = 20; 
            for (int i = 0; i < 7; i++)
            {
                System.Drawing.Color corShadow = System.Drawing.Color.FromArgb(shadowTrasparency, color);
                g.FillRectangle(new System.Drawing.SolidBrush(corShadow), shadowRect);
                shadowTrasparency += 10;
                if (shadowTrasparency > 255)
                {
                    shadowTrasparency = 255;
                }
                shadowRect.Inflate(-1, -1);
            }            
        }

        System.Drawing.Rectangle GetProgressRect()
        {
            int progressWidth = 0;            
            if (_current > 0 && _maximum > 0)
            {
                double current = _current;
                double maximum = _maximum;

                progressWidth = (int)((current / maximum) *  this.Width);
            }
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, (int)(progressWidth * 0.9), (int)(this.Height * 0.5));
            return rect; 
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {            
            base.OnPaint(e);
                       
            if (_current > 0)
            {
                System.Drawing.Rectangle progressBaseRect = new System.Drawing.Rectangle(0, 0, (int)(this.Width * 0.9), (int)(this.Height * 0.5));                                
                System.Drawing.Rectangle progressRect = GetProgressRect(); 
                System.Drawing.Rectangle progressRectShadow = progressRect;
                
                progressRect.X = (this.Width - progressBaseRect.Width) / 2;
                progressRect.Y = (this.Height - progressBaseRect.Height) / 2;
                progressRectShadow.X = (this.Width - progressBaseRect.Width) / 2;
                progressRectShadow.Y = (this.Height - progressBaseRect.Height) / 2;

                progressRect.Offset(5, 5); 
                
                this.DrawShadow(e.Graphics, progressRect, System.Drawing.Color.Black);
                this.DrawBar(e.Graphics, progressRectShadow);                
            }
        }
    }
}
