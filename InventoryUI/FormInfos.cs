using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Stocks = Inventory;

namespace InventoryUI
{
    /// <summary>
    /// Keeps one pick list. The caller sets Text to the table (Categories, Locations,
    /// Manufacturers or Vendors); the column is its singular.
    /// </summary>
    public class FormInfos : Form
    {
        Stocks.Datasource datasource;
        Stocks.Infos infos;
        Stocks.Utilities u = new Stocks.Utilities();
        /// <summary>
        /// Row ids parallel to lstInfo.Items: index i holds the id of list entry i. LoadInfos
        /// clears and refills both together to keep them aligned.
        /// </summary>
        private List<int> ids = new List<int>();

        private ListBox lstInfo;
        private TextBox txtInfo;
        private Button btnAdd;
        private Button btnRename;
        private Button btnDelete;
        private Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public FormInfos(Stocks.Datasource d)
        {
            InitializeComponent();
            datasource = d;
            infos = new Stocks.Infos(datasource);
        }

        /// <summary>
        /// Categories gives Category, Vendors gives Vendor. TrimEnd drops every trailing s.
        /// </summary>
        private string Column
        {
            get { return Text.EndsWith("ies") ? Text.Substring(0, Text.Length - 3) + "y" : Text.TrimEnd('s'); }
        }

        private void FormInfos_Load(object sender, EventArgs e)
        {
            LoadInfos();
        }

        private void LoadInfos()
        {
            DataTable dt = infos.InfoList(Text, Column);
            lstInfo.Items.Clear();
            ids.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ids.Add(Convert.ToInt32(dt.Rows[i][0]));
                // Column 0 is the id, column 1 the name as stored, with accents turned back into
                // apostrophes.
                lstInfo.Items.Add(u.DisplayString(Convert.ToString(dt.Rows[i][1])));
            }
            txtInfo.Clear();
            txtInfo.Select();
        }

        private void lstInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstInfo.SelectedIndex >= 0)
                txtInfo.Text = Convert.ToString(lstInfo.SelectedItem);
        }

        private void SaveInfo(int id)
        {
            // Converted before the checks so the duplicate test compares the stored form.
            string _name = u.SQLString(txtInfo.Text.Trim());
            if (_name == "")
            {
                txtInfo.Focus();
                return;
            }
            if (infos.InfoExists(Text, Column, _name, id))
            {
                MessageBox.Show(Column + " already exists.", "Stocks Inventory 2",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtInfo.Select();
                return;
            }
            if (infos.NewInfo(Text, Column, _name, id))
                LoadInfos();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            SaveInfo(0);
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            // Rename and Delete do nothing without a selection.
            if (lstInfo.SelectedIndex < 0) return;
            SaveInfo(ids[lstInfo.SelectedIndex]);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstInfo.SelectedIndex < 0) return;
            if (infos.DeleteInfo(Text, ids[lstInfo.SelectedIndex]))
                LoadInfos();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lstInfo = new ListBox();
            this.txtInfo = new TextBox();
            this.btnAdd = new Button();
            this.btnRename = new Button();
            this.btnDelete = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lstInfo
            // 
            this.lstInfo.ForeColor = Color.Black;
            this.lstInfo.FormattingEnabled = true;
            this.lstInfo.Location = new Point(12, 39);
            this.lstInfo.Name = "lstInfo";
            this.lstInfo.Size = new Size(252, 160);
            this.lstInfo.TabIndex = 1;
            this.lstInfo.SelectedIndexChanged += new EventHandler(this.lstInfo_SelectedIndexChanged);
            // 
            // txtInfo
            // 
            this.txtInfo.BorderStyle = BorderStyle.FixedSingle;
            this.txtInfo.ForeColor = Color.Black;
            this.txtInfo.Location = new Point(12, 12);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new Size(252, 21);
            this.txtInfo.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = Color.SteelBlue;
            this.btnAdd.ForeColor = Color.White;
            this.btnAdd.Location = new Point(12, 210);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(60, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRename
            // 
            this.btnRename.BackColor = Color.SteelBlue;
            this.btnRename.ForeColor = Color.White;
            this.btnRename.Location = new Point(76, 210);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new Size(60, 23);
            this.btnRename.TabIndex = 3;
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = false;
            this.btnRename.Click += new EventHandler(this.btnRename_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = Color.SteelBlue;
            this.btnDelete.ForeColor = Color.White;
            this.btnDelete.Location = new Point(140, 210);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(60, 23);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.SteelBlue;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(204, 210);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(60, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // FormInfos
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(277, 245);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.lstInfo);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnClose);
            this.CancelButton = this.btnClose;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfos";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(this.FormInfos_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
