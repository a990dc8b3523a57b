/*
 * Collects a starting fund, a transaction number range, credit payments and disbursements, asks
 * Transaction for the cash sales in that range and combines them into cash on hand.
 * btnCompute_Click does all the work in order: it parses every entry, makes one query, does the
 * arithmetic and asks for confirmation. The result fields change together, and only after that
 * confirmation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ui
{
	/// <summary>
	/// Computes cash on hand. The caller reads the internal fields after the dialog closes. They
	/// stay 0 unless the clerk confirms with Yes.
	/// </summary>
	public class FormPosCash : System.Windows.Forms.Form
	{
		/// <summary>
		/// Datasource from the caller, kept only to build the Transaction in the constructor.
		/// </summary>
		private Lanrovo.Datasource ds;
		/// <summary>
		/// Used only by btnCompute_Click to fetch cash sales for the entered range.
		/// </summary>
		private Lanrovo.Transaction transaction;
		
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.TextBox txtStart;
		private System.Windows.Forms.TextBox txtEnd;
		private System.Windows.Forms.TextBox txtDisbursement;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnCompute;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtInitFund;
		private System.Windows.Forms.TextBox txtCreditPmt;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Its Uncomma is applied to each entry before parsing and its Comma to the total shown in
		/// the caption.
		/// </summary>
		private Lanrovo.Utility u           = new Lanrovo.Utility();
		/// <summary>
		/// These fields are the results the caller reads; btnCompute_Click writes all six at once.
		/// </summary>
		internal double initFund        = 0.00;
		internal double creditPmt       = 0.00;
		internal double disbursement    = 0.00;
		internal double totalCash       = 0.00;
		internal int    trxStart        = 0;
		internal int    trxEnd          = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only the Transaction is created here; no query runs until Compute is clicked.
		/// </summary>
		public FormPosCash(Lanrovo.Datasource ds) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.ds = ds;
			transaction = new Lanrovo.Transaction(this.ds);
		}

		/// <summary>
		/// The button is the form's CancelButton, so Escape ends up here too and the result fields
		/// stay unchanged.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e) 
		{
			Close();
		}

		private void btnCompute_Click(object sender, System.EventArgs e)
		{
			// Parsed values go into locals first so the fields are untouched if parsing fails or
			// the clerk answers No.
			double fund      = 0.00;
			double credit    = 0.00;
			double disbursed = 0.00;
			int iStart  = 0;
			int iEnd    = 0;

			try 		
			{
				// All five entries are parsed before any query, so one bad entry stops the
				// computation without a database call.
				fund    = System.Convert.ToDouble(u.Uncomma(txtInitFund.Text));
				// Convert.ToInt32 rejects decimal or empty text with an exception, so "12.5" as a
				// transaction number reaches the catch below.
				iStart  = System.Convert.ToInt32(u.Uncomma(txtStart.Text));
				iEnd    = System.Convert.ToInt32(u.Uncomma(txtEnd.Text));
				credit  = System.Convert.ToDouble(u.Uncomma(txtCreditPmt.Text));
				disbursed = System.Convert.ToDouble(u.Uncomma(txtDisbursement.Text));
			} 
			catch	
			{
				// Every exception gets the same message, and the entries keep their text for
				// correction.
				MessageBox.Show("Please enter valid values.", "POS Cash");
				return;
			}

			// The start and end numbers are passed exactly as entered.
			double cash = transaction.GetTotalCashSales(iStart, iEnd);
		
			// For example, cash sales of 5,000 plus an initial fund of 1,000 and credit payments
			// of 500, less disbursements of 200, gives 6,300.
			cash += (fund + credit - disbursed);
			// The total is shown in the caption. Answering No leaves the form open so the entries
			// can be edited and computed again.
			DialogResult a = MessageBox.Show(this, "Do you want to continue?", "POS Cash: " + u.Comma(cash.ToString()), MessageBoxButtons.YesNo);

			if (a == DialogResult.Yes) 
			{
				// The results are stored only after confirmation, so a cancelled dialog hands back
				// zeros.
				initFund     = fund;
				trxStart     = iStart;
				trxEnd       = iEnd;
				creditPmt    = credit;
				disbursement = disbursed;
				totalCash    = cash;

				// Closing returns control to the caller, which then reads the fields set above.
				Close();
			}
		}
		
		/// <summary>
		/// Releases designer components only when disposing, then lets the base form clean up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			btnCancel = new System.Windows.Forms.Button();
			panel1 = new System.Windows.Forms.Panel();
			lblEnd = new System.Windows.Forms.Label();
			txtStart = new System.Windows.Forms.TextBox();
			txtEnd = new System.Windows.Forms.TextBox();
			txtDisbursement = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			btnCompute = new System.Windows.Forms.Button();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			txtInitFund = new System.Windows.Forms.TextBox();
			txtCreditPmt = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(12, 166);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(29, 16);
			btnCancel.TabIndex = 145;
			btnCancel.Text = "button1";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// panel1
			// 
			panel1.Location = new System.Drawing.Point(12, 166);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(31, 16);
			panel1.TabIndex = 146;
			// 
			// lblEnd
			// 
			lblEnd.AutoSize = true;
			lblEnd.ForeColor = System.Drawing.Color.Blue;
			lblEnd.Location = new System.Drawing.Point(16, 70);
			lblEnd.Name = "lblEnd";
			lblEnd.Size = new System.Drawing.Size(102, 14);
			lblEnd.TabIndex = 150;
			lblEnd.Text = "Ending Trx. No.";
			// 
			// txtStart
			// 
			txtStart.Location = new System.Drawing.Point(136, 40);
			txtStart.Name = "txtStart";
			txtStart.Size = new System.Drawing.Size(114, 22);
			txtStart.TabIndex = 1;
			txtStart.Text = "0";
			txtStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtEnd
			// 
			txtEnd.Location = new System.Drawing.Point(136, 68);
			txtEnd.Name = "txtEnd";
			txtEnd.Size = new System.Drawing.Size(114, 22);
			txtEnd.TabIndex = 2;
			txtEnd.Text = "0";
			txtEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtDisbursement
			// 
			txtDisbursement.Location = new System.Drawing.Point(136, 124);
			txtDisbursement.Name = "txtDisbursement";
			txtDisbursement.Size = new System.Drawing.Size(114, 22);
			txtDisbursement.TabIndex = 4;
			txtDisbursement.Text = "0.00";
			txtDisbursement.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.ForeColor = System.Drawing.Color.Blue;
			label4.Location = new System.Drawing.Point(16, 126);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(94, 14);
			label4.TabIndex = 153;
			label4.Text = "Disbursement";
			// 
			// btnCompute
			// 
			btnCompute.BackColor = System.Drawing.Color.SteelBlue;
			btnCompute.ForeColor = System.Drawing.Color.White;
			btnCompute.Location = new System.Drawing.Point(157, 153);
			btnCompute.Name = "btnCompute";
			btnCompute.Size = new System.Drawing.Size(93, 28);
			btnCompute.TabIndex = 5;
			btnCompute.Text = "Compute";
			btnCompute.UseVisualStyleBackColor = false;
			btnCompute.Click += new System.EventHandler(btnCompute_Click);
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.ForeColor = System.Drawing.Color.Blue;
			label5.Location = new System.Drawing.Point(16, 42);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(109, 14);
			label5.TabIndex = 154;
			label5.Text = "Starting Trx. No.";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.ForeColor = System.Drawing.Color.Blue;
			label6.Location = new System.Drawing.Point(16, 14);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(81, 14);
			label6.TabIndex = 155;
			label6.Text = "Initial Fund ";
			// 
			// txtInitFund
			// 
			txtInitFund.Location = new System.Drawing.Point(136, 12);
			txtInitFund.Name = "txtInitFund";
			txtInitFund.Size = new System.Drawing.Size(114, 22);
			txtInitFund.TabIndex = 0;
			txtInitFund.Text = "0.00";
			txtInitFund.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtCreditPmt
			// 
			txtCreditPmt.Location = new System.Drawing.Point(136, 96);
			txtCreditPmt.Name = "txtCreditPmt";
			txtCreditPmt.Size = new System.Drawing.Size(114, 22);
			txtCreditPmt.TabIndex = 3;
			txtCreditPmt.Text = "0.00";
			txtCreditPmt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.ForeColor = System.Drawing.Color.Blue;
			label1.Location = new System.Drawing.Point(16, 98);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(104, 14);
			label1.TabIndex = 157;
			label1.Text = "Credit Payment";
			// 
			// FormPosCash
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(271, 193);
			this.Controls.Add(txtCreditPmt);
			this.Controls.Add(label1);
			this.Controls.Add(txtInitFund);
			this.Controls.Add(label6);
			this.Controls.Add(label5);
			this.Controls.Add(btnCompute);
			this.Controls.Add(txtDisbursement);
			this.Controls.Add(label4);
			this.Controls.Add(txtEnd);
			this.Controls.Add(txtStart);
			this.Controls.Add(lblEnd);
			this.Controls.Add(panel1);
			this.Controls.Add(btnCancel);
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPosCash";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "POS Cash";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
