using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using TalnoZa.Security;

namespace TalnoZa
{
    /// <summary>
    /// Controle da seção de lista.
    /// </summary>
    public class ListSectionItemsControl : UserControl
    {
        // Constantes.
        private const int IMAGE_Y_OFFSET = 10;
        /// <summary>
        /// TITLE_Y_SIZE sets the height of each text line in a row. Plus 4, it is also the top of
        /// the first row, which keeps that row below the 16 px up button.
        /// </summary>
        private const int TITLE_Y_SIZE = 20;
        private const int HORIZONTAL_SIZE = 100;
        /// <summary>
        /// Row height. Rows are laid out every VERTICAL_SIZE + 10 = 55 px, so a 10 px gap separates
        /// neighbouring rows.
        /// </summary>
        private const int VERTICAL_SIZE = 45;
        /// <summary>
        /// Marks the absence of a hover or selection. SelectedIndex is set to it whenever the
        /// selected item is changed, removed or cleared.
        /// </summary>
        private const int NO_ITEM = -1;
        /// <summary>
        /// ROUND_K is the diameter of the corner pies and ROUND_RADIO is half of it.
        /// FillRoundRectangle relies on ROUND_K being exactly 2 * ROUND_RADIO so the edge strips
        /// meet the corner pies without gaps.
        /// </summary>
        private const int ROUND_RADIO = 5;
        private const int ROUND_K = 10;

        // Private fields
        private Collection<ListSectionItem> mobjItemCollection = new Collection<ListSectionItem>();
        /// <summary>
        /// The enabled flags are recomputed on every paint. The mouse handlers act on the values
        /// left by the last paint.
        /// </summary>
        private bool mblnIsUpButtonPressed;
        private bool mblnIsUpButtonEnabled;
        private bool mblnIsDownButtonPressed;
        private bool mblnIsDownButtonEnabled;
        /// <summary>
        /// Hover and selection hold collection indexes with mintOffset already added, not visible
        /// row positions.
        /// </summary>
        private int miHoverIndex = NO_ITEM;
        private int miSelectedIndex = NO_ITEM;
        private bool mblnIsMouseDown;
        /// <summary>
        /// Index of the item drawn in the top row. MoveOffsetUp and MoveOffsetDown keep it at or
        /// above 0 and, when the collection is not empty, at or below Count - 1.
        /// </summary>
        private int mintOffset = 0;

        // Designer fields
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Evento disparado quando o índice do item selecionado é alterado.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Construtor.
        /// 
        /// Inicializa todos os elementos do controle e registra os eventos da coleção
        /// ItemCollection
        /// </summary>
        public ListSectionItemsControl()
        {
            // Se esta rodando como aplicação, obriga o usuário a efetuar o registro
            // do controle.
            if (!this.DesignMode && !Registration.Instance.IsValid)
                throw new InvalidProgramException();

            // Inicializa os campos do designer
            this.InitializeComponent();

            // The whole control is painted in OnPaint into a back buffer, so the frequent
            // invalidates from hover changes do not flicker. ResizeRedraw is needed because the
            // row layout depends on both Width and Height.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Selectable lets the control take focus, so WndProc receives the WM_KEYDOWN messages
            // used for arrow navigation.
            this.SetStyle(ControlStyles.Selectable, true);

            // Registra eventos da coleção.
            this.mobjItemCollection.OnClearCompleteEvent += new Collection<ListSectionItem>.ClearHandler(mobjItemCollection_OnClearCompleteEvent);
            this.mobjItemCollection.OnClearEvent += new Collection<ListSectionItem>.ClearHandler(mobjItemCollection_OnClearEvent);
            this.mobjItemCollection.OnInsertCompleteEvent += new Collection<ListSectionItem>.InsertHandler(mobjItemCollection_OnInsertCompleteEvent);
            this.mobjItemCollection.OnInsertEvent += new Collection<ListSectionItem>.InsertHandler(mobjItemCollection_OnInsertEvent);
            this.mobjItemCollection.OnRemoveCompleteEvent += new Collection<ListSectionItem>.RemoveHandler(mobjItemCollection_OnRemoveCompleteEvent);
            this.mobjItemCollection.OnRemoveEvent += new Collection<ListSectionItem>.RemoveHandler(mobjItemCollection_OnRemoveEvent);
            this.mobjItemCollection.OnSetCompleteEvent += new Collection<ListSectionItem>.SetHandler(mobjItemCollection_OnSetCompleteEvent);
            this.mobjItemCollection.OnSetEvent += new Collection<ListSectionItem>.SetHandler(mobjItemCollection_OnSetEvent);
        }
        
        /// <summary>
        /// Chamado quando um item está sendo alterado.
        /// Verifica se o índice do item selecionado coincide com o que está sendo alterado e, caso sim
        /// desmarca o item selecionado.
        /// </summary>
        /// <param name="index">Índice do item.</param>
        /// <param name="oldValue">Valor antigo.</param>
        /// <param name="newValue">Valor novo.</param>
        private void mobjItemCollection_OnSetEvent(int index, object oldValue, object newValue)
        {
            // Only a selection at exactly this index is cleared. A selection at any other index
            // keeps its number.
            if (index == this.SelectedIndex)
                this.SelectedIndex = NO_ITEM;
        }

        /// <summary>
        /// Chamado quando um item é alterado.
        /// Apenas ativa o repaint.
        /// </summary>
        /// <param name="index">Índice do item</param>
        /// <param name="oldValue">Antigo valor.</param>
        /// <param name="newValue">Novo valor</param>
        private void mobjItemCollection_OnSetCompleteEvent(int index, object oldValue, object newValue)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Chamado quando um item está sendo removido.
        /// </summary>
        /// <param name="index">Índice do item.</param>
        /// <param name="value">Instância do item.</param>
        private void mobjItemCollection_OnRemoveEvent(int index, object value)
        {
            // Same rule as on set: only a selection equal to the removed index is dropped. A
            // selection after it is shifted back so it keeps the same item.
            if (index == this.SelectedIndex)
                this.SelectedIndex = NO_ITEM;
            else if (index < this.miSelectedIndex)
                this.miSelectedIndex--;
        }

        /// <summary>
        /// Chamado quando um item é removido da coleção.
        /// Apenas ativa o repaint.
        /// </summary>
        private void mobjItemCollection_OnRemoveCompleteEvent(int index, object value)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Chamado quando um item está sendo inserido na coleção.
        /// Desmarca a seleção atual se o índice do item selecionado for
        /// igual ao índice do item sendo inserido.
        /// </summary>
        private void mobjItemCollection_OnInsertEvent(int index, object value)
        {
            // Only a selection equal to the insert position is dropped. A selection after it is
            // shifted forward so it keeps the same item.
            if (index == this.SelectedIndex)
                this.SelectedIndex = NO_ITEM;
            else if (index < this.miSelectedIndex)
                this.miSelectedIndex++;
        }

        /// <summary>
        /// Chamado quando um item é inserido na coleção.
        /// Apenas chamado o repaint.
        /// </summary>
        private void mobjItemCollection_OnInsertCompleteEvent(int index, object value)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Chamado quando a coleção está sendo limpa.
        /// </summary>
        private void mobjItemCollection_OnClearEvent()
        {
            // A clear always drops the selection. Through SelectedIndex this raises
            // SelectedIndexChanged if something was selected.
            this.SelectedIndex = NO_ITEM;
        }

        /// <summary>
        /// Chamado quando a coleção é limpa.
        /// Apenas chama o repaint.
        /// </summary>
        private void mobjItemCollection_OnClearCompleteEvent()
        {
            this.Invalidate();
        }

        #region Drawing Methods

        /// <summary>
        /// Desenha um retangulo com os entalhes nas bordas.
        /// </summary>
        /// <param name="g">Objeto grafico onde sera pintada a superficie.</param>
        /// <param name="rect">Retangulo de area onde será pintada a superficie.</param>
        /// <param name="brush">Pincel toulizado com o qual será pintada a superficie.</param>
        private void FillRoundRectangle(Graphics g, Rectangle rect, Brush brush)
        {
            // Pinta as rodas.
            g.FillPie(brush, rect.Left, rect.Top, ROUND_K, ROUND_K, -180, 90);
            // GDI+ angles run clockwise from the positive x axis. Start angles -180, -90, 0 and
            // 90, each with a 90 degree sweep, give the top-left, top-right, bottom-right and
            // bottom-left quarters of a ROUND_K circle.
            g.FillPie(brush, rect.Right - ROUND_K, rect.Top, ROUND_K, ROUND_K, -90, 90);
            g.FillPie(brush, rect.Right - ROUND_K, rect.Bottom - ROUND_K, ROUND_K, ROUND_K, 00, 90);
            g.FillPie(brush, rect.Left, rect.Bottom - ROUND_K, ROUND_K, ROUND_K, 90, 90);

            // Pinta as bordas.
            Rectangle limpo = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
            // The interior shrinks by ROUND_RADIO on each side, so a 135x45 rect gives a 125x35
            // block at (X+5, Y+5). The four strips below fill the 5 px band between the corner
            // pies; for example, the top strip is Width - 10 = 125 wide.
            limpo.Inflate(-ROUND_RADIO, -ROUND_RADIO);
            g.FillRectangle(brush, limpo);
            g.FillRectangle(brush, rect.Left + ROUND_RADIO, rect.Top, rect.Width - ROUND_K, ROUND_RADIO);
            g.FillRectangle(brush, rect.Left, rect.Top + ROUND_RADIO, ROUND_RADIO, rect.Height - ROUND_K);
            g.FillRectangle(brush, rect.Left + ROUND_RADIO, rect.Bottom - ROUND_RADIO, rect.Width - ROUND_K, ROUND_RADIO);
            g.FillRectangle(brush, rect.Right - ROUND_RADIO, rect.Top + ROUND_RADIO, ROUND_RADIO, rect.Height - ROUND_K);
        }

        /// <summary>
        /// Cria o retangulo onde será pintada a superficie.
        /// </summary>
        /// <returns>Retangulo onde sera pintada a superficie.</returns>
        private Rectangle[] CreateRectangles()
        {
            // Rows start at y = 24 and step by 55. A row is added while its top is at or above
            // Height, so the last row may extend past the bottom edge. With Height 173, rows start
            // at 24, 79 and 134, and 189 stops the loop.
            List<Rectangle> rectList = new List<Rectangle>();
            for (int y = TITLE_Y_SIZE + 4; y <= this.Height; y += VERTICAL_SIZE + 10)
            {
                Rectangle rect = new Rectangle();

                // Rows are 90% of the width and centred. With Width 150, a row is 135 wide at X =
                // (150 - 135) / 2 = 7, using integer division.
                rect.Width = (int)((float)this.Width * 0.90f);
                rect.Height = VERTICAL_SIZE;
                rect.X = (this.Width - rect.Width) / 2;
                rect.Y = y;
                rectList.Add(rect);
            }
            return rectList.ToArray();
        }

        /// <summary>
        /// Desenha a seleção da bolha.
        /// </summary>
        /// <param name="g">Objeto grafico onde a bolha será pintada.</param>
        /// <param name="rect">Retangulo onde será pintada a bolha.</param>
        /// <param name="index">Indice do item da coleção.</param>
        private void DrawSelectionLayer(Graphics g, Rectangle rect, int index)
        {
            // Pinta a sombra.
            if (this.miSelectedIndex == index)
            {
                // The selection returns early, so a selected row never shows the hover or pressed
                // look. The shadow is drawn first, offset 7 px, so the selection drawn after it
                // partly covers it.
                Rectangle shadow = rect;
                shadow.Offset(7, 7);
                CaldazoControlDraw.DrawShadow(g, shadow, Color.Silver);
                CaldazoControlDraw.DrawSelection(g, rect, SelectionStates.Normal);
                return;
            }

            // Pinta o efeito do mouse.
            if (miHoverIndex == index)
            {
                // The pressed look needs both the pointer over this row and a mouse press that
                // began outside the nav buttons.
                if (mblnIsMouseDown)
                {
                    CaldazoControlDraw.DrawSelection(g, rect, SelectionStates.Pressed);
                    return;
                }
                CaldazoControlDraw.DrawSelection(g, rect, SelectionStates.Over);
                return;
            }
        }

        /// <summary>
        /// Desenha a imagem contida no item.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="index"></param>
        private void DrawImageLayer(Graphics g, Rectangle rect, int index)
        {
            // Desenha a imagem contida no item.
            ListSectionItem item = mobjItemCollection[index];
            // An item without ImageIcon draws only text. The image is drawn at its own size, 2 px
            // in and IMAGE_Y_OFFSET down; text starts 40 px in, so icons wider than 38 px run
            // under the title.
            Image img = item.ImageIcon;
            if (img == null)
                return;
            g.DrawImage(img, rect.X + 2, rect.Y + IMAGE_Y_OFFSET);
        }

        /// <summary>
        /// Desenha o texto contido no item.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="index"></param>
        private void DrawTitleLayer(Graphics g, Rectangle rect, int index)
        {
            // The title line starts 40 px in and 5 px down. Intersect clips it to the row. For a
            // row at X 7 that is 135 wide, the text box becomes X 47 and 95 wide.
            RectangleF tRect = new RectangleF();
            tRect.X = rect.X + 40;
            tRect.Y = rect.Y + 5;
            tRect.Width = rect.Width;
            tRect.Height = TITLE_Y_SIZE;
            tRect.Intersect(CaldazoUtils.ToRectangleF(rect));

            // The subtitle occupies rect.Y + 20 to rect.Y + 40, inside the 45 px row, and is drawn
            // bold.
            RectangleF tRect2 = CaldazoUtils.ToRectangleF(rect);
            tRect2.X = rect.X + 40;
            tRect2.Y = rect.Y + TITLE_Y_SIZE;
            tRect2.Width = rect.Width;
            tRect2.Height = TITLE_Y_SIZE;
            tRect2.Intersect(CaldazoUtils.ToRectangleF(rect));

            ListSectionItem item = mobjItemCollection[index];

            // NoWrap with EllipsisCharacter keeps each text on one line and cuts long text with an
            // ellipsis, so a title cannot spill into the subtitle line.
            StringFormat sFormat = new StringFormat(StringFormatFlags.NoWrap);
            sFormat.Alignment = StringAlignment.Near;
            sFormat.LineAlignment = StringAlignment.Center;
            sFormat.Trimming = StringTrimming.EllipsisCharacter;

            Brush titleBrush = null;
            Font titleFont = null;

            titleBrush = new SolidBrush(Color.Black);
            titleFont = this.Font;

            g.DrawString(item.Title, titleFont, titleBrush, tRect, sFormat);
            using (Font subTitleFont = new Font(this.Font, FontStyle.Bold))
                g.DrawString(item.SubTitle, subTitleFont, titleBrush, tRect2, sFormat);
            titleBrush.Dispose();
            sFormat.Dispose();
        }

        /// <summary>
        /// Desenha um item na janela.
        /// </summary>
        /// <param name="g">Objeto grafico onde a será desenhado o item.</param>
        /// <param name="rect">Retangulo da area onde os itens serão desenhados.</param>
        /// <param name="index">Indice no itemm.</param>
        private void DrawItem(Graphics g, Rectangle rect, int index)
        {
            // The selection is drawn first so the icon and text paint over the highlight.
            DrawSelectionLayer(g, rect, index);
            DrawImageLayer(g, rect, index);
            DrawTitleLayer(g, rect, index);
        }
        #endregion

        /// <summary>
        /// Verifica se o mouse está contido no retangulo.
        /// </summary>
        /// <param name="rect">Retangulo.</param>
        /// <returns>true se estiver contido e false caso contrário.</returns>
        private bool HitTest(Rectangle rect)
        {
            // HitTest reads the current cursor position, not event coordinates, so OnPaint can use
            // it too. Right and Bottom count as inside, unlike Rectangle.Contains.
            Point p = this.PointToClient(Cursor.Position);
            if (p.X >= rect.X && p.Y >= rect.Y && p.X <= rect.Right && p.Y <= rect.Bottom)
                return true;
            return false;
        }

        /// <summary>
        /// Verifica se o mouse esta em cima de algum item.
        /// </summary>
        /// <returns>Indice do item encontrado. Caso nenhum item seja encontrado retorna NO_ITEM.</returns>
        private int GetItemIndexOverMouse()
        {
            // Returns mintOffset plus the row position. Over a row with no item, the result is at
            // or past Count, so callers must compare it with Count.
            Rectangle[] recList = CreateRectangles();
            int index = 0;
            foreach (Rectangle rect in recList)
            {
                if (HitTest(rect))
                    return index + mintOffset;
                index++;
            }
            return NO_ITEM;
        }

        #region Offset
        /// <summary>
        /// Modifica a posição do scroll.
        /// </summary>
        private void MoveOffsetUp()
        {
            // Clamps at 0, so the top item is the furthest the list scrolls up.
            if (--mintOffset < 0)
                mintOffset = 0;
            this.Invalidate();
        }

        /// <summary>
        /// Modifica a posição do scroll.
        /// </summary>
        private void MoveOffsetDown()
        {
            // Clamps at Count - 1, so at most the last item can be brought to the top row. With an
            // empty collection this yields -1, and the next check brings it back to 0.
            if (++mintOffset >= this.mobjItemCollection.Count)
                mintOffset = this.mobjItemCollection.Count - 1;
            if (mintOffset < 0)
                mintOffset = 0;
            this.Invalidate();
        }
        #endregion

        #region Override methods
        /// <summary>
        /// Sobrecarga do evento MouseMove.
        /// 
        /// Verifica se o mouse está em cima de algum item e, caso esteja,
        /// pinta o item.
        /// </summary>
        /// <param name="e">Parametros do evento.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int index = GetItemIndexOverMouse();

            // Over a row past the last item, hover is cleared without a repaint or a cursor
            // change.
            if (index >= this.mobjItemCollection.Count)
            {
                this.miHoverIndex = NO_ITEM;
                return;
            }

            // OnMouseMove only requests the repaint. OnPaint resets miHoverIndex and sets it again
            // from the cursor position.
            if (index != this.miHoverIndex)
                this.Invalidate();

            if (index != NO_ITEM)
            {
                // The cursor is compared before it is assigned, so it is not reset on every mouse
                // move.
                if (this.Cursor != Cursors.Hand)
                    this.Cursor = Cursors.Hand;
                return;
            }

            if (this.Cursor != Cursors.Arrow)
                this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Sobrecarga do evento MouseDown
        /// Realiza o efeito de pressionar
        /// </summary>
        /// <param name="e">Parametros do evento.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The nav buttons scroll by one item per press. They do not set mblnIsMouseDown, so no
            // row shows the pressed look while a button is held.
            if (GetUpButtonRect().Contains(e.Location))
            {
                if (this.mblnIsUpButtonEnabled)
                    this.mblnIsUpButtonPressed = true;
                if (this.mblnIsUpButtonEnabled)
                    this.MoveOffsetUp();
            }
            else if (GetDownButtonRect().Contains(e.Location))
            {
                if (this.mblnIsDownButtonEnabled)
                    this.mblnIsDownButtonPressed = true;
                if (this.mblnIsDownButtonEnabled)
                    this.MoveOffsetDown();
            }
            else
                this.mblnIsMouseDown = true;

            this.Invalidate();
        }

        /// <summary>
        /// Sobrecarga do evento MouseUp.
        /// Realiza o efeito de liberado.
        /// </summary>
        /// <param name="e">Parametros do evento.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Releasing the button clears every pressed state, wherever the release happens.
            this.mblnIsUpButtonPressed = this.mblnIsDownButtonPressed = false;
            this.mblnIsMouseDown = false;
            this.Invalidate();
        }

        /// <summary>
        /// Sobrecarga do evento MouseClick.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Se o clique acontece sobre os botôes de navegação, ignora.
            if (this.GetUpButtonRect().Contains(e.Location))
                return;
            if (this.GetDownButtonRect().Contains(e.Location))
                return;

            int index = GetItemIndexOverMouse();
            if (index != NO_ITEM)
            {
                // Clicking a row past the last item does nothing.
                if (index >= this.mobjItemCollection.Count)
                    return;
                // Caso encontre indice válido, marca.
                this.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Sobrecarga do evento MouseWheel.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Each wheel event scrolls one item whatever the size of Delta, and a Delta of 0 is
            // ignored.
            if (e.Delta > 0)
                this.MoveOffsetUp();
            else if (e.Delta < 0)
                this.MoveOffsetDown();
        }

        /// <summary>
        /// Obtém o retangulo sobre o qual o botão para cima está localizado.
        /// </summary>
        /// <returns>Retângulo onde está o botão para cima.</returns>
        private Rectangle GetUpButtonRect()
        {
            // The up button is the top 16 px strip across the full width. Rows start at 24, so
            // they never reach under it.
            return new Rectangle(0, 0, this.Width, 16);
        }

        /// <summary>
        /// Obtém o retangulo sobre o qual o botão para baixo está localizado.
        /// </summary>
        /// <returns>Retângulo onde está o botão para baixo.</returns>
        private Rectangle GetDownButtonRect()
        {
            return new Rectangle(0, this.Height - 16, this.Width, 16);
        }

        /// <summary>
        /// Desenha os botões que aparecem na parte superior e inferior do 
        /// controle.
        /// </summary>
        /// <param name="g">Objeto grafico onde o botão sera desenhado.</param>
        /// <param name="upBtRect">Retangulo onde será pintado o botão para cima.</param>
        /// <param name="dnBtRect">Retangulo onde será pintado o botão de baixo.</param>
        private void DrawNavButtons(Graphics g, Rectangle upBtRect, Rectangle dnBtRect)
        {
            ButtonState upState = ButtonState.Inactive;
            ButtonState dnState = ButtonState.Inactive;
            if (this.mblnIsUpButtonEnabled)
                upState = ButtonState.Normal;
            if (this.mblnIsUpButtonPressed)
                upState |= ButtonState.Pushed;
            if (this.mblnIsDownButtonEnabled)
                dnState = ButtonState.Normal;
            if (this.mblnIsDownButtonPressed)
                dnState |= ButtonState.Pushed;

            ControlPaint.DrawScrollButton(g, upBtRect, ScrollButton.Up, upState);
            ControlPaint.DrawScrollButton(g, dnBtRect, ScrollButton.Down, dnState);
        }

        /// <summary>
        /// Sobrecarga do evento Paint.
        /// </summary>
        /// <param name="e">Parametros do evento.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The registration check is repeated here, so outside design mode an invalid
            // registration also fails at paint time.
            if (!this.DesignMode && !Registration.Instance.IsValid)
                throw new InvalidProgramException();
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle[] recArray = CreateRectangles();
            int i = 0;
            // Hover is rebuilt on every paint from where the cursor is now.
            this.miHoverIndex = NO_ITEM;

            i = this.mintOffset;
            // Down stays enabled until a row finds no item. If every row is filled, it stays
            // enabled even when the last item is already visible. Up is enabled only while the
            // offset is above 0.
            this.mblnIsDownButtonEnabled = true;
            this.mblnIsUpButtonEnabled = mintOffset > 0;
            foreach (Rectangle rect in recArray)
            {
                // Hover is set before this row is drawn, so DrawSelectionLayer sees the hover for
                // this row in the same pass.
                if (HitTest(rect))
                    this.miHoverIndex = i;
                if (i < this.mobjItemCollection.Count)
                {
                    DrawItem(g, rect, i);
                    i++;
                }
                else
                {
                    this.mblnIsDownButtonEnabled = false;
                    break;
                }
            }

            // The nav buttons are painted last, over any row that reaches into their strips.
            DrawNavButtons(e.Graphics, GetUpButtonRect(), GetDownButtonRect());
        }

        /// <summary>
        /// Sobrecarga do evento WndProc.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Arrow keys are taken from the raw WM_KEYDOWN message, and handled keys return
            // without calling base.WndProc, so they raise no KeyDown event. Changing the selection
            // here does not change mintOffset, so the selected item can be scrolled out of view.
            int index = this.SelectedIndex;
            switch ((Win32.WindowMessages)m.Msg)
            {
                case Win32.WindowMessages.WM_KEYDOWN:
                    {
                        // WParam carries the virtual-key code, which matches the Keys values for
                        // plain keys.
                        switch ((Keys)(int)m.WParam)
                        {
                            case Keys.Up:
                                // From NO_ITEM, Up gives -2 and clamps to 0, selecting the first
                                // item. With an empty collection, the selection stays NO_ITEM.
                                index--;
                                if (index < 0)
                                    index = 0;
                                if (this.mobjItemCollection.Count == 0)
                                    index = NO_ITEM;
                                this.SelectedIndex = index;
                                return;
                            case Keys.Down:
                                index++;
                                // At the last item, Down keeps the current selection. From
                                // NO_ITEM, Down selects item 0 when the collection has items; on
                                // an empty collection 0 >= 0 holds, so NO_ITEM stays.
                                if (index >= this.mobjItemCollection.Count)
                                    index = this.SelectedIndex;
                                this.SelectedIndex = index;
                                return;
                        }
                        break;
                    }

            }
            base.WndProc(ref m);
        }
        #endregion

        /// <summary>
        /// ItenCollection que armazena os ListSectionItens com seus respectivos valores.
        /// </summary>
        public Collection<ListSectionItem> Items
        {
            // Returns the live collection. Edits made through it fire the handlers registered in
            // the constructor.
            get { return mobjItemCollection; }
        }

        /// <summary>
        /// Item de índice selecionado.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return miSelectedIndex;
            }
            set
            {
                // The value is not range-checked. Assigning the current value raises no event. The
                // repaint is requested before SelectedIndexChanged fires.
                if (miSelectedIndex != value)
                {
                    miSelectedIndex = value;
                    Invalidate();
                    if (this.SelectedIndexChanged != null)
                        SelectedIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Obrigatório nos designers do Windows Forms.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Metodo utilizado pelo designer do Windows Forms.
        /// Inicializa as classes membros no controle.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ListSectionItems";
            this.Size = new System.Drawing.Size(150, 173);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
