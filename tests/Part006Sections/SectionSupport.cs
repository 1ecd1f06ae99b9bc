using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalnoZa.ListView;
using TalnoZa.Messages;
using WinApp.Sections;
using WinApp.Sections.Inputs;

namespace Tests.Part006Sections
{
    /// <summary>Test set-up for the sections: the registration, a host form and the parts of a section.</summary>
    internal static class SectionSupport
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static Form Host(Control control)
        {
            Form form = Tests.Part003.TalnoZaSupport.Host(control);
            control.Dock = DockStyle.Fill;
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(object target, Type declaring, string name)
        {
            return (T)declaring.GetField(name, Any).GetValue(target);
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        /// <summary>The insert form registered in the section's insert panel.</summary>
        public static T InsertInput<T>(TableSectionControl section) where T : InputControl
        {
            InputContainer container = Field<InputContainer>(section, typeof(TableSectionControl), "mobjInputContainer");
            return All<T>(container).Single();
        }

        public static T Box<T>(Control input, string name) where T : Control
        {
            return (T)input.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the form's confirm button (its handler: the button is hidden while the panel is folded).</summary>
        public static void Confirm(InputControl input)
        {
            typeof(InputControl).GetMethod("btConfirm_Click", Any).Invoke(input, new object[] { input, EventArgs.Empty });
        }

        public static string Message(InputControl input)
        {
            MessageControl msg = Field<MessageControl>(input, typeof(InputControl), "msgCtrl");
            // The control's own Visible flag (Mono's field): the form may sit in a folded panel.
            FieldInfo own = typeof(Control).GetField("is_visible", Any);
            bool shown = own != null ? (bool)own.GetValue(msg) : msg.Visible;
            return shown ? msg.Message : null;
        }

        public static DataListView Table(TableSectionControl section)
        {
            return Field<DataListView>(section, typeof(TableSectionControl), "dlvTable");
        }

        /// <summary>The texts of one column of the table, row by row.</summary>
        public static string[] Column(TableSectionControl section, string field)
        {
            return Table(section).Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()
                .First(c => c.Name == field).Text).ToArray();
        }

        public static void Select(TableSectionControl section, int index)
        {
            DataListView table = Table(section);
            table.Items[index].Selected = true;
            Application.DoEvents();
        }

        /// <summary>Runs the remove button of the section, answering the question with the given answer.</summary>
        public static void Remove(TableSectionControl section, DialogResult answer)
        {
            MethodInfo click = typeof(TableSectionControl).GetMethod("tlbtRemove_Click", Any);
            Tests.Part006Start.ModalScript.Run(() => click.Invoke(section, new object[] { section, EventArgs.Empty }),
                f => f.DialogResult = answer);
        }

        /// <summary>Opens the filter panel with the text typed in it and refreshes the table.</summary>
        public static void Filter(TableSectionControl section, string text)
        {
            WinApp.Sections.Filters.FilterControl filter = (WinApp.Sections.Filters.FilterControl)
                typeof(TableSectionControl).GetProperty("FilterControl", Any).GetValue(section, null);
            Field<TextBox>(filter, typeof(WinApp.Sections.Filters.FilterControl), "txtFilter").Text = text;
            TalnoZa.MotionHiddenContainer panel = Field<TalnoZa.MotionHiddenContainer>(section, typeof(TableSectionControl), "mhcFilter");
            bool done = false;
            panel.ExpansionTerminated += delegate { done = true; };
            panel.Expanded = true;
            // The panel slides open on a shared timer; opening ends with a refresh of the table.
            for (DateTime limit = DateTime.Now.AddSeconds(10); !done && DateTime.Now < limit; )
                Application.DoEvents();
        }

        public static int Pages(TableSectionControl section)
        {
            return Field<TalnoZa.Navigation.Pages.LinkPageControl>(section, typeof(TableSectionControl), "lnkPageControl").PagesCount;
        }
    }
}
