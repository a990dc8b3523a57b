/*
 * Lists return and exchange transactions for one date: today's when the form loads, or a date
 * picked through FormCalendar. Both paths send a DataTable from Transaction.LoadReturnExchange to
 * LoadTransactions, which rebuilds the grid. A Person lookup supplies each row's nickname. The
 * View button or Enter reads the selected row's number and hidden id into the result fields and
 * closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Ui
{
  	/// <summary>
  	/// Lists the return and exchange transactions of one date. The caller reads trxId and newTrxId
  	/// after the dialog closes. Both stay 0 if the dialog closes without a pick.
  	/// </summary>
  	public class FormReturnExchange : System.Windows.Forms.Form
	{
		/// <summary>
		/// Grid columns are, in order, transaction number, time, customer nickname and a hidden id.
		/// </summary>
		private System.Windows.Forms.DataGridView grdItems;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Button btnDate;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		
		/// <summary>
		/// Given by the caller and shared by the Transaction and by the lookups made in
		/// LoadTransactions.
		/// </summary>
		private Lanrovo.Datasource datasource;
		private Lanrovo.Transaction transaction;

		internal int trxId = 0;
		internal int newTrxId = 0;
		internal int empId = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormReturnExchange(Lanrovo.Datasource datasource) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.datasource = datasource;
			transaction = new Lanrovo.Transaction(this.datasource);
		}

		/// <summary>
		/// Runs once when the form first shows, then puts focus on the Get Date button.
		/// </summary>
		private void FormReturnExchange_Load(object sender, System.EventArgs e) 
		{
			string  s = System.DateTime.Today.ToLongDateString();
			lblDate.Text = s;

			// The label and the query use the same date string, so the grid always matches the
			// date shown.
			lblDate.Text = System.Convert.ToDateTime(s).ToLongDateString();
			System.Data.DataTable dt = transaction.LoadReturnExchange(System.Convert.ToDateTime(s));
			LoadTransactions(dt);
			btnDate.Select();
			
			return;
		}

		/// <summary>
		/// The calendar's d field is read before Dispose so the picked value survives.
		/// </summary>
		private void btnDate_Click(object sender, System.EventArgs e) 
		{
			FormCalendar f = new FormCalendar();
			f.ShowDialog();

			string s = f.d;
			f.Dispose();
			// An empty result from the calendar keeps the current date and list unchanged.
			if (s.Length == 0) return;
			
			// Convert.ToDateTime parses the calendar's string by the current culture's date rules.
			lblDate.Text = System.Convert.ToDateTime(s).ToLongDateString();
			System.Data.DataTable dt = transaction.LoadReturnExchange(System.Convert.ToDateTime(s));
			LoadTransactions(dt);
		}

		/// <summary>
		/// Rebuilds the grid from the table each time a date is loaded.
		/// </summary>
		private void LoadTransactions(System.Data.DataTable t) 
		{
			Lanrovo.Company company = new Lanrovo.Company(datasource);
			Lanrovo.Person person   = new Lanrovo.Person(datasource);

			// Clear first so that a date with no transactions shows an empty grid, not the
			// previous date's rows.
			grdItems.Rows.Clear();

			if (t.Rows.Count > 0) 
			{
				string s = string.Empty;
				// Grid row i matches table row i because the grid was just cleared and rows are
				// added in order.
				for (int i=0; i < t.Rows.Count; i++) 
				{
					// Source columns are 0 time, 1 person id, 2 transaction number and 3 new
					// transaction id. Grid column 3 is hidden and holds that id.
					grdItems.Rows.Add();
					grdItems[1, i].Value = System.Convert.ToDateTime(t.Rows[i][0]).ToLongTimeString();
					grdItems[0, i].Value = t.Rows[i][2];	
					// One nickname lookup per row, so a date with many rows makes as many calls.
					s = person.GetNickname(System.Convert.ToInt32(t.Rows[i][1]));
					grdItems[2, i].Value = s;
					grdItems[3, i].Value = t.Rows[i][3];	
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Enter views the selected row the same way as the View button. Escape closes the
		/// dialog.
		/// </summary>
		private void grdItems_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// With no rows there is no CurrentRow, so every key is ignored.
			if (grdItems.Rows.Count == 0) return;

			int i = grdItems.CurrentRow.Index;

			if (e.KeyData == Keys.Alt) return;
			if (e.KeyCode == Keys.Escape) Close();

			if (e.KeyCode == Keys.Enter) 
			{
				// Passing nulls is enough because btnView_Click uses neither argument.
				btnView_Click(null, null);
			}

			return;
		}

		private void btnView_Click(object sender, System.EventArgs e)
		{
			// On an empty grid both ids stay 0.
			if (grdItems.RowCount == 0) return;

			// The ids are read back from the grid cells, so these column indexes must match those
			// filled in LoadTransactions.
			trxId = System.Convert.ToInt32(grdItems[0, grdItems.CurrentRow.Index].Value);
			newTrxId = System.Convert.ToInt32(grdItems[3, grdItems.CurrentRow.Index].Value);
			
			// trxId holds the displayed transaction number from source column 2, and newTrxId the
			// id from source column 3.
			Close();
			return;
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			grdItems = new System.Windows.Forms.DataGridView();
			Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			lblDate = new System.Windows.Forms.Label();
			btnDate = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			btnView = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(grdItems)).BeginInit();
			this.SuspendLayout();
			// 
			// grdItems
			// 
			grdItems.AllowUserToAddRows = false;
			grdItems.AllowUserToDeleteRows = false;
			grdItems.AllowUserToResizeColumns = false;
			grdItems.AllowUserToResizeRows = false;
			grdItems.BackgroundColor = System.Drawing.Color.White;
			grdItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
			grdItems.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.SteelBlue;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			grdItems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			grdItems.ColumnHeadersHeight = 27;
			grdItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			grdItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            Column1,
            dataGridViewTextBoxColumn2,
            dataGridViewTextBoxColumn3,
            Column2});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightBlue;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			grdItems.DefaultCellStyle = dataGridViewCellStyle2;
			grdItems.GridColor = System.Drawing.Color.WhiteSmoke;
			grdItems.Location = new System.Drawing.Point(-1, 44);
			grdItems.MultiSelect = false;
			grdItems.Name = "grdItems";
			grdItems.ReadOnly = true;
			grdItems.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			grdItems.RowHeadersVisible = false;
			grdItems.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			grdItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			grdItems.Size = new System.Drawing.Size(436, 400);
			grdItems.StandardTab = true;
			grdItems.TabIndex = 1;
			grdItems.KeyDown += new System.Windows.Forms.KeyEventHandler(grdItems_KeyDown);
			// 
			// Column1
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			Column1.DefaultCellStyle = dataGridViewCellStyle3;
			Column1.HeaderText = "Trx Num";
			Column1.MinimumWidth = 70;
			Column1.Name = "Column1";
			Column1.ReadOnly = true;
			Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			Column1.Width = 70;
			// 
			// dataGridViewTextBoxColumn2
			// 
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle4;
			dataGridViewTextBoxColumn2.HeaderText = "Time";
			dataGridViewTextBoxColumn2.MinimumWidth = 90;
			dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			dataGridViewTextBoxColumn2.ReadOnly = true;
			dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			dataGridViewTextBoxColumn2.Width = 90;
			// 
			// dataGridViewTextBoxColumn3
			// 
			dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle5;
			dataGridViewTextBoxColumn3.HeaderText = "Customer";
			dataGridViewTextBoxColumn3.MinimumWidth = 110;
			dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			dataGridViewTextBoxColumn3.ReadOnly = true;
			dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column2
			// 
			Column2.HeaderText = "TrxId";
			Column2.Name = "Column2";
			Column2.ReadOnly = true;
			Column2.Visible = false;
			// 
			// lblDate
			// 
			lblDate.AutoSize = true;
			lblDate.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblDate.ForeColor = System.Drawing.Color.Red;
			lblDate.Location = new System.Drawing.Point(122, 16);
			lblDate.Name = "lblDate";
			lblDate.Size = new System.Drawing.Size(12, 16);
			lblDate.TabIndex = 4;
			lblDate.Text = ".";
			// 
			// btnDate
			// 
			btnDate.BackColor = System.Drawing.Color.SteelBlue;
			btnDate.ForeColor = System.Drawing.Color.White;
			btnDate.Location = new System.Drawing.Point(14, 12);
			btnDate.Name = "btnDate";
			btnDate.Size = new System.Drawing.Size(96, 25);
			btnDate.TabIndex = 0;
			btnDate.Text = "Get Date";
			btnDate.UseVisualStyleBackColor = false;
			btnDate.Click += new System.EventHandler(btnDate_Click);
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.SteelBlue;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.ForeColor = System.Drawing.Color.White;
			btnCancel.Location = new System.Drawing.Point(75, 340);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(96, 25);
			btnCancel.TabIndex = 10;
			btnCancel.TabStop = false;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// btnView
			// 
			btnView.BackColor = System.Drawing.Color.SteelBlue;
			btnView.ForeColor = System.Drawing.Color.White;
			btnView.Location = new System.Drawing.Point(326, 450);
			btnView.Name = "btnView";
			btnView.Size = new System.Drawing.Size(96, 25);
			btnView.TabIndex = 4;
			btnView.Text = "View";
			btnView.UseVisualStyleBackColor = false;
			btnView.Click += new System.EventHandler(btnView_Click);
			// 
			// FormReturnExchange
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(435, 487);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.btnDate);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.grdItems);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormReturnExchange";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Return/Exchange Transaction ";
			this.Load += new System.EventHandler(this.FormReturnExchange_Load);
			((System.ComponentModel.ISupportInitialize)(grdItems)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
