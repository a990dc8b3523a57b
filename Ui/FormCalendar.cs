using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ui
{
	/// <summary>
	/// Picks a date. The caller reads d after the dialog closes; it stays empty if the dialog
	/// closes without a pick.
	/// </summary>
	public class FormCalendar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar calDate;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		internal string d = string.Empty;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormCalendar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// AcceptButton sends Enter here. MaxSelectionCount 1 makes SelectionStart the single pick.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// The current culture's short date format; the caller must parse it with that same
			// culture.
			d = calDate.SelectionStart.ToShortDateString();
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Leaves d unchanged.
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
			calDate = new System.Windows.Forms.MonthCalendar();
			btnOk = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// calDate
			// 
			calDate.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			calDate.Location = new System.Drawing.Point(12, 12);
			calDate.MaxSelectionCount = 1;
			calDate.Name = "calDate";
			calDate.TabIndex = 0;
			// 
			// btnOk
			// 
			btnOk.BackColor = System.Drawing.Color.SteelBlue;
			btnOk.ForeColor = System.Drawing.Color.White;
			btnOk.Location = new System.Drawing.Point(12, 186);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(96, 25);
			btnOk.TabIndex = 1;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = false;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.SteelBlue;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.ForeColor = System.Drawing.Color.White;
			btnCancel.Location = new System.Drawing.Point(120, 186);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(96, 25);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = false;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// FormCalendar
			// 
			this.AcceptButton = btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(252, 223);
			this.Controls.Add(this.calDate);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCalendar";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Date";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
