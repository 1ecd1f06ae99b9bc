namespace TalnoZa.IntelliText.Hyper {
    
    
    public class HyperTextBoxEx : System.Windows.Forms.MaskedTextBox {


        #region Region

        public HyperTextBoxEx() {
            this.InitializeComponent();

            mobjWaitTypingTimer = new System.Windows.Forms.Timer();
            mobjWaitTypingTimer.Tick += new System.EventHandler(this.mobjWaitTypingTimer_Tick);
            mobjWaitTypingTimer.Interval = 1000;

            mobjPopDown.Activated += new System.EventHandler(this.mobjPopDown_Activated);
            mobjPopDown.Deactivate += new System.EventHandler(this.mobjPopDown_Deactivate); 
        }

        void mobjPopDown_Activated(object sender, System.EventArgs e)
        {
            mblnIsPopDownActive = true;
        }

        void mobjPopDown_Deactivate(object sender, System.EventArgs e)
        {
            mblnIsPopDownActive = false; 
        }

        void mobjWaitTypingTimer_Tick(object sender, System.EventArgs e)
        {            
            mobjPopDown.State = PopDownStates.WaitForSearch;
            mobjWaitTypingTimer.Stop();

            if (mobjSearchController != null) 
            {
                mobjSearchController.Cancelled = true; 
            }

            string strSearch = this.Text;
            mobjSearchController = new SearchController(strSearch);
            System.Threading.ThreadPool.QueueUserWorkItem(SearchAsync, mobjSearchController);                                                
        }

        void SearchAsync(object state)
        {
            SearchController objController = (SearchController)state;
            if(objController.Cancelled)
            {
                return;
            }
            IntelliTextResult objResult = mobjIntelliTextModel.Select(0, SEARCH_ITEMS_LENGTH, objController.SearchText);
            objController.SearchResult = objResult; 
            lock (objController)
            {
                if (objController.Cancelled == false)
                {
                    try
                    {
                        this.BeginInvoke(new System.Threading.WaitCallback(ShowSearchResults), objController); 
                    }
                    catch
                    {
                    }
                }
            }
        }
        
        void ShowSearchResults(object state)
        {
            SearchController objController = (SearchController)state; 
            mobjPopDown.ShowResults((IntelliTextResult) objController.SearchResult);
        }

        void UpdatePopDownPosition()
        {
            if (mblnIsPopDown)
            {
                System.Drawing.Rectangle objArea = base.RectangleToScreen(new System.Drawing.Rectangle(0, base.Height, base.Width, base.Height + 100));
                mobjPopDown.SetBounds(objArea.X, objArea.Y, objArea.Width, objArea.Height);
            }
        }

        void ShowPopDown(bool resetState)
        {
            if (!mblnIsPopDown)
            {
                if (mobjOwnerForm != null)
                {
                    mobjOwnerForm.Deactivate -= new System.EventHandler(this.mobjOwnerForm_Deactivate);
                }
                if (resetState)
                {
                    mobjPopDown.State = PopDownStates.None;
                }
                mobjPopDown.Show();
                try
                {
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        UpdatePopDownPosition();
                    }));
                }
                catch
                {
                }

                base.Focus();
                if (mobjOwnerForm != null)
                {
                    mobjOwnerForm.Deactivate += new System.EventHandler(this.mobjOwnerForm_Deactivate);
                }
                mblnIsPopDown = true;
            }
        }

        void HidePopDown()
        {
            if (mblnIsPopDown)
            {
                mobjPopDown.Hide();
                mblnIsPopDown = false;
            }
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);

            mblnIsEntered = true;

            if (mobjOwnerForm == null)
            {
                mobjOwnerForm = base.FindForm();
                mobjOwnerForm.Activated += new System.EventHandler(this.mobjOwnerForm_Activated);
                mobjOwnerForm.Deactivate += new System.EventHandler(this.mobjOwnerForm_Deactivate);
                mobjOwnerForm.Move += new System.EventHandler(this.mobjOwnerForm_Move); 
            }
        }

        void mobjOwnerForm_Move(object sender, System.EventArgs e)
        {
            UpdatePopDownPosition();
        }

        private void mobjOwnerForm_Deactivate(object sender, System.EventArgs e)
        {                        
            if (!base.IsDisposed)
            {
                try
                {
                    mblnPopDownDeactivated = false;
                    if (base.Focused || mobjPopDown.Focused)
                    {
                        mblnPopDownDeactivated = true;
                    }
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            if (mblnIsPopDownActive)
                            {
                                base.Focus();
                            }
                            else
                            {
                                this.HidePopDown();
                            }
                        }
                    }), this, System.EventArgs.Empty);
                }
                catch
                {
                }
            }
        }

        private void mobjOwnerForm_Activated(object sender, System.EventArgs e)
        {            
            if (!base.IsDisposed)
            {
                try
                {
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        if (!this.IsDisposed && mblnPopDownDeactivated && !this.ReadOnly && mblnIsEntered)
                        {
                            this.ShowPopDown(false);
                        }
                    }), this, System.EventArgs.Empty);
                }
                catch
                {
                }
            }            
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);

            mblnIsEntered = false;
            HidePopDown();                             
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Delta > 0)
            {
                mobjPopDown.ScrollUp();
            }
            else
            {
                mobjPopDown.ScrollDown();
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            Win32.WindowMessages objWindowMessage = (Win32.WindowMessages)m.Msg;
            switch (objWindowMessage)
            {
                #region WM_KEYDOWN
                case Win32.WindowMessages.WM_KEYDOWN:
                    System.Windows.Forms.Keys objKey = (System.Windows.Forms.Keys)(int)m.WParam;
                    switch (objKey)
                    {
                        #region VK_ESCAPE
                        case System.Windows.Forms.Keys.Escape:
                            this.HidePopDown();
                            break;
                        #endregion
                        #region VK_DELETE
                        case System.Windows.Forms.Keys.Delete:
                            mobjPopDown.State = PopDownStates.WaitForTyping;
                            mobjWaitTypingTimer.Stop();
                            break;
                        #endregion
                        #region VK_BACK
                        case System.Windows.Forms.Keys.Back:                            
                            break;
                        #endregion
                        #region VK_RETURN
                        case System.Windows.Forms.Keys.Return:                                                        
                            break;
                        #endregion
                        #region default:
                        default:
                            this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                            {
                                if (string.IsNullOrEmpty(this.Text.Trim()))
                                {
                                    HidePopDown();
                                }
                            }));
                            this.ShowPopDown(true);
                            break;
                        #endregion
                    }
                    objKey = (System.Windows.Forms.Keys)(int)m.WParam;
                    switch (objKey)
                    {
                        #region VK_RETURN/VK_TAB
                        case System.Windows.Forms.Keys.Return:
                        case System.Windows.Forms.Keys.Tab:
                            {
                                this.Parent.SelectNextControl(this, true, true, true, true);
                                this.Parent.SelectNextControl(this, true, true, true, true);
                                return;
                            }
                        #endregion
                        #region VK_UP
                        case System.Windows.Forms.Keys.Up:                                                        
                            {
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    if (this.Enabled && !this.ReadOnly && mobjPopDown.Visible)
                                    {
                                        mobjPopDown.SelectionUp();
                                    }
                                }));                                                                
                                return;
                            }
                        #endregion
                        #region VK_DOWN
                        case System.Windows.Forms.Keys.Down:                                                        
                            {
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    if (this.Enabled && !this.ReadOnly && mobjPopDown.Visible)
                                    {
                                        mobjPopDown.SelectionDown();
                                    }
                                }));
                                return;
                            }
                        #endregion
                        #region VK_PRIOR
                        case System.Windows.Forms.Keys.Prior:                                                        
                            {
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    if (this.Enabled && !this.ReadOnly && mobjPopDown.Visible)
                                    {
                                        mobjPopDown.PageUp();
                                    }
                                }));
                                return;
                            }
                        #endregion
                        #region VK_PGDN
                        case System.Windows.Forms.Keys.Next:                                                        
                            {
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    if (this.Enabled && !this.ReadOnly && mobjPopDown.Visible)
                                    {
                                        mobjPopDown.PageDown();
                                    }
                                }));
                                return;
                            }
                        #endregion
                        #region default:
                        default:
                            {                                
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    if (base.TextLength > 0)
                                    {
                                        if (mobjPopDown.State == PopDownStates.WaitForTyping)
                                        {
                                            mobjWaitTypingTimer.Start();
                                        }
                                    }
                                    else
                                    {
                                        this.HidePopDown();
                                    }
                                }));
                                break;
                            }
                        #endregion
                    }
                    break;
                #endregion
                #region WM_CHAR
                case Win32.WindowMessages.WM_CHAR:
                    System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)(int)m.WParam;
                    if (key == System.Windows.Forms.Keys.Return)
                    {
                        return;
                    }
                    char objChar = (char)(int)m.WParam;
                    if (char.IsControl(objChar) == false)
                    {
                        if (base.TextLength >= miMaxLength)
                        {
                            return;
                        }
                    }

                    if (mblnAcceptOnlyNumbers)
                    {
                        if (!char.IsNumber(objChar) && objChar != '\b')
                        {
                            return;
                        }
                    }

                    mobjPopDown.State = PopDownStates.WaitForTyping;
                    mobjWaitTypingTimer.Stop(); 
                    break;
                #endregion                
            }
            base.WndProc(ref m);           
        }

        #endregion
        [System.ComponentModel.Browsable(true)]
        public int MaxLength
        {
            get
            {
                return miMaxLength;
            }
            set
            {
                miMaxLength = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AcceptOnlyNumbers
        {
            get
            {
                return mblnAcceptOnlyNumbers;
            }
            set
            {
                mblnAcceptOnlyNumbers = value;
            }
        }
        
        protected override void Dispose(bool disposing) {            
            if (disposing && (this.components != null))
            {                                
                this.components.Dispose();
            }            
            base.Dispose(disposing);
        }                

        #region Declarações

        private bool mblnAcceptOnlyNumbers = false;
        private int SEARCH_ITEMS_LENGTH = 50; 

        private System.Windows.Forms.Form mobjOwnerForm = null;
        private bool mblnIsEntered = false;
        private bool mblnPopDownDeactivated = false;
        private bool mblnIsPopDown = false;
        private bool mblnIsPopDownActive = false;
        private HyperTextExPopDown mobjPopDown = new HyperTextExPopDown();
        private IntelliTextModel mobjIntelliTextModel = new IntelliTextModelTest();
        private SearchController mobjSearchController = null;
        private int miMaxLength = int.MaxValue;
        private System.Windows.Forms.Timer mobjWaitTypingTimer; 
        private System.ComponentModel.IContainer components;
        #endregion

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #region Classes

        class SearchController
        {
            bool mblnCancelled = false;
            IntelliTextResult mobjSearchResult = null;
            string msSearchText = string.Empty;

            public SearchController(string searchText)
            {
                this.msSearchText = searchText;
            }

            public IntelliTextResult SearchResult
            {
                get
                {
                    return mobjSearchResult;
                }
                set
                {
                    mobjSearchResult = value; 
                }
            }

            public string SearchText
            {
                get
                {
                    return msSearchText; 
                }
            }

            public bool Cancelled
            {
                get
                {
                    return mblnCancelled;
                }
                set
                {
                    mblnCancelled = value;
                }
            }
        }

        #endregion
    }
}
