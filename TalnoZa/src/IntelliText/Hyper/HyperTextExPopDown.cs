/*
 * A borderless, topmost popup window that hosts a HyperTextExList filling its client area above a
 * thin bottom panel. The window keeps its own PopDownStates value and copies each change into the
 * list. Scrolling, selection and paging calls are passed straight to the list. ShowResults gives
 * the list its result before it switches the state, so the list already holds the data when its
 * state becomes ShowResults. The form paints a silver one-pixel frame, and the bottom panel draws
 * a border along its top edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalnoZa.IntelliText.Hyper
{
    public class HyperTextExPopDown : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlBottom;
        private HyperTextExList htExItemsList;
        private PopDownStates mobjState;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
				
		private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.htExItemsList = new TalnoZa.IntelliText.Hyper.HyperTextExList();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(1, 218);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(406, 27);
            this.pnlBottom.TabIndex = 0;
            this.pnlBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBottom_Paint);
            // 
            // htExItemsList
            // 
            this.htExItemsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htExItemsList.Location = new System.Drawing.Point(1, 1);
            this.htExItemsList.Name = "htExItemsList";
            this.htExItemsList.Result = null;
            this.htExItemsList.Size = new System.Drawing.Size(406, 217);
            this.htExItemsList.State = TalnoZa.IntelliText.Hyper.PopDownStates.None;
            this.htExItemsList.TabIndex = 1;
            // 
            // HyperTextExPopDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(408, 246);
            this.ControlBox = false;
            this.Controls.Add(this.htExItemsList);
            this.Controls.Add(this.pnlBottom);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HyperTextExPopDown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
        }		

        public PopDownStates State
        {
            get { return mobjState; }
            set
            {
                // Assigning the current value does nothing, so the list's State is written only on
                // a real change. A repeated ShowResults call replaces only the list's Result.
                if (mobjState != value)
                    ChangeState(value);
            }
        }

        public HyperTextExPopDown()
        {
            InitializeComponent();
            // ResizeRedraw repaints the whole form on every resize, so the frame follows the new
            // size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        private void ChangeState(PopDownStates newState)
        {
            mobjState = newState;
            
            htExItemsList.State = mobjState;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            Rectangle rect = e.ClipRectangle;
            // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the
            // right and bottom edges inside the painted area.
            rect.Width -= 1;
            rect.Height -= 1;
            
            e.Graphics.DrawRectangle(new Pen(Color.Silver), rect);
        }

        private void pnlBottom_Paint(object sender, PaintEventArgs e)
        {
            CaldazoUtils.DrawBorder(pnlBottom, e.Graphics, Border3DSide.Top);
        }

        public void ScrollUp()
        {
            htExItemsList.ScrollUp();
        }

        public void ScrollDown()
        {
            htExItemsList.ScrollDown();
        }

        public void SelectionUp()
        {
            htExItemsList.SelectionUp();
        }

        public void SelectionDown()
        {
            htExItemsList.SelectionDown();
        }

        public void PageUp()
        {
            htExItemsList.PageUp();
        }

        public void PageDown()
        {
            htExItemsList.PageDown();
        }

        public void ShowResults(IntelliTextResult result)
        {
            htExItemsList.Result = result;
            State = PopDownStates.ShowResults;
        }
    }
}
