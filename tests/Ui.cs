using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LabelPrint;

/// <summary>
/// Drives MainForm as Program joins it: a fresh PCMDATADIR, the program's own menu items, its
/// private parts read by reflection, and its modal dialogs answered in the order they open.
/// </summary>
static class Ui
{
	public const String TwoLabels = "<labels defaultSize=\"false\">" +
		"<label name=\"Parcel\" width=\"70\" height=\"30\" startX=\"3\" startY=\"3\" spaceBetweenLine=\"1\" lineWidth=\"60\" lines=\"2\" multipleLineInCell=\"false\"><line>Ann Smith</line></label>" +
		"<label name=\"Box\" width=\"40\" height=\"20\" startX=\"2\" startY=\"2\" spaceBetweenLine=\"0\" lineWidth=\"30\" lines=\"1\" multipleLineInCell=\"true\" /></labels>";

	/// <summary>
	/// A new PCMDATADIR holding the saved files named, each with the given text; returns the
	/// setup file written there with that text.
	/// </summary>
	public static String Setup(String xml, params String[] saved)
	{
		String dir = Path.Combine(Path.GetTempPath(), "labelprint-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PCMDATADIR", dir);
		Directory.CreateDirectory(SavedFiles());
		foreach(String name in saved)
		{
			File.WriteAllText(Path.Combine(SavedFiles(), name), xml);
		}
		File.WriteAllText(Path.Combine(dir, "setup"), xml);
		return Path.Combine(dir, "setup");
	}

	public static String SavedFiles()
	{
		return Path.Combine(Environment.GetEnvironmentVariable("PCMDATADIR"), "Label Print", "SavedFiles");
	}

	/// <summary>Starts the program on the file, with no dialog expected.</summary>
	public static MainForm Start(String file)
	{
		List<String> seen = new List<String>();
		MainForm form = Start(file, seen);
		Xunit.Assert.Empty(seen);
		return form;
	}

	public static MainForm Start(String file, List<String> seen, params Action<Form>[] answers)
	{
		MainForm form = null;
		seen.AddRange(Answer(delegate { form = new MainForm(file); form.Show(); }, answers));
		return form;
	}

	public static Object Get(Object owner, String name)
	{
		return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	public static ToolStripItem Item(MainForm form, String name)
	{
		return (ToolStripItem) Get(form, name);
	}

	public static CustomTabPage Tab(MainForm form, int i)
	{
		return (CustomTabPage) ((TabControl) Get(form, "tabPanel")).TabPages[i];
	}

	/// <summary>
	/// Runs call, handing each modal dialog it opens to the next answer (one left over is
	/// cancelled). Returns each dialog as "caption: message".
	/// </summary>
	public static List<String> Answer(Action call, params Action<Form>[] answers)
	{
		List<String> seen = new List<String>();
		ArrayList done = new ArrayList();
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += delegate
		{
			foreach(Form dialog in new ArrayList(Application.OpenForms))
			{
				if(!dialog.Modal || !dialog.Visible || done.Contains(dialog))
					continue;
				done.Add(dialog);
				FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				seen.Add(dialog.Text + ": " + (text == null ? "" : text.GetValue(dialog)));
				Action<Form> answer = seen.Count <= answers.Length ? answers[seen.Count - 1] : Press(DialogResult.Cancel);
				Form target = dialog;
				dialog.BeginInvoke(new MethodInvoker(delegate { answer(target); }));
			}
		};
		timer.Start();
		try
		{
			call();
		}
		finally
		{
			timer.Dispose();
		}
		return seen;
	}

	public static Action<Form> Press(DialogResult result)
	{
		return delegate(Form dialog) { dialog.DialogResult = result; };
	}

	public static Action<Form> Click(String button)
	{
		return delegate(Form dialog)
		{
			foreach(Control control in dialog.Controls)
			{
				if(control is Button && control.Text == button)
					((Button) control).PerformClick();
			}
		};
	}

	/// <summary>Types the name into the Save dialog and presses Save.</summary>
	public static Action<Form> SaveAs(String name)
	{
		return delegate(Form dialog)
		{
			foreach(Control control in dialog.Controls)
			{
				if(control is TextBox)
					control.Text = name;
			}
			Click("Save As")(dialog);
		};
	}
}
