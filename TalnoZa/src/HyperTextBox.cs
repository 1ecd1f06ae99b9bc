/*
 * A masked text box that keeps a selected HyperTextItem in sync with its text and shows a
 * HyperTextBoxItems pop-down list that filters as the user types. Items come either from the local
 * Items collection, matched by an accent-stripped case-insensitive regex (Simple), or from
 * LengthRequired and CollectionFillRequired handlers and overrides (Complex). Typed text updates
 * the pop-down filter and, in drop-down mode, autocompletes to the first item that starts with it.
 * Validation maps the text back to an item and can cancel focus loss. Several flags
 * (mblnTextChangedOn, mblnTurnOffTextVerification, mblnIgnoreItemExistence, mblnAutoCompleteOn)
 * are switched off around programmatic text and selection changes so those changes do not feed
 * back into filtering, lookup or validation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TalnoZa
{
    [ToolboxItem(true)]
    public class HyperTextBox : MaskedTextBox
    {

        /// <summary>
        /// Outside design mode construction fails unless registration is valid. The pop-down list
        /// gets this box as its owner and routes its selection, fill, count and activation events
        /// back here, and the form activation handlers are shared with the owner form hooked in
        /// OnEnter.
        /// </summary>
        public HyperTextBox()
        {
            if (!this.DesignMode)
            {
                if (!TalnoZa.Security.Registration.Instance.IsValid) throw new InvalidProgramException();
            }

            mobjTextBoxItems = new HyperTextBoxItems();
            mobjTextBoxItems.OwnerHyperTextBox = this;
            mobjTextBoxItems.SelectedIndexChanged += new EventHandler(mobjTextBoxItems_SelectedIndexChanged);
            mobjTextBoxItems.CollectionFillRequired += new CollectionFillRequiredHandler(mobjTextBoxItems_CollectionFillRequired);
            mobjTextBoxItems.LengthRequired += new LengthRequiredHandler(mobjTextBoxItems_LengthRequired);
            mobjTextBoxItems.Activated += new EventHandler(form_Activated);
            mobjTextBoxItems.Deactivate += new EventHandler(form_Deactivate);
        }
 
        /// <summary>
        /// Strips accents from both the filter and each item's Text, then matches with the pattern
        /// from CaldazoUtils.BuildPatternOr ignoring case. Contains stops an item already in the
        /// list from being added again, so the caller's list keeps its existing entries without
        /// duplicates.
        /// </summary>
        private void FillListWithPattern(List<HyperTextItem> itemsList, string filterText)
        {
            string strPattern = CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(filterText));

            Regex re = new Regex(strPattern, RegexOptions.IgnoreCase);
            foreach (HyperTextItem item in mobjItems)
            {
                if (re.IsMatch(CaldazoUtils.RemoveAccents(item.Text)))
                    if (!itemsList.Contains(item))
                        itemsList.Add(item);
            }
        }

        /// <summary>
        /// In Simple mode the count is found by running the same filter as the fill, so count and
        /// items agree; an inactive filter gives the full Items count. In Complex mode the count
        /// comes from OnLengthRequired. Any other value leaves ReturnLength unchanged.
        /// </summary>
        void mobjTextBoxItems_LengthRequired(object sender, LengthRequiredArgs e)
        {
            switch (mudtColFillBehavior)
            {
                case CollectionFillingBehavior.Simple:
                    if (e.IsFilterOn)
                    {
                        List<HyperTextItem> itemsList = new List<HyperTextItem>();
                        FillListWithPattern(itemsList, e.FilterText);
                        e.ReturnLength = itemsList.Count;
                    }
                    else
                    {
                        e.ReturnLength = mobjItems.Count;
                    }
                    
                    break;
                case CollectionFillingBehavior.Complex:
                    OnLengthRequired(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Virtual so subclasses can compute the count themselves; the default raises
        /// LengthRequired and leaves ReturnLength at 0 when nobody handles it.
        /// </summary>
        protected virtual void OnLengthRequired(LengthRequiredArgs e)
        {

            if (LengthRequired != null)
            {
                LengthRequired(this, e);
            }
        }

        /// <summary>
        /// Same split as the length handler: Simple copies the filtered or whole local Items list
        /// into e.ItemsList, and Complex hands the request with its Offset to
        /// OnCollectionFillRequired.
        /// </summary>
        void mobjTextBoxItems_CollectionFillRequired(object sender, CollectionFillRequireArgs e)
        {
            CollectionFillingBehavior udt;
            udt = mudtColFillBehavior;

            switch (udt)
            {
                case CollectionFillingBehavior.Simple:

                    if (e.IsFilterOn)
                    {
                        FillListWithPattern(e.ItemsList, e.FilterText);
                    }
                    else
                    {
                        foreach (HyperTextItem item in mobjItems)
                        {
                            e.ItemsList.Add(item);
                        }
                    }

                    break;
                case CollectionFillingBehavior.Complex:
                    OnCollectionFillRequired(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With no override and no subscriber the list stays empty.
        /// </summary>
        protected virtual void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            if (CollectionFillRequired != null)
            {
                CollectionFillRequired(this, e);
            }
        }
    

        [Browsable(true)]
        public bool ShowPopDown
        {
            get
            {
                return mblnShowPopDown;
            }
            set
            {
                mblnShowPopDown = value;
            }
        }

        /// <summary>
        /// When true, a failed lookup in OnValidating cancels validation, selects all text and
        /// keeps focus on the box.
        /// </summary>
        [Browsable(true)]
        public bool Blocked
        {
            get
            {
                return mblnBlocked;
            }
            set
            {
                mblnBlocked = value;
            }
        }

        /// <summary>
        /// Drop-down mode requires the text to match an item, case-insensitive and trimmed, turns
        /// on autocomplete and shows the search tooltip on entry.
        /// </summary>
        [Browsable(true)]
        public bool IsDropDown
        {
            get
            {
                return mblnIsDropDown;
            }
            set
            {
                mblnIsDropDown = value;
            }
        }

        [Browsable(true)]
        public CollectionFillingBehavior CollectionBehavior
        {
            get
            {
                return mudtColFillBehavior;
            }
            set
            {
                mudtColFillBehavior = value;
            }
        }

        /// <summary>
        /// While this is off, the Text setter skips the item lookup; callers pair it with
        /// TurnOnTextVerification in a finally block.
        /// </summary>
        internal void TurnOffTextVerification()
        {
            mblnTurnOffTextVerification = true;
        }

        internal void TurnOnTextVerification()
        {
            mblnTurnOffTextVerification = false;
        }

        /// <summary>
        /// Empty text clears the selection without the membership check. Otherwise the pop-down
        /// items are cleared, the text is looked up again, and the selection is kept when it
        /// already has the same Text. In drop-down mode the selection is set to null before the
        /// exception, so a failed match leaves nothing selected.
        /// </summary>
        private void SelectItemByText()
        {
            if (!CaldazoUtils.HasText(Text))
            {
                mblnIgnoreItemExistence = true;
                SelectedItem = null;
                mblnIgnoreItemExistence = false;
                return;
            }

            mobjTextBoxItems.ClearItems();

            HyperTextItem item = FindItemByText(Text);

            if (SelectedItem != null && item != null && SelectedItem.Text == item.Text)
                return;

            mblnIgnoreItemExistence = true;
            SelectedItem = item;
            mblnIgnoreItemExistence = false;

            if (IsDropDown && Text.Length > 0 && item == null)
            {
                throw new InvalidOperationException("Em modo Drop-Down o texto deve obrigatóriamente existir na coleção de itens.");
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Assigning the same text does nothing. Autocomplete is paused around base.Text
                // because that assignment raises OnTextChanged, which would otherwise replace the
                // programmatic value with a suggestion.
                if (base.Text != value)
                {
                    bool blnBefore = mblnAutoCompleteOn;
                    mblnAutoCompleteOn = false;
                    base.Text = value;
                    mblnAutoCompleteOn = blnBefore;

                    if (mblnTurnOffTextVerification == false)
                        SelectItemByText();
                }
            }
        }

        /// <summary>
        /// Posted through BeginInvoke from OnValidating so the focus change runs after the current
        /// validation has finished.
        /// </summary>
        protected void FocusAsync(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Any exception from the lookup, including the drop-down mismatch, counts as "not in
        /// collection". Text is cleared through base.Text, so the setter's lookup is skipped, and
        /// only when ItemNotInCollection has a subscriber. The pop-down items are cleared in every
        /// case.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                SelectItemByText();
            }
            catch
            {
                if (mblnBlocked)
                {
                    this.Select(0, this.TextLength);
                    e.Cancel = true;
                }
                if(ItemNotInCollection != null) { 
                    ItemNotInCollection(this, EventArgs.Empty);
                    base.Text = string.Empty;
                    if (mblnBlocked)
                    {
                        try
                        {
                            EventHandler del = new EventHandler(FocusAsync);
                            
                            this.BeginInvoke(del, this, EventArgs.Empty);
                        }
                        catch {}
                    }
                }
            }
            finally
            {
                mobjTextBoxItems.ClearItems();
            }
            base.OnValidating (e);
        }

        /// <summary>
        /// Closes the list only when it is currently marked as down, then clears the mark.
        /// </summary>
        private void PopUp()
        {
            if (mblnIsPopDown)
                mobjTextBoxItems.RollUp(this);

            mblnIsPopDown = false;
        }

        /// <summary>
        /// Form Deactivate is unhooked while the list opens and focus returns, so the activation
        /// switch this causes does not close the list at once. An empty filter is applied before
        /// rolling down; the list is opened only when ShowPopDown is true and the box is not
        /// ReadOnly, although the state is still marked as down either way.
        /// </summary>
        private void PopDown()
        {
            if (mblnIsPopDown == false)
            {
                List<string> texts = new List<string>();
                foreach (HyperTextItem item in mobjItems)
                {
                    texts.Add(item.Text);
                }

                if (mobjOwnerForm != null)
                    mobjOwnerForm.Deactivate -= new EventHandler(form_Deactivate);

                mobjTextBoxItems.UpdateFilterText(null , true);

                if (mblnShowPopDown && !ReadOnly)
                    mobjTextBoxItems.RollDown(this);
                
                this.Focus();

                if (mobjOwnerForm != null)
                    mobjOwnerForm.Deactivate += new EventHandler(form_Deactivate);

                mblnIsPopDown = true;
            }
        }
    
        /// <summary>
        /// Reference equality: an item that only shares Text with a collection item still fails.
        /// For example, a new HyperTextItem copying an existing item's text is rejected.
        /// </summary>
        private bool IsItemInCollection(HyperTextItem hyperTextItem)
        {
            return (object)FindItemByText(hyperTextItem.Text) == (object)hyperTextItem;
        }

        /// <summary>
        /// Walks the entries the pop-down reports for this text and stops at the first null
        /// FilterInfo. Drop-down mode compares trimmed lower-case text, so " rio " matches "Rio";
        /// other modes need an exact, case-sensitive match.
        /// </summary>
        private HyperTextItem FindItemByText(string text)
        {
            int itemsCount = mobjTextBoxItems.GetItemsCount(text);

            for (int i = 0; i < itemsCount; i++)
            {
                HyperTextBoxItems.FilterInfo filterInfo = mobjTextBoxItems.GetFilterInfo(i, text);

                if (filterInfo == null)
                    return null;

                HyperTextItem item = filterInfo.Item;

                if (IsDropDown)
                {
                    if (item.Text.Trim().ToLower() == text.Trim().ToLower())
                        return item;
                }
                else
                {
                    if (item.Text == text)
                        return item;
                }
            }

            return null;
        }

        [Browsable(false)]
        public HyperTextItem SelectedItem
        {
            get
            {
                return mobjSelectedItem;
            }
            set
            {
                // Only a change of reference does anything. The membership check runs only when
                // SelectionChanged has subscribers and mblnIgnoreItemExistence is false; the new
                // value is stored before that check.
                if ((object)mobjSelectedItem != (object)value)
                {
                    mobjSelectedItem = value;
                    
                    if (SelectionChanged != null)
                    {

                        if (!mblnIgnoreItemExistence)
                        {
                            if (value != null && !IsItemInCollection(value))
                                throw new InvalidOperationException("Este item não faz parte deste HyperText.");
                        }
                        SelectionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the list's choice into the box with text-changed handling and lookup suspended,
        /// so the filter is not reset and validation is not run. All text is selected so the next
        /// keystroke replaces it, and the selection is then set without the membership check.
        /// </summary>
        void mobjTextBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mobjTextBoxItems.SelectedItem != null)
            {
                try
                {
                    TurnOffTextChanged();
                    TurnOffTextVerification();
                    Text = mobjTextBoxItems.SelectedItem.Text;
                    this.Select(0, this.TextLength);
                }
                finally
                {
                    TurnOnTextChanged();
                    TurnOnTextVerification();
                }
                
                mblnIgnoreItemExistence = true;
                
                SelectedItem = mobjTextBoxItems.SelectedItem;
                
                mblnIgnoreItemExistence = false;
           }

        }

        /// <summary>
        /// Keys are filtered here before the base control sees them; a case that returns skips
        /// base.WndProc and swallows the message.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            Win32.WindowMessages msg = (Win32.WindowMessages)((uint)m.Msg);

            char chCaracter;

            switch (msg)
            {
                case Win32.WindowMessages.WM_KEYDOWN:
                    // Any key except Enter opens the pop-down first, before the navigation cases
                    // below run.
                    if (((int)m.WParam) != (int)System.Windows.Forms.Keys.Enter)
                        PopDown();
                    
                    System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)((int)m.WParam);

                    switch (key)
                    {
                        // Tab and Enter both move focus forward through the parent and are
                        // swallowed.
                        case Keys.Tab:
                        case Keys.Return:

                            this.Parent.SelectNextControl(this,true , true, true , true);
                            
                            this.Parent.SelectNextControl(this, true, true, true, true);

							return; 
                            
                        // The arrow and page keys move the list selection (the true argument for
                        // the page keys) and never reach the caret.
                        case Keys.Up:
                            
                            if (this.Enabled && !ReadOnly)
                                mobjTextBoxItems.MoveUp(false);
                            return;

                        case Keys.Down:
                            
                            if (this.Enabled && !ReadOnly)
                                mobjTextBoxItems.MoveDown(false);
                            return;

                        case Keys.Prior:
                            if (this.Enabled && !ReadOnly)
                                mobjTextBoxItems.MoveUp(true);
                            return;

                        case Keys.Next:
                            if (this.Enabled && !ReadOnly)
                                mobjTextBoxItems.MoveDown(true);
                            return;
                    }
                    break;


                // Backspace always passes through, and the Enter character is dropped.
                case Win32.WindowMessages.WM_CHAR:

                    switch ((System.Windows.Forms.Keys)((int)m.WParam))
                    {
                        case Keys.Back:
                            break;
                        case Keys.Return:
                            return;
                        default:
                            chCaracter = (char)((int)m.WParam);
                            // Printable characters are refused once TextLength reaches
                            // MaxTextLength; for example, with a limit of 5 and five characters
                            // typed, a sixth is ignored. Only typed characters are checked, not
                            // pasted or assigned text.
                            if (char.IsControl(chCaracter) == false)
                            {
                                if (this.TextLength >= mintMaxLength)
                                    return;
                            }

                            // char.IsNumber also accepts non-ASCII numeric characters. In this
                            // branch control characters other than Backspace are refused as well,
                            // since they are not numbers.
                            if (mblnIsDigits)
                            {
                                if (!char.IsNumber(chCaracter))
                                    return;
                            }
                            break;
                    }
                    break;

                default:
                    break;
            }

            base.WndProc(ref m);
        }
        
        /// <summary>
        /// On the first entry the owner form is found and its Deactivate, Activated and Move events
        /// are hooked; later entries reuse it. The whole mask or text is then selected so typing
        /// replaces it.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (IsDropDown)
            {
                // The tooltip is shown just below the box and lasts 3000 ms.
                mobjToolTip.Show("Digite para procurar...", this, 0, this.Height, 3000);
            }

            mblnEntered = true;

            if (mobjOwnerForm == null)
            {
                mobjOwnerForm = this.FindForm();
                mobjOwnerForm.Deactivate += new EventHandler(form_Deactivate);
                mobjOwnerForm.Activated += new EventHandler(form_Activated);
				mobjOwnerForm.Move += new EventHandler(mobjOwnerForm_Move);
            }

            this.Focus();

            if (Mask.Length > 0)
            {
                this.Select(0, Mask.Length);
            }
            else
            {
                this.Select(0, Text.Length);
            }

        }

		// Corrige posição do PopDown quando o formulario eh movido
	
		void mobjOwnerForm_Move(object sender, EventArgs e)
		{
			mobjTextBoxItems.MoveToControlPosition(this);
		}

        /// <summary>
        /// Builds a case-insensitive regex anchored at the start from the escaped, accent-stripped
        /// filter, so it tests for a plain prefix. Only the first 20 filled entries are scanned,
        /// and the Text of the first match is returned, or null when none matches.
        /// </summary>
        private string FindFirstOccurrence(string filterText)
        {
            Regex re = new Regex(string.Format("^{0}", Regex.Escape(CaldazoUtils.RemoveAccents(filterText))), RegexOptions.IgnoreCase);

            int itemsCount = mobjTextBoxItems.GetItemsCount(filterText);
            if (itemsCount > 0)
            {
                HyperTextBoxItems.FilterInfo filterInfo = mobjTextBoxItems.GetFilterInfo(0, filterText);

                int itemsFilledCount = mobjTextBoxItems.ItemsFilledCount;


                if (itemsFilledCount > 20) itemsFilledCount = 20;

                for (int i = 0; i < itemsFilledCount; i++)
                {
                    filterInfo = mobjTextBoxItems.GetFilterInfo(i, filterText);
                    HyperTextItem item = filterInfo.Item;

                    if (re.IsMatch(CaldazoUtils.RemoveAccents(item.Text)))
                        return item.Text;
                }
            }

            return null;
        }

        /// <summary>
        /// Public switch used around programmatic Text assignments to skip filtering and
        /// autocomplete in OnTextChanged.
        /// </summary>
        public void TurnOffTextChanged()
        {
            mblnTextChangedOn = false;
        }

        public void TurnOnTextChanged()
        {
            mblnTextChangedOn = true;
        }

        /// <summary>
        /// Typing refreshes the pop-down filter unless mblnNotUpdateFilter is set.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (mblnTextChangedOn)
            {

                if (!mblnNotUpdateFilter)
                    mobjTextBoxItems.UpdateFilterText(Text);

                if (IsDropDown && mblnAutoCompleteOn)
                {
                    // Autocomplete example: with "Sao" typed and "Sao Paulo" found, the text
                    // becomes "Sao Paulo" with selStart 3 and selLength 6, which highlights "
                    // Paulo" so the next keystroke overwrites it.
                    string firstStartFilter = FindFirstOccurrence(Text);

                    if (firstStartFilter != null)
                    {
                        int selStart = this.TextLength;
                        int selLength = firstStartFilter.Length - selStart;

                        try
                        {
                            // These flags stop the nested assignment from refreshing the filter,
                            // recursing into autocomplete or running the lookup; the finally block
                            // restores them even if Select throws.
                            mblnNotUpdateFilter = true;
                            mblnTextChangedOn = false;
                            TurnOffTextVerification();
                            Text = firstStartFilter;
                            this.Select(selStart, selLength);
                        }
                        finally
                        {
                            TurnOnTextVerification();
                            mblnNotUpdateFilter = false;
                            mblnTextChangedOn = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Backspace and Delete turn autocomplete off so a deleted suffix is not added back at
        /// once; any other key turns it on again.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            Keys key = e.KeyCode;

            if (key == Keys.Back || key == Keys.Delete)
            {
                mblnAutoCompleteOn = false;
            }
            else
            {
                mblnAutoCompleteOn = true;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
        }

        /// <summary>
        /// Handled later through BeginInvoke so that focus has settled when ProcessActivation runs.
        /// This handler receives both the owner form's and the pop-down's Activated events.
        /// </summary>
        void form_Activated(object sender, EventArgs e)
        {
            if (this.IsDisposed == false && this.Handle != IntPtr.Zero)
            {
                EventHandler del = new EventHandler(ProcessActivation);

                this.BeginInvoke(del, sender, e);
            }
        }

        /// <summary>
        /// Reopens the list after reactivation only when the last deactivation did not happen while
        /// the box or list had focus, the box is entered, ShowPopDown is on and the box is not
        /// ReadOnly.
        /// </summary>
        private void ProcessActivation(object sender, System.EventArgs e)
        {
            if (this.IsDisposed == false)
            {
                if (mblnDeactivateToPopDownWnd == false)
                {
                    if (mblnEntered && mblnShowPopDown)
                    {
                        if (!ReadOnly)
                            mobjTextBoxItems.RollDown(this);
                    }
                }
            }
        }


        /// <summary>
        /// When the box or the list still has focus the deactivation is only recorded, so the next
        /// activation does not reopen the list; otherwise the list is rolled up.
        /// </summary>
        private void ProcessDeactivation(object sender, System.EventArgs e)
        {
            if (this.IsDisposed == false)
            {
                mblnDeactivateToPopDownWnd = false;

                if (this.Focused == true || mobjTextBoxItems.Focused == true)
                {
                    mblnDeactivateToPopDownWnd = true;
                    return;
                }

                mobjTextBoxItems.RollUp(this);
            }
        }


        /// <summary>
        /// Posted like activation. The Close branch is taken only when Handle reads as IntPtr.Zero.
        /// </summary>
        void form_Deactivate(object sender, EventArgs e)
        {
            if (this.IsDisposed == false)
            {
                if (this.Handle != IntPtr.Zero)
                {
                    EventHandler del = new EventHandler(ProcessDeactivation);

                    this.BeginInvoke(del, sender, e);
                }
                else
                {
                    mobjTextBoxItems.Close();
                }
            }
        }

        /// <summary>
        /// Only the left button opens the list; PopDown does nothing when the list is already down.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
                PopDown();
        }

        /// <summary>
        /// The wheel is given to the pop-down first and then to the base control.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
                mobjTextBoxItems.ProcessMouseWheel(e);

                base.OnMouseWheel(e);
        }

        /// <summary>
        /// Leaving clears the entered flag, so later form activations no longer reopen the list,
        /// and then rolls the list up.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            mblnEntered = false;

            // Adicionado com o Propósito somento de esconder o tool tip.
            mobjToolTip.Hide(this);

            PopUp();
        }

        /// <summary>
        /// The local source for Simple mode, filtering and PopDown; the reference is fixed and the
        /// contents are edited in place.
        /// </summary>
        [Browsable(false)]
        public Collection<HyperTextItem> Items
        {
            get
            {
                return mobjItems;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Public lookup by exact FilterInfo.Text after setting the filter to that text. It writes
        /// the field directly, bypassing the setter's reference and membership checks, and raises
        /// SelectionChanged even when the item was already selected. Only text-changed handling is
        /// suspended, so the Text setter still runs the private lookup; with no match nothing
        /// changes.
        /// </summary>
        public void SelectItemByText(string text)
        {
            mobjTextBoxItems.UpdateFilterText(text);

            for (int i = 0; i < mobjTextBoxItems.ItemsCount; i++)
            {
                HyperTextBoxItems.FilterInfo filterInfo = mobjTextBoxItems.GetFilterInfo(i, text);

                if (filterInfo.Text == text)
                {
                    this.mobjSelectedItem = filterInfo.Item;

                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, EventArgs.Empty);
                    }

                    try
                    {
                        this.TurnOffTextChanged();
                        this.Text = text;
                    }
                    finally
                    {
                        this.TurnOnTextChanged();
                    }

                    break;
                }
            }
        }

     /// <summary>
     /// Carries the filter state to a count handler, which writes the result to ReturnLength;
     /// ReturnLength is 0 until set.
     /// </summary>
     public class LengthRequiredArgs : EventArgs
            {
                private bool mblnIsFilterOn;
                private int mintReturnLengh;
                string mstrFilterText = string.Empty;

                public LengthRequiredArgs(bool isFilterOn, string filterText) : base()
                {
                    this.mblnIsFilterOn = isFilterOn;
                    this.mstrFilterText = filterText;
                }

                public int ReturnLength
                {
                    get
                    {
                        return mintReturnLengh;
                    }
                    set
                    {
                        mintReturnLengh = value;
                    }
                }

                public bool IsFilterOn
                {
                    get
                    {
                        return mblnIsFilterOn;
                    }
                }

                public string FilterText
                {
                    get
                    {
                        return mstrFilterText;
                    }
                }
            }

            public delegate void LengthRequiredHandler(object sender, LengthRequiredArgs e);

            public delegate void CollectionFillRequiredHandler(object sender, CollectionFillRequireArgs e);

            /// <summary>
            /// Carries the paging offset and filter state to a fill handler, which adds results to
            /// ItemsList; the list starts empty for each request.
            /// </summary>
            public class CollectionFillRequireArgs : EventArgs
            {
                private int mintOffset;
                private List<HyperTextItem> mobjItemsList = new List<HyperTextItem>();
                private bool mblnIsFilterOn;
                string mstrFilterText = string.Empty;


                public CollectionFillRequireArgs(int offset, bool isFilterOn, string filterText) : base()
                {
                    this.mintOffset = offset;
                    this.mblnIsFilterOn = isFilterOn;
                    this.mstrFilterText = filterText;
                }

                public int Offset
                {
                    get
                    {
                        return mintOffset;
                    }
                }

                public List<HyperTextItem> ItemsList
                {
                    get
                    {
                        return mobjItemsList;
                    }
                }

                public bool IsFilterOn
                {
                    get
                    {
                        return mblnIsFilterOn;
                    }
                }

                public string FilterText
                {
                    get
                    {
                        return mstrFilterText;
                    }
                }
            }

            /// <summary>
            /// Simple uses the Items collection; Complex asks the overrides and event handlers.
            /// Simple is the default.
            /// </summary>
            public enum CollectionFillingBehavior
            {
                Simple, 
                Complex
            };

        public event LengthRequiredHandler LengthRequired;
        public event CollectionFillRequiredHandler CollectionFillRequired;
      
        public event EventHandler SelectionChanged;
        public event EventHandler ItemNotInCollection;

        private HyperTextBoxItems mobjTextBoxItems;
        private Form mobjOwnerForm;
        /// <summary>
        /// Set only during autocomplete text replacement, so that the filter stays on the text the
        /// user actually typed.
        /// </summary>
        private bool mblnNotUpdateFilter = false;
        private bool mblnBlocked = false;
        private CollectionFillingBehavior mudtColFillBehavior;
        private bool mblnIsDigits = false;
        private bool mblnTurnOffTextVerification = false;
        /// <summary>
        /// Set around internal selection changes so the SelectedItem setter skips the membership
        /// check.
        /// </summary>
        private bool mblnIgnoreItemExistence = false;
        private HyperTextItem mobjSelectedItem;
        /// <summary>
        /// Tracks whether PopDown has opened the list, so repeated keys and clicks do not reopen
        /// it; PopUp clears it.
        /// </summary>
        private bool mblnIsPopDown = false;
        /// <summary>
        /// Set when the form deactivated while the box or list had focus, which suppresses
        /// reopening on the next activation.
        /// </summary>
        private bool mblnDeactivateToPopDownWnd = false;

        private ToolTip mobjToolTip = new ToolTip();
        private Collection<HyperTextItem> mobjItems = new Collection<HyperTextItem>();
        private bool mblnEntered = false;
        private bool mblnIsDropDown = false;
        private bool mblnShowPopDown = true;
        private bool mblnAutoCompleteOn = true;
        private bool mblnTextChangedOn = true;
        /// <summary>
        /// int.MaxValue means no limit; this is separate from the mask and the base MaxLength.
        /// </summary>
        private int mintMaxLength = int.MaxValue;

        [Browsable(true)]
        public int MaxTextLength
        {
            get
            {
                return mintMaxLength;
            }
            set
            {
                mintMaxLength = value;
            }
        }

        /// <summary>
        /// When true, typed characters that are not numbers are refused in WndProc; pasted or
        /// assigned text is not checked.
        /// </summary>
        [Browsable(true)]
        public bool IsDigits
        {
            get
            {
                return mblnIsDigits;
            }
            set
            {
                mblnIsDigits = value;
            }
        }

    }
}
