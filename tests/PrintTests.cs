/*
 * These tests print through MainForm and read back the result. The whole-job tests compare the tab
 * count and the text of each new PDF from the cups-pdf printer. The layout tests call the private
 * page handler directly, drawing into a bitmap on an A4 page. They set printPages to choose Print
 * all or Print current, and check HasMorePages and labelCount after each page. Preview counts the
 * pages drawn by hooking the form's print document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LabelPrint;
using Xunit;

/// <summary>
/// Print preview, Print current and Print all through MainForm, on the cups-pdf printer that
/// stubs/pdf-printer sets up, and the page layout rules of printDocument1_PrintPage.
/// </summary>
public class PrintTests
{
	/// <summary>
	/// Three one-line labels with no texts. First and Second share the first page; Third goes onto
	/// a second page.
	/// </summary>
	const String ThreeLabels = "<labels>" +
		"<label name=\"First\" width=\"80\" height=\"40\" startX=\"3\" startY=\"3\" spaceBetweenLine=\"1\" lineWidth=\"70\" lines=\"1\" multipleLineInCell=\"false\" />" +
		"<label name=\"Second\" width=\"60\" height=\"30\" startX=\"3\" startY=\"3\" spaceBetweenLine=\"1\" lineWidth=\"50\" lines=\"1\" multipleLineInCell=\"false\" />" +
		"<label name=\"Third\" width=\"70\" height=\"30\" startX=\"3\" startY=\"3\" spaceBetweenLine=\"1\" lineWidth=\"60\" lines=\"1\" multipleLineInCell=\"false\" /></labels>";

	/// <summary>
	/// The folder cups-pdf writes into under HOME; Pdfs returns an empty list while it does not
	/// exist yet.
	/// </summary>
	static readonly String pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

	static String[] Pdfs()
	{
		return Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder, "*.pdf") : new String[0];
	}

	static String Run(String tool, String arguments)
	{
		ProcessStartInfo start = new ProcessStartInfo(tool, arguments);
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		// Reads all output before WaitForExit, so a full output pipe cannot block the tool.
		using(Process process = Process.Start(start))
		{
			String output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	/// <summary>Waits for the PDF that cups-pdf adds after before; returns its pdfinfo and text.</summary>
	static String Printed(String[] before)
	{
		// Polls up to 120 x 500 ms. It returns only once a new PDF exists and lpstat -o lists no
		// pending job.
		for(int i=0; i<120; i++)
		{
			String pdf = Pdfs().Except(before).FirstOrDefault();
			if(pdf != null && Run("lpstat", "-o").Trim() == "")
				return Run("pdfinfo", "\"" + pdf + "\"") + Run("pdftotext", "\"" + pdf + "\" -");
			Thread.Sleep(500);
		}
		// A timeout returns this text, so the Contains checks fail and show it.
		return "no PDF";
	}

	static void PrintPage(MainForm form, PrintPageEventArgs e)
	{
		// The handler does not get a sender here; only the event arguments carry the page.
		typeof(MainForm).GetMethod("printDocument1_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new Object[] { null, e });
	}

	/// <summary>An A4 page with one-inch margins, in hundredths of an inch.</summary>
	static PrintPageEventArgs Page(Graphics graphics)
	{
		return new PrintPageEventArgs(graphics, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), null);
	}

	/// <summary>Shows File > Print Preview until it has drawn, closes it; returns the pages drawn.</summary>
	static int Preview(MainForm form)
	{
		int pages = 0;
		// Unhooked after the preview so that later print jobs are not counted.
		PrintPageEventHandler count = delegate { pages++; };
		((PrintDocument) Ui.Get(form, "pd")).PrintPage += count;
		List<String> seen = Ui.Answer(delegate { Ui.Item(form, "printPreviewToolStripMenuItem").PerformClick(); }, delegate(Form preview)
		{
			// Pumps messages for up to 100 x 50 ms until the preview has drawn at least one page.
			for(int i=0; i<100 && pages == 0; i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			preview.Close();
		});
		((PrintDocument) Ui.Get(form, "pd")).PrintPage -= count;
		// The preview must be the only modal dialog that opened.
		Assert.Single(seen);
		return pages;
	}

	[Fact]
	public void PrintCurrentPrintsTheSelectedLabel()
	{
		using(MainForm form = Ui.Start(Ui.Setup(Ui.TwoLabels)))
		{
			((TabControl) Ui.Get(form, "tabPanel")).SelectedIndex = 1;
			// After a preview, printing still reaches the printer.
			Preview(form);
			String[] before = Pdfs();
			// The print dialog is answered by clicking its OK button.
			Ui.Answer(delegate { Ui.Item(form, "printToolStripButton").PerformClick(); }, Ui.Click("OK"));
			String printed = Printed(before);
			Assert.Contains("Pages:           1", printed);
			// Tab 1 is Box, so only its name may appear in the printed text.
			Assert.Contains("Box", printed);
			Assert.DoesNotContain("Parcel", printed);
		}
	}

	[Fact]
	public void PrintAllPrintsEveryLabelContinuedOnAFurtherPage()
	{
		using(MainForm form = Ui.Start(Ui.Setup(ThreeLabels)))
		{
			String[] before = Pdfs();
			Ui.Answer(delegate { Ui.Item(form, "printAllToolStripButton").PerformClick(); }, Ui.Click("OK"));
			String printed = Printed(before);
			Assert.Contains("Pages:           2", printed);
			// pdftotext writes a form feed between pages, so \f before Third means Third starts
			// the second page.
			Assert.Matches("First\\s+Second\\s+\\fThird", printed);
		}
	}

	[Fact]
	public void PrintPreviewShowsEveryLabelOverAsManyPagesAsNeeded()
	{
		using(MainForm form = Ui.Start(Ui.Setup(ThreeLabels)))
		{
			Assert.Equal(2, Preview(form));
		}
	}

	// 175 mm fits the printable area, but not from the first label's offset.
	[Theory]
	[InlineData("80", 2)]
	[InlineData("175", 1)]
	public void PrintAllBreaksThePageWhereTheNextLabelDoesNotFitAndStartsTheNextJobAtTheFirst(String firstWidth, int onFirstPage)
	{
		using(MainForm form = Ui.Start(Ui.Setup(ThreeLabels.Replace("width=\"80\"", "width=\"" + firstWidth + "\""))))
		using(Bitmap bitmap = new Bitmap(827, 1169))
		using(Graphics graphics = Graphics.FromImage(bitmap))
		{
			// True selects Print all, so every label is laid out in turn.
			typeof(MainForm).GetField("printPages", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
			PrintPageEventArgs first = Page(graphics);
			PrintPage(form, first);
			Assert.True(first.HasMorePages);
			// labelCount is the number of labels already placed. It is 2 when First is 80 mm wide
			// and 1 when it is 175 mm wide.
			Assert.Equal(onFirstPage, Ui.Get(form, "labelCount"));
			PrintPageEventArgs second = Page(graphics);
			PrintPage(form, second);
			Assert.False(second.HasMorePages);
			// Back to 0 after the last page, so the next job starts again at the first label.
			Assert.Equal(0, Ui.Get(form, "labelCount"));
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LabelWiderThanThePrintableAreaStopsTheJob(bool printAll)
	{
		using(MainForm form = Ui.Start(Ui.Setup(ThreeLabels.Replace("width=\"80\"", "width=\"200\""))))
		using(Bitmap bitmap = new Bitmap(827, 1169))
		using(Graphics graphics = Graphics.FromImage(bitmap))
		{
			// The error must stop the job in both Print all and Print current.
			typeof(MainForm).GetField("printPages", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, printAll);
			PrintPageEventArgs page = Page(graphics);
			List<String> seen = Ui.Answer(delegate { PrintPage(form, page); }, Ui.Press(DialogResult.OK));
			Assert.StartsWith("Error: Paper size for printing", seen.Single());
			// No further page is asked for, and labelCount is reset, so the next job starts from
			// scratch.
			Assert.False(page.HasMorePages);
			Assert.Equal(0, Ui.Get(form, "labelCount"));
		}
	}
}
