/*
 * Shows the sales declarations submitted between two picked dates in a grid, one row per
 * declaration. It can print the visible columns and lets the submitting employee or an
 * administrator add a note to the selected row. The Load handler fills the company labels and sets
 * both pickers to today. Each picker handler keeps from no later than to, and the Load handler and
 * both picker handlers call LoadSalesDeclaration to rebuild the grid. The loader, the printout and
 * the note handler all address cells by column index, so the column order set in
 * InitializeComponent is shared state that all three depend on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lanrovo;

namespace Ui
{
    public class FormReportSalesDeclaration : Form
    {
        private Datasource datasource;
        private Person person;
        private Transaction transaction;
        /// <summary>
        /// Shared formatter for everything shown or saved here: UiString for text, Comma for
        /// amounts and SqlString for the note before it is edited.
        /// </summary>
        private Utility u = new Utility();
        /// <summary>
        /// Written by the Load handler and both picker handlers after any clamping, but
        /// LoadSalesDeclaration reads the pickers themselves, not these fields.
        /// </summary>
        private DateTime from, to;

        private String pname = String.Empty;
        /// <summary>
        /// The current user's id, compared in btnNote_Click with the submitting employee's id; it
        /// keeps its default of 0 unless a caller sets it before Note is used.
        /// </summary>
        internal int uid = 0;
        internal bool isAdmin = false;

        private System.ComponentModel.IContainer components = null;
        private DataGridView grdTransaction;
        private Button btnPrint;
        private System.Drawing.Printing.PrintDocument prntDocument;
        internal Label lblAddress;
        internal Label lblCompany;
        private DateTimePicker dtpTemp1;
        private Panel panel1;
        private DateTimePicker dtpTo;
        private DateTimePicker dtpFrom;
        private Label label2;
        private Label label3;
        private Button btnCancel;
        private Button btnNote;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column11;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column13;

        /// <summary>
        /// The person and transaction helpers share the datasource and are built here, before Load
        /// runs, because the picker handlers and the loader query through them.
        /// </summary>
        public FormReportSalesDeclaration(Datasource datasource)
        {
            InitializeComponent();
            this.datasource = datasource;
            person = new Person(this.datasource);
            transaction = new Transaction(this.datasource);
        }

        /// <summary>
        /// Rebuilds the grid from scratch from the table for the current picker range. Table column
        /// 0 supplies the nickname lookup and the hidden empId, 1 the submission, 2 and 3 the
        /// transaction range, 4 to 9 the comma-formatted amounts, 10 the note and 11 the hidden id.
        /// For example, a row with 120 and 135 in columns 2 and 3 shows "120 - 135".
        /// </summary>
        private void LoadSalesDeclaration()
        {
            grdTransaction.Rows.Clear();
            
            DataTable dt = transaction.LoadSalesDeclaration(dtpFrom.Value, dtpTo.Value);
            // The grid was already cleared above, so a range with no declarations leaves it empty
            // and both Print and Note do nothing.
            if (dt.Rows.Count == 0) return;

            // Holds only the current row's figure; it is overwritten on each pass, not summed
            // across rows.
            double totalCashSales = 0;

            for (int a = 0; a < dt.Rows.Count; a++)
            {
                // Grid row a matches table row a only because the grid was cleared and rows are
                // appended in order.
                grdTransaction.Rows.Add();
                grdTransaction[0, a].Value = dt.Rows[a][1];
                grdTransaction[1, a].Value = u.UiString(person.GetNickname(Convert.ToInt32(dt.Rows[a][0])));
                grdTransaction[2, a].Value = Convert.ToString(dt.Rows[a][2]) + " - " + Convert.ToString(dt.Rows[a][3]);
                // Cash sales are not part of the loaded row; they are computed per row from the
                // transaction range held in columns 2 and 3.
                totalCashSales = transaction.GetTotalCashSales(Convert.ToInt32(dt.Rows[a][2]), Convert.ToInt32(dt.Rows[a][3]));
                grdTransaction[3, a].Value = u.Comma(totalCashSales.ToString());
                grdTransaction[4, a].Value = u.Comma(Convert.ToString(dt.Rows[a][4]));
                grdTransaction[5, a].Value = u.Comma(Convert.ToString(dt.Rows[a][5]));
                grdTransaction[6, a].Value = u.Comma(Convert.ToString(dt.Rows[a][6]));
                grdTransaction[7, a].Value = u.Comma(Convert.ToString(dt.Rows[a][7]));
                grdTransaction[8, a].Value = u.Comma(Convert.ToString(dt.Rows[a][8]));
                grdTransaction[9, a].Value = u.Comma(Convert.ToString(dt.Rows[a][9]));
                grdTransaction[10, a].Value = u.UiString(Convert.ToString(dt.Rows[a][10]));
                grdTransaction[11, a].Value = dt.Rows[a][11];
                // Columns 11 and 12 are hidden; btnNote_Click reads the transaction id and the
                // submitting employee id back from them, so their positions must stay in step with
                // it.
                grdTransaction[12, a].Value = dt.Rows[a][0];
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (grdTransaction.Rows.Count == 0) return;

            // Six header strings in order: company, address, two empty strings, then the end and
            // start dates as the pickers display them.
            string[] header = { lblCompany.Text, lblAddress.Text, String.Empty, String.Empty,
                                "Until: " + dtpTo.Text,  "From: " + dtpFrom.Text};

            // The printout drops the last three grid columns (Note, id, empId), so each printed
            // row has 10 cells; with 4 grid rows the array holds (4 + 1) * 10 = 50 strings, the
            // first 10 being headers.
            String[] cell = new String[(grdTransaction.RowCount + 1) * (grdTransaction.ColumnCount - 3)];

            int a = 0;
            // Runs one pass more than the grid's row count, because pass 0 writes the header
            // texts.
            for (int b = 0; b < grdTransaction.RowCount + 1; b++)
                for (int c = 0; c < grdTransaction.ColumnCount - 3; c++)
                {
                    if (b == 0)
                    {
                        cell[a] = grdTransaction.Columns[c].HeaderText;
                    }
                    else
                    {
                        // Row b of the printout is grid row b - 1, because printout row 0 holds
                        // the column headers.
                        cell[a] = Convert.ToString(grdTransaction[c, b - 1].Value);
                    }
                    a++;
                }

            // Stamps the printout with today's date and the current time.
            string[] footer = { "Printed: " + DateTime.Today.ToShortDateString() + "  " +
                                    DateTime.Now.ToLongTimeString() };

            Lanrovo.PrintDocument printDoc = new  Lanrovo.PrintDocument();
            // The column count passed here must match the per-row cell count used to fill the
            // array, or the cells shift across columns.
            prntDocument = printDoc.PrntDocument(header, cell, footer,
                                                grdTransaction.ColumnCount - 3, 9);
            prntDocument.DocumentName = "Sales Declaration Report";

            try
            {
                prntDocument.Print();
            }
            catch(Exception ex)
            {
                // A printing failure is reported with the full exception text and nothing is
                // retried.
                MessageBox.Show("Printer not ready . . . \n" + ex.ToString(), "Printing",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// CompanyName is read by position: index 0 is the name and index 1 is the address.
        /// </summary>
        private void FormReportSalesDeclaration_Load(object sender, EventArgs e)
        {
            Company cName = new Company(datasource);
            String[] company = cName.CompanyName();
            lblCompany.Text = u.UiString(company[0]);
            lblAddress.Text = u.UiString(company[1]);
            cName = null;
            // Both pickers start at today, so the first load covers only the current day.
            dtpFrom.Value = DateTime.Today;
            dtpTo.Value = DateTime.Today;
            from = dtpFrom.Value;
            to = dtpTo.Value;
            LoadSalesDeclaration();
        }

        private void dtpTo_ValueChanged(object sender, EventArgs e)
        {
            // Setting dtpFrom here raises dtpFrom_ValueChanged, which loads again; the range check
            // there then finds from <= to, so the two handlers do not keep triggering each other.
            if (dtpFrom.Value > dtpTo.Value) dtpFrom.Value = dtpTo.Value;
            // Read after any clamping so both fields hold the final range.
            to = dtpTo.Value;
            from = dtpFrom.Value;
            LoadSalesDeclaration();
        }

        private void dtpFrom_ValueChanged(object sender, EventArgs e)
        {
            // Keeps from <= to; setting dtpTo raises dtpTo_ValueChanged, which also reloads the
            // grid.
            if (dtpFrom.Value > dtpTo.Value) dtpTo.Value = dtpFrom.Value;
            from = dtpFrom.Value;
            to = dtpTo.Value;
            LoadSalesDeclaration();
        }

        /// <summary>
        /// btnCancel is also the form's CancelButton, so pressing Escape ends up here too.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnNote_Click(object sender, EventArgs e)
        {
            // With no rows there is no current row to read ids from.
            if (grdTransaction.Rows.Count == 0) return;
            // The grid uses full-row selection with MultiSelect off, so the current row is the
            // single selected declaration.
            int a = grdTransaction.CurrentRow.Index;
            
            int tid = Convert.ToInt32(grdTransaction[11, a].Value);
            int eid = Convert.ToInt32(grdTransaction[12, a].Value); // employee id who submitted

            // Anyone other than the submitting employee must be an administrator; the admin check
            // runs only when the ids differ.
            if (uid != eid) // for processing from employee uid other than who submitted employee id eid
            {
                // Admin status for uid is looked up through person at click time.
                if (!person.IsAdmin(uid)) // checked this only if not admin
                {
                    MessageBox.Show("Only admin or employee who submitted this data can create note.",
                                "Sales Declaration " + "Note");
                    return;
                }
            }

            // The current note is passed through SqlString before the dialog edits it, and the
            // same value is what gets saved.
            string note = u.SqlString(Convert.ToString(grdTransaction[10, a].Value));
            // The dialog receives and returns the text through note1 and reports through isSaved
            // whether it was confirmed.
            FormSdNote formSdNote = new FormSdNote();
            formSdNote.note1 = note;
            formSdNote.ShowDialog();
            bool isSaved = formSdNote.isSaved;
            note = formSdNote.note1;
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here,
            // after its values have been read.
            formSdNote.Dispose();
            // Closing the dialog without saving leaves both the database and the grid unchanged.
            if (!isSaved) return;

            // save note in database when FormSdNote isSaved
            transaction.SalesDeclarationNote(tid, note, false);
            // display all saved note from database into grdTransaction
            grdTransaction[10, a].Value = transaction.SalesDeclarationNote(tid, String.Empty, true);
            // Returns focus to the Note button so the same row can be annotated again.
            btnNote.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of Columns.AddRange fixes the grid indexes the code uses: 0 Submitted, 1
        /// Employee, 2 Transaction, 3 Total Cash Sales, 4 Initial Fund, 5 Credit Pmt, 6
        /// Disbursement, 7 POS Cash, 8 Cash On Hand, 9 Variance, 10 Note, and the hidden 11 id and
        /// 12 empId. Reordering the columns breaks the loader, the printout and the note handler.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.grdTransaction = new DataGridView();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column8 = new DataGridViewTextBoxColumn();
            this.Column11 = new DataGridViewTextBoxColumn();
            this.Column10 = new DataGridViewTextBoxColumn();
            this.Column12 = new DataGridViewTextBoxColumn();
            this.Column5 = new DataGridViewTextBoxColumn();
            this.Column7 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column9 = new DataGridViewTextBoxColumn();
            this.Column6 = new DataGridViewTextBoxColumn();
            this.Column13 = new DataGridViewTextBoxColumn();
            this.btnPrint = new Button();
            this.lblAddress = new Label();
            this.lblCompany = new Label();
            this.prntDocument = new System.Drawing.Printing.PrintDocument();
            this.dtpTemp1 = new DateTimePicker();
            this.panel1 = new Panel();
            this.dtpTo = new DateTimePicker();
            this.dtpFrom = new DateTimePicker();
            this.label2 = new Label();
            this.label3 = new Label();
            this.btnCancel = new Button();
            this.btnNote = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdTransaction)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdTransaction
            // 
            this.grdTransaction.AllowUserToAddRows = false;
            this.grdTransaction.AllowUserToDeleteRows = false;
            this.grdTransaction.AllowUserToResizeColumns = false;
            this.grdTransaction.AllowUserToResizeRows = false;
            this.grdTransaction.BackgroundColor = Color.White;
            this.grdTransaction.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.White;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.grdTransaction.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdTransaction.ColumnHeadersHeight = 27;
            this.grdTransaction.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdTransaction.Columns.AddRange(new DataGridViewColumn[] {
            this.Column3,
            this.Column4,
            this.Column1,
            this.Column8,
            this.Column11,
            this.Column10,
            this.Column12,
            this.Column5,
            this.Column7,
            this.Column2,
            this.Column9,
            this.Column6,
            this.Column13});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = Color.LightBlue;
            dataGridViewCellStyle2.SelectionForeColor = Color.Black;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.grdTransaction.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdTransaction.GridColor = Color.Gainsboro;
            this.grdTransaction.Location = new Point(1, 61);
            this.grdTransaction.MultiSelect = false;
            this.grdTransaction.Name = "grdTransaction";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.grdTransaction.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grdTransaction.RowHeadersVisible = false;
            this.grdTransaction.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdTransaction.Size = new Size(728, 297);
            this.grdTransaction.TabIndex = 0;
            // 
            // Column3
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column3.Frozen = true;
            this.Column3.HeaderText = "Submitted";
            this.Column3.MinimumWidth = 160;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Resizable = DataGridViewTriState.False;
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column3.Width = 160;
            // 
            // Column4
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.Column4.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column4.Frozen = true;
            this.Column4.HeaderText = "Employee";
            this.Column4.MinimumWidth = 170;
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Resizable = DataGridViewTriState.False;
            this.Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column4.Width = 170;
            // 
            // Column1
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column1.HeaderText = "Transaction";
            this.Column1.MinimumWidth = 100;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = DataGridViewTriState.False;
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column8
            // 
            this.Column8.HeaderText = "Total Cash Sales";
            this.Column8.MinimumWidth = 105;
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            this.Column8.Resizable = DataGridViewTriState.False;
            this.Column8.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column8.Width = 105;
            // 
            // Column11
            // 
            this.Column11.HeaderText = "Initial Fund";
            this.Column11.MinimumWidth = 100;
            this.Column11.Name = "Column11";
            this.Column11.ReadOnly = true;
            this.Column11.Resizable = DataGridViewTriState.False;
            this.Column11.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column10
            // 
            this.Column10.HeaderText = "Credit Pmt";
            this.Column10.MinimumWidth = 80;
            this.Column10.Name = "Column10";
            this.Column10.ReadOnly = true;
            this.Column10.Resizable = DataGridViewTriState.False;
            this.Column10.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column10.Width = 80;
            // 
            // Column12
            // 
            this.Column12.HeaderText = "Disbursement";
            this.Column12.MinimumWidth = 100;
            this.Column12.Name = "Column12";
            this.Column12.ReadOnly = true;
            this.Column12.Resizable = DataGridViewTriState.False;
            this.Column12.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "POS Cash";
            this.Column5.MinimumWidth = 105;
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.Resizable = DataGridViewTriState.False;
            this.Column5.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column5.Width = 105;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "Cash On Hand";
            this.Column7.MinimumWidth = 105;
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            this.Column7.Resizable = DataGridViewTriState.False;
            this.Column7.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column7.Width = 105;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Variance";
            this.Column2.MinimumWidth = 105;
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = DataGridViewTriState.False;
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column2.Width = 105;
            // 
            // Column9
            // 
            this.Column9.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.Column9.DefaultCellStyle = dataGridViewCellStyle7;
            this.Column9.HeaderText = "Note";
            this.Column9.MinimumWidth = 270;
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            this.Column9.Resizable = DataGridViewTriState.False;
            this.Column9.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "id";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.Visible = false;
            // 
            // Column13
            // 
            this.Column13.HeaderText = "empId";
            this.Column13.Name = "Column13";
            this.Column13.ReadOnly = true;
            this.Column13.Visible = false;
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.SteelBlue;
            this.btnPrint.ForeColor = Color.White;
            this.btnPrint.Location = new Point(622, 364);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(92, 28);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // lblAddress
            // 
            this.lblAddress.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress.Location = new Point(64, 236);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(589, 25);
            this.lblAddress.TabIndex = 22;
            this.lblAddress.Text = "Sample City, Sample Country";
            this.lblAddress.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblCompany
            // 
            this.lblCompany.Font = new Font("Tahoma", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCompany.ForeColor = Color.Blue;
            this.lblCompany.Location = new Point(62, 198);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new Size(593, 38);
            this.lblCompany.TabIndex = 21;
            this.lblCompany.Text = "Sample Store";
            this.lblCompany.TextAlign = ContentAlignment.BottomCenter;
            // 
            // dtpTemp1
            // 
            this.dtpTemp1.CustomFormat = "dd - MMMM   yyyy ";
            this.dtpTemp1.Format = DateTimePickerFormat.Custom;
            this.dtpTemp1.Location = new Point(301, 336);
            this.dtpTemp1.Name = "dtpTemp1";
            this.dtpTemp1.Size = new Size(233, 22);
            this.dtpTemp1.TabIndex = 35;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panel1.BackColor = Color.SteelBlue;
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new Point(0, -1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(729, 56);
            this.panel1.TabIndex = 0;
            // 
            // dtpTo
            // 
            this.dtpTo.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.dtpTo.Format = DateTimePickerFormat.Short;
            this.dtpTo.Location = new Point(598, 15);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new Size(117, 22);
            this.dtpTo.TabIndex = 2;
            this.dtpTo.ValueChanged += new EventHandler(this.dtpTo_ValueChanged);
            // 
            // dtpFrom
            // 
            this.dtpFrom.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.dtpFrom.Format = DateTimePickerFormat.Short;
            this.dtpFrom.Location = new Point(423, 15);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new Size(117, 22);
            this.dtpFrom.TabIndex = 1;
            this.dtpFrom.ValueChanged += new EventHandler(this.dtpFrom_ValueChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(558, 19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(31, 14);
            this.label2.TabIndex = 25;
            this.label2.Text = "Until";
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(380, 19);
            this.label3.Name = "label3";
            this.label3.Size = new Size(34, 14);
            this.label3.TabIndex = 24;
            this.label3.Text = "From";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.SteelBlue;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(264, 311);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 28);
            this.btnCancel.TabIndex = 40;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnNote
            // 
            this.btnNote.BackColor = Color.SteelBlue;
            this.btnNote.ForeColor = Color.White;
            this.btnNote.Location = new Point(524, 364);
            this.btnNote.Name = "btnNote";
            this.btnNote.Size = new Size(92, 28);
            this.btnNote.TabIndex = 1;
            this.btnNote.Text = "Note";
            this.btnNote.UseVisualStyleBackColor = false;
            this.btnNote.Click += new EventHandler(this.btnNote_Click);
            // 
            // FormReportSalesDeclaration
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(726, 404);
            this.Controls.Add(this.btnNote);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.grdTransaction);
            this.Controls.Add(this.dtpTemp1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblCompany);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormReportSalesDeclaration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Sales Declaration";
            this.Load += new EventHandler(this.FormReportSalesDeclaration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdTransaction)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
