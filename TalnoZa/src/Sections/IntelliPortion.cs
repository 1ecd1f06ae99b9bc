/*
 * A user control that swaps the control shown in its docked panel, either at once or with a
 * slide-and-fade transition. For a transition, ShowControl captures the old and new content as
 * bitmaps and starts a position progression. Each ValueChanged event of that progression posts a
 * repaint. Each OnPaint hides the live panel, moves the slide offsets and alphas by the
 * progression's current Value, and draws both bitmaps. When Value reaches zero or less, the paint
 * stops the progression, docks the panel back to Fill, shows it and ends the animation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalnoZa.Progressions;
using System.Diagnostics;

namespace TalnoZa.Sections
{
    public class IntelliPortion : UserControl
    {
        /// <summary>
        /// Images of the content before and after the swap. They are drawn in place of the hidden
        /// panel while the animation runs.
        /// </summary>
        private Bitmap mobjOldSnapshotBitmap;
        private Bitmap mobjNewSnapshotBitmap;
        private Rectangle mobjTransitionRect = Rectangle.Empty;
        private bool mblnAnimating = false;
        private MRUVProgression mobjMruvPos = new MRUVProgression();
        private MRUVProgression mobjMruvAplha = new MRUVProgression();
        private float mfltOldAlpha;
        private float mfltNewAlpha;
        private TransitionSide mudtTransitionSide;
        /// <summary>
        /// The running offset of the old snapshot. OnPaint adds or subtracts the scaled progression
        /// value on each paint, so the total shift depends on how many paints happen.
        /// </summary>
        private int mintAnimationXHook;
        private int mintAnimationYHook;
        private Stack<double> mobjProgValueStack = new Stack<double>();

        public IntelliPortion()
        {
            InitializeComponent();
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            mobjMruvPos.ValueChanged += new EventHandler(mobjMruvProg_ValueChanged);
        }

        private void mobjMruvProg_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke posts Invalidate to the thread that owns the control's handle. If
                // posting throws, for example when no handle exists, the exception is swallowed
                // and that repaint is skipped.
                this.BeginInvoke(new MethodInvoker(Invalidate));
            }
            catch { };
        }

        public void ShowControl(Control innerControl, TransitionSide transitionSide)
        {
            // TransitionSide.None places the control at once, with no snapshots and no animation.
            if (transitionSide == TransitionSide.None)
            {
                CaldazoUtils.SetInnerControl(pnlControlContainer, innerControl);
                return;
            }

            mudtTransitionSide = transitionSide;

            mobjTransitionRect = pnlControlContainer.ClientRectangle;
            mobjOldSnapshotBitmap = new Bitmap(mobjTransitionRect.Width, mobjTransitionRect.Height);
            mobjNewSnapshotBitmap = new Bitmap(mobjTransitionRect.Width, mobjTransitionRect.Height);

            // The old snapshot is taken while the panel is still docked and still shows the
            // previous control.
            pnlControlContainer.DrawToBitmap(mobjOldSnapshotBitmap, mobjTransitionRect);

            // The panel is undocked, sized to the whole control and moved one full height above it
            // before the new control is placed. The new content is then captured from the same
            // client rectangle.
            pnlControlContainer.Dock = DockStyle.None;
            pnlControlContainer.SetBounds(0, 0, Width, Height);
            pnlControlContainer.Top -= Height;

            CaldazoUtils.SetInnerControl(pnlControlContainer, innerControl);
            pnlControlContainer.DrawToBitmap(mobjNewSnapshotBitmap, mobjTransitionRect);

            mintAnimationXHook = 0;
            mintAnimationYHook = 0;
            mfltOldAlpha = 1;
            mfltNewAlpha = 0;

            // The progression starts at speed 0.1 and slows by 0.017. OnPaint ends the transition
            // once Value is zero or less.
            mobjMruvPos.InitialSpeed = 0.1;
            mobjMruvPos.Acceleration = -0.017;
            mobjMruvPos.Start();
            mblnAnimating = true;
            Invalidate();
        }

        private void DrawImageWithAlpha(Graphics g, Image image, float alpha, int x, int y)
        {
            System.Drawing.Imaging.ColorMatrix mobjColorMatrix = new System.Drawing.Imaging.ColorMatrix();
            // An identity matrix with Matrix33 set to alpha scales each pixel's alpha channel, so
            // 1 draws the image unchanged and 0 makes it invisible. The image is drawn at its own
            // size at (x, y).
            mobjColorMatrix.Matrix00 = mobjColorMatrix.Matrix11 = mobjColorMatrix.Matrix22 = mobjColorMatrix.Matrix44 = 1.0f;
            mobjColorMatrix.Matrix33 = alpha;
            System.Drawing.Imaging.ImageAttributes mobjImageAttributes = new System.Drawing.Imaging.ImageAttributes();
            mobjImageAttributes.SetColorMatrix(mobjColorMatrix);
            g.DrawImage(image,
                        new Rectangle(x, y, image.Width, image.Height),
                        0, 0, image.Width, image.Height, GraphicsUnit.Pixel,
                        mobjImageAttributes);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (mblnAnimating)
            {
                // During an animated paint the live panel is hidden and only the two snapshots are
                // drawn.
                pnlControlContainer.Visible = false;

                int x = 0, y = 0;
                if (mobjMruvPos.IsRunning)
                {
                    double progValue = mobjMruvPos.Value;
                    double indexX = (double)(mobjMruvPos.Value * Width);
                    double indexY = (double)(mobjMruvPos.Value * Height);

                    Trace.WriteLine(progValue);

                    // Left and Top move the hook forward and place the new image a quarter size
                    // before it. Right and Bottom move the hook backward and place the new image a
                    // quarter size past it, because Width - (Width - Width / 4) equals Width / 4.
                    // With Width 400 and Value 0.05, Left adds 20 to the hook and draws the new
                    // image at hook - 100.
                    switch (mudtTransitionSide)
                    {
                        case TransitionSide.Left:
                            mintAnimationXHook += (int)indexX;
                            x = mintAnimationXHook - Width / 4;
                            break;
                        case TransitionSide.Right:
                            mintAnimationXHook -= (int)indexX;
                            x = mintAnimationXHook + Width - (Width - Width / 4);
                            break;
                        case TransitionSide.Bottom:
                            mintAnimationYHook -= (int)indexY;
                            y = mintAnimationYHook + Height - (Height - Height / 4);
                            break;
                        case TransitionSide.Top:
                            mintAnimationYHook += (int)indexY;
                            y = mintAnimationYHook - Height / 4;
                            break;
                    }

                    // The two alphas cross-fade as Value goes from 0.1 to 0. Value 0.05 gives each
                    // image 0.5, and Value 0.1 gives the old image 1 and the new one 0.
                    mfltOldAlpha = (float)(progValue * 10);
                    mfltNewAlpha = (float)(1 - (progValue * 10));

                    // On finishing, the hooks jump to their final positions and the old image
                    // becomes transparent while the new one becomes opaque. The progression stops
                    // and the panel is docked to Fill and shown again. The extra Invalidate
                    // repaints without the snapshots, because mblnAnimating is now false.
                    if (progValue <= 0)
                    {
                        switch (mudtTransitionSide)
                        {
                            case TransitionSide.Left:
                                mintAnimationXHook = Width / 4;
                                break;
                            case TransitionSide.Right:
                                mintAnimationXHook = Width - (Width - Width / 4);
                                break;
                            case TransitionSide.Bottom:
                                mintAnimationYHook = Height - (Height - Height / 4);
                                break;
                            case TransitionSide.Top:
                                mintAnimationYHook = Height / 4;
                                break;
                        }

                        mfltOldAlpha = 0;
                        mfltNewAlpha = 1;
                        mobjMruvPos.Stop();
                        mudtTransitionSide = TransitionSide.None;
                        pnlControlContainer.Dock = DockStyle.Fill;
                        pnlControlContainer.SetBounds(0, 0, Width, Height);
                        pnlControlContainer.Visible = true;
                        mblnAnimating = false;
                        Invalidate();
                    }
                }

                // The old snapshot is drawn at the running hook. The new one is drawn at x, y,
                // which stay 0 when the progression is not running.
                DrawImageWithAlpha(e.Graphics,
                   mobjOldSnapshotBitmap, mfltOldAlpha,
                   mintAnimationXHook, mintAnimationYHook);
                DrawImageWithAlpha(e.Graphics,
                  mobjNewSnapshotBitmap, mfltNewAlpha, x, y);
            }
        }

        #region Dispose pattern
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlControlContainer = new System.Windows.Forms.Panel();
            this.tmrAnimation = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pnlControlContainer
            // 
            this.pnlControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControlContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlControlContainer.Name = "pnlControlContainer";
            this.pnlControlContainer.Size = new System.Drawing.Size(323, 165);
            this.pnlControlContainer.TabIndex = 0;
            // 
            // IntelliPortion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlControlContainer);
            this.Name = "IntelliPortion";
            this.Size = new System.Drawing.Size(323, 165);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlControlContainer;
        private System.Windows.Forms.Timer tmrAnimation;
        #endregion
    }


}
