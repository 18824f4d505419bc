using System;
using System.Collections;

namespace LabelPrint
{
	/// <summary>
	/// One label of a setup file: its name, its size and text placement in millimetres, the
	/// number of text lines and the texts typed on them.
	/// </summary>
	public class UIdata
	{
		private String name;
		private float width;
		private float height;
		private float startX;
		private float startY;
		private float spaceBetweenLine;
		private float lineWidth;
		private int lines;
		private bool multipleLineInCell;
		private ArrayList stringArray;

		public UIdata(String name, float width, float height, float startX, float startY, float spaceBetweenLine, float lineWidth, int lines, bool multipleLineInCell, ArrayList stringArray)
		{
			this.name = name;
			this.width = width;
			this.height = height;
			this.startX = startX;
			this.startY = startY;
			this.spaceBetweenLine = spaceBetweenLine;
			this.lineWidth = lineWidth;
			this.lines = lines;
			this.multipleLineInCell = multipleLineInCell;
			this.stringArray = stringArray;
		}

		public String getName()
		{
			return this.name;
		}

		public float getWidth()
		{
			return this.width;
		}

		public float getHeight()
		{
			return this.height;
		}

		public float getStartX()
		{
			return this.startX;
		}

		public float getStartY()
		{
			return this.startY;
		}

		public float getSpaceBetweenLine()
		{
			return this.spaceBetweenLine;
		}

		public float getLineWidth()
		{
			return this.lineWidth;
		}

		public int getLines()
		{
			return this.lines;
		}

		public bool getMultipleLineInCell()
		{
			return this.multipleLineInCell;
		}

		/// <summary>
		/// Returns the text of line i, or null when the label holds no text for it.
		/// </summary>
		public String getStringFromArray(int i)
		{
			if(i < this.stringArray.Count)
				return (String) this.stringArray[i];
			return null;
		}

		public void setStringArray(ArrayList stringArray)
		{
			this.stringArray = stringArray;
		}
	}
}
