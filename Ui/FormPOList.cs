/*
 * Shows a purchase order for review before it is submitted. On load it fills the header labels
 * from company data and copies orderDetails into a read-only grid. orderDetails, empId and
 * vendorId must be set before the form loads, because Load reads them. Remove deletes the selected
 * row from both the table and the grid. Submit passes the table to PurchaseOrder.NewPO and closes
 * the form only if that call returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Lanrovo;

namespace Ui
{
	public class FormPOList: Form
	{
		private DataGridView grdPurchaseOrder;
		private Label lblCompany;
		private Label lblAddress;
		private Button btnSave;
		internal Label lblNumber;
		internal Label lblDate;
		internal Label lblTo;
		internal Label label3;
		internal Label label4;
		internal Label label5;
		private Button btnDelete;
		private Label lblEmployee;
		private DataGridViewTextBoxColumn colNumber;
		private DataGridViewTextBoxColumn colDescription;
		private DataGridViewTextBoxColumn colQuantity;
		private DataGridViewTextBoxColumn colItemId;
		private DataGridViewTextBoxColumn colUnitId;
		private Button btnCancel;
		private IContainer components = null;

		Datasource datasource;
		/// <summary>
		/// Columns are read by position: 0 goes to the hidden iid column, 1 to the description, 2
		/// to the quantity and 3 to the hidden uid column.
		/// </summary>
		internal DataTable orderDetails = new DataTable();
		Utility u = new Utility();
		PurchaseOrder purchaseOrder;
		internal int empId = 0;
		internal int vendorId = 0;
		Person person;
		
		public FormPOList(Datasource datasource)
		{
			InitializeComponent();
			this.datasource = datasource;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle numberStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle quantityStyle = new DataGridViewCellStyle();
			grdPurchaseOrder = new DataGridView();
			colNumber = new DataGridViewTextBoxColumn();
			colDescription = new DataGridViewTextBoxColumn();
			colQuantity = new DataGridViewTextBoxColumn();
			colItemId = new DataGridViewTextBoxColumn();
			colUnitId = new DataGridViewTextBoxColumn();
			lblCompany = new Label();
			lblAddress = new Label();
			lblNumber = new Label();
			lblDate = new Label();
			btnSave = new Button();
			lblTo = new Label();
			label3 = new Label();
			label4 = new Label();
			label5 = new Label();
			btnDelete = new Button();
			lblEmployee = new Label();
			btnCancel = new Button();
			((ISupportInitialize)grdPurchaseOrder).BeginInit();
			SuspendLayout();
			// grdPurchaseOrder
			grdPurchaseOrder.AllowUserToAddRows = false;
			grdPurchaseOrder.AllowUserToDeleteRows = false;
			grdPurchaseOrder.AllowUserToResizeColumns = false;
			grdPurchaseOrder.AllowUserToResizeRows = false;
			grdPurchaseOrder.BackgroundColor = Color.White;
			grdPurchaseOrder.BorderStyle = BorderStyle.None;
			grdPurchaseOrder.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			headerStyle.BackColor = Color.WhiteSmoke;
			headerStyle.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			headerStyle.ForeColor = Color.FromArgb(64, 64, 64);
			headerStyle.SelectionBackColor = SystemColors.Highlight;
			headerStyle.SelectionForeColor = SystemColors.HighlightText;
			headerStyle.WrapMode = DataGridViewTriState.True;
			grdPurchaseOrder.ColumnHeadersDefaultCellStyle = headerStyle;
			grdPurchaseOrder.ColumnHeadersHeight = 27;
			grdPurchaseOrder.Columns.AddRange(new DataGridViewColumn[] {
				colNumber,
				colDescription,
				colQuantity,
				colItemId,
				colUnitId});
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = SystemColors.Window;
			cellStyle.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			cellStyle.ForeColor = Color.Black;
			cellStyle.SelectionBackColor = Color.LightBlue;
			cellStyle.SelectionForeColor = Color.Black;
			cellStyle.WrapMode = DataGridViewTriState.False;
			grdPurchaseOrder.DefaultCellStyle = cellStyle;
			grdPurchaseOrder.GridColor = Color.Gainsboro;
			grdPurchaseOrder.Location = new Point(1, 51);
			grdPurchaseOrder.MultiSelect = false;
			grdPurchaseOrder.Name = "grdPurchaseOrder";
			grdPurchaseOrder.ReadOnly = true;
			grdPurchaseOrder.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			grdPurchaseOrder.RowHeadersVisible = false;
			rowsStyle.SelectionForeColor = Color.Black;
			grdPurchaseOrder.RowsDefaultCellStyle = rowsStyle;
			grdPurchaseOrder.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grdPurchaseOrder.Size = new Size(532, 339);
			grdPurchaseOrder.StandardTab = true;
			grdPurchaseOrder.TabIndex = 0;
			// colNumber
			numberStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			colNumber.DefaultCellStyle = numberStyle;
			colNumber.HeaderText = "No.";
			colNumber.Name = "dataGridViewTextBoxColumn11";
			colNumber.ReadOnly = true;
			colNumber.Resizable = DataGridViewTriState.False;
			colNumber.Width = 50;
			// colDescription
			colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colDescription.HeaderText = "Description";
			colDescription.Name = "dataGridViewTextBoxColumn8";
			colDescription.ReadOnly = true;
			colDescription.Resizable = DataGridViewTriState.False;
			// colQuantity
			quantityStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			colQuantity.DefaultCellStyle = quantityStyle;
			colQuantity.HeaderText = "Qty";
			colQuantity.Name = "dataGridViewTextBoxColumn10";
			colQuantity.ReadOnly = true;
			colQuantity.Resizable = DataGridViewTriState.False;
			colQuantity.Width = 70;
			// colItemId
			colItemId.HeaderText = "iid";
			colItemId.Name = "Column2";
			colItemId.ReadOnly = true;
			colItemId.Visible = false;
			// colUnitId
			colUnitId.HeaderText = "uid";
			colUnitId.Name = "Column1";
			colUnitId.ReadOnly = true;
			colUnitId.Visible = false;
			// lblCompany
			lblCompany.Font = new Font("Tahoma", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			lblCompany.Location = new Point(55, 164);
			lblCompany.Name = "lblCompany";
			lblCompany.Size = new Size(424, 25);
			lblCompany.TabIndex = 5;
			lblCompany.Text = "24/7 Convenience Store";
			lblCompany.TextAlign = ContentAlignment.MiddleCenter;
			// lblAddress
			lblAddress.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			lblAddress.Location = new Point(34, 198);
			lblAddress.Name = "lblAddress";
			lblAddress.Size = new Size(466, 14);
			lblAddress.TabIndex = 6;
			lblAddress.Text = "Example City";
			lblAddress.TextAlign = ContentAlignment.MiddleCenter;
			// lblNumber
			lblNumber.AutoSize = true;
			lblNumber.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			lblNumber.Location = new Point(11, 10);
			lblNumber.Name = "lblNumber";
			lblNumber.Size = new Size(81, 14);
			lblNumber.TabIndex = 7;
			lblNumber.Text = "P. O. Code:";
			lblNumber.Visible = false;
			// lblDate
			lblDate.AutoSize = true;
			lblDate.Location = new Point(332, 29);
			lblDate.Name = "lblDate";
			lblDate.Size = new Size(37, 14);
			lblDate.TabIndex = 8;
			lblDate.Text = "Date";
			// btnSave
			btnSave.BackColor = Color.SteelBlue;
			btnSave.ForeColor = Color.White;
			btnSave.Location = new Point(410, 396);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(105, 28);
			btnSave.TabIndex = 2;
			btnSave.Text = "Submit";
			btnSave.UseVisualStyleBackColor = false;
			btnSave.Click += new EventHandler(btnSave_Click);
			// lblTo
			lblTo.AutoSize = true;
			lblTo.Location = new Point(41, 29);
			lblTo.Name = "lblTo";
			lblTo.Size = new Size(22, 14);
			lblTo.TabIndex = 12;
			lblTo.Text = "To";
			// label3
			label3.AutoSize = true;
			label3.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			label3.Location = new Point(276, 29);
			label3.Name = "label3";
			label3.Size = new Size(47, 14);
			label3.TabIndex = 13;
			label3.Text = "Date: ";
			// label4
			label4.AutoSize = true;
			label4.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			label4.Location = new Point(11, 29);
			label4.Name = "label4";
			label4.Size = new Size(28, 14);
			label4.TabIndex = 14;
			label4.Text = "To:";
			// label5
			label5.AutoSize = true;
			label5.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			label5.Location = new Point(13, 403);
			label5.Name = "label5";
			label5.Size = new Size(94, 14);
			label5.TabIndex = 15;
			label5.Text = "Prepared By:";
			// btnDelete
			btnDelete.BackColor = Color.SteelBlue;
			btnDelete.ForeColor = Color.White;
			btnDelete.Location = new Point(297, 396);
			btnDelete.Name = "btnDelete";
			btnDelete.Size = new Size(105, 28);
			btnDelete.TabIndex = 1;
			btnDelete.Text = "Remove";
			btnDelete.UseVisualStyleBackColor = false;
			btnDelete.Click += new EventHandler(btnDelete_Click);
			// lblEmployee
			lblEmployee.AutoSize = true;
			lblEmployee.Location = new Point(108, 403);
			lblEmployee.Name = "lblEmployee";
			lblEmployee.Size = new Size(68, 14);
			lblEmployee.TabIndex = 16;
			lblEmployee.Text = "Employee";
			// btnCancel
			btnCancel.BackColor = Color.SteelBlue;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.ForeColor = Color.White;
			btnCancel.Location = new Point(215, 215);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(105, 28);
			btnCancel.TabIndex = 17;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			// FormPOList
			AutoScaleDimensions = new SizeF(8F, 14F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.WhiteSmoke;
			CancelButton = btnCancel;
			ClientSize = new Size(535, 435);
			Controls.Add(lblEmployee);
			Controls.Add(btnDelete);
			Controls.Add(label5);
			Controls.Add(label4);
			Controls.Add(label3);
			Controls.Add(lblTo);
			Controls.Add(btnSave);
			Controls.Add(lblDate);
			Controls.Add(lblNumber);
			Controls.Add(grdPurchaseOrder);
			Controls.Add(btnCancel);
			Controls.Add(lblAddress);
			Controls.Add(lblCompany);
			Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormPOList";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "Purchase Order";
			Load += new EventHandler(FormPO_Load);
			((ISupportInitialize)grdPurchaseOrder).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		
		private void FormPO_Load(object sender, EventArgs e)
		{
			Company company = new Company(datasource);

			string[] companyData = company.CompanyName();

			lblCompany.Text = u.UiString(companyData[0]);

			lblAddress.Text = u.UiString(companyData[1]);

			// Rows.Add(count) creates all the empty rows in one call, and the guard skips it for
			// an empty table because Add(0) throws.
			if (orderDetails.Rows.Count > 0)
				grdPurchaseOrder.Rows.Add(orderDetails.Rows.Count);
			for (int i=0; i < orderDetails.Rows.Count; i++) {
				// Grid order differs from table order. For example, table row 0 [iid, desc, qty,
				// uid] becomes grid row [1, desc, qty, iid, uid].
				grdPurchaseOrder[0,i].Value = i + 1;
				grdPurchaseOrder[1,i].Value = u.UiString(orderDetails.Rows[i][1].ToString());
				grdPurchaseOrder[2,i].Value = orderDetails.Rows[i][2].ToString();
				grdPurchaseOrder[3,i].Value = orderDetails.Rows[i][0].ToString();
				grdPurchaseOrder[4,i].Value = orderDetails.Rows[i][3].ToString();
			}

			person = new Person(datasource);
			lblEmployee.Text = person.GetNickname(empId);
			person = null;
		}
		
		void btnDelete_Click(object sender, EventArgs e)
		{
			if (grdPurchaseOrder.RowCount == 0) return;
			// Grid row i maps to table row i, so removing the same index from both keeps them
			// aligned.
			orderDetails.Rows.RemoveAt(grdPurchaseOrder.CurrentRow.Index);
			grdPurchaseOrder.Rows.RemoveAt(grdPurchaseOrder.CurrentRow.Index);
		}
		
		void btnSave_Click(object sender, EventArgs e)
		{
			if (grdPurchaseOrder.RowCount == 0) return;

			purchaseOrder = new PurchaseOrder(datasource);
			
			// On false, the form stays open with its rows kept, so the user can submit again.
			if (purchaseOrder.NewPO(empId, vendorId, DateTime.Now, orderDetails)) {
				Close();
			}
		}
		
		void btnCancel_Click(object sender, EventArgs e)
		{
			Close();		
		}
	}	
}
