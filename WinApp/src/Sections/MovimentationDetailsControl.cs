/*
 * Displays one send of the movements and turns the row's columns into text: a state title and
 * description from ValidationUtils.GetMessageState, the period, the send date, CPF and CNPJ, and
 * the SEND_RESULT bytes decoded as UTF-8. All display work happens in the Row setter, so the host
 * only assigns Row. The button raises OnSendMovimentation without arguments, so a handler reads
 * Row to learn which send to repeat. Resending is enabled only for the NotSended and NotAccepted
 * states.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WinApp.Sections
{
    /// <summary>
    /// Detalhes de um envio das movimentações (uma linha de TOP_MESSAGE): a situação, o período,
    /// a data do envio, o farmacêutico e a resposta. Um envio que falhou ou não foi aceito pode
    /// ser reenviado pelo botão, que dispara OnSendMovimentation.
    /// </summary>
    public class MovimentationDetailsControl : UserControl
    {
        /// <summary>
        /// Disposed in Dispose when set; InitializeComponent never assigns it, so it stays null
        /// here.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblState;
        private Label lblDescription;
        private Label lblPeriod;
        private Label lblSendDate;
        private Label lblEmployee;
        private TextBox txtResponse;
        private Button btSend;
        /// <summary>
        /// Backing field of Row; btSend_Click also checks it before raising the event.
        /// </summary>
        private DataRow mobjRow;

        /// <summary>
        /// Pedido de reenvio do envio mostrado.
        /// </summary>
        public event EventHandler OnSendMovimentation;

        public MovimentationDetailsControl()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because the setter writes to the labels. The
            // control starts blank with the button disabled.
            Row = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblState = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblPeriod = new System.Windows.Forms.Label();
            this.lblSendDate = new System.Windows.Forms.Label();
            this.lblEmployee = new System.Windows.Forms.Label();
            this.txtResponse = new System.Windows.Forms.TextBox();
            this.btSend = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblState.Location = new System.Drawing.Point(8, 8);
            this.lblState.Name = "lblState";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(8, 26);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(580, 28);
            // 
            // lblPeriod
            // 
            this.lblPeriod.AutoSize = true;
            this.lblPeriod.Location = new System.Drawing.Point(8, 58);
            this.lblPeriod.Name = "lblPeriod";
            // 
            // lblSendDate
            // 
            this.lblSendDate.AutoSize = true;
            this.lblSendDate.Location = new System.Drawing.Point(250, 58);
            this.lblSendDate.Name = "lblSendDate";
            // 
            // lblEmployee
            // 
            this.lblEmployee.AutoSize = true;
            this.lblEmployee.Location = new System.Drawing.Point(8, 76);
            this.lblEmployee.Name = "lblEmployee";
            // 
            // txtResponse
            // 
            this.txtResponse.Location = new System.Drawing.Point(8, 96);
            this.txtResponse.Multiline = true;
            this.txtResponse.Name = "txtResponse";
            this.txtResponse.ReadOnly = true;
            this.txtResponse.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResponse.Size = new System.Drawing.Size(490, 60);
            this.txtResponse.TabIndex = 0;
            // 
            // btSend
            // 
            this.btSend.Location = new System.Drawing.Point(508, 96);
            this.btSend.Name = "btSend";
            this.btSend.Size = new System.Drawing.Size(80, 23);
            this.btSend.TabIndex = 1;
            this.btSend.Text = "Reenviar";
            this.btSend.UseVisualStyleBackColor = true;
            this.btSend.Click += new System.EventHandler(this.btSend_Click);
            // 
            // MovimentationDetailsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblPeriod);
            this.Controls.Add(this.lblSendDate);
            this.Controls.Add(this.lblEmployee);
            this.Controls.Add(this.txtResponse);
            this.Controls.Add(this.btSend);
            this.Font = new System.Drawing.Font("Tahoma", 8F);
            this.Name = "MovimentationDetailsControl";
            this.Size = new System.Drawing.Size(600, 165);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// O envio mostrado; null limpa os campos e desliga o reenvio.
        /// </summary>
        public DataRow Row
        {
            get
            {
                return mobjRow;
            }
            set
            {
                mobjRow = value;
                if (mobjRow == null)
                {
                    // A chained assignment sets all five labels to the empty string in one
                    // statement.
                    lblState.Text = lblDescription.Text = lblPeriod.Text = lblSendDate.Text = lblEmployee.Text = string.Empty;
                    txtResponse.Text = string.Empty;
                    btSend.Enabled = false;
                    return;
                }

                // The state is computed once and then drives the title, the description and
                // whether the button is enabled.
                ValidationUtils.MessageStates objState = ValidationUtils.GetMessageState(mobjRow);
                lblState.Text = GetStateText(objState, true);
                lblDescription.Text = GetStateText(objState, false);
                lblPeriod.Text = string.Format("Período: {0:dd/MM/yyyy} a {1:dd/MM/yyyy}", mobjRow["START_DATE"], mobjRow["END_DATE"]);
                // A null SEND_DATE leaves the label blank instead of printing a bare "Enviado
                // em:".
                lblSendDate.Text = mobjRow.IsNull("SEND_DATE") ? string.Empty
                    : string.Format("Enviado em: {0:dd/MM/yyyy HH:mm}", mobjRow["SEND_DATE"]);
                lblEmployee.Text = string.Format("CPF: {0}   CNPJ: {1}", mobjRow["EMPLOYEE_CPF"], mobjRow["DRUGSTORE_CNPJ"]);
                // A DBNull SEND_RESULT gives null and then an empty response box; otherwise the
                // bytes are read as UTF-8 text.
                byte[] bytResult = mobjRow.IsNull("SEND_RESULT") ? null : (byte[])mobjRow["SEND_RESULT"];
                txtResponse.Text = (bytResult == null) ? string.Empty : System.Text.Encoding.UTF8.GetString(bytResult);

                // Só o que não chegou à ANVISA, ou não foi aceito, é reenviado.
                btSend.Enabled = (objState == ValidationUtils.MessageStates.NotSended
                    || objState == ValidationUtils.MessageStates.NotAccepted);
            }
        }

        /// <summary>
        /// Picks the title text when blnTitle is true and the description text otherwise. Any state
        /// not listed, including a value outside the enum, falls to the DONT_EXIST texts.
        /// </summary>
        private static string GetStateText(ValidationUtils.MessageStates objState, bool blnTitle)
        {
            switch (objState)
            {
                case ValidationUtils.MessageStates.Sended:
                    return blnTitle ? ValidationUtils.SENDED_TEXT : ValidationUtils.SENDED_DESCRIPTION_TEXT;
                case ValidationUtils.MessageStates.NotSended:
                    return blnTitle ? ValidationUtils.NOT_SENDED_TEXT : ValidationUtils.NOT_SENDED_DESCRIPTION_TEXT;
                case ValidationUtils.MessageStates.Accepted:
                    return blnTitle ? ValidationUtils.ACCEPTED_TEXT : ValidationUtils.ACCEPTED_DESCRIPTION_TEXT;
                case ValidationUtils.MessageStates.NotAccepted:
                    return blnTitle ? ValidationUtils.NOT_ACCEPTED_TEXT : ValidationUtils.NOT_ACCEPTED_DESCRIPTION_TEXT;
                case ValidationUtils.MessageStates.Saved:
                    return blnTitle ? ValidationUtils.SAVED_TEXT : ValidationUtils.SAVED_DESCRIPTION_TEXT;
                case ValidationUtils.MessageStates.Imported:
                    return blnTitle ? ValidationUtils.IMPORTED_TEXT : ValidationUtils.IMPORTED_DESCRIPTION_TEXT;
                default:
                    return blnTitle ? ValidationUtils.DONT_EXIST_TEXT : ValidationUtils.DONT_EXIST_DESCRIPTION_TEXT;
            }
        }

        private void btSend_Click(object sender, EventArgs e)
        {
            // Does nothing without a row or without subscribers.
            if (mobjRow != null && OnSendMovimentation != null)
                OnSendMovimentation(this, EventArgs.Empty);
        }
    }
}
