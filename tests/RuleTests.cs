/*
 * These tests cover the rules around setup files. They check the reports and the fallback to the
 * default template after a bad file, and the disabled print and save items when the template is
 * gone too. They also cover the save dialog's handling of blank and existing names, and opening a
 * broken saved file. Each starts MainForm through Ui and checks the dialog texts in the order they
 * appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LabelPrint;
using Xunit;

/// <summary>The rules the jobs rest on: reading a setup file, the fallbacks, and saving.</summary>
public class RuleTests
{
	/// <summary>
	/// The first case is cut off and not well-formed. The second case lacks lineWidth, so reading
	/// that label throws.
	/// </summary>
	[Theory]
	[InlineData("<labels><label name=\"Parcel\"")]
	[InlineData("<labels><label name=\"Parcel\" width=\"70\" height=\"30\" startX=\"3\" startY=\"3\" spaceBetweenLine=\"1\" lines=\"2\" multipleLineInCell=\"false\" /></labels>")]
	public void BadSetupFileShowsTheStructureErrorAndFallsBackToTheDefaultTemplate(String xml)
	{
		List<String> seen = new List<String>();
		// Both dialogs that are expected to open are answered with OK.
		using(MainForm form = Ui.Start(Ui.Setup(xml), seen, Ui.Press(DialogResult.OK), Ui.Press(DialogResult.OK)))
		{
			Assert.Equal("Error: Setup file loading error (bad file structure)!", seen[0]);
			// After the structure error comes the not-found report, and the default template is
			// then loaded.
			Assert.StartsWith("Error: The following file was not found:", seen[1]);
			Assert.Equal(2, seen.Count);
			Assert.Equal("Address", Ui.Tab(form, 0).Text);
		}
	}

	[Fact]
	public void WithoutTheDefaultTemplateTooPrintAndSaveAreDisabled()
	{
		String template = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "default");
		// The template next to the assembly is moved aside to make the fallback fail. The finally
		// block puts it back for the other tests.
		File.Move(template, template + ".away");
		try
		{
			List<String> seen = new List<String>();
			using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels) + "-missing", seen, Ui.Press(DialogResult.OK), Ui.Press(DialogResult.OK)))
			{
				// seen[0] is the report that the setup file was not found. seen[1] says the
				// default template was not found either.
				Assert.Equal("Error: Default setup file was not found.", seen[1]);
				Assert.False(Ui.Item(form, "saveToolStripButton").Enabled);
				Assert.False(Ui.Item(form, "printToolStripMenuItem").Enabled);
				Assert.False(Ui.Item(form, "printAllToolStripButton").Enabled);
			}
		}
		finally
		{
			File.Move(template + ".away", template);
		}
	}

	[Fact]
	public void SaveAsWithABlankNameSavesNothing()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels)))
		{
			// A name of two spaces counts as blank.
			List<String> seen = Ui.Answer(delegate { Ui.Item(form, "saveAsToolStripMenuItem").PerformClick(); }, Ui.SaveAs("  "));
			// Only the save dialog opened; nothing further was asked or reported.
			Assert.Single(seen);
			Assert.Empty(Directory.GetFiles(Ui.SavedFiles()));
		}
	}

	[Fact]
	public void SaveAsAnExistingNameAsksBeforeOverwriting()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels, "mine")))
		{
			Ui.Tab(form, 1).TextBoxes[0].Text = "Fragile";
			// Answering No keeps the old file. A third dialog then follows, which Answer cancels
			// because no answer is left for it.
			List<String> seen = Ui.Answer(delegate { Ui.Item(form, "saveToolStripButton").PerformClick(); }, Ui.SaveAs("mine"), Ui.Press(DialogResult.No));
			Assert.Equal("Save current file as...: 'mine' File:\nalready exists! Do you want to overwrite it?", seen[1]);
			Assert.Equal(3, seen.Count);
			String saved = Path.Combine(Ui.SavedFiles(), "mine");
			Assert.DoesNotContain("Fragile", File.ReadAllText(saved));

			Ui.Answer(delegate { Ui.Item(form, "saveToolStripButton").PerformClick(); }, Ui.SaveAs("mine"), Ui.Press(DialogResult.Yes));
			// Answering Yes rewrites the file, now holding the typed text as a line element.
			Assert.Contains("<line>Fragile</line>", File.ReadAllText(saved));
		}
	}

	[Fact]
	public void OpeningABrokenSavedFileDisablesPrintAndSave()
	{
		String setup = Ui.Setup(Ui.TwoLabels);
		// Written before Start, so the open menu lists it as its only entry.
		File.WriteAllText(Path.Combine(Ui.SavedFiles(), "broken"), "<labels>");
		using(MainForm form = Ui.Start(setup))
		{
			ToolStripMenuItem open = (ToolStripMenuItem) Ui.Item(form, "openToolStripMenuItem");
			List<String> seen = Ui.Answer(delegate { open.DropDownItems[0].PerformClick(); }, Ui.Press(DialogResult.OK), Ui.Press(DialogResult.OK));
			// The reader's structure error comes first, then the report that the file could not be
			// opened.
			Assert.Equal(new[] { "Error: Setup file loading error (bad file structure)!", "Error: File couldn't be open. 'broken'!" }, seen);
			Assert.False(Ui.Item(form, "saveToolStripButton").Enabled);
			Assert.False(Ui.Item(form, "printToolStripButton").Enabled);
		}
	}
}
