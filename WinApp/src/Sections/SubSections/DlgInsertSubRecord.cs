/*
 * Each time the dialog loads, and on every keystroke in the filter box, it queries TableName for
 * rows whose DataField contains the typed text in any case, and lists them with the columns added
 * through AddColumn. Activating an item or pressing OK closes the dialog with OK, and Row and
 * Value read the selection only after that.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using TalnoZa.ListView;

namespace WinApp.Sections.SubSections
{
	/// <summary>
	/// Picks one record of TableName, filtered by the text typed against DataField. Value is the
	/// DataValue of the picked row, null when nothing was picked.
	/// </summary>
	public class DlgInsertSubRecord : Form
	{
		private HeaderControl hdHeader;
		private Label lblFilter;
		private TextBox txtFilter;
		private DataListView dlvRecords;
		private Button btOk;
		private Button btCancel;
		private LinkLabel lnkNew;

		private string mstrTableName;
		private string mstrDataValue;
		private string mstrDataField;

		/// <summary>
		/// Raised by the "new record" link, so the caller can register a record missing from the
		/// list; the list is reloaded afterwards.
		/// </summary>
		public event EventHandler CreateNewRowClicked;

		public DlgInsertSubRecord()
		{
			InitializeComponent();
		}

		public string Title
		{
			get { return hdHeader.Title; }
			set { hdHeader.Title = value; }
		}

		public string Decription
		{
			get { return hdHeader.Description; }
			set { hdHeader.Description = value; }
		}

		public string TableName
		{
			get { return mstrTableName; }
			set { mstrTableName = value; }
		}

		public string DataValue
		{
			get { return mstrDataValue; }
			set { mstrDataValue = value; }
		}

		public string DataField
		{
			get { return mstrDataField; }
			set { mstrDataField = value; }
		}

		/// <summary>
		/// Arguments reach the list in its own order (field, caption, format, width), and a null
		/// format becomes an empty string.
		/// </summary>
		public void AddColumn(string field, string caption, int width, string format)
		{
			dlvRecords.AddColumnField(field, caption, format ?? string.Empty, width);
		}

		public DataRow Row
		{
			get
			{
				// Null after Cancel, or when OK was pressed with nothing selected; each list
				// item's Tag holds its DataRow.
				if (DialogResult != DialogResult.OK || dlvRecords.SelectedItems.Count == 0)
					return null;
				return (DataRow)dlvRecords.SelectedItems[0].Tag;
			}
		}

		public object Value
		{
			get
			{
				DataRow row = Row;
				// DataValue is the name of the column read from the picked row.
				return row == null ? null : row[mstrDataValue];
			}
		}

		private void LoadRecords()
		{
			// Table and field names come from the caller's code, never from the user; the filter
			// text goes as a parameter.
			string sql = string.Format("SELECT * FROM {0} WHERE UPPER({1}) LIKE ? ORDER BY {1}", mstrTableName, mstrDataField);
			// Typing "ab" sends "%AB%", matched against UPPER of the field, so both "Cabo" and
			// "ABC" are listed; an empty filter sends "%%" and lists every row.
			dlvRecords.DataSource = DataObjectRow.DataSource(sql, "%" + txtFilter.Text.ToUpper() + "%");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			LoadRecords();
		}

		private void txtFilter_TextChanged(object sender, EventArgs e)
		{
			LoadRecords();
		}

		private void lnkNew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (CreateNewRowClicked != null)
				CreateNewRowClicked(this, EventArgs.Empty);
			// Reloading after the handlers lets a record created there appear at once under the
			// current filter.
			LoadRecords();
		}

		private void dlvRecords_ItemActivate(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal dialog and leaves the activated item selected,
			// so Row can read it.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.hdHeader = new WinApp.Sections.HeaderControl();
			this.lblFilter = new System.Windows.Forms.Label();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.dlvRecords = new TalnoZa.ListView.DataListView();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.lnkNew = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// hdHeader
			// 
			this.hdHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.hdHeader.Name = "hdHeader";
			this.hdHeader.Size = new System.Drawing.Size(480, 70);
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Location = new System.Drawing.Point(12, 80);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Text = "Filtro";
			// 
			// txtFilter
			// 
			this.txtFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtFilter.Location = new System.Drawing.Point(60, 77);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(408, 20);
			this.txtFilter.TabIndex = 0;
			this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
			// 
			// dlvRecords
			// 
			this.dlvRecords.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.dlvRecords.FullRowSelect = true;
			this.dlvRecords.HideSelection = false;
			this.dlvRecords.Location = new System.Drawing.Point(12, 104);
			this.dlvRecords.MultiSelect = false;
			this.dlvRecords.Name = "dlvRecords";
			this.dlvRecords.Size = new System.Drawing.Size(456, 220);
			this.dlvRecords.TabIndex = 1;
			this.dlvRecords.View = System.Windows.Forms.View.Details;
			this.dlvRecords.ItemActivate += new System.EventHandler(this.dlvRecords_ItemActivate);
			// 
			// lnkNew
			// 
			this.lnkNew.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lnkNew.AutoSize = true;
			this.lnkNew.Location = new System.Drawing.Point(12, 336);
			this.lnkNew.Name = "lnkNew";
			this.lnkNew.TabIndex = 4;
			this.lnkNew.Text = "Cadastrar novo...";
			this.lnkNew.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNew_LinkClicked);
			// 
			// btOk
			// 
			this.btOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(312, 332);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 23);
			this.btOk.TabIndex = 2;
			this.btOk.Text = "&OK";
			// 
			// btCancel
			// 
			this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(393, 332);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "&Cancelar";
			// 
			// DlgInsertSubRecord
			// 
			this.AcceptButton = this.btOk;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(480, 366);
			this.Controls.Add(this.lnkNew);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.dlvRecords);
			this.Controls.Add(this.txtFilter);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.hdHeader);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MinimizeBox = false;
			this.Name = "DlgInsertSubRecord";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Selecionar";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
