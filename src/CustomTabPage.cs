using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LabelPrint
{
	/// <summary>
	/// The tab of one label: its title is the label's name, and it holds one TextBox per line of
	/// the label, filled with the label's texts. A box is as wide as the label's line width.
	/// </summary>
	public class CustomTabPage : TabPage
	{
		private MainForm mainForm;
		private int margin;
		private Font textBoxFont;
		private int pageWidth;

		public UIdata UIObjects;
		public List<TextBox> TextBoxes = new List<TextBox>();
		public int EndYCoord;

		public CustomTabPage(MainForm mainForm, UIdata data, int margin) : base(data.getName())
		{
			this.mainForm = mainForm;
			this.margin = margin;
			this.UIObjects = data;
			this.textBoxFont = new Font("Arial", 10, FontStyle.Bold);
			this.EndYCoord = margin;

			int boxWidth = (int) (data.getLineWidth() / MainForm.MMTOINC);
			for(int i=0; i<data.getLines(); i++)
			{
				TextBox textBox = new TextBox();
				textBox.Font = this.textBoxFont;
				textBox.Multiline = data.getMultipleLineInCell();
				textBox.Text = data.getStringFromArray(i);
				textBox.Location = new Point(margin, this.EndYCoord);
				textBox.Width = boxWidth;
				if(textBox.Multiline)
					textBox.Height = 2 * this.textBoxFont.Height + margin;
				this.Controls.Add(textBox);
				this.TextBoxes.Add(textBox);
				this.EndYCoord = textBox.Bottom + margin / 2;
			}
			this.pageWidth = boxWidth + 3 * margin;
		}

		public Font getTextBoxFont()
		{
			return this.textBoxFont;
		}

		/// <summary>
		/// The width of this page's tab title, in the form's font, with the tab's padding.
		/// </summary>
		public int getHeaderWidth()
		{
			return TextRenderer.MeasureText(this.Text, this.mainForm.Font).Width + 2 * this.margin;
		}

		public int getTabbedPaneFirstPageWidth()
		{
			return this.pageWidth;
		}

		/// <summary>
		/// The height a TabControl needs to show this page whole: the boxes, a margin below them,
		/// the row of tab titles and the control's border.
		/// </summary>
		public int GetTabbedPaneMaximumHeight()
		{
			return this.EndYCoord + this.margin + this.mainForm.Font.Height + 2 * this.margin;
		}
	}
}
