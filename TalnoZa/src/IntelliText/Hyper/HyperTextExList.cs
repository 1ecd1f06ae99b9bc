/*
 * Paints the results of an IntelliText search as a scrolling list of rows, or a gray status
 * message when there are no rows to show. Setting Result resets the scroll position and selection,
 * and setting either Result or State repaints. Every navigation method goes through
 * SetSelectedIndex or SetTopIndex, which clamp both indexes to the rows that exist. OnPaint reads
 * the current state, the top index and the selection to draw only the rows that fit the control's
 * height.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TalnoZa.IntelliText.Hyper
{
    /// <summary>
    /// Lista de resultados do pop-down: desenha uma linha por item do resultado, com os valores
    /// das colunas pesquisadas, e mantém a linha selecionada e a primeira linha visível.
    /// </summary>
    public class HyperTextExList : UserControl
    {
        /// <summary>
        /// Fixed pixel height of every painted row; VisibleRows divides the client height by it.
        /// </summary>
        private const int ROW_HEIGHT = 18;

        private IntelliTextResult mobjResult;
        private PopDownStates mobjState;
        /// <summary>
        /// -1 means nothing is selected, which holds whenever the result has no items.
        /// </summary>
        private int mintSelectedIndex = -1;
        private int mintTopIndex = 0;

        public HyperTextExList()
        {
            // ResizeRedraw repaints on every resize because the number of visible rows depends on
            // the height.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        /// <summary>
        /// Um novo resultado volta ao topo e seleciona a primeira linha, se houver.
        /// </summary>
        public IntelliTextResult Result
        {
            get { return mobjResult; }
            set
            {
                mobjResult = value;
                mintTopIndex = 0;
                // An empty or null result leaves the selection at -1, so SelectedIndex tells
                // callers there is nothing to pick.
                mintSelectedIndex = (ItemsCount > 0) ? 0 : -1;
                Invalidate();
            }
        }

        public PopDownStates State
        {
            get { return mobjState; }
            set
            {
                mobjState = value;
                Invalidate();
            }
        }

        public int SelectedIndex
        {
            get { return mintSelectedIndex; }
        }

        private int ItemsCount
        {
            get { return (mobjResult == null || mobjResult.Items == null) ? 0 : mobjResult.Items.Length; }
        }

        private int VisibleRows
        {
            // Never below 1, so paging still moves on a control shorter than one row: a 60-pixel
            // height gives 60 / 18 = 3 rows.
            get { return Math.Max(1, ClientSize.Height / ROW_HEIGHT); }
        }

        public void ScrollUp()
        {
            SetTopIndex(mintTopIndex - 1);
        }

        public void ScrollDown()
        {
            SetTopIndex(mintTopIndex + 1);
        }

        public void SelectionUp()
        {
            SetSelectedIndex(mintSelectedIndex - 1);
        }

        public void SelectionDown()
        {
            SetSelectedIndex(mintSelectedIndex + 1);
        }

        public void PageUp()
        {
            SetSelectedIndex(mintSelectedIndex - VisibleRows);
        }

        public void PageDown()
        {
            SetSelectedIndex(mintSelectedIndex + VisibleRows);
        }

        private void SetTopIndex(int index)
        {
            // The top stops where the last page is full: 10 items and 3 visible rows give at most
            // 7; with fewer items than rows the negative bound is raised to 0.
            index = Math.Min(index, ItemsCount - VisibleRows);
            mintTopIndex = Math.Max(0, index);
            Invalidate();
        }

        /// <summary>
        /// A seleção fica entre a primeira e a última linha e rola a lista para ficar visível.
        /// </summary>
        private void SetSelectedIndex(int index)
        {
            // With no items the selection keeps -1 instead of being clamped to 0.
            if (ItemsCount == 0)
                return;

            // The selection is clamped first, then the list scrolls only as far as needed: top 0,
            // 3 rows, selection 3 gives top 3 - 3 + 1 = 1.
            mintSelectedIndex = Math.Max(0, Math.Min(index, ItemsCount - 1));
            if (mintSelectedIndex < mintTopIndex)
                SetTopIndex(mintSelectedIndex);
            else if (mintSelectedIndex >= mintTopIndex + VisibleRows)
                SetTopIndex(mintSelectedIndex - VisibleRows + 1);
            Invalidate();
        }

        private string GetRowText(IntelliTextResultItem item)
        {
            string[] strValues = new string[mobjResult.SearchMembers.Length];
            for (int i = 0; i < strValues.Length; i++)
            {
                object value = item.Row[mobjResult.SearchMembers[i]];
                // Dates show as short dates in the current culture, and other values use ToString;
                // each search column becomes one part, joined with " - ".
                strValues[i] = (value is DateTime) ? ((DateTime)value).ToShortDateString() : value.ToString();
            }
            return string.Join(" - ", strValues);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            string strMessage = null;
            switch (mobjState)
            {
                case PopDownStates.WaitForTyping:
                    strMessage = "Digite o texto para pesquisar...";
                    break;
                case PopDownStates.WaitForSearch:
                    strMessage = "Pesquisando...";
                    break;
                case PopDownStates.Error:
                    strMessage = "Erro na pesquisa.";
                    break;
                case PopDownStates.ShowResults:
                    if (ItemsCount == 0)
                        strMessage = "Nenhum item encontrado.";
                    break;
            }

            if (strMessage != null)
            {
                e.Graphics.DrawString(strMessage, Font, Brushes.Gray, new PointF(4, 4));
                return;
            }
            // Any state without a message, other than ShowResults, leaves the list blank.
            if (mobjState != PopDownStates.ShowResults)
                return;

            // Only rows from the top index that fit in the client height are drawn.
            for (int i = mintTopIndex; i < ItemsCount && i < mintTopIndex + VisibleRows; i++)
            {
                Rectangle rect = new Rectangle(0, (i - mintTopIndex) * ROW_HEIGHT, ClientSize.Width, ROW_HEIGHT);
                Brush textBrush = Brushes.Black;
                if (i == mintSelectedIndex)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
                    textBrush = SystemBrushes.HighlightText;
                }
                StringFormat objFormat = new StringFormat();
                objFormat.LineAlignment = StringAlignment.Center;
                objFormat.Trimming = StringTrimming.EllipsisCharacter;
                e.Graphics.DrawString(GetRowText(mobjResult.Items[i]), Font, textBrush, rect, objFormat);
            }
        }
    }
}
