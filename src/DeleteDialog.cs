/*
 * Shows the given file names as a ticked list and, once the user confirms, deletes the ticked
 * files from the folder. Delete does nothing while no file is ticked. A No answer leaves the
 * dialog open with every file kept. Otherwise the dialog tries each ticked file in turn, shows one
 * error for each file that fails, and then closes with OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LabelPrint
{
	/// <summary>
	/// Lists the saved files to tick, and deletes the ticked ones from the folder once the user
	/// confirms.
	/// </summary>
	public class DeleteDialog : Form
	{
		/// <summary>
		/// Holds the file names as they were passed in; the click handler reads back only the
		/// ticked ones.
		/// </summary>
		private CheckedListBox fileListBox;
		/// <summary>
		/// The files are looked up by joining this folder, the directory separator and the listed
		/// name.
		/// </summary>
		private String folder;

		public DeleteDialog(ArrayList fileNames, String folder, Point location)
		{
			this.folder = folder;

			Label selectLabel = new Label();
			selectLabel.Text = Dyn_LabelPrint.selectFilesToBeDeleted;
			selectLabel.Location = new Point(10, 10);
			selectLabel.AutoSize = true;

			this.fileListBox = new CheckedListBox();
			this.fileListBox.CheckOnClick = true;
			this.fileListBox.Location = new Point(10, 30);
			this.fileListBox.Size = new Size(220, 150);
			// The click handler casts each checked item to String, so fileNames must hold only
			// strings.
			this.fileListBox.Items.AddRange(fileNames.ToArray());

			Button deleteButton = new Button();
			deleteButton.Text = Dyn_LabelPrint.deleteButtonText;
			deleteButton.Location = new Point(10, 190);
			deleteButton.Width = 105;
			deleteButton.Click += new EventHandler(this.deleteButton_Click);

			Button cancelButton = new Button();
			cancelButton.Text = Dyn_LabelPrint.cancelButtonText;
			cancelButton.Location = new Point(125, 190);
			cancelButton.Width = 105;
			// This result closes the modal dialog without a handler. Setting CancelButton below
			// lets Escape do the same.
			cancelButton.DialogResult = DialogResult.Cancel;

			this.Controls.Add(selectLabel);
			this.Controls.Add(this.fileListBox);
			this.Controls.Add(deleteButton);
			this.Controls.Add(cancelButton);
			this.CancelButton = cancelButton;
			this.Text = Dyn_LabelPrint.deleteDialogTitle;
			this.ClientSize = new Size(240, 225);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Location = location;
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			// With nothing ticked, the dialog stays open and no confirmation is asked.
			if(this.fileListBox.CheckedItems.Count == 0)
				return;

			String names = "";
			foreach(String fileName in this.fileListBox.CheckedItems)
			{
				// Each name goes on its own line in single quotes; ticking only b gives "\n'b'"
				// after the confirmation text.
				names += "\n'" + fileName + "'";
			}
			// Any answer but Yes returns here with the dialog still open and no file touched.
			if(MessageBox.Show(this, Dyn_LabelPrint.confirmFilesDeleteText + names, Dyn_LabelPrint.confirmFilesDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
				return;

			foreach(String fileName in this.fileListBox.CheckedItems)
			{
				try
				{
					File.Delete(this.folder + System.IO.Path.DirectorySeparatorChar + fileName);
				}
				catch(Exception)
				{
					// A failing delete does not stop the loop: the other ticked files are still
					// tried.
					MessageBox.Show(this, Dyn_LabelPrint.deleteSavedFileError, Dyn_LabelPrint.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// Closes the dialog with OK even when some deletes failed, so the caller can reload
			// its list of files.
			this.DialogResult = DialogResult.OK;
		}
	}
}
