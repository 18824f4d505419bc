/*
 * Writes the given labels as indented XML to the path, replacing any file already there. Each
 * label is written as a label element whose values are attributes, followed by one line element
 * per stored text. Numbers are written in the invariant culture, the form the reader parses them
 * in.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace LabelPrint
{
	/// <summary>
	/// Writes labels with their current texts in the setup file format that ReadXmlDocument reads.
	/// </summary>
	public class WriteXmlDocument
	{
		private String path;
		/// <summary>
		/// Every entry must be a UIdata, because the loop in writeToFile casts each entry to that
		/// type.
		/// </summary>
		private ArrayList uiObjects;

		public WriteXmlDocument(String path, ArrayList uiObjects)
		{
			this.path = path;
			this.uiObjects = uiObjects;
		}

		public void writeToFile()
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			// The using block closes the writer, which flushes the XML to the file.
			using(XmlWriter writer = XmlWriter.Create(this.path, settings))
			{
				writer.WriteStartElement("labels");
				foreach(UIdata data in this.uiObjects)
				{
					writer.WriteStartElement("label");
					writer.WriteAttributeString("name", data.getName());
					// With the invariant culture, a width of 1.5 is written as "1.5" and never
					// "1,5", whatever the user's locale.
					writer.WriteAttributeString("width", data.getWidth().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("height", data.getHeight().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("startX", data.getStartX().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("startY", data.getStartY().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("spaceBetweenLine", data.getSpaceBetweenLine().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("lineWidth", data.getLineWidth().ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("lines", data.getLines().ToString(CultureInfo.InvariantCulture));
					// Lowercase true or false, which Boolean.Parse accepts when the file is read
					// back.
					writer.WriteAttributeString("multipleLineInCell", data.getMultipleLineInCell() ? "true" : "false");
					// getStringFromArray returns null past the last stored text, so this loop
					// writes texts 0 to Count-1. A null inside the list ends the loop early.
					for(int i=0; data.getStringFromArray(i) != null; i++)
					{
						writer.WriteElementString("line", data.getStringFromArray(i));
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}
	}
}
