/*
 * Each test starts MainForm on a fresh data folder made by Ui.Setup. It then drives one toolbar or
 * menu job and checks the tabs, the saved files, the open lists and the dialog texts that result.
 * Dialogs are answered in the order they open, and the texts they showed are returned for checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LabelPrint;
using Xunit;

/// <summary>One test a job of the main window, through MainForm as Program starts it.</summary>
public class JobTests
{
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StartWithSetupFileShowsATabPerLabelFilledFromTheFile(bool pcmdatadir)
	{
		// Ui.Setup points PCMDATADIR at the setup file's folder, so both cases below expect the
		// same saved-files path.
		String setup = Ui.Setup(Ui.TwoLabels);
		if(!pcmdatadir)
		{
			// Without PCMDATADIR the data goes to the user's application data folder, which Mono takes from XDG_CONFIG_HOME.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(setup));
			// Cleared so the program must fall back on the application data folder. Later tests
			// set the variable again through Ui.Setup.
			Environment.SetEnvironmentVariable("PCMDATADIR", null);
		}
		using(MainForm form = Ui.Start(setup))
		{
			Assert.Equal(Path.Combine(Path.GetDirectoryName(setup), "Label Print", "SavedFiles"), Ui.Get(form, "savedFilesFolder"));
			Assert.Equal(2, ((TabControl) Ui.Get(form, "tabPanel")).TabCount);
			Assert.Equal("Parcel", Ui.Tab(form, 0).Text);
			// Parcel has two lines but only one line element. The second box shows "" because the
			// missing text comes back as null.
			Assert.Equal(new[] { "Ann Smith", "" }, Ui.Tab(form, 0).TextBoxes.ConvertAll(box => box.Text));
			// The Box label has multipleLineInCell set to true, so its box is built multiline.
			Assert.True(Ui.Tab(form, 1).TextBoxes[0].Multiline);
			Assert.True(Ui.Item(form, "printAllToolStripButton").Enabled);
		}
	}

	[Fact]
	public void StartWithAMissingFileFallsBackToTheDefaultTemplate()
	{
		List<String> seen = new List<String>();
		String setup = Ui.Setup(Ui.TwoLabels) + "-missing";
		using(MainForm form = Ui.Start(setup, seen, Ui.Press(DialogResult.OK)))
		{
			// The missing file and the fallback are reported in a single dialog, which is answered
			// with OK.
			Assert.Equal("Error: The following file was not found: '" + setup + "' Program will try to open default file: \nTrying to open default file", seen.Single());
			Assert.Equal("Address", Ui.Tab(form, 0).Text);
			Assert.True(Ui.Item(form, "saveToolStripButton").Enabled);
		}
	}

	[Fact]
	public void NewLoadsTheDefaultTemplate()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels)))
		{
			// New is pressed while a box of the first tab has focus.
			form.ActiveControl = Ui.Tab(form, 0).TextBoxes[1];
			Ui.Item(form, "newButton").PerformClick();
			Assert.Equal("Address", Ui.Tab(form, 0).Text);
			Assert.Equal("Shelf", Ui.Tab(form, 1).Text);
		}
	}

	[Fact]
	public void SaveAsWritesTheTypedTextsAndOpenBringsThemBack()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels)))
		{
			form.ActiveControl = Ui.Tab(form, 0).TextBoxes[1];
			// Changed after the form was built, so the saved file can hold this text only if
			// saving reads it back from the box.
			Ui.Tab(form, 0).TextBoxes[1].Text = "High Street 1";
			Ui.Answer(delegate { Ui.Item(form, "saveToolStripButton").PerformClick(); }, Ui.SaveAs("mine"));
			Assert.True(File.Exists(Path.Combine(Ui.SavedFiles(), "mine")));
			ToolStripDropDownButton open = (ToolStripDropDownButton) Ui.Item(form, "openToolStripDropDownButton");
			// Both the toolbar drop-down and the Open menu list the new file first.
			Assert.Equal("mine", open.DropDownItems[0].Text);
			Assert.Equal("mine", ((ToolStripMenuItem) Ui.Item(form, "openToolStripMenuItem")).DropDownItems[0].Text);

			// New replaces the tabs with the default template before the saved file is opened, so
			// the texts below can only come from the file.
			Ui.Item(form, "newButton").PerformClick();
			open.DropDownItems[0].PerformClick();
			Assert.Equal("Parcel", Ui.Tab(form, 0).Text);
			Assert.Equal(new[] { "Ann Smith", "High Street 1" }, Ui.Tab(form, 0).TextBoxes.ConvertAll(box => box.Text));
		}
	}

	[Fact]
	public void DeleteDialogDeletesTheTickedFilesAfterConfirmation()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels, "a", "b")))
		{
			List<String> seen = Ui.Answer(delegate { Ui.Item(form, "deleteToolStripMenuItem").PerformClick(); }, delegate(Form dialog)
			{
				// Index 1 is the CheckedListBox, because DeleteDialog adds the label first and the
				// list second.
				CheckedListBox list = (CheckedListBox) dialog.Controls[1];
				list.SetItemChecked(list.Items.IndexOf("b"), true);
				Ui.Click("Delete Files")(dialog);
			}, Ui.Press(DialogResult.Yes));
			// seen[0] is the delete dialog itself; the confirmation that follows lists only the
			// ticked file.
			Assert.Equal("Confirmation: Do you want to delete the selected files:\n'b'", seen[1]);
			Assert.Equal(new[] { "a" }, Directory.GetFiles(Ui.SavedFiles()).Select(Path.GetFileName));
			// The open list is rebuilt after deleting, leaving only a.
			Assert.Single(((ToolStripDropDownButton) Ui.Item(form, "openToolStripDropDownButton")).DropDownItems);
		}
	}

	[Fact]
	public void RightClickOnAnOpenEntryDeletesThatFileAfterConfirmation()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels, "a", "b")))
		{
			ToolStripDropDownButton open = (ToolStripDropDownButton) Ui.Item(form, "openToolStripDropDownButton");
			open.ShowDropDown();
			ToolStripItem entry = open.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "b");
			// The right-click menu runs its own loop until an item is clicked, so the click comes
			// from the X server, as a user's does.
			ContextMenu menu = (ContextMenu) Ui.Get(form, "deleteSavedFileContextMenu");
			FieldInfo window = typeof(Menu).GetField("Wnd", BindingFlags.NonPublic | BindingFlags.Instance);
			new Thread(delegate()
			{
				// Waits up to 100 x 100 ms for the context menu's window to exist, then 300 ms
				// more before reading its bounds.
				for(int i=0; i<100 && window.GetValue(menu) == null; i++)
				{
					Thread.Sleep(100);
				}
				Thread.Sleep(300);
				Rectangle item = ((Control) window.GetValue(menu)).Bounds;
				// Clicks 10 pixels inside the menu's top-left corner, where its first item lies.
				Process.Start("xdotool", "mousemove " + (item.X + 10) + " " + (item.Y + 10) + " click 1");
			}).Start();
			// Raises the entry's right-button mouse-up by reflection, which opens the delete
			// context menu for b.
			List<String> seen = Ui.Answer(delegate { typeof(ToolStripItem).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(entry, new Object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) }); }, Ui.Press(DialogResult.Yes));
			Assert.Equal("Confirmation: Do you want to delete the selected file: 'b'?", seen.Single());
			Assert.Equal(new[] { "a" }, Directory.GetFiles(Ui.SavedFiles()).Select(Path.GetFileName));
			Assert.Equal("a", ((ToolStripMenuItem) Ui.Item(form, "openToolStripMenuItem")).DropDownItems.Cast<ToolStripItem>().Single().Text);
		}
	}

	[Fact]
	public void AboutShowsTheAssemblyVersion()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels)))
		{
			List<String> seen = Ui.Answer(delegate { Ui.Item(form, "aboutToolStripMenuItem").PerformClick(); });
			// The About dialog's message includes the assembly version.
			Assert.Contains("Version: 1.0.0.6", seen[0]);
		}
	}

	[Fact]
	public void ExitClosesTheWindow()
	{
		// No using block here, because Exit disposes the form itself.
		MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels));
		Ui.Item(form, "exitToolStripMenuItem").PerformClick();
		Assert.True(form.IsDisposed);
	}
}
