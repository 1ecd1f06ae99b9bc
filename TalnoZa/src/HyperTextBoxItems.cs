using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using TalnoZa.Security;

namespace TalnoZa
{
	/// <summary>
	/// Summary description for HyperTextBoxItems.
	/// </summary>
	public partial class HyperTextBoxItems : Form
	{
		#region FilterInfo Class

		/// <summary>
		/// Pairs one owner item with the text shown for it and, when a filter is active, the regex
		/// matches used to highlight it. Matches are null when no filter text was given.
		/// </summary>
		public class FilterInfo
		{
			#region Attributes

			private Match[] mobjRegexMatches;
			private HyperTextItem mobjItem;
			private string mstrText = string.Empty;

			#endregion

			#region Construct

			/// <summary>
			/// Creates a new instance of FilterInfo.
			/// </summary>
			/// <param name="text">Texto</param>
			/// <param name="regexMatches">Regex Match</param>
			/// <param name="item">Item</param>
			public FilterInfo(string text, Match[] regexMatches, HyperTextItem item)
			{
				if (text == null) throw new ArgumentNullException("text");
				if (item == null) throw new ArgumentNullException("item");
				mstrText = text;
				mobjRegexMatches = regexMatches;
				mobjItem = item;
			}

			#endregion
			
			#region Properties

			/// <summary>
			/// Gets Text.
			/// </summary>
			public string Text
			{
				get { return mstrText; }
			}

			/// <summary>
			/// Gets RegexMatches.
			/// </summary>
			public Match[] RegexMatches 
			{
				get { return mobjRegexMatches; }
			}

			/// <summary>
			/// Gets Item.
			/// </summary>
			public HyperTextItem Item
			{
				get { return mobjItem; }
			}

			#endregion

			#region Methods

			/// <summary>
			/// Determines whether the specified object is equal to the current object.
			/// </summary>
			/// <param name="obj">obj.</param>
			/// <returns>Success of the operation.</returns>
			public override bool Equals(object obj)
			{
				if (obj is FilterInfo)
				{
					// Two entries count as equal when their Text is the same, whatever their items
					// or matches. ConvertToFilterInfo relies on this to skip repeated texts.
					return ((FilterInfo)obj).mstrText == mstrText;
				}
				throw new InvalidOperationException("obj não é do tipo FilterInfo");
			}

			/// <summary>
			/// Serves as a hash function for a particular type.
			/// </summary>
			/// <returns>Success of the operation.</returns>
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			#endregion
		}

		#endregion

		#region Enumerators

		/// <summary>
		/// Move directions enumerator.
		/// </summary>
		private enum MoveDirections { Up, Down };

		#endregion
	
		#region Constants

		/// <summary>
		/// No item constant.
		/// </summary>
		private const int NO_ITEM = -1;

		/// <summary>
		/// Item height constant.
		/// </summary>
		private const int VERTICAL_ITEM_SIZE = 20;

		/// <summary>
		/// Popdown height constant.
		/// </summary>
		private const int POPDOWN_VERTICAL_SIZE = 324;

		#endregion

		private System.Windows.Forms.ToolTip tipToolTips;
		private InternalVScrollBar vScroll;

		#region Attributes

		private bool mblnIsLeftButtonDown;
		private int mintItemsCount;
		private int mintSelectedIndex = -1;
		private int mintOverItemIndex = -1;
	
		private string mstrFilterText;
		private int mintOffsetIndex;
		private List<FilterInfo> mobjFilterInfoList = new List<FilterInfo>();

		private Control mobjHyperTextBoxOwner;
	
		/// <summary>
		/// Selected index changed.
		/// </summary>
		public event System.EventHandler SelectedIndexChanged;

		/// <summary>
		/// Length required.
		/// </summary>
		public event HyperTextBox.LengthRequiredHandler LengthRequired;

		/// <summary>
		/// Collection fill required.
		/// </summary>
		public event HyperTextBox.CollectionFillRequiredHandler CollectionFillRequired;

		#endregion

		#region Construct

		/// <summary>
		/// Creates a new instance of an HyperTextBoxItems.
		/// </summary>
		public HyperTextBoxItems()
		{
            if (!this.DesignMode && !Registration.Instance.IsValid)
            {
                throw new InvalidProgramException();
            }
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
			// Set Styles.
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets OwnerHyperTextBox.
		/// </summary>
		public Control OwnerHyperTextBox
		{
			get { return mobjHyperTextBoxOwner; }
			set { mobjHyperTextBoxOwner = value; 
				// Must not be null. The popup disposes itself with its owner, and each assignment
				// adds another handler.
				mobjHyperTextBoxOwner.Disposed += new EventHandler(mobjHyperTextBoxOwner_Disposed); }
		}

		private void mobjHyperTextBoxOwner_Disposed(object sender, EventArgs e)
		{
			Dispose();
		}

		/// <summary>
		/// Gets or sets SelectedItem.
		/// </summary>
		public HyperTextItem SelectedItem 
		{
			get 
			{ 
				if (mintSelectedIndex != NO_ITEM)
				{
					// This may ask the owner for more pages.
					FilterInfo objFilterInfo = GetFilterInfo(mintSelectedIndex, mstrFilterText);
					if (objFilterInfo != null)
					{
						return objFilterInfo.Item;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets SelectedIndex.
		/// </summary>
		public int SelectedIndex 
		{
			get { return mintSelectedIndex; }
			set 
			{ 
				if (mintSelectedIndex != value)
				{
					System.Diagnostics.Trace.WriteLine("SelectedIndex => " + value.ToString());
					mintSelectedIndex = value;

					if (value >= mintItemsCount) 
					{
						throw new InvalidOperationException("SelectedIndex saiu dos limites");
					}
					Invalidate();
					// Focus goes back to the owner after every change, so typing keeps going to
					// the search box.
					mobjHyperTextBoxOwner.Focus();
					if (SelectedIndexChanged != null)
					{
						SelectedIndexChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets OverItemIndex.
		/// </summary>
		private int OverItemIndex 
		{
			get { return mintOverItemIndex; }
			set 
			{ 
				if (mintOverItemIndex != value)
				{
					mintOverItemIndex = value;
					Invalidate();
				}
			}
		}
		
		public override bool Focused 
		{
			get
			{
				return base.Focused || vScroll.Focused; 
			}
		}

		/// <summary>
		/// Gets or sets OffsetIndex.
		/// </summary>
		private int OffsetIndex 
		{
			get { return mintOffsetIndex; }
			set 
			{ 
				if (mintOffsetIndex != value)
				{
					try
					{
						mintOffsetIndex = value;
						// The handler is detached while the bar is moved so vScroll_ValueChanged
						// does not set OffsetIndex again from inside this setter. The finally
						// block reattaches it even if setting Value throws.
						vScroll.ValueChanged -= new EventHandler(vScroll_ValueChanged);
						// An offset outside the bar's range is still kept; only the bar stays
						// where it was.
						if (mintOffsetIndex >= vScroll.Minimum && mintOffsetIndex <= vScroll.Maximum)
						{
							vScroll.Value = mintOffsetIndex;
						}
					}
					finally
					{
						vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
						Invalidate();
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets Itens count.
		/// </summary>
		/// <param name="strFilterText">Filter text.</param>
		/// <returns>How much items exists.</returns>
		public int GetItemsCount(string strFilterText)
		{
			if (LengthRequired != null)
			{
				// The flag is true only when the filter text is neither null nor empty. With no
				// handler attached, the count is 0.
				HyperTextBox.LengthRequiredArgs e = new HyperTextBox.LengthRequiredArgs(((strFilterText != null) && (strFilterText != string.Empty)), strFilterText);
				LengthRequired(this, e);
				return e.ReturnLength;
			}
			return 0;
		}

		/// <summary>
		/// Convert to filter info.
		/// </summary>
		/// <param name="itemsList">items List.</param>
		/// <param name="filterText">filter text.</param>
		/// <returns>List of FilterInfo.</returns>
		private List<FilterInfo> ConvertToFilterInfo(List<HyperTextItem> itemsList, string filterText)
		{
			List<FilterInfo> objList = new List<FilterInfo>();
			// With no filter text every item is kept and gets no matches, so nothing is
			// highlighted.
			if (!CaldazoUtils.HasText(filterText))
			{
				foreach (HyperTextItem item in itemsList)
				{
					objList.Add(new FilterInfo(item.Text, null, item));
				}
			}
			else
			{
                // Accents are removed from both the pattern and each item's text, and case is
                // ignored, so the filter matches regardless of accents or case.
                string strPattern = CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(filterText));
                Regex objRegex = new Regex(strPattern, RegexOptions.IgnoreCase);

				foreach (HyperTextItem item in itemsList)
				{
					MatchCollection objMatchCollection = objRegex.Matches(CaldazoUtils.RemoveAccents(item.Text));
					if (objMatchCollection.Count > 0)
					{
						Match[] objRegexMatches = new Match[objMatchCollection.Count];
						objMatchCollection.CopyTo(objRegexMatches, 0);
						FilterInfo objFilterInfo = new FilterInfo(item.Text, objRegexMatches, item);
						// Only the page being converted is checked, so a text repeated across two
						// pages is kept twice.
						if (!objList.Contains(objFilterInfo))
						{
							objList.Add(objFilterInfo);
						}
					}
				}
			}
			return objList;
		}

		/// <summary>
		/// Itens count.
		/// </summary>
		public int ItemsCount
		{
			get { return mintItemsCount; }
		}

		/// <summary>
		/// Itens filter count.
		/// </summary>
		public int ItemsFilledCount
		{
			get { return mobjFilterInfoList.Count; }
		}

		/// <summary>
		/// Gets FilterText based on specified index.
		/// </summary>
		/// <param name="index">index to Search.</param>
		/// <param name="strFilterText">filter text.</param>
		/// <returns>Filtered text based on specified index.</returns>
		public FilterInfo GetFilterInfo(int index, string strFilterText)
		{
			try
			{
				// Pages are requested from the owner until the list reaches the index. Each
				// request starts at the number of entries already loaded, so a page that yields no
				// match ends the search with null rather than asking again.
				while (index >= mobjFilterInfoList.Count)
				{
					if (CollectionFillRequired != null)
					{
						bool bolIsFilled = false;
						if ((strFilterText != null) && (strFilterText != string.Empty))
						{
							bolIsFilled = true;
						}
						HyperTextBox.CollectionFillRequireArgs e = new HyperTextBox.CollectionFillRequireArgs(mobjFilterInfoList.Count, bolIsFilled, strFilterText);
						OnCollectionFillRequired(e);
						List<FilterInfo> objFilterInfo = ConvertToFilterInfo(e.ItemsList, strFilterText);
						mobjFilterInfoList.AddRange(objFilterInfo);
						
						if (objFilterInfo.Count == 0)
						{
							return null;
						}
					}
				}
				return mobjFilterInfoList[index];
			}
			finally
			{
				// Runs on every exit, so after any lookup ItemsCount is at least the number of
				// entries loaded so far. The figure LengthRequired gave in UpdateFilterText is kept
				// while it is larger.
				mintItemsCount = Math.Max(mintItemsCount, mobjFilterInfoList.Count);
			}
		}

		/// <summary>
		/// On Collection fill required.
		/// </summary>
		/// <param name="e">Event ars.</param>
		protected virtual void OnCollectionFillRequired(HyperTextBox.CollectionFillRequireArgs e)
		{
			CollectionFillRequired(this, e);
		}

		#region Draw

		/// <summary>
		/// Returns rect value given the provided control.
		/// </summary>
		/// <param name="control">Control bound object.</param>
		/// <returns>rect value given the provided control.</returns>
		private Rectangle GetBoundsByControl(Control control)
		{
			// The popup sits at the owner's bottom-left corner on screen, with the owner's width.
			// It starts 324 px high until CreateRectangles fits it to its rows.
			Rectangle objRctControl = control.RectangleToScreen(new Rectangle(0, 0, control.Width, control.Height));
			return new Rectangle()
			{
				X = objRctControl.X,
				Y = objRctControl.Bottom,
				Width = objRctControl.Width,
				Height = POPDOWN_VERTICAL_SIZE,
			};
		}

		/// <summary>
		/// Creates an array of rectangles.
		/// </summary>
		/// <returns>An array of rectangles.</returns>
		private Rectangle[] CreateRectangles()
		{
			List<Rectangle> objList = new List<Rectangle>();

			// Rows are 20 px high and start 2 px inside the border. They stop before one would end
			// past 324. Example: the 16th row ends at 2 + 16 * 20 = 322 and the 17th would end at
			// 342, so at most 16 rows fit.
			int intTop = 2;
			int intBottomPos = 0;
			for(int i = 0;i < mintItemsCount;i ++)
			{
				Rectangle objLocalRect = new Rectangle();
				objLocalRect.X = 2;
				objLocalRect.Y = intTop;
				objLocalRect.Width = this.Width - objLocalRect.X - 2;
				if (vScroll.Visible)
				{
					objLocalRect.Width -= vScroll.Width;
				}
				objLocalRect.Height = VERTICAL_ITEM_SIZE;
				if (objLocalRect.Bottom > POPDOWN_VERTICAL_SIZE) break;
				intBottomPos = objLocalRect.Bottom;
				objList.Add(objLocalRect);
				intTop += VERTICAL_ITEM_SIZE;
			}
			// This also resizes the form to the rows plus a 2 px margin: 3 items give 64 px, 16 or
			// more give 324 px, and none gives 2 px. Every caller therefore resizes the popup as a
			// side effect.
			intBottomPos += 2;
			if (this.Height != intBottomPos)
			{
				this.Height = intBottomPos;
			}
			return objList.ToArray();
		}

		/// <summary>
		/// Creates default StringFormat.
		/// </summary>
		/// <returns>String format.</returns>
		protected virtual StringFormat CreateDefaultStringFormat()
		{
			StringFormat objLocalStringFormat = new StringFormat();
			objLocalStringFormat.LineAlignment = StringAlignment.Center;
			objLocalStringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			objLocalStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			return objLocalStringFormat;
		}

		#endregion

		#region Selection

		/// <summary>
		/// Informs whenter index is in bouded area.
		/// </summary>
		/// <param name="index">index</param>
		/// <returns>true if index is in bounded area.</returns>
		private bool IsItemIndexInBounds(int index)
		{
			Rectangle[] recs = CreateRectangles();
			if (index >= recs.Length)
			{
				return false;
			}
			bool bolLocal = CaldazoUtils.HitTest(recs[index], new Rectangle(0, 0, Width, Height));
			return bolLocal;
		}

		#endregion

		#region Rolling

		private void DecreaseOffsetIndex()
		{
			OffsetIndex--;
		}

		private void IncreaseOffsetIndex()
		{
			OffsetIndex++;
		}

		private int GetRectIndex(int itemIndex, int offset)
		{
			return (itemIndex - offset);
		}

		#endregion

		#region Visual Interface Methods

		/// <summary>
		/// Updates Filter Text.
		/// </summary>
		/// <param name="filterText">Filter text.</param>
		public void UpdateFilterText(string filterText)
		{
			UpdateFilterText(filterText, false);
		}

		/// <summary>
		/// Updates Filter Text.
		/// </summary>
		/// <param name="filterText">Filter Text.</param>
		/// <param name="forceUpdate">if true forces filtered text update.</param>
		public void UpdateFilterText(string filterText, bool forceUpdate)
		{
			// forceUpdate reloads everything even when the text is unchanged.
			if ((mstrFilterText != filterText) || (forceUpdate))
			{
				mstrFilterText = filterText;
				OffsetIndex = 0;
				mobjFilterInfoList.Clear();
				mintItemsCount = GetItemsCount(mstrFilterText);
				// A count of N gives a scroll range of 0 to N - 1, and an empty list gives 0.
				vScroll.Maximum = (mintItemsCount > 0 ) ? mintItemsCount - 1 : 0;
				Invalidate();
				// This runs last, after the count is known. SelectedIndexChanged fires only if
				// something was selected before.
				SelectedIndex = NO_ITEM;
			}
		}

		/// <summary>
		/// Move popup control to offset position of owner control.
		/// </summary>
		/// <param name="control">Owner control.</param>
		public void MoveToControlPosition(Control control)
		{
			Bounds = GetBoundsByControl(control);
		}

		/// <summary>
		/// Show the popup into the owner control position.
		/// </summary>
		/// <param name="control">Owner control.</param>
		public void RollDown(Control control)
		{
			Show();
			MoveToControlPosition(control);
			Invalidate();
		}

		/// <summary>
		/// Hides the popup.
		/// </summary>
		/// <param name="control">Owner control.</param>
		public void RollUp(Control control)
		{
			Hide();
		}

		/// <summary>
		/// Clear all items.
		/// </summary>
		public void ClearItems()
		{
			mobjFilterInfoList.Clear();
		}

		/// <summary>
		/// Move down in the option list.
		/// </summary>
		/// <param name="paging">Paging.</param>
		public void MoveDown(bool paging)
		{
			MoveItemSelection(MoveDirections.Down, paging);
		}

		/// <summary>
		/// Move up in the option list.
		/// </summary>
		/// <param name="paging">Paging.</param>
		public void MoveUp(bool paging)
		{
			MoveItemSelection(MoveDirections.Up, paging);
		}

		private void MoveItemSelection(MoveDirections direction, bool paging)
		{
			int intIndex = SelectedIndex;
			// This is the number of visible rows, not the number of items.
			int intItemsCount = CreateRectangles().Length;

			int intIndexIncrement = 1;

			if (paging)
			{
				// OnPaint sets LargeChange to the visible row count, so a page step moves one
				// screenful.
				intIndexIncrement = vScroll.LargeChange;
			}

			switch (direction)
			{
				case MoveDirections.Up:
					intIndex -= intIndexIncrement;
					// From NO_ITEM (-1), Up lands below 0 and selects the first item. Down goes to
					// 0 the same way.
					if (intIndex < 0)
					{
						if (mintItemsCount > 0)
						{
							SelectedIndex = 0;
						}
					}
					else
					{
						SelectedIndex = intIndex;
					}
					break;
				case MoveDirections.Down:
					intIndex += intIndexIncrement;
					if (intIndex >= mintItemsCount)
					{
						// With no items this sets NO_ITEM.
						SelectedIndex = mintItemsCount - 1;
					}
					else
					{
						SelectedIndex = intIndex;
					}
					break;
			}

			// The view is scrolled just enough to keep the selection visible. Example: with 16
			// rows and the selection moved to 20, the offset becomes 20 - 16 + 1 = 5, showing
			// items 5 to 20.
			if (SelectedIndex < OffsetIndex)
			{
				OffsetIndex = SelectedIndex;
				return;
			}
			if (GetRectIndex(SelectedIndex, OffsetIndex) >= intItemsCount)
			{
				OffsetIndex = SelectedIndex - intItemsCount + 1; 
			}
		}

		#endregion

		#region Draw

		/// <summary>
		/// Draw selection layer.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="rect">Rectangle position.</param>
		/// <param name="index">Item index position.</param>
		private void DrawSelectionLayer(Graphics g, Rectangle rect, int index)
		{
			if (mintSelectedIndex == index)
			{
				g.FillRectangle(new SolidBrush(Color.SteelBlue), rect);
				ControlPaint.DrawFocusRectangle(g, rect);
			}
			else
			{
				if (mintOverItemIndex == index)
				{
					// While the left button is held, the hovered row takes the selected colour as
					// press feedback.
					if (mblnIsLeftButtonDown)
					{
						g.FillRectangle(new SolidBrush(Color.SteelBlue), rect);
					}
					else
					{
						g.FillRectangle(new SolidBrush(Color.LightBlue), rect);
					}
					ControlPaint.DrawFocusRectangle(g, rect);
				}
			}
		}

		/// <summary>
		/// Draw filter layer.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="recOwner">Rectangle of owner.</param>
		/// <param name="index">Item index.</param>
		private void DrawFilterLayer(Graphics g, Rectangle recOwner, int index)
		{
			FilterInfo objFilterInfo = GetFilterInfo(index, mstrFilterText);
			if (objFilterInfo != null)
			{
				Match[] objRegexMatches = objFilterInfo.RegexMatches;
				if (objRegexMatches != null)
				{
                    string strText = objFilterInfo.Text;
                    RectangleF objRect = new RectangleF(recOwner.X, recOwner.Y, recOwner.Width, recOwner.Height);
                    StringFormat objStringFormat = CreateDefaultStringFormat();

					foreach (Match objLocalMatch in objRegexMatches)
					{
                        CharacterRange[] objCharacterRanges = new CharacterRange[] { new CharacterRange(objLocalMatch.Index, objLocalMatch.Length) };
                        // Each match is measured on its own with the same StringFormat used for
                        // the text. This keeps the boxes aligned with the drawn characters,
                        // including centring and the ellipsis.
                        objStringFormat.SetMeasurableCharacterRanges(objCharacterRanges);
                        Region[] objRegions = g.MeasureCharacterRanges(strText, this.Font, objRect, objStringFormat);

                        foreach (Region objRegion in objRegions)
                        {
                            RectangleF objLocalRectF = objRegion.GetBounds(g);
                            g.FillRectangle(new SolidBrush(Color.LightSteelBlue), new Rectangle((int)objLocalRectF.Left, (int)objLocalRectF.Top, (int)objLocalRectF.Width, (int)objLocalRectF.Height));
                            g.DrawRectangle(new Pen(Color.SteelBlue), new Rectangle((int)objLocalRectF.Left, (int)objLocalRectF.Top, (int)objLocalRectF.Width, (int)objLocalRectF.Height));
                        }
					}
				}
			}
		}

		/// <summary>
		/// Draw text layer.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="rect">Rectangle owner.</param>
		/// <param name="index">Item index.</param>
		private void DrawTextLayer(Graphics g, Rectangle rect, int index)
		{
			FilterInfo objFilterInfo = GetFilterInfo(index, mstrFilterText);
			if (objFilterInfo != null)
			{
				RectangleF objLocalRectf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
				StringFormat objSrtFormat = CreateDefaultStringFormat();
				g.DrawString(objFilterInfo.Text, this.Font, new SolidBrush(Color.Black), objLocalRectf, objSrtFormat);
			}
		}

		/// <summary>
		/// Draw Item.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="rect">Rectangle bounds.</param>
		/// <param name="index">Item index.</param>
		private void DrawItem(Graphics g, Rectangle rect, int index)
		{
			// Match highlights are drawn first, so the fill on a selected or hovered row covers
			// them. The text is drawn last and stays on top.
			DrawFilterLayer(g, rect, index);
			DrawSelectionLayer(g, rect, index);
			DrawTextLayer(g, rect, index);
		}

		/// <summary>
		/// Draw Borders.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="rect">Rectangle.</param>
		private void DrawBorders(Graphics g, Rectangle rect)
		{
			g.DrawRectangle(new Pen(Color.Silver), rect);
		}

		#endregion	

		private int GetIndexOverPoint(Point point)
		{
			Rectangle[] recs = CreateRectangles();
			// Row i shows item OffsetIndex + i. A point between or below the rows gives NO_ITEM.
			int intIndex = OffsetIndex;
			foreach (Rectangle objRect in recs)
			{
				if (objRect.Contains(point))
				{
					return intIndex;
				}
				intIndex ++;
				if (intIndex >= mintItemsCount)
				{
					break;}
			}
			return NO_ITEM;
		}

		#endregion

		#region Events Override

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			OverItemIndex = GetIndexOverPoint(PointToClient(Cursor.Position));
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mblnIsLeftButtonDown = true;
				Invalidate();
			}

			base.OnMouseDown (e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mblnIsLeftButtonDown = false;
				Invalidate();
			}
			
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			// This uses the item under the last mouse move, not the click point. Clicking outside
			// any row clears the selection.
			SelectedIndex = OverItemIndex;

			if (SelectedIndex != NO_ITEM)
			{
				// A click on an item acts like Enter and moves focus to the next control.
				vScroll_KeyEnterPressed(this, EventArgs.Empty);
			}
			base.OnMouseClick (e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			OverItemIndex = NO_ITEM;
			// Cleared here so a press that leaves the popup does not keep the pressed look.
			mblnIsLeftButtonDown = false;
			
			Invalidate();

			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			ProcessMouseWheel(e);

			base.OnMouseWheel (e);
		}

		/// <summary>
		/// Processes the <see cref="System.Windows.Forms.MouseEventArgs"/>.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		public void ProcessMouseWheel(MouseEventArgs e)
		{
			Rectangle[] recs = CreateRectangles();
			
			int intCount = recs.Length;
			int intOffset = OffsetIndex;
			// Each wheel event moves one item, however large Delta is.
			if (e.Delta > 0)
			{
				intOffset--;
			}
			else
			{
				if (e.Delta < 0)
				{
					intOffset ++;
				}
			}

			// The offset is clamped to 0 .. count - rows. Example: 30 items and 16 rows allow
			// offsets 0 to 14. When there are fewer items than rows, the upper bound is negative
			// and the next check gives 0.
			if (intOffset >= mintItemsCount - intCount)
			{
				intOffset = mintItemsCount - intCount; 
			}

			if (intOffset < 0)
			{
				intOffset = 0;
			}

			OffsetIndex = intOffset;
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">e.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);

			// Focus is handed to the scroll bar, whose key events drive the navigation handlers.
			// Focused is overridden to report true in that case.
			vScroll.Focus();
		}

		/// <summary>
		/// OnPaint.
		/// </summary>
		/// <param name="e">Paint Event Args.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
            if (!this.DesignMode && !Registration.Instance.IsValid)
            {
                throw new InvalidProgramException();
            }
			base.OnPaint(e); 
		
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			e.Graphics.TextContrast = 12;

			Rectangle[] recs = CreateRectangles();
			// This must be set before keys are handled, since paging reads it.
			vScroll.LargeChange = recs.Length; 

			// The scroll bar shows only when there are more items than rows. When it appears or
			// hides, the row width changes, so the rectangles are built again.
			bool bolVScroll = mintItemsCount > recs.Length;
			if (vScroll.Visible != bolVScroll)
			{
				vScroll.Visible = bolVScroll;
				recs = CreateRectangles();
			}
					
			int intIndex = mintOffsetIndex;
			foreach(Rectangle rec in recs)
			{
				if (intIndex >= mintItemsCount) break;
				DrawItem(e.Graphics, rec, intIndex);
				intIndex++;
			}

			recs = CreateRectangles();

			DrawBorders(e.Graphics, new Rectangle(0, 0, Width-1, Height-1));
		}

		/// <summary>
		/// WndProc.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void WndProc(ref Message m)
		{
			switch ((Win32.WindowMessages)m.Msg)
			{
					// process manually wich key was pressed
				case Win32.WindowMessages.WM_KEYDOWN:
					// Navigation keys are handled here and return without reaching base.WndProc,
					// so they get no default handling. Right and every other key fall through to
					// it.
					switch ((Keys)m.WParam)
					{
						case Keys.Right:
							break;
						case Keys.Up:
							vScroll_KeyUpPressed(this, EventArgs.Empty);
							return;
						case Keys.Down:
							vScroll_KeyDownPressed(this, EventArgs.Empty);
							return;
						case Keys.PageUp:
							vScroll_KeyPageUpPressed(this, EventArgs.Empty);
							return;
						case Keys.PageDown:
							vScroll_KeyPageDownPressed(this, EventArgs.Empty);
							return;
						case Keys.Enter:
							vScroll_KeyEnterPressed(this, EventArgs.Empty);
							return;
					}
					break;
			}

			base.WndProc(ref m);
		}

		#endregion

		#region Events

		private void vScroll_ValueChanged(object sender, EventArgs e)
		{
			OffsetIndex = vScroll.Value;
		}

		private void vScroll_KeyUpPressed(object sender, EventArgs e)
		{
			MoveUp(false);
		}	
	
		private void vScroll_KeyDownPressed(object sender, EventArgs e)
		{
			MoveDown(false);
		}

		private void vScroll_KeyPageUpPressed(object sender, EventArgs e)
		{
			MoveUp(true);
		}

		private void vScroll_KeyPageDownPressed(object sender, EventArgs e)
		{
			MoveDown(true);
		}
	
		private void vScroll_KeyEnterPressed(object sender, EventArgs e)
		{
			// This moves forward through tab stops in the owner's parent, including nested
			// controls, and wraps at the end.
			mobjHyperTextBoxOwner.Parent.SelectNextControl(mobjHyperTextBoxOwner, true, true, true, true);
		}

		#endregion
	}
}
