/*
 * Asks for a file name, starting from the one passed in. The caller reads the result after the
 * modal dialog closes. Canceled is false only when Save was pressed. Cancel, Escape or closing the
 * window all leave it true. FileName returns the text box as typed, with no trimming or checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LabelPrint
{
	/// <summary>
	/// Asks the name under which the labels are saved. Canceled stays true unless Save is
	/// pressed; FileName is the name typed.
	/// </summary>
	public class SaveDialog : Form
	{
		private TextBox fileNameTextBox;
		/// <summary>
		/// Starts as true so that every way of closing the dialog other than Save counts as a
		/// cancel.
		/// </summary>
		private bool canceled = true;

		public SaveDialog(String fileName, Point location)
		{
			Label fileNameLabel = new Label();
			fileNameLabel.Text = Dyn_LabelPrint.fileName;
			fileNameLabel.Location = new Point(10, 10);
			fileNameLabel.AutoSize = true;

			this.fileNameTextBox = new TextBox();
			this.fileNameTextBox.Text = fileName;
			this.fileNameTextBox.Location = new Point(10, 30);
			this.fileNameTextBox.Width = 220;

			Button saveButton = new Button();
			saveButton.Text = Dyn_LabelPrint.saveButtonText;
			saveButton.Location = new Point(10, 60);
			saveButton.Width = 105;
			saveButton.Click += new EventHandler(this.saveButton_Click);

			Button cancelButton = new Button();
			cancelButton.Text = Dyn_LabelPrint.cancelButtonText;
			cancelButton.Location = new Point(125, 60);
			cancelButton.Width = 105;
			cancelButton.DialogResult = DialogResult.Cancel;

			this.Controls.Add(fileNameLabel);
			this.Controls.Add(this.fileNameTextBox);
			this.Controls.Add(saveButton);
			this.Controls.Add(cancelButton);
			// Enter in the text box presses Save, and Escape presses Cancel.
			this.AcceptButton = saveButton;
			this.CancelButton = cancelButton;
			this.Text = Dyn_LabelPrint.saveDialogTitle;
			this.ClientSize = new Size(240, 95);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Location = location;
		}

		public bool Canceled
		{
			get
			{
				return this.canceled;
			}
		}

		/// <summary>
		/// Read straight from the box, so it also holds text after a cancel; callers must check
		/// Canceled first.
		/// </summary>
		public String FileName
		{
			get
			{
				return this.fileNameTextBox.Text;
			}
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			// Set before DialogResult, because setting DialogResult closes the modal dialog and
			// the caller then reads Canceled.
			this.canceled = false;
			this.DialogResult = DialogResult.OK;
		}
	}
}
