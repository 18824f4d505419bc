/*
 * Starts the Windows Forms message loop on a new MainForm, handing it the first command-line
 * argument as its file path.
 */
using System;
using System.Windows.Forms;

namespace LabelPrint
{
  internal static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      string filePath;

      // Only the first argument is used; with none, the form receives null.
      if (args.Length > 0)
      {
        filePath = args[0];
      }
      else
      {
        filePath = null;
      }

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new MainForm(filePath));
    }
  }
}
