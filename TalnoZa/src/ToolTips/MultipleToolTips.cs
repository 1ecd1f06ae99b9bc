using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using TalnoZa.Security;

namespace TalnoZa.ToolTips
{
    /// <summary>
    /// Componente para criar inumeros tool-tips.
    /// </summary>
    public class MultipleToolTips : System.ComponentModel.Component
    {
        /// <summary>
        /// Mapa de tips por controle.
        /// </summary>
        private Hashtable mobjTipsMap = new Hashtable();

        /// <summary>
        /// Construtor.
        /// </summary>
        public MultipleToolTips()
        {
            // Outside design mode, construction fails unless the registration is valid.
            if (!this.DesignMode && !Registration.Instance.IsValid)
                throw new InvalidProgramException();
            InitializeComponent();
        }

        /// <summary>
        /// Cria um ToolTip para o controle
        /// </summary>
        /// <param name="wnd">Control a caso o tool-tip</param>
        /// <param name="tooltipText">Texto do tool-tip</param>
        /// <returns>o ToolTip criado</returns>
        private ToolTip[] CreateToolTip(IWin32Window wnd, string tooltipText)
        {
            // The single tip is shown at Point.Empty, the top-left corner of the window it belongs
            // to.
            ToolTip tip = new ToolTip();
            tip.Tag = new TipInfo(tooltipText, Point.Empty);
            return new ToolTip[] { tip };
        }

        /// <summary>
        /// Cria multiplos tool-tips para o controle
        /// </summary>
        /// <param name="wnd">Control a caso o tool-tip</param>
        /// <param name="tipInfos">Texto dos tool-tips</param>
        /// <returns></returns>
        private ToolTip[] CreateToolTip(IWin32Window wnd, params TipInfo[] tipInfos)
        {
            // One ToolTip is created per TipInfo and carries it in Tag, which ShowAll reads back
            // for text and position. An empty tipInfos stores an empty array, which shows nothing.
            ToolTip tip;
            List<ToolTip> temp = new List<ToolTip>();

            foreach (TipInfo info in tipInfos)
            {
                tip = new ToolTip();
                tip.Tag = info;
                temp.Add(tip);
            }

            return temp.ToArray();
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="container">Container.</param>
        public MultipleToolTips(IContainer container)
        {
            // Adding this component to the container makes the container dispose it along with its
            // other components.
            container.Add(this);

            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Adiciona um tooltip.
        /// </summary>
        public void Add(IWin32Window wnd, string tooltipText)
        {
            // Each window holds at most one entry. A second Add throws until Remove is called.
            if (mobjTipsMap.Contains(wnd))
                throw new InvalidOperationException("Já existe um tip para este controle. Para inserir outro, remova o anterior.");

            ToolTip[] tip = CreateToolTip(wnd,tooltipText);
            mobjTipsMap[wnd] = tip;
        }

        /// <summary>
        /// Adiciona multiplos tooltips para um controle.
        /// </summary>
        public void Add(IWin32Window wnd, params TipInfo[] tipInfos)
        {
            if (mobjTipsMap.Contains(wnd))
                throw new InvalidOperationException("Já existe um tip para este controle. Para inserir outro, remova o anterior.");

            ToolTip[] tip = CreateToolTip(wnd, tipInfos);
            mobjTipsMap[wnd] = tip;
        }

        /// <summary>
        /// Remove o tooltip do controle.
        /// </summary>
        public void Remove(IWin32Window wnd)
        {
            // The Hashtable indexer returns null for an unknown key, so Remove on a window with no
            // tips does nothing. The tips are hidden before the entry is dropped.
            ToolTip[] tipArray = (ToolTip[])this.mobjTipsMap[wnd];
            if (tipArray != null)
            {
                foreach(ToolTip tip in tipArray)
                    tip.Hide(wnd);
                mobjTipsMap.Remove(wnd);
            }
        }

        /// <summary>
        /// Limpa todos os tooltips.
        /// </summary>
        public void Clear()
        {
            // Everything is hidden first; once the map is cleared, the shown tips can no longer be
            // reached through it.
            HideAll();
            mobjTipsMap.Clear();
        }

        /// <summary>
        /// Detecta se o control específicado está visivel.
        /// </summary>
        /// <param name="control">Controle a ser testado.</param>
        /// <returns>true se está visivel e false caso contrario.</returns>
        public bool IsControlVisible(Control control)
        {
            // A 100x30 box at the control's top-left screen corner must fit inside the screen
            // rectangle of every ancestor, except ancestors named "pnlContainer". The control's
            // own Visible property is not read. A control with no parent counts as visible.
            for (Control p = control.Parent; p != null; p = p.Parent)
            {
                Rectangle pRect = p.RectangleToScreen(new Rectangle(Point.Empty, p.Size));
                Rectangle cRect =
                    control.RectangleToScreen(new Rectangle(Point.Empty, control.Size));
                Rectangle cRect2 = cRect;
                cRect2.Width = 100;
                cRect2.Height = 30;
                if (cRect2.Width <= 0)
                    cRect2.Width = 1;
                if (cRect2.Height <= 0)
                    cRect2.Height = 1;
                cRect2.Location = cRect.Location;

                if (p.Name != "pnlContainer" && !pRect.Contains(cRect2))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Faz a apresentação de todos os tooltips
        /// </summary>
        public void ShowAll()
        {
            ToolTip[] tips;
            TipInfo info;
            foreach (IWin32Window wnd in mobjTipsMap.Keys)
            {
                // Each key is cast to Control, so windows passed to Add must be Controls for
                // ShowAll to work.
                tips = (ToolTip[])mobjTipsMap[wnd];
                if (IsControlVisible((Control)wnd))
                    foreach (ToolTip tip in tips)
                    {
                        info = (TipInfo)tip.Tag;
                        tip.Show(info.Text, wnd, info.Position);
                    }
            }
        }

        /// <summary>
        /// Faz o "esconde" de todos os tooltips
        /// </summary>
        public void HideAll()
        {
            // Every tip of every window is hidden, visible or not.
            ToolTip[] tips;
            foreach (IWin32Window wnd in mobjTipsMap.Keys)
            {
                tips = (ToolTip[])mobjTipsMap[wnd];
                foreach (ToolTip tip in tips)
                    tip.Hide(wnd);
            }
        }
        #endregion

        #region Windows Forms
        /// <summary>
        /// Descarrega todos os objetos (incluindo a janela) utilizados pelo controle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializa os componentes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components;
        #endregion
    }
}
