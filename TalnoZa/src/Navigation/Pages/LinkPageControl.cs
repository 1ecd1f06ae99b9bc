/*
 * A pager that shows a window of up to MAX_PAGES page numbers in one LinkLabel. The current page
 * appears as plain text, "..." marks pages beyond the window, and "<<" / ">>" links jump ten
 * pages. Pages are zero-based but displayed from 1. The CurrentPage and PagesCount setters adjust
 * mintPageOffset, the first page in the window, then rebuild the label through UpdatePageLinks,
 * which creates each link via AddLink with a LinkExtraInfo as its data. A click reads that data
 * back, may shift the window, then sets CurrentPage, which raises CurrentPageChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;

namespace TalnoZa.Navigation.Pages
{
	/// <summary>
	/// Summary description for LinkPageControl.
	/// </summary>
	public class LinkPageControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.LinkLabel lnkPages;
		/// <summary>
		/// Zero-based index of the first page shown in the window.
		/// </summary>
		private int mintPageOffset;

		#region constructors
		public LinkPageControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//buffered
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkPages = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// lnkPages
			// 
			this.lnkPages.ActiveLinkColor = System.Drawing.Color.Red;
			this.lnkPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lnkPages.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lnkPages.ForeColor = System.Drawing.Color.Black;
			this.lnkPages.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.lnkPages.LinkColor = System.Drawing.Color.Gray;
			this.lnkPages.Location = new System.Drawing.Point(0, 10);
			this.lnkPages.Name = "lnkPages";
			this.lnkPages.Size = new System.Drawing.Size(444, 38);
			this.lnkPages.TabIndex = 1;
			this.lnkPages.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lnkPages.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPages_LinkClicked);
			// 
			// LinkPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lnkPages);
			this.DoubleBuffered = true;
			this.Name = "LinkPageControl";
			this.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.Size = new System.Drawing.Size(444, 48);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Raised only by the CurrentPage setter, after the links are rebuilt; PagesCount moving
		/// the page from -1 to 0 does not raise it.
		/// </summary>
		public event EventHandler CurrentPageChanged;
		#endregion

		#region Properties
		private const int MAX_PAGES = 10;
		/// <summary>
		/// -1 means no page is selected.
		/// </summary>
		private int mintCurrentPage = -1;

		[Browsable(false)]
		public int CurrentPage
		{
			get		{ return mintCurrentPage; }
			set
			{
				if(mintCurrentPage != value)
				{
					mintCurrentPage = value;
					// Values at or past PagesCount throw, except 0. The window then moves only if
					// the page falls outside it, and starts at that page: offset 0 and page 12
					// give offset 12, showing 13 to 22.
					if(mintCurrentPage > 0 && mintCurrentPage >= mintPagesCount)
						throw new InvalidOperationException("CurrentPage não pode ultrapassar o valor de PagesCount");

					//corrigindo offset
					if(mintCurrentPage <= mintPageOffset)
						mintPageOffset = mintCurrentPage;
					else if(mintCurrentPage > (mintPageOffset + MAX_PAGES - 1))
						mintPageOffset = mintCurrentPage;

					UpdatePageLinks();

					if(CurrentPageChanged != null)
						CurrentPageChanged(this, EventArgs.Empty);
				}
			}
		}

		private int mintPagesCount;
		[Browsable(true)]
		public int PagesCount
		{
			get		{ return mintPagesCount; }
			set
			{
				if(mintPagesCount != value)
				{
					// The offset check below compares against the new count, so the new value
					// must be stored before it.
					mintPagesCount = value;

					//corrigir o offset
					if(mintPageOffset >= mintPagesCount || mintCurrentPage >= mintPagesCount)
					{
						// When the offset or current page falls past the new end, the window moves
						// to hold the last MAX_PAGES pages, or to 0 when there are fewer.
						// Shrinking from 25 pages to 8 with offset and page 12 sets offset 0 and
						// CurrentPage 7, raising CurrentPageChanged.
						int page = mintPagesCount - MAX_PAGES;
						if(page < 0)
							page = 0;

						mintPageOffset = page;
						// A page past the new end becomes the last page.
						if(mintCurrentPage >= mintPagesCount)
							CurrentPage = Math.Max(mintPagesCount - 1, 0);
					}

					// Once pages exist, an unset page becomes the first one; the field is written
					// directly, so no event fires.
					if((mintPagesCount > 0) && (mintCurrentPage == -1))
						mintCurrentPage = 0;

					UpdatePageLinks();
				}
			}
		}
		#endregion

		private System.Windows.Forms.LinkLabel.Link AddLink(string text, int pageIndex, bool isFirst, bool isLast)
		{
			// A space separates each piece of text; start is read after it, so the clickable span
			// covers only the new text.
			if(lnkPages.Text != string.Empty)
				lnkPages.Text += " ";

			//salvar a posição do texto
			int start = lnkPages.Text.Length;

			//montar as informações
			LinkExtraInfo info = new LinkExtraInfo();
			info.Text = text;
			info.IsFirst = isFirst;
			info.IsLast = isLast;
			info.PageIndex = pageIndex;

			//montar o link
			lnkPages.Text += text;
			// The Link spans exactly the appended text and carries the LinkExtraInfo that
			// lnkPages_LinkClicked reads back.
			return lnkPages.Links.Add(start, text.Length, info);
		}

		private void UpdatePageLinks()
		{
			//limpar os links
			lnkPages.Text = string.Empty;
			// Text and links are rebuilt from nothing on every change, because each link span is a
			// character position in the text.
			lnkPages.Links.Clear();

			if(mintPagesCount > 0)
			{
				//marcar <<
				if(mintPageOffset > 0)
					AddLink("<<", -1, false, false);

				//Add ...
				if(mintPageOffset > 0)
					lnkPages.Text += " ...";

				//montar os links para todas as páginas
				int endPages = (mintPageOffset + MAX_PAGES);
				if(mintPagesCount < endPages)
					endPages = mintPagesCount;

				// With 25 pages, offset 10 and current page 12, the label reads "<< ... 11 12 13
				// 14 ... 20 ... >>", where 13 is plain text and the rest are links.
				for(int i = mintPageOffset; i < endPages; i++)
				{
					if(i == mintCurrentPage)
					{
						//marcar o texto
						lnkPages.Text += (" " + (i + 1));
					}
					else
					{
						//marcar o link
						bool first = i == mintPageOffset;
						// Only the first and last visible page links are flagged; clicking them
						// slides the window by one.
						bool last = i == (endPages - 1);

						AddLink((i + 1).ToString(), i, first, last);
					}
				}

				//Add ...
				if(mintPagesCount > endPages)
					lnkPages.Text += " ...";
				//marcar >>
				if(mintPagesCount > (mintPageOffset + MAX_PAGES))
					AddLink(">>", -1, false, false);
			}
		}

		/// <summary>
		/// Desenhar uma sombra no topo da área informada
		/// </summary>
		/// <param name="g"></param>
		private void DrawShadow(Graphics g, Rectangle rect)
		{
			Color from = Color.Gray;
			// Gray fades to fully transparent white across a 6-pixel band at the top of rect.
			Color to = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);

			Rectangle topRect = new Rectangle(rect.X, rect.Y, rect.Width, 6);
			Rectangle completeRect = new Rectangle(rect.X, rect.Y, rect.Width, 6);

			//gradiente
			LinearGradientBrush gradient = new LinearGradientBrush(completeRect, from, to, LinearGradientMode.Vertical);

			//manually calculates the blend
			Blend blend = new Blend();
			// Blend factors give the share of the end color, so the band starts 20% of the way
			// toward transparent and ends fully transparent.
			blend.Factors = new float[] { (float)0.2, 1f };
			blend.Positions = new float[] { 0f, 1f };
			gradient.Blend = blend;

			g.FillRectangle(gradient, topRect);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The shadow is drawn after the base paint; its 6 pixels lie inside the 10-pixel top
			// padding, above the docked label, so the label does not cover it.
			base.OnPaint (e);

			//calcular a área interna
			DrawShadow(e.Graphics, new Rectangle(0,0,this.Width, this.Height));
		}

		private void IncrementOffset(int step)
		{
			mintPageOffset += step;
			// The offset is capped so the window stays full, then floored at 0 and kept below
			// PagesCount: with 25 pages, offset 12 plus 9 gives 15; with 5 pages any step gives 0.
			if(mintPageOffset > (mintPagesCount - MAX_PAGES))
				mintPageOffset = mintPagesCount - MAX_PAGES;
			if(mintPageOffset < 0)
				mintPageOffset = 0;
			if(mintPageOffset >= mintPagesCount)
				mintPageOffset = mintPagesCount - 1;

			UpdatePageLinks();
		}
		private void DecrementOffset(int step)
		{
			mintPageOffset -= step;
			if(mintPageOffset < 0)
				mintPageOffset = 0;

			UpdatePageLinks();
		}

		private void lnkPages_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			LinkExtraInfo info = (LinkExtraInfo)e.Link.LinkData;
			switch(info.Text)
			{
				case "<<":
					// "<<" moves back ten pages, not below 0. The offset drops by nine only when
					// the new page is past 0 and at or after the offset; otherwise the CurrentPage
					// setter realigns the window. From page 25 at offset 25, page 15 lies before
					// the window, so the setter moves the offset to 15.
					int newPage = CurrentPage - MAX_PAGES;
					if(newPage < 0)
						newPage = 0;

					//atualizar os índices de offset
					if((newPage > 0) && (mintPageOffset <= newPage))
						DecrementOffset(MAX_PAGES -1);

					//salvar na página atual
					CurrentPage = newPage;
					break;
				case ">>":
					// ">>" moves ahead ten pages, capped at the last page. With 40 pages, offset 0
					// and page 5, page 15 is at or past 9, so the offset rises by nine to 9 and
					// page 15 sits inside the window 10 to 19.
					int page = CurrentPage + MAX_PAGES;
					if(page > (PagesCount - 1))
						page = (PagesCount - 1);

					if((page < (PagesCount - 1)) && (page >= (mintPageOffset + MAX_PAGES - 1)))
						IncrementOffset(MAX_PAGES -1);


					//salvar na página atual
					CurrentPage = page;
					break;
				// A page link first shifts the window by one if it was the first or last visible
				// link, then sets the page; with 20 pages at offset 5, clicking page index 14
				// moves the offset to 6.
				default:
					//atualizar os índices de offset
					if(info.IsFirst)
						DecrementOffset(1);
					else if(info.IsLast)
						IncrementOffset(1);

					//salvar na página atual
					CurrentPage = info.PageIndex;
					break;
			}
		}

		/// <summary>
		/// Data attached to each link; arrow links carry PageIndex -1 and are told apart by Text.
		/// </summary>
		private class LinkExtraInfo
		{
			private string mstrText;
			private int mintPageIndex;
			private bool mblnIsLast;
			private bool mblnIsFirst;

			public bool IsFirst
			{
				get	{ return mblnIsFirst; }
				set	{ mblnIsFirst = value; }
			}

			public bool IsLast
			{
				get	{ return mblnIsLast; }
				set	{ mblnIsLast = value; }
			}

			public int PageIndex
			{
				get	{ return mintPageIndex; }
				set	{ mintPageIndex = value; }
			}

			public string Text
			{
				get	{ return mstrText; }
				set	{ mstrText = value; }
			}
		}
	}
}
