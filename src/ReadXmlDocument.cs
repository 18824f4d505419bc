using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace LabelPrint
{
	/// <summary>
	/// Reads a setup file: a root element whose defaultSize attribute asks for the default window
	/// size, and one label element per label, with its values as attributes and one line element
	/// per text line.
	/// </summary>
	public class ReadXmlDocument
	{
		private String path;
		private ResourceManager resourceManager;
		private ArrayList uiObjects;
		private bool defaultSize;

		public ReadXmlDocument(String path, ResourceManager resourceManager)
		{
			this.path = path;
			this.resourceManager = resourceManager;
			this.uiObjects = new ArrayList();
		}

		/// <summary>
		/// A missing file throws as it is. A file that is not well-formed, or a label that lacks
		/// one of its values, shows xmlErrorInSetupFile and then throws.
		/// </summary>
		public void ParseDocument()
		{
			String text = File.ReadAllText(this.path);
			try
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(text);
				this.defaultSize = document.DocumentElement.GetAttribute("defaultSize") == "true";
				foreach(XmlElement label in document.DocumentElement.SelectNodes("label"))
				{
					ArrayList stringArray = new ArrayList();
					foreach(XmlElement line in label.SelectNodes("line"))
					{
						stringArray.Add(line.InnerText);
					}
					this.uiObjects.Add(new UIdata(getValue(label, "name"), getFloat(label, "width"), getFloat(label, "height"),
						getFloat(label, "startX"), getFloat(label, "startY"), getFloat(label, "spaceBetweenLine"), getFloat(label, "lineWidth"),
						Int32.Parse(getValue(label, "lines"), CultureInfo.InvariantCulture), Boolean.Parse(getValue(label, "multipleLineInCell")), stringArray));
				}
			}
			catch(Exception)
			{
				MessageBox.Show(this.resourceManager.GetString("xmlErrorInSetupFile"), this.resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw;
			}
		}

		private String getValue(XmlElement label, String name)
		{
			if(!label.HasAttribute(name))
				throw new XmlException("Label without " + name);
			return label.GetAttribute(name);
		}

		private float getFloat(XmlElement label, String name)
		{
			return Single.Parse(getValue(label, name), CultureInfo.InvariantCulture);
		}

		public int GetObjectsCount()
		{
			return this.uiObjects.Count;
		}

		public UIdata GetUiData(int i)
		{
			return (UIdata) this.uiObjects[i];
		}

		public ArrayList getUiObjects()
		{
			return this.uiObjects;
		}

		public void setUiData(ArrayList uiObjects)
		{
			this.uiObjects = uiObjects;
		}

		public bool getDefaultSize()
		{
			return this.defaultSize;
		}
	}
}
