/*
 * Runs a dialog that adds a new inventory item or edits an existing one, working on a single
 * shared datasource through the Infos lookup helper and the Items helper. On Load it fills the
 * four pick-list combos, applies the default category and, when an id was given, copies that
 * item's row into the fields. Each ". . ." button opens a FormInfos dialog modally and then
 * reloads the matching combo. Save checks the name and both numbers, turns each combo's text back
 * into an id, and hands everything to NewItem along with the id.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Stocks = Inventory;

namespace InventoryUI
{
    public class FormItem : Form
    {
        /// <summary>
        /// The same datasource feeds the two helpers below and every FormInfos dialog opened from
        /// this form.
        /// </summary>
        Stocks.Datasource datasource;
        Stocks.Infos infos;
        Stocks.Items items;

        private TextBox txtId;
        private Label label1;
        private Label label2;
        private Label label3;
        private Button btnVendor;
        private Label label4;
        private Button btnManufacturer;
        private Label label5;
        private Button btnLocation;
        private Label label6;
        private Button btnCategory;
        private Label label7;
        private Label label8;
        private TextBox txtPrice;
        private ComboBox cboLocation;
        private TextBox txtCost;
        private ComboBox cboManufacturer;
        private TextBox txtName;
        private ComboBox cboVendor;
        private Button btnSave;
        private int defaultCategory = -1;
        /// <summary>
        /// 0 means a new item, and a positive value means the record being edited. It must be set
        /// through Id before Load runs.
        /// </summary>
        private int id = 0;
        Stocks.Utilities u = new Stocks.Utilities();
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first so the controls exist before anything touches them.
        /// </summary>
        public FormItem(Stocks.Datasource d)
        {
            InitializeComponent();
            datasource = d;
            infos = new Stocks.Infos(datasource);
            items = new Stocks.Items(datasource);
        }

        /// <summary>
        /// The caller sets this before showing the form, because Load reads it.
        /// </summary>
        internal int DefaultCategory
        {
            set { defaultCategory = value; }
        }
        /// <summary>
        /// Write-only. Load reads the value to decide whether to fill the fields, and Save passes
        /// it on to NewItem.
        /// </summary>
        internal int Id
        {
            set { id = value; }
        }
        private ComboBox cboCategory;
        
        /// <summary>
        /// The combos are filled before any text is set, so the texts set below can find their
        /// entries in the drop-down lists.
        /// </summary>
        private void FormItem_Load(object sender, EventArgs e)
        {
            ComboData("Categories", "Category");
            ComboData("Locations", "Location");
            ComboData("Manufacturers", "Manufacturer");
            ComboData("Vendors", "Vendor");
            // This must run after the categories are loaded. -1 leaves no category selected, and
            // an index past the end of the list throws.
            cboCategory.SelectedIndex = defaultCategory;
            if (id > 0)
            {
                // If no row comes back, the fields keep their designer defaults, such as "0.00"
                // for cost and price.
                DataTable dt = items.LoadItem(id);
                // Columns are read by position: 1 code, 2 name, 3 to 6 pick-list ids, 7 cost, 8
                // price. If several rows come back, the last one wins.
                for (int i=0; i < dt.Rows.Count; i++) {
                    txtId.Text = u.DisplayString(Convert.ToString(dt.Rows[i][1]));
                    txtName.Text = u.DisplayString(Convert.ToString(dt.Rows[i][2]));
                    // The combo entries and this text both pass through DisplayString, so the name
                    // can match an entry in the drop-down list.
                    cboCategory.Text = u.DisplayString(infos.InfoName("Categories", "Category", Convert.ToInt32(dt.Rows[i][3])));
                    cboLocation.Text = u.DisplayString(infos.InfoName("Locations", "Location", Convert.ToInt32(dt.Rows[i][4])));
                    cboManufacturer.Text = u.DisplayString(infos.InfoName("Manufacturers", "Manufacturer", Convert.ToInt32(dt.Rows[i][5])));
                    cboVendor.Text = u.DisplayString(infos.InfoName("Vendors", "Vendor", Convert.ToInt32(dt.Rows[i][6])));
                    txtCost.Text = u.Comma(Convert.ToString(dt.Rows[i][7]));
                    txtPrice.Text = u.Comma(Convert.ToString(dt.Rows[i][8]));
                }
            }
        }

        /// <summary>
        /// column gives both the combo to fill and the lookup column. Each entry is taken from
        /// position 1 of a row.
        /// </summary>
        private void ComboData(string table, string column)
        {
            DataTable list = infos.InfoList(table, column);
            // An empty table leaves the combo's old entries in place rather than clearing it.
            if (list.Rows.Count > 0)
            {
                // Relies on each combo being named "cbo" plus the column name; renaming a combo
                // makes the lookup return null and the next line throw.
                ComboBox c = (ComboBox)Controls["cbo" + column];
                c.Items.Clear();
                for (int i = 0; i < list.Rows.Count; i++)
                    c.Items.Add(u.DisplayString(Convert.ToString(list.Rows[i][1])));
            }
        }

        private void btnCategory_Click(object sender, EventArgs e)
        {
            FormInfos f = new FormInfos(datasource);
            // Places the sub-dialog 3 pixels right of and 25 pixels below this form's top-left
            // corner. The title names the list being edited.
            f.Location = new Point(Location.X + 3, Location.Y + 25);
            f.Text = "Categories";
            f.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            f.Dispose();
            // ShowDialog blocks, so reloading here picks up any changes made in the sub-dialog.
            // Clearing the items drops the current pick in this combo.
            ComboData("Categories", "Category");
        }

        private void btnLocation_Click(object sender, EventArgs e)
        {
            FormInfos f = new FormInfos(datasource);
            f.Location = new Point(Location.X + 3, Location.Y + 25);
            f.Text = "Locations";
            f.ShowDialog();
            f.Dispose();
            // Same pattern as the category button, for locations.
            ComboData("Locations", "Location");
        }

        private void btnManufacturer_Click(object sender, EventArgs e)
        {
            FormInfos f = new FormInfos(datasource);
            f.Location = new Point(Location.X + 3, Location.Y + 25);
            f.Text = "Manufacturers";
            f.ShowDialog();
            f.Dispose();
            // Same pattern as the category button, for manufacturers.
            ComboData("Manufacturers", "Manufacturer");
        }

        private void btnVendor_Click(object sender, EventArgs e)
        {
            FormInfos f = new FormInfos(datasource);
            f.Location = new Point(Location.X + 3, Location.Y + 25);
            f.Text = "Vendors";
            f.ShowDialog();
            f.Dispose();
            // Same pattern as the category button, for vendors.
            ComboData("Vendors", "Vendor");
        }

        /// <summary>
        /// Each check that fails stops the save, in this order: empty name, duplicate new name,
        /// cost, price, and then a duplicate name when editing. An empty name only moves focus and
        /// shows no message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string _name = u.SQLString(txtName.Text.Trim());
            string _id = u.SQLString(txtId.Text.Trim());
            if (_name == "")
                txtName.Focus();
            else
                if ((items.ItemId(_name) > 0) & (id == 0))
                {
                    MessageBox.Show("Item already exists.", "Stocks Inventory 2",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtName.Select();
                }
                else
                {
                    // These starting values are always replaced, because a failed conversion
                    // returns before they are used.
                    Double _cost = 0;
                    Double _price = 0;
                    // Cost is checked before price. The first field that fails to convert gets
                    // focus, and nothing is saved.
                    try
                    {
                        _cost = Convert.ToDouble(u.Uncomma(txtCost.Text.Trim()));
                    }
                    catch
                    {
                        txtCost.Focus();
                        return;
                    }

                    try
                    {
                        _price = Convert.ToDouble(u.Uncomma(txtPrice.Text.Trim()));
                    }
                    catch
                    {
                        txtPrice.Focus();
                        return;
                    }

                    // The ids are looked up by the displayed text, so an empty selection is passed
                    // on as empty text.
                    int _category = infos.InfoId("Categories", "Category", u.SQLString(cboCategory.Text.Trim()));
                    int _location = infos.InfoId("Locations", "Location", u.SQLString(cboLocation.Text.Trim()));
                    int _manufacturer = infos.InfoId("Manufacturers", "Manufacturer", u.SQLString(cboManufacturer.Text.Trim()));
                    int _vendor = infos.InfoId("Vendors", "Vendor", u.SQLString(cboVendor.Text.Trim()));
                    // Edits check the name with ItemExists, passing the item's own id. This runs
                    // after the numbers are parsed, so a bad number is reported before a duplicate
                    // name.
                    if (id > 0)
                    {
                        if (items.ItemExists(_name, id))
                        {
                            MessageBox.Show("An item with the same name already exists.", "Stocks Inventory 2",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            txtName.Select();
                            return;
                        }
                    }

                    // id is 0 for a new item and the existing id when editing. The form closes
                    // only on success and otherwise keeps what was entered.
                    if (items.NewItem(_id, _name, _category, _location, _manufacturer, _vendor, _cost, _price, id))
                        Close();
                }
        }

        /// <summary>
        /// Releases the components container if one was created, and then lets the base Form
        /// dispose its controls.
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
        /// The control Name values matter, because ComboData finds each combo by the name "cbo"
        /// plus the column. Input controls take tab indexes 0 to 12 from top to bottom, and labels
        /// take 50 to 57 so they fall after them.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtId = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.btnVendor = new Button();
            this.label4 = new Label();
            this.btnManufacturer = new Button();
            this.label5 = new Label();
            this.btnLocation = new Button();
            this.label6 = new Label();
            this.btnCategory = new Button();
            this.label7 = new Label();
            this.label8 = new Label();
            this.cboCategory = new ComboBox();
            this.txtPrice = new TextBox();
            this.cboLocation = new ComboBox();
            this.txtCost = new TextBox();
            this.cboManufacturer = new ComboBox();
            this.txtName = new TextBox();
            this.cboVendor = new ComboBox();
            this.btnSave = new Button();
            this.SuspendLayout();
            // 
            // txtId
            // 
            this.txtId.BorderStyle = BorderStyle.FixedSingle;
            this.txtId.ForeColor = Color.Black;
            this.txtId.Location = new Point(91, 12);
            this.txtId.Name = "txtId";
            this.txtId.Size = new Size(131, 21);
            this.txtId.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(67, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(18, 13);
            this.label1.TabIndex = 50;
            this.label1.Text = "ID";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(51, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(34, 13);
            this.label2.TabIndex = 51;
            this.label2.Text = "Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(33, 69);
            this.label3.Name = "label3";
            this.label3.Size = new Size(52, 13);
            this.label3.TabIndex = 52;
            this.label3.Text = "Category";
            // 
            // btnVendor
            // 
            this.btnVendor.BackColor = Color.SteelBlue;
            this.btnVendor.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnVendor.ForeColor = Color.White;
            this.btnVendor.Location = new Point(226, 145);
            this.btnVendor.Name = "btnVendor";
            this.btnVendor.Size = new Size(38, 23);
            this.btnVendor.TabIndex = 9;
            this.btnVendor.Text = ". . .";
            this.btnVendor.UseVisualStyleBackColor = false;
            this.btnVendor.Click += new EventHandler(this.btnVendor_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(38, 96);
            this.label4.Name = "label4";
            this.label4.Size = new Size(47, 13);
            this.label4.TabIndex = 53;
            this.label4.Text = "Location";
            // 
            // btnManufacturer
            // 
            this.btnManufacturer.BackColor = Color.SteelBlue;
            this.btnManufacturer.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnManufacturer.ForeColor = Color.White;
            this.btnManufacturer.Location = new Point(226, 118);
            this.btnManufacturer.Name = "btnManufacturer";
            this.btnManufacturer.Size = new Size(38, 23);
            this.btnManufacturer.TabIndex = 7;
            this.btnManufacturer.Text = ". . .";
            this.btnManufacturer.UseVisualStyleBackColor = false;
            this.btnManufacturer.Click += new EventHandler(this.btnManufacturer_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(13, 123);
            this.label5.Name = "label5";
            this.label5.Size = new Size(72, 13);
            this.label5.TabIndex = 54;
            this.label5.Text = "Manufacturer";
            // 
            // btnLocation
            // 
            this.btnLocation.BackColor = Color.SteelBlue;
            this.btnLocation.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLocation.ForeColor = Color.White;
            this.btnLocation.Location = new Point(226, 91);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new Size(38, 23);
            this.btnLocation.TabIndex = 5;
            this.btnLocation.Text = ". . .";
            this.btnLocation.UseVisualStyleBackColor = false;
            this.btnLocation.Click += new EventHandler(this.btnLocation_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = Color.Black;
            this.label6.Location = new Point(44, 150);
            this.label6.Name = "label6";
            this.label6.Size = new Size(41, 13);
            this.label6.TabIndex = 55;
            this.label6.Text = "Vendor";
            // 
            // btnCategory
            // 
            this.btnCategory.BackColor = Color.SteelBlue;
            this.btnCategory.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnCategory.ForeColor = Color.White;
            this.btnCategory.Location = new Point(226, 64);
            this.btnCategory.Name = "btnCategory";
            this.btnCategory.Size = new Size(38, 23);
            this.btnCategory.TabIndex = 3;
            this.btnCategory.Text = ". . .";
            this.btnCategory.UseVisualStyleBackColor = false;
            this.btnCategory.Click += new EventHandler(this.btnCategory_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = Color.Black;
            this.label7.Location = new Point(2, 176);
            this.label7.Name = "label7";
            this.label7.Size = new Size(83, 13);
            this.label7.TabIndex = 56;
            this.label7.Text = "Purchased Price";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = Color.Black;
            this.label8.Location = new Point(22, 203);
            this.label8.Name = "label8";
            this.label8.Size = new Size(63, 13);
            this.label8.TabIndex = 57;
            this.label8.Text = "Selling Price";
            // 
            // cboCategory
            // 
            this.cboCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCategory.ForeColor = Color.Black;
            this.cboCategory.FormattingEnabled = true;
            this.cboCategory.Location = new Point(91, 66);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new Size(131, 21);
            this.cboCategory.TabIndex = 2;
            // 
            // txtPrice
            // 
            this.txtPrice.BorderStyle = BorderStyle.FixedSingle;
            this.txtPrice.ForeColor = Color.Black;
            this.txtPrice.Location = new Point(91, 201);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(69, 21);
            this.txtPrice.TabIndex = 11;
            this.txtPrice.Text = "0.00";
            this.txtPrice.TextAlign = HorizontalAlignment.Right;
            // 
            // cboLocation
            // 
            this.cboLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboLocation.ForeColor = Color.Black;
            this.cboLocation.FormattingEnabled = true;
            this.cboLocation.Location = new Point(91, 93);
            this.cboLocation.Name = "cboLocation";
            this.cboLocation.Size = new Size(131, 21);
            this.cboLocation.TabIndex = 4;
            // 
            // txtCost
            // 
            this.txtCost.BorderStyle = BorderStyle.FixedSingle;
            this.txtCost.ForeColor = Color.Black;
            this.txtCost.Location = new Point(91, 174);
            this.txtCost.Name = "txtCost";
            this.txtCost.Size = new Size(69, 21);
            this.txtCost.TabIndex = 10;
            this.txtCost.Text = "0.00";
            this.txtCost.TextAlign = HorizontalAlignment.Right;
            // 
            // cboManufacturer
            // 
            this.cboManufacturer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboManufacturer.ForeColor = Color.Black;
            this.cboManufacturer.FormattingEnabled = true;
            this.cboManufacturer.Location = new Point(91, 120);
            this.cboManufacturer.Name = "cboManufacturer";
            this.cboManufacturer.Size = new Size(131, 21);
            this.cboManufacturer.TabIndex = 6;
            // 
            // txtName
            // 
            this.txtName.BorderStyle = BorderStyle.FixedSingle;
            this.txtName.ForeColor = Color.Black;
            this.txtName.Location = new Point(91, 39);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(131, 21);
            this.txtName.TabIndex = 1;
            // 
            // cboVendor
            // 
            this.cboVendor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboVendor.ForeColor = Color.Black;
            this.cboVendor.FormattingEnabled = true;
            this.cboVendor.Location = new Point(91, 147);
            this.cboVendor.Name = "cboVendor";
            this.cboVendor.Size = new Size(131, 21);
            this.cboVendor.TabIndex = 8;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.SteelBlue;
            this.btnSave.ForeColor = Color.White;
            this.btnSave.Location = new Point(192, 229);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // FormItem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(277, 260);
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnVendor);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnManufacturer);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnLocation);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnCategory);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cboCategory);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.cboLocation);
            this.Controls.Add(this.txtCost);
            this.Controls.Add(this.cboManufacturer);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cboVendor);
            this.Controls.Add(this.btnSave);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Item";
            this.Load += new EventHandler(this.FormItem_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
