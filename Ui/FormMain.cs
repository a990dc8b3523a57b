using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Ui
{
	/// <summary>
	/// Opens the dialogs. The current user is the first employee that LoadUsers returns.
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnPosCash;
		private System.Windows.Forms.Button btnPurchaseOrder;
		private System.Windows.Forms.Button btnReturnExchange;
		private System.Windows.Forms.Button btnSalesDeclaration;
		private System.Windows.Forms.Label lblResult;

		private Lanrovo.Datasource datasource;
		private int uid = 0;
		private bool isAdmin = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormMain(Lanrovo.Datasource datasource)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.datasource = datasource;
			// LoadUsers sorts by nickname, so uid belongs to the staff member whose nickname sorts
			// first. With no staff, uid stays 0 and isAdmin stays false.
			Lanrovo.Person person = new Lanrovo.Person(this.datasource);
			DataTable users = person.LoadUsers();
			if (users.Rows.Count > 0)
			{
				uid = Convert.ToInt32(users.Rows[0][0]);
				isAdmin = person.IsAdmin(uid);
			}
		}

		private void btnPosCash_Click(object sender, System.EventArgs e)
		{
			FormPosCash f = new FormPosCash(datasource);
			f.ShowDialog();
			f.Dispose(); // its figures stay readable
			// A trxEnd of 0 leaves the previous label text.
			if (f.trxEnd == 0) return;
			lblResult.Text = "Fund " + f.initFund + ", credit payments " + f.creditPmt + ", disbursements " +
				f.disbursement + ", cash " + f.totalCash + ", transactions " + f.trxStart + " - " + f.trxEnd;
		}

		private void btnPurchaseOrder_Click(object sender, System.EventArgs e)
		{
			FormPOList f = new FormPOList(datasource);
			f.empId = uid;
			// The first vendor is preset. With no vendors, vendorId stays 0 and GetItems(0)
			// supplies the lines.
			DataTable vendors = new Lanrovo.Vendor(ref datasource).GetVendors();
			if (vendors.Rows.Count > 0)
			{
				f.vendorId = Convert.ToInt32(vendors.Rows[0][0]);
				f.lblTo.Text = Convert.ToString(vendors.Rows[0][1]);
			}
			f.lblDate.Text = DateTime.Today.ToShortDateString();
			// These are four unnamed columns read by position: 0 item id, 1 description, 2
			// quantity, 3 unit id. NewPO converts them with Convert, so string values still parse.
			f.orderDetails.Columns.Add();
			f.orderDetails.Columns.Add();
			f.orderDetails.Columns.Add();
			f.orderDetails.Columns.Add();
			Lanrovo.Item item = new Lanrovo.Item(datasource);
			DataTable items = item.GetItems(f.vendorId);
			for (int i = 0; i < items.Rows.Count; i++)
				f.orderDetails.Rows.Add(items.Rows[i][0], items.Rows[i][2], 1, item.GetMaxUnitId(Convert.ToInt32(items.Rows[i][0])));
			f.ShowDialog();
			f.Dispose();
		}

		private void btnReturnExchange_Click(object sender, System.EventArgs e)
		{
			FormReturnExchange f = new FormReturnExchange(datasource);
			f.empId = uid;
			f.ShowDialog();
			// Written even when the dialog closes without a transaction.
			lblResult.Text = "Transaction " + f.trxId + ", new transaction " + f.newTrxId;
			f.Dispose();
		}

		private void btnSalesDeclaration_Click(object sender, System.EventArgs e)
		{
			FormReportSalesDeclaration f = new FormReportSalesDeclaration(datasource);
			f.uid = uid;
			f.isAdmin = isAdmin;
			f.ShowDialog();
			f.Dispose();
		}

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
			btnPosCash = new System.Windows.Forms.Button();
			btnPurchaseOrder = new System.Windows.Forms.Button();
			btnReturnExchange = new System.Windows.Forms.Button();
			btnSalesDeclaration = new System.Windows.Forms.Button();
			lblResult = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnPosCash
			// 
			btnPosCash.BackColor = System.Drawing.Color.SteelBlue;
			btnPosCash.ForeColor = System.Drawing.Color.White;
			btnPosCash.Location = new System.Drawing.Point(14, 12);
			btnPosCash.Name = "btnPosCash";
			btnPosCash.Size = new System.Drawing.Size(150, 28);
			btnPosCash.TabIndex = 0;
			btnPosCash.Text = "POS Cash";
			btnPosCash.UseVisualStyleBackColor = false;
			btnPosCash.Click += new System.EventHandler(btnPosCash_Click);
			// 
			// btnPurchaseOrder
			// 
			btnPurchaseOrder.BackColor = System.Drawing.Color.SteelBlue;
			btnPurchaseOrder.ForeColor = System.Drawing.Color.White;
			btnPurchaseOrder.Location = new System.Drawing.Point(170, 12);
			btnPurchaseOrder.Name = "btnPurchaseOrder";
			btnPurchaseOrder.Size = new System.Drawing.Size(150, 28);
			btnPurchaseOrder.TabIndex = 1;
			btnPurchaseOrder.Text = "Purchase Order";
			btnPurchaseOrder.UseVisualStyleBackColor = false;
			btnPurchaseOrder.Click += new System.EventHandler(btnPurchaseOrder_Click);
			// 
			// btnReturnExchange
			// 
			btnReturnExchange.BackColor = System.Drawing.Color.SteelBlue;
			btnReturnExchange.ForeColor = System.Drawing.Color.White;
			btnReturnExchange.Location = new System.Drawing.Point(326, 12);
			btnReturnExchange.Name = "btnReturnExchange";
			btnReturnExchange.Size = new System.Drawing.Size(150, 28);
			btnReturnExchange.TabIndex = 2;
			btnReturnExchange.Text = "Return/Exchange";
			btnReturnExchange.UseVisualStyleBackColor = false;
			btnReturnExchange.Click += new System.EventHandler(btnReturnExchange_Click);
			// 
			// btnSalesDeclaration
			// 
			btnSalesDeclaration.BackColor = System.Drawing.Color.SteelBlue;
			btnSalesDeclaration.ForeColor = System.Drawing.Color.White;
			btnSalesDeclaration.Location = new System.Drawing.Point(482, 12);
			btnSalesDeclaration.Name = "btnSalesDeclaration";
			btnSalesDeclaration.Size = new System.Drawing.Size(150, 28);
			btnSalesDeclaration.TabIndex = 3;
			btnSalesDeclaration.Text = "Sales Declaration";
			btnSalesDeclaration.UseVisualStyleBackColor = false;
			btnSalesDeclaration.Click += new System.EventHandler(btnSalesDeclaration_Click);
			// 
			// lblResult
			// 
			lblResult.Location = new System.Drawing.Point(14, 52);
			lblResult.Name = "lblResult";
			lblResult.Size = new System.Drawing.Size(618, 40);
			lblResult.TabIndex = 4;
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(646, 100);
			this.Controls.Add(this.btnPosCash);
			this.Controls.Add(this.btnPurchaseOrder);
			this.Controls.Add(this.btnReturnExchange);
			this.Controls.Add(this.btnSalesDeclaration);
			this.Controls.Add(this.lblResult);
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Store Back Office";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
