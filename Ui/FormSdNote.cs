using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ui
{
	/// <summary>
	/// Edits the note of a sales declaration. The caller sets note1 before showing the dialog and
	/// reads note1 and isSaved after it closes; isSaved is true only when the note was saved.
	/// </summary>
	public class FormSdNote : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		internal string note1 = string.Empty;
		internal bool isSaved = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormSdNote()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormSdNote_Load(object sender, System.EventArgs e)
		{
			txtNote.Text = note1;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			note1 = txtNote.Text;
			isSaved = true;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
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
			txtNote = new System.Windows.Forms.TextBox();
			btnSave = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtNote
			// 
			txtNote.Location = new System.Drawing.Point(12, 12);
			txtNote.MaxLength = 500;
			txtNote.Multiline = true;
			txtNote.Name = "txtNote";
			txtNote.Size = new System.Drawing.Size(360, 120);
			txtNote.TabIndex = 0;
			// 
			// btnSave
			// 
			btnSave.BackColor = System.Drawing.Color.SteelBlue;
			btnSave.ForeColor = System.Drawing.Color.White;
			btnSave.Location = new System.Drawing.Point(168, 144);
			btnSave.Name = "btnSave";
			btnSave.Size = new System.Drawing.Size(96, 25);
			btnSave.TabIndex = 1;
			btnSave.Text = "Save";
			btnSave.UseVisualStyleBackColor = false;
			btnSave.Click += new System.EventHandler(btnSave_Click);
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.SteelBlue;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.ForeColor = System.Drawing.Color.White;
			btnCancel.Location = new System.Drawing.Point(276, 144);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(96, 25);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// FormSdNote
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 181);
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSdNote";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sales Declaration Note";
			this.Load += new System.EventHandler(this.FormSdNote_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
