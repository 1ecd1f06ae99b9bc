/*
 * xUnit tests for the TalnoZa controls. Each test builds a control, hosts it in a form through
 * TalnoZaSupport, drives it with synthetic key messages, mouse clicks or property changes, and
 * checks its state, raised events and painting. Small subclasses expose protected members such as
 * WndProc and OnMouseClick so the tests can feed input directly. The host form of the current test
 * is kept in mobjForm and disposed after the test.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TalnoZa;
using TalnoZa.ListView;
using TalnoZa.Messages;
using TalnoZa.Navigation.Pages;
using TalnoZa.Progress;
using TalnoZa.Shortcuts;
using TalnoZa.ToolTips;
using Xunit;

namespace Tests.Part003
{
    public class ControlsTests : IDisposable
    {
        /// <summary>
        /// Stays null in tests that host nothing; otherwise it holds the form returned by Host so
        /// Dispose can close it.
        /// </summary>
        private Form mobjForm;

        public ControlsTests()
        {
            // xUnit creates a new instance per test, so Register runs before every test.
            TalnoZaSupport.Register();
        }

        public void Dispose()
        {
            if (mobjForm != null)
                mobjForm.Dispose();
        }

        /// <summary>
        /// Each typed character is sent as a key-down that always carries Keys.A, followed by a
        /// character message with the real character.
        /// </summary>
        private class TypedHyperTextBox : HyperTextBox
        {
            public void Type(string text)
            {
                foreach (char ch in text)
                {
                    Message down = TalnoZaSupport.KeyDown(this, Keys.A);
                    WndProc(ref down);
                    Message chr = TalnoZaSupport.Char(this, ch);
                    WndProc(ref chr);
                }
            }

            public void Key(Keys key)
            {
                Message m = TalnoZaSupport.KeyDown(this, key);
                WndProc(ref m);
            }
        }

        [Fact]
        public void HyperTextBoxTypingFiltersAndChoosingSelects()
        {
            TypedHyperTextBox htb = new TypedHyperTextBox();
            // Each item's tag is the length of its name, so "São Paulo" carries 9.
            htb.CollectionBehavior = HyperTextBox.CollectionFillingBehavior.Simple;
            foreach (string uf in new[] { "Acre", "Santa Catarina", "São Paulo" })
                htb.Items.Add(new HyperTextItem(uf, uf.Length));
            int selections = 0;
            htb.SelectionChanged += delegate { selections++; };
            mobjForm = TalnoZaSupport.Host(htb);
            htb.Focus();

            // "SAO" has no accent and is in a different case, yet the test expects it to match
            // "São Paulo". Down then selects that match, raising SelectionChanged exactly once.
            htb.Type("SAO");
            htb.Key(Keys.Down);

            Assert.Equal("São Paulo", htb.Text);
            Assert.Same(htb.Items[2], htb.SelectedItem);
            Assert.Equal(9, htb.SelectedItem.Tag);
            Assert.Equal(1, selections);
        }

        [Fact]
        public void HyperTextBoxRefusesSelectingAForeignItem()
        {
            HyperTextBox htb = new HyperTextBox();
            htb.Items.Add(new HyperTextItem("Acre"));
            htb.SelectionChanged += delegate { };
            // The new item has the same text as the one in Items but is a different object, so the
            // selection is refused.
            Assert.Throws<InvalidOperationException>(() => htb.SelectedItem = new HyperTextItem("Acre"));
        }

        private class ClickedListSection : ListSectionItemsControl
        {
            public void Key(Keys key)
            {
                Message m = TalnoZaSupport.KeyDown(this, key);
                WndProc(ref m);
            }

            /// <summary>
            /// Moves the real cursor to the point as well as raising the click, for code that reads
            /// Cursor.Position.
            /// </summary>
            public void ClickAt(Point point)
            {
                Cursor.Position = PointToScreen(point);
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        [Fact]
        public void ListSectionSelectionFollowsKeysAndClicks()
        {
            ClickedListSection list = new ClickedListSection();
            list.Size = new Size(150, 300);
            Bitmap icon = new Bitmap(16, 16);
            // The second item has no icon and the third has no shortcut text.
            list.Items.Add(new ListSectionItem(icon, "Compras", "F2"));
            list.Items.Add(new ListSectionItem(null, "Vendas", "F3"));
            list.Items.Add(new ListSectionItem(icon, "Perdas", ""));
            int changes = 0;
            list.SelectedIndexChanged += delegate { changes++; };
            mobjForm = TalnoZaSupport.Host(list);
            TalnoZaSupport.Paint(list);

            // With nothing selected, Down selects index 0; Up at index 0 stays there.
            list.Key(Keys.Down);
            Assert.Equal(0, list.SelectedIndex);
            list.Key(Keys.Up);
            Assert.Equal(0, list.SelectedIndex);
            // This point is expected to fall on the second item, and the click at y 5 on no item,
            // which leaves the selection unchanged. The count of 2 comes from the Down and this
            // click.
            list.ClickAt(new Point(75, 79 + 20));
            Assert.Equal(1, list.SelectedIndex);
            list.ClickAt(new Point(75, 5));
            Assert.Equal(1, list.SelectedIndex);
            Assert.Equal(2, changes);
        }

        private class ClickedMessage : MessageControl
        {
            public void ClickAt(Point point)
            {
                Cursor.Position = PointToScreen(point);
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        [Fact]
        public void MessageControlPaintsAndRaisesLinkClicked()
        {
            ClickedMessage msg = new ClickedMessage();
            msg.Size = new Size(500, 30);
            // Link markup with the name "retry" and the text "Tentar", followed by plain text.
            msg.Message = "<link name=\"retry\" text=\"Tentar\"> de novo";
            LinkArgs clicked = null;
            msg.LinkClicked += delegate(object s, LinkArgs e) { clicked = e; };
            mobjForm = TalnoZaSupport.Host(msg);
            // Hiding and showing the control, then pumping messages for about 600 ms (20 × 30 ms),
            // lets it handle its pending messages before it is painted and clicked.
            msg.Visible = false;
            msg.Visible = true;
            for (int i = 0; i < 20; i++) { System.Threading.Thread.Sleep(30); Application.DoEvents(); }
            TalnoZaSupport.Paint(msg);

            // The point is expected to land on the link text at the start of the message.
            msg.ClickAt(new Point(30, 15));
            Assert.NotNull(clicked);
            Assert.Equal("retry", clicked.LinkName);
            Assert.Equal("Tentar", clicked.LinkText);
        }

        [Fact]
        public void LinkPagePaintsAndLinkMovesTenPages()
        {
            LinkPageControl pages = new LinkPageControl();
            pages.Size = new Size(300, 30);
            int changes = 0;
            pages.CurrentPageChanged += delegate { changes++; };
            mobjForm = TalnoZaSupport.Host(pages);
            pages.PagesCount = 25;
            TalnoZaSupport.Paint(pages);

            // The page links are the first child control; the ">>" link is found by the text it
            // covers.
            LinkLabel links = (LinkLabel)pages.Controls[0];
            LinkLabel.Link next = null;
            foreach (LinkLabel.Link link in links.Links)
                if (links.Text.Substring(link.Start, link.Length) == ">>")
                    next = link;
            // OnLinkClicked is protected, so it is called through reflection to simulate a click.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(links, new object[] { new LinkLabelLinkClickedEventArgs(next) });

            // From page 0 the ">>" link jumps 10 pages. With 25 pages the valid range is 0 to 24,
            // so 25 is refused.
            Assert.Equal(10, pages.CurrentPage);
            Assert.Equal(1, changes);
            Assert.Throws<InvalidOperationException>(() => pages.CurrentPage = 25);

            // Fewer pages than the window's start: the links restart at 1 and the last page is current.
            pages.PagesCount = 5;
            // Dropping to 5 pages moves the current page to the last one, 4, while the link labels
            // count from 1.
            Assert.Equal(4, pages.CurrentPage);
            Assert.Equal("1 2 3 4 5", links.Text);
        }

        [Fact]
        public void ExclusiveExpansionKeepsOneContainerOpen()
        {
            Panel host = new Panel();
            host.Size = new Size(400, 400);
            MotionHiddenContainer details = new MotionHiddenContainer();
            MotionHiddenContainer errors = new MotionHiddenContainer();
            details.Caption = "Detalhes";
            details.InnerControl = new Panel { Height = 100 };
            errors.InnerControl = new Panel { Height = 80 };
            host.Controls.Add(details);
            host.Controls.Add(errors);
            MotionHiddenExclusiveExpansion group = new MotionHiddenExclusiveExpansion();
            group.Add(details);
            group.Add(errors);
            int ended = 0;
            details.ExpansionTerminated += delegate { ended++; };
            mobjForm = TalnoZaSupport.Host(host);

            // Expanding errors collapses details, and expanding details again collapses errors.
            details.Expanded = true;
            errors.Expanded = true;
            Assert.False(details.Expanded);
            Assert.True(errors.Expanded);

            details.Expanded = true;
            Assert.False(errors.Expanded);
            // Pumps messages for up to 2 seconds (100 × 20 ms), stopping as soon as details
            // reports a finished expansion.
            for (int i = 0; i < 100 && ended == 0; i++) { System.Threading.Thread.Sleep(20); Application.DoEvents(); }
            Assert.Equal(1, ended);
            TalnoZaSupport.Paint(details);
        }

        [Fact]
        public void DataListViewFillsFromDataSetAndRaisesItemFill()
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("MESSAGES");
            table.Columns.Add("STATUS", typeof(int));
            table.Columns.Add("SEND_DATE", typeof(DateTime));
            table.Columns.Add("CPF", typeof(string));
            table.Rows.Add(1, new DateTime(2008, 12, 5), "123.456.789-01");
            // The second row has DBNull for both status and date.
            table.Rows.Add(DBNull.Value, DBNull.Value, "987.654.321-00");

            DataListView list = new DataListView();
            list.View = View.Details;
            list.IconField = "STATUS";
            list.AddColumnField("SEND_DATE", "Data de Envio", "{0:dd/MM/yyyy}", 100);
            list.AddColumnField("CPF", "CPF", 100);
            int filled = 0;
            list.ItemFill += delegate(object s, DataListViewArgs e) { filled++; };
            mobjForm = TalnoZaSupport.Host(list);
            list.DataSource = ds;

            Assert.Equal(2, list.Items.Count);
            Assert.Equal(2, filled);
            // Status 1 becomes image index 1, so the icon index is taken from the field's value.
            Assert.Equal(1, list.Items[0].ImageIndex);
            // The format string turns 5 December 2008 into "05/12/2008".
            Assert.Equal("05/12/2008", list.Items[0].SubItems[1].Text);
            // A DBNull date shows as an empty string.
            Assert.Equal(string.Empty, list.Items[1].SubItems[1].Text);
            // Each item's Tag is the source DataRow itself.
            Assert.Same(table.Rows[1], list.Items[1].Tag);

            // Clone copies only the schema. UpdateRow rewrites the item bound to the old row with
            // the new row's values, and sub-items can be looked up by field name.
            DataTable changed = table.Clone();
            changed.Rows.Add(2, DBNull.Value, "111.222.333-44");
            list.UpdateRow(table.Rows[0], changed.Rows[0]);
            Assert.Equal("111.222.333-44", list.Items[0].SubItems["CPF"].Text);
        }

        [Fact]
        public void MultipleToolTipsShowAndHideEveryTip()
        {
            Button button = new Button();
            MultipleToolTips tips = new MultipleToolTips();
            mobjForm = TalnoZaSupport.Host(button);
            tips.Add(button, "F2");
            // A control can hold only one tip, so a second Add for the same button throws.
            Assert.Throws<InvalidOperationException>(() => tips.Add(button, "F3"));
            Assert.True(tips.IsControlVisible(button));
            tips.ShowAll();
            tips.HideAll();
        }

        [Fact]
        public void ProgressControlsPaintAndClampTheirValues()
        {
            XProgressControl bar = new XProgressControl();
            bar.Size = new Size(200, 20);
            bar.Maximum = 50;
            // A value above Maximum is clamped to 50.
            bar.Current = 80;
            Assert.Equal(50, bar.Current);
            bar.Current = 25;
            PartsProgressControl parts = new PartsProgressControl();
            parts.Size = new Size(200, 20);
            parts.Maximum = 10;
            // The part sizes 4 and 6 add up to the Maximum of 10.
            parts.Items.Add(new PartItem("Compras", 4));
            parts.Items.Add(new PartItem("Vendas", 6));
            mobjForm = TalnoZaSupport.Host(bar);
            mobjForm.Controls.Add(parts);

            Bitmap painted = TalnoZaSupport.Paint(bar);
            // At 25 of 50, a pixel in the left part and one in the right part are expected to
            // differ.
            Assert.NotEqual(painted.GetPixel(30, 10), painted.GetPixel(170, 10));
            TalnoZaSupport.Paint(parts);
        }

        private class ShortcutPanel : Panel, IShortcutControl
        {
            /// <summary>
            /// Records the last key handed to it and whether its shortcuts are currently shown.
            /// </summary>
            public Keys Solved = Keys.None;
            public bool Shown;
            public void SolveShortcut(object sender, KeyEventArgs e) { Solved = e.KeyCode; }
            public void ShowShortcuts() { Shown = true; }
            public void HideShortcuts() { Shown = false; }
        }

        [Fact]
        public void ShortcutSenderReachesVisibleShortcutControlsOnly()
        {
            Panel root = new Panel();
            root.Size = new Size(300, 300);
            Panel middle = new Panel();
            middle.Size = new Size(300, 300);
            ShortcutPanel visible = new ShortcutPanel();
            ShortcutPanel hidden = new ShortcutPanel();
            // The hidden panel sits directly under root while the visible one is nested one level
            // deeper, so the test shows Send descends into children but skips controls that are
            // not visible.
            hidden.Visible = false;
            middle.Controls.Add(visible);
            root.Controls.Add(middle);
            root.Controls.Add(hidden);
            mobjForm = TalnoZaSupport.Host(root);

            ShortcutSender.Send(this, new KeyEventArgs(Keys.F5), root.Controls);
            Assert.Equal(Keys.F5, visible.Solved);
            Assert.Equal(Keys.None, hidden.Solved);

            // Show and Hide reach the nested panel and switch its shortcut display on and off.
            ShortcutSender.Show(root);
            Assert.True(visible.Shown);
            ShortcutSender.Hide(root);
            Assert.False(visible.Shown);
        }
    }
}
