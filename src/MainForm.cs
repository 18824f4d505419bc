/*
 * Main window of a label printing tool. It loads a label layout through ReadXmlDocument and shows
 * one CustomTabPage per label in a TabControl. Edited text can be saved to a per-user SavedFiles
 * folder, reopened from the Open menus and deleted. The constructor works out the data folders,
 * fills the Open menus, then loads the given file, falling back to a file named default beside the
 * assembly and disabling save and print when neither loads. Before saving, printing or previewing,
 * updateUIObjects copies the text boxes back into myxml; printDocument1_PrintPage then lays labels
 * left to right across pages, using printPages and labelCount, which persist between page events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace LabelPrint 
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Divisor applied to every size and offset read from UIdata before drawing, so label
		/// measurements end up in the same units as the print page bounds.
		/// </summary>
		public const double MMTOINC = 0.254;
		/// <summary>
		/// The two values of printPages: ALLPAGES prints every label across as many pages as
		/// needed, CURRENTPAGE only the label on the selected tab.
		/// </summary>
		public const bool ALLPAGES = true;
		public const bool CURRENTPAGE = false;
		/// <summary>
		/// Pixel offset used as the tab panel's left position and passed to each CustomTabPage. It
		/// is also added to the context menu x position and to the print width of a single-line
		/// cell, and sets the dialog gap under the toolbar.
		/// </summary>
		private const int MARGIN = 10;

		private System.Windows.Forms.PrintDialog printDialog1;
		/// <summary>
		/// Printing and preview both go through pd; this designer document is given the same
		/// PrintPage handler.
		/// </summary>
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolBar;
		private System.Windows.Forms.ToolStripDropDownButton openToolStripDropDownButton;
		private System.Windows.Forms.ToolStripButton saveToolStripButton;
		private System.Windows.Forms.ToolStripButton printToolStripButton;
		private System.Windows.Forms.ToolStripButton printAllToolStripButton;
		private System.Windows.Forms.ToolStripButton newButton;
		/// <summary>
		/// Layout currently shown; null when neither the requested nor the default file could be
		/// parsed, which is why the print handlers check it first.
		/// </summary>
		private ReadXmlDocument myxml = null;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;

		/// <summary>
		/// Font used for label text when printing; createTabPanel overwrites it with each page's
		/// text box font, so the last page built decides it.
		/// </summary>
		private Font printFont;
		private Font headerFont;
		/// <summary>
		/// Mode read by printDocument1_PrintPage; the print handlers and preview set it before
		/// printing starts.
		/// </summary>
		private bool printPages;
		private String sFilename;
		/// <summary>
		/// Index of the next label to print. It is kept across PrintPage events so each page
		/// continues where the previous one stopped, and it is reset to 0 when a job ends or is
		/// aborted.
		/// </summary>
		private int labelCount = 0;

		private ResourceManager resourceManager;
		private TabControl tabPanel;
		/// <summary>
		/// Height chosen for the tab panel, from which the window height is derived on load, New
		/// and Open. createTabPanel starts from its current value rather than zero, so the previous
		/// layout's height takes part in the first comparison.
		/// </summary>
		private int tabPanelHeight;
		private int windowHeight;
		

		/// <summary>
		/// Created in the constructor together with its PrintPage handler.
		/// </summary>
		private PrintDocument pd;
		private String applicationFolder;
		/// <summary>
		/// SavedFiles lives inside the Label Print application folder; every saved-file name in the
		/// menus is relative to it.
		/// </summary>
		private String savedFilesFolder;
		/// <summary>
		/// Name last opened or saved from SavedFiles, offered as the default in the save dialog;
		/// empty until then.
		/// </summary>
		private String lastOpenedFileName;
		/// <summary>
		/// Set by savedFileMenuItem_MouseUp and read by deleteSavedFileFromDropDown_Click: the
		/// toolbar index of the Open button and the index of the right-clicked entry in its list.
		/// </summary>
		private int openSavedFilesButtonIndexInToolbar;
		private int savedFileMenuItemSelectedToBeRemoved;

		/// <summary>
		/// Right-click menu for the toolbar's saved-file list; its single item deletes the entry
		/// recorded by savedFileMenuItem_MouseUp.
		/// </summary>
		private ContextMenu deleteSavedFileContextMenu;
		private MenuItem deleteSavedFileMenuItem;

		/// <summary>
		/// Builds the window for the layout file sFilename, or for the default layout when it is
		/// null. The resource manager and folders are set before InitializeComponent and the menu
		/// fill, since setSavedFilesToMenu needs savedFilesFolder; the layout load comes after,
		/// because createTabPanel sizes itself from menuStrip1 and toolBar.
		/// </summary>
		public MainForm(String sFilename)
		{
			this.sFilename = sFilename;
			// Resource strings from resource file
			resourceManager = new ResourceManager("LabelPrint.Dyn_LabelPrint", Assembly.GetExecutingAssembly());

            // All printing goes through this document, which shares its PrintPage handler with
            // printDocument1.
            this.pd = new PrintDocument();
            this.pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);

			// Default printFont
			this.printFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
			this.headerFont = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Bold);

			// The application data lives under PCMDATADIR, or the user's application data folder when
			// it is not set, in a "Label Print" subfolder. A separator is added only when the value
			// does not already end with one.
			String pcmdatadir = System.Environment.GetEnvironmentVariable("PCMDATADIR");
			if(pcmdatadir == null)
				pcmdatadir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			// For example both /data/ and /data give /data/Label Print.
			if(pcmdatadir.EndsWith(System.IO.Path.DirectorySeparatorChar + ""))
				this.applicationFolder = pcmdatadir + "Label Print";
			else
				this.applicationFolder = pcmdatadir + System.IO.Path.DirectorySeparatorChar + "Label Print";

			savedFilesFolder = applicationFolder + System.IO.Path.DirectorySeparatorChar + "SavedFiles";
			this.lastOpenedFileName = "";
			
			// Must run before anything below touches menu items or toolbar buttons, since it
			// creates them.
			InitializeComponent();

			// Fill saved files to menu
			setSavedFilesToMenu(this.openToolStripDropDownButton, this.openToolStripMenuItem);
            

			// A named file that fails to parse falls back to the default layout after a message.
			// If that also fails, myxml stays null, the height is fixed at 300, and the save,
			// print and preview items are disabled.
			if(sFilename != null)
			{
				try
				{
					myxml = new ReadXmlDocument(sFilename, resourceManager);
					myxml.ParseDocument();
					createTabPanel();
				}
				catch(Exception)
				{
					String message = resourceManager.GetString("FileNotFound1") + " '" + sFilename+ "' " + 
									 resourceManager.GetString("FileNotFound2") + "\n" + resourceManager.GetString("tryingToOpenDefaultFile");
					MessageBox.Show(message, resourceManager.GetString("error"),  MessageBoxButtons.OK, MessageBoxIcon.Error);
					try
					{
						// The default layout is a file named default in the folder of the running
						// assembly.
						myxml = new ReadXmlDocument(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "default", resourceManager);
						myxml.ParseDocument();
						createTabPanel();
					}
					catch(Exception)
					{
						MessageBox.Show(resourceManager.GetString("defaultFileNotFound"), resourceManager.GetString("error"),  MessageBoxButtons.OK, MessageBoxIcon.Error);
						myxml = null;
						// Gives Form1_Load a height to size the window with when no tab panel
						// exists.
						tabPanelHeight = 300;

						this.printToolStripButton.Enabled = false;
						this.saveToolStripButton.Enabled = false;
						this.saveAsToolStripMenuItem.Enabled = false;
						this.printToolStripMenuItem.Enabled = false;
						this.printPreviewToolStripMenuItem.Enabled = false;
					}
				}
			}
			else
			{
				try
				{
					myxml = new ReadXmlDocument(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "default", resourceManager);
					myxml.ParseDocument();
					createTabPanel();
				}
				catch(Exception)
				{
					MessageBox.Show(resourceManager.GetString("defaultFileNotFound"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					myxml = null;
					tabPanelHeight = 300;

					this.printToolStripButton.Enabled = false;
					this.saveToolStripButton.Enabled = false;
					this.saveAsToolStripMenuItem.Enabled = false;
					this.printToolStripMenuItem.Enabled = false;
					this.printPreviewToolStripMenuItem.Enabled = false;
				}
			}
			
			// Icons from the application's resource file replace the designer images set in
			// InitializeComponent.
			newButton.Image = (Image) resourceManager.GetObject("newIcon");
			openToolStripDropDownButton.Image = (Image) resourceManager.GetObject("openIcon");
			saveToolStripButton.Image = (Image) resourceManager.GetObject("saveIcon");
			printToolStripButton.Image = (Image) resourceManager.GetObject("printIcon");
			printAllToolStripButton.Image = (Image) resourceManager.GetObject("printIcon");

			// Print all is enabled only when the layout holds more than one label.
			if(myxml != null && myxml.GetObjectsCount() > 1)
			{
				printAllToolStripButton.Enabled = true;
				printAllToolStripMenuItem.Enabled = true;
			}
			else
			{
				printAllToolStripButton.Enabled = false;
				printAllToolStripMenuItem.Enabled = false;
			}

			// The delete item's click handler acts on the entry recorded at right-click time, not
			// on the item under the menu.
			deleteSavedFileContextMenu = new System.Windows.Forms.ContextMenu();
			deleteSavedFileMenuItem = new System.Windows.Forms.MenuItem(resourceManager.GetString("deleteSavedFileMenuItem"));
			deleteSavedFileMenuItem.Click += new EventHandler(deleteSavedFileFromDropDown_Click);
			deleteSavedFileContextMenu.MenuItems.Add(deleteSavedFileMenuItem);

			this.Icon = (System.Drawing.Icon)resourceManager.GetObject("PCM_Icon");
			// Translation menus
			this.fileToolStripMenuItem.Text = resourceManager.GetString("file");
			// Designer texts are English; these resource strings replace them. The Save toolbar
			// button and File > Save as share the save_as string.
			this.newToolStripMenuItem.Text = resourceManager.GetString("file_new");
			this.openToolStripMenuItem.Text = resourceManager.GetString("file_open");
			this.saveAsToolStripMenuItem.Text = resourceManager.GetString("save_as");
			this.deleteToolStripMenuItem.Text = resourceManager.GetString("file_delete");
			this.printPreviewToolStripMenuItem.Text = resourceManager.GetString("print_preview");
			this.printToolStripMenuItem.Text = resourceManager.GetString("print_current");
			this.printAllToolStripMenuItem.Text = resourceManager.GetString("print_all");
			this.exitToolStripMenuItem.Text = resourceManager.GetString("file_exit");
			this.helpToolStripMenuItem.Text = resourceManager.GetString("menu_help");
			this.aboutToolStripMenuItem.Text = resourceManager.GetString("menu_help_about");
			this.newButton.Text = resourceManager.GetString("file_new");
			this.openToolStripDropDownButton.Text = resourceManager.GetString("file_open");
			this.saveToolStripButton.Text = resourceManager.GetString("save_as");
			this.printToolStripButton.Text = resourceManager.GetString("print_current");
			this.printAllToolStripButton.Text = resourceManager.GetString("print_all");
			this.Text = resourceManager.GetString("application_name");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null  )
				components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer code creating the menu, toolbar and print dialog with English default texts and
		/// click handlers. The New toolbar button shares newToolStripMenuItem_Click, and the Save
		/// and Print toolbar buttons share the matching menu handlers. File &gt; Open gets no click
		/// handler of its own; its sub-items are added later by setSavedFilesToMenu.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolBar = new System.Windows.Forms.ToolStrip();
			this.newButton = new System.Windows.Forms.ToolStripButton();
			this.openToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.printAllToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.menuStrip1.SuspendLayout();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();

			this.printDialog1.UseEXDialog = true;

			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);

			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(304, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";

			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newToolStripMenuItem,
				this.openToolStripMenuItem,
				this.saveAsToolStripMenuItem,
				this.deleteToolStripMenuItem,
				this.toolStripMenuItem1,
				this.printPreviewToolStripMenuItem,
				this.printToolStripMenuItem,
				this.printAllToolStripMenuItem,
				this.toolStripMenuItem2,
				this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";

			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);

			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.openToolStripMenuItem.Text = "Open";

			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.saveAsToolStripMenuItem.Text = "Save as";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.save_Click);

			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);

			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(134, 6);

			this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.printPreviewToolStripMenuItem.Text = "Print Preview";
			this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);

			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.printToolStripMenuItem.Text = "Print current";
			this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);

			this.printAllToolStripMenuItem.Name = "printAllToolStripMenuItem";
			this.printAllToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.printAllToolStripMenuItem.Text = "Print all";
			this.printAllToolStripMenuItem.Click += new System.EventHandler(this.printAllToolStripMenuItem_Click);

			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(134, 6);

			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);

			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "Help";

			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);

			this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newButton,
				this.openToolStripDropDownButton,
				this.saveToolStripButton,
				this.printToolStripButton,
				this.printAllToolStripButton});
			this.toolBar.Location = new System.Drawing.Point(0, 24);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(304, 25);
			this.toolBar.TabIndex = 1;
			this.toolBar.Text = "toolStrip1";

			this.newButton.Image = ((System.Drawing.Image)(resources.GetObject("newButton.Image")));
			this.newButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newButton.Name = "newButton";
			this.newButton.Size = new System.Drawing.Size(48, 22);
			this.newButton.Text = "New";
			this.newButton.Click += new System.EventHandler(this.newToolStripMenuItem_Click);

			this.openToolStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripDropDownButton.Image")));
			this.openToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openToolStripDropDownButton.Name = "openToolStripDropDownButton";
			this.openToolStripDropDownButton.Size = new System.Drawing.Size(62, 22);
			this.openToolStripDropDownButton.Text = "Open";

			this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
			this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveToolStripButton.Name = "saveToolStripButton";
			this.saveToolStripButton.Size = new System.Drawing.Size(65, 22);
			this.saveToolStripButton.Text = "Save as";
			this.saveToolStripButton.Click += new System.EventHandler(this.save_Click);

			this.printToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripButton.Image")));
			this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.printToolStripButton.Name = "printToolStripButton";
			this.printToolStripButton.Size = new System.Drawing.Size(87, 22);
			this.printToolStripButton.Text = "Print current";
			this.printToolStripButton.Click += new System.EventHandler(this.printToolStripMenuItem_Click);

			this.printAllToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printAllToolStripButton.Image")));
			this.printAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.printAllToolStripButton.Name = "printAllToolStripButton";
			this.printAllToolStripButton.Size = new System.Drawing.Size(62, 20);
			this.printAllToolStripButton.Text = "Print all";
			this.printAllToolStripButton.Click += new System.EventHandler(this.printAllToolStripMenuItem_Click);

			this.ClientSize = new System.Drawing.Size(304, 266);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "Label Print";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolBar.ResumeLayout(false);
			this.toolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Window width used for default-size layouts: the toolbar width plus 50, so a 250 pixel
		/// toolbar gives a 300 pixel window.
		/// </summary>
		private int calculateToolstripLength()
		{
			return this.toolBar.Width + 50;
		}

		/// <summary>
		/// Copies each tab's text box contents, in tab order, into that tab's UIdata and passes the
		/// list to myxml through setUiData, so saving and printing see the edited text. The tab
		/// order matches the GetUiData indexes because createTabPanel adds one page per index in
		/// order. It needs tabPanel and myxml to exist.
		/// </summary>
		private void updateUIObjects()
		{
			ArrayList uiObjectList = new ArrayList();
			for(int i=0;i<tabPanel.TabCount;i++)
			{
				CustomTabPage tabPage = (CustomTabPage) tabPanel.TabPages[i];

				UIdata currentData = tabPage.UIObjects;
				ArrayList stringArray = new ArrayList();
				for(int j=0; j<tabPage.TextBoxes.Count; j++)
				{
					stringArray.Add(tabPage.TextBoxes[j].Text);
				}
				currentData.setStringArray(stringArray);
				uiObjectList.Add(currentData);
			}
			myxml.setUiData(uiObjectList);
		}

		/// <summary>
		/// Builds a new TabControl with one CustomTabPage per UIdata in myxml and sizes the panel
		/// and the window. The width starts from the first page's width and grows to the total of
		/// the tab header widths when those are wider. The height follows the page heights, unless
		/// the layout asks for default size.
		/// </summary>
		private void createTabPanel()
		{
			int tabHeadersWidth = 0;
			int tabPanelWidth = 0;
			int tabbedPaneMaximumHeight = 0;

			tabPanel = new TabControl();
            tabPanel.SelectedIndex = 0;
            // Initial size fills the window below the menu and toolbar; the loop below replaces
            // the width.
            tabPanel.Width = this.Width-20;
			tabPanel.Height = this.Height-menuStrip1.Height-toolBar.Height;
			// Placed MARGIN from the left and 5 pixels below the toolbar.
			tabPanel.Location = new Point(MARGIN,menuStrip1.Height+ toolBar.Height+5);

			for(int i=0; i<myxml.GetObjectsCount(); i++)
			{
				// Create TabbedPanel
				CustomTabPage tabPage = new CustomTabPage(this, myxml.GetUiData(i), MARGIN);
				// Each page overwrites printFont, so the last page's text box font is used for
				// every printed label.
				this.printFont = tabPage.getTextBoxFont();

				// Calculate needed tab panel width
				tabHeadersWidth += tabPage.getHeaderWidth();
			
				// Add TabbedPanel to TabPanel
				tabPanel.Controls.Add(tabPage);
				// Only the first page sets the base width.
				if(i == 0)
				{
					tabPanelWidth = tabPage.getTabbedPaneFirstPageWidth();
				}
				// A page ending lower than the current height raises it. A new largest tabbed pane
				// height then sets the height outright, even when that is lower than an EndYCoord
				// already seen.
				if(tabPage.EndYCoord > tabPanelHeight)
				{
					tabPanelHeight = tabPage.EndYCoord;
				}
				if(tabbedPaneMaximumHeight < tabPage.GetTabbedPaneMaximumHeight())
				{
					tabbedPaneMaximumHeight = tabPage.GetTabbedPaneMaximumHeight();
					tabPanelHeight = tabbedPaneMaximumHeight;
				}
				this.Controls.Add(tabPanel);

				// Scale width of tab panel and window size if needed
				if(tabPanelWidth < tabHeadersWidth)
				{
					// This equals tabHeadersWidth; for example a first page 200 wide with headers
					// totalling 260 gives 200 + 60 = 260.
					tabPanel.Width = tabPanelWidth+(tabHeadersWidth-tabPanelWidth);
				}
				else
				{
					tabPanel.Width = tabPanelWidth;
				}
			
				// For example, if the window is 400 wide, the panel 260 and the toolbar buttons
				// total 270, the else branch sets the window to 300 and the panel to 275.
				if(this.Width <= tabPanel.Width)
				{
					this.Width = tabPanel.Width + 25;
				}
				else
				{
					// Set default window width
					this.Width = 30 + newButton.Width + openToolStripDropDownButton.Width + saveToolStripButton.Width + printToolStripButton.Width + printAllToolStripButton.Width;
					tabPanel.Width = this.Width - 25; 
				}
			}

			// Set tab panel height
			if(myxml.getDefaultSize() == false)
			{
				tabPanel.Height = tabPanelHeight;
			}
			else
			{
				// Set default window hight
				tabPanelHeight = 300;
				// Default size ignores the page heights: the panel gets 300 and the window the
				// toolbar-based width.
				tabPanel.Height = tabPanelHeight;
				this.Width = calculateToolstripLength();
			}
		}

		#region Saved files to menu methods
		/// <summary>
		/// Rebuilds both saved-file lists, the toolbar Open drop-down and File &gt; Open, from the
		/// SavedFiles folder, and enables Open and Delete only when files exist. Each file gets two
		/// separate items because a ToolStripItem belongs to one collection at a time. Only the
		/// toolbar items handle right-click, so delete by right-click works from the toolbar list
		/// alone.
		/// </summary>
		private void setSavedFilesToMenu(ToolStripDropDownButton openToolStripDropDownButton, ToolStripMenuItem openToolStripMenuItem)
		{
			// Create saved files folder if not exist 
			createSavedFilesFolder();

			// Remove all items from dropdown-button
			openToolStripDropDownButton.DropDownItems.Clear();
			// Creating the folder first lets getSavedFileNames list it without failing on a first
			// run.
			openToolStripMenuItem.DropDownItems.Clear();

			// Get all saved files name
			ArrayList savedFileList = getSavedFileNames();
			// Set saved files to itemlist
			if(savedFileList.Count > 0)
			{
				openToolStripDropDownButton.Enabled = true;
				openToolStripMenuItem.Enabled = true;
				deleteToolStripMenuItem.Enabled = true;
			}
			else
			{
				openToolStripDropDownButton.Enabled = false;
				openToolStripMenuItem.Enabled = false;
				deleteToolStripMenuItem.Enabled = false;
			}

			for(int i=0; i<savedFileList.Count; i++)
			{
				ToolStripMenuItem toolbarItem = new ToolStripMenuItem((string) savedFileList[i]);
				toolbarItem.Click += new EventHandler(savedFileMenuItem_Click);
				toolbarItem.MouseUp += new MouseEventHandler(savedFileMenuItem_MouseUp);
				// Toolbar dropdown menu
				openToolStripDropDownButton.DropDownItems.Add(toolbarItem);


				ToolStripMenuItem fileMenuItem = new ToolStripMenuItem((string) savedFileList[i]);
				fileMenuItem.Click += new EventHandler(savedFileMenuItem_Click);
				// File > Open menu
				openToolStripMenuItem.DropDownItems.Add(fileMenuItem);
			}
		}

		/// <summary>
		/// Returns bare file names without a folder, which is how they appear in the menus.
		/// </summary>
		private ArrayList getSavedFileNames()
		{
			// Names keep the order Directory.GetFiles returns, which is not sorted by contract,
			// and both menus use that order.
			String[] files = Directory.GetFiles(savedFilesFolder);
			ArrayList fileNameList = new ArrayList();

			// Get only name
			for(int i=0; i<files.Length; i++)
			{
				// For example /data/Label Print/SavedFiles/shop becomes shop.
				if(files[i].IndexOf(System.IO.Path.DirectorySeparatorChar) >= 0)
					files[i] = files[i].Substring(files[i].LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
				fileNameList.Add(files[i]);
			}

			return fileNameList;
		}

		/// <summary>
		/// CreateDirectory also creates the Label Print folder above SavedFiles when that is
		/// missing.
		/// </summary>
		private void createSavedFilesFolder()
		{
			if(!Directory.Exists(savedFilesFolder))
			{
				Directory.CreateDirectory(savedFilesFolder);
			}
		}

		/// <summary>
		/// Deletes a file from SavedFiles by its bare name. On failure it reports the error,
		/// rebuilds the menus from the disk and rethrows.
		/// </summary>
		private void deleteSavedFile(String fileName)
		{
			try
			{
				File.Delete(this.savedFilesFolder + System.IO.Path.DirectorySeparatorChar + fileName);
			}
			catch(Exception)
			{
				MessageBox.Show(this, resourceManager.GetString("deleteSavedFileError"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				setSavedFilesToMenu(openToolStripDropDownButton, openToolStripMenuItem);
				// The caller must not remove the entry of a file that is still there.
				throw;
			}
		}

		/// <summary>
		/// When the right button is released over a toolbar saved-file item, it records the Open
		/// button's index and the entry's index, then shows the delete menu near the cursor in form
		/// coordinates. x adds the widths of the toolbar items left of Open, the click x and
		/// MARGIN; y adds the button height, the entry index times the entry height, and the click
		/// y. For example, New 48 wide, entry 2 with 22-pixel items and a click at (10, 5) on a
		/// 22-high button give x = 48 + 10 + 10 = 68 and y = 22 + 44 + 5 = 71.
		/// </summary>
		private void savedFileMenuItem_MouseUp(object sender, MouseEventArgs e)
		{
			// Handle right mouse click
			if(e.Button == MouseButtons.Right)
			{
				openSavedFilesButtonIndexInToolbar = toolBar.Items.IndexOf(openToolStripDropDownButton);
				savedFileMenuItemSelectedToBeRemoved = ((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).DropDownItems.IndexOf((ToolStripMenuItem) sender);
				int toolbarAndMenuLength = 0;
				for(int i=0; i<openSavedFilesButtonIndexInToolbar; i++)
				{
					toolbarAndMenuLength += toolBar.Items[i].Width;
				}

				int xcoord = toolbarAndMenuLength+e.X+MARGIN;
				int ycoord = toolBar.Items[openSavedFilesButtonIndexInToolbar].Height + (savedFileMenuItemSelectedToBeRemoved) * ((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).DropDownItems[savedFileMenuItemSelectedToBeRemoved].Height + e.Y;
				Point pointOfCursorClick = new Point(xcoord, ycoord);

				// Set cursor as context menu's parent's top-left corner in positon x, y
				deleteSavedFileContextMenu.Show(this, pointOfCursorClick);
			}
		}

		/// <summary>
		/// After a Yes confirmation, deletes the recorded file and removes that index from both
		/// lists, disabling a list that becomes empty. Using the same index in both relies on
		/// setSavedFilesToMenu adding files to both in the same order. If deleteSavedFile throws,
		/// it has already reported the error and rebuilt the menus, so the empty catch skips the
		/// removal.
		/// </summary>
		private void deleteSavedFileFromDropDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(openSavedFilesButtonIndexInToolbar >= 0 && savedFileMenuItemSelectedToBeRemoved >= 0)
				{
					// ToString on a ToolStripItem gives its Text, here the bare file name.
					String savedFileToDelete =  ((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).DropDownItems[savedFileMenuItemSelectedToBeRemoved].ToString();
					if(MessageBox.Show(this, resourceManager.GetString("confirmFileDeleteText") + " '" + savedFileToDelete + "'" + resourceManager.GetString("questionMark"), resourceManager.GetString("confirmFileDeleteCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						deleteSavedFile(savedFileToDelete);
						((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).DropDownItems.RemoveAt(savedFileMenuItemSelectedToBeRemoved);
						if(((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).DropDownItems.Count == 0)
						{
							((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).HideDropDown();
							((ToolStripDropDownButton) toolBar.Items[openSavedFilesButtonIndexInToolbar]).Enabled = false;
						}

						openToolStripMenuItem.DropDownItems.RemoveAt(savedFileMenuItemSelectedToBeRemoved);
						if(openToolStripMenuItem.DropDownItems.Count == 0)
						{
							openToolStripMenuItem.Enabled = false;
							deleteToolStripMenuItem.Enabled = false;
						}
					}
				}
			}
			catch
			{
				// Do nothing
			}
		}

		/// <summary>
		/// Loads the clicked saved file in place of the current layout: it clears and removes the
		/// old panel, parses the file, rebuilds the panel, enables save and print, and sets the
		/// window height. On any failure it reports the error and rebuilds the menus in case the
		/// file is gone. It also disables every save and print item, because the old panel has
		/// already been cleared by then.
		/// </summary>
		private void savedFileMenuItem_Click(object sender, System.EventArgs e)
		{
			String fileName = ((ToolStripMenuItem) sender).Text;
			try
			{

				// Clear old tab panel
				if(tabPanel != null)
				{
					// Under Mono, removing the selected page while one of its boxes has focus makes the
					// TabControl look up a page that is gone, so no page is selected first.
					this.tabPanel.SelectedIndex = -1;
					this.tabPanel.Controls.Clear();
				}
				this.Controls.Remove(this.tabPanel);

				// Parse given file
				myxml = new ReadXmlDocument(this.savedFilesFolder + System.IO.Path.DirectorySeparatorChar + fileName, resourceManager);
				myxml.ParseDocument();

				// Create tab panel
				createTabPanel();

				// Repaint 
				this.Validate();

				// Edit menus and buttons
				if(myxml.GetObjectsCount() > 1)
				{
					printAllToolStripButton.Enabled = true;
					printAllToolStripMenuItem.Enabled = true;
				}
				else
				{
					printAllToolStripButton.Enabled = false;
					printAllToolStripMenuItem.Enabled = false;
				}
				this.printToolStripButton.Enabled = true;
				this.saveToolStripButton.Enabled = true;
				this.saveAsToolStripMenuItem.Enabled = true;
				this.printToolStripMenuItem.Enabled = true;
				this.printPreviewToolStripMenuItem.Enabled = true;

				// Same formula as Form1_Load; for example 250 + 24 + 25 + 50 = 349.
				windowHeight = tabPanelHeight + menuStrip1.Height + toolBar.Height;
				this.Height = windowHeight + 30 + 20;

				// Recorded only after a successful load, so the save dialog suggests this name.
				lastOpenedFileName = fileName;
			}
			catch(Exception)
			{
				MessageBox.Show(this, resourceManager.GetString("openFileError") + " '" + fileName + "'!", resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				setSavedFilesToMenu(openToolStripDropDownButton, openToolStripMenuItem);
				this.printToolStripButton.Enabled = false;
				this.saveToolStripButton.Enabled = false;
				this.saveAsToolStripMenuItem.Enabled = false;
				this.printToolStripMenuItem.Enabled = false;
				this.printPreviewToolStripMenuItem.Enabled = false;
				this.printAllToolStripButton.Enabled = false;
				this.printAllToolStripMenuItem.Enabled = false;
			}
		}
		#endregion
		#region Event handling
		/// <summary>
		/// Shows the save dialog in a loop until the user cancels, enters an empty name, or picks a
		/// name that is new or confirmed for overwrite; answering No to the overwrite question
		/// shows the dialog again. It then copies the text boxes into myxml, writes all UI objects
		/// to SavedFiles under that name, and refreshes the menus so the file appears.
		/// </summary>
		private void save_Click(object sender, System.EventArgs e)
		{
			createSavedFilesFolder();
			SaveDialog saveDlg = null;
			bool overwriteMode = false;
			while(true)
			{
				// Placed at the form's horizontal centre just below the toolbar, in screen
				// coordinates, and prefilled with the last opened or saved name.
				saveDlg = new SaveDialog(lastOpenedFileName, this.PointToScreen(new Point(this.Width/2, toolBar.Height + MARGIN)));
				saveDlg.ShowDialog(this);
				// A whitespace-only name is treated like cancel.
				if(saveDlg.Canceled || saveDlg.FileName == null || saveDlg.FileName.Trim().Equals(""))
				{
					return;
				}
				else
				{
					// Asked of the file system, so a name that differs only in case is found where
					// the file system ignores case.
					if(File.Exists(this.savedFilesFolder + System.IO.Path.DirectorySeparatorChar + saveDlg.FileName))
					{
						if(MessageBox.Show(this, "'" + saveDlg.FileName + "' " + resourceManager.GetString("savedFileAlreadyExistsConfirmation1") + "\n" + resourceManager.GetString("savedFileAlreadyExistsConfirmation2"), resourceManager.GetString("saveDialogTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						{
							overwriteMode = true;
						}
					}
					else
						overwriteMode = true;
				}
				if(overwriteMode)
					break;
			}

			// Do save
			try
			{
				// Update data
				updateUIObjects();

				// Create WriteXmlDocument object, which creates new xml file automatically to saved files folder
				WriteXmlDocument newSavedFile = new WriteXmlDocument(this.savedFilesFolder + System.IO.Path.DirectorySeparatorChar + saveDlg.FileName, myxml.getUiObjects());
				newSavedFile.writeToFile();
				// Later saves default to this name.
				lastOpenedFileName = saveDlg.FileName;
				setSavedFilesToMenu(openToolStripDropDownButton, openToolStripMenuItem);
			}
			catch(Exception)
			{
				MessageBox.Show(this, resourceManager.GetString("saveError"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				setSavedFilesToMenu(openToolStripDropDownButton, openToolStripMenuItem);
			}
		}

		/// <summary>
		/// Prints only the label on the selected tab. It sets CURRENTPAGE, copies the text into
		/// myxml, and shows the print dialog; only the printer name and the copy count are taken
		/// from the dialog onto pd before printing.
		/// </summary>
		private void printToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(myxml != null)
			{
				PrinterSettings tempSettings;
				// CURRENTPAGE selects current-label mode in printDocument1_PrintPage.
				printPages = CURRENTPAGE;
				// Update data
				updateUIObjects();
				if(printDialog1.ShowDialog() == DialogResult.OK)
				{
					try
					{
						tempSettings = printDialog1.PrinterSettings;
						pd.PrinterSettings.Copies = tempSettings.Copies;
						pd.PrinterSettings.PrinterName = tempSettings.PrinterName;
						pd.Print();
					}
					catch
					{
						MessageBox.Show(this, resourceManager.GetString("printError"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				MessageBox.Show(this, resourceManager.GetString("nothingToPrint"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
		}

		/// <summary>
		/// Same flow as printing the current label, but with ALLPAGES, so printDocument1_PrintPage
		/// walks every label from labelCount onward across pages.
		/// </summary>
		private void printAllToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(myxml != null)
			{
				PrinterSettings tempSettings;
				// ALLPAGES selects print-all mode in printDocument1_PrintPage.
				printPages = ALLPAGES;
				// Update data
				updateUIObjects();
				if(printDialog1.ShowDialog() == DialogResult.OK)
				{
					try
					{
						tempSettings = printDialog1.PrinterSettings;
						pd.PrinterSettings.Copies = tempSettings.Copies;
						pd.PrinterSettings.PrinterName = tempSettings.PrinterName;
						pd.Print();
					}
					catch
					{
						MessageBox.Show(this, resourceManager.GetString("printError"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				MessageBox.Show(this, resourceManager.GetString("nothingToPrint"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		/// <summary>
		/// The version shown is that of the assembly holding this form's type.
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, 
							resourceManager.GetString("aboutTextLine1") + System.Environment.NewLine + 
							resourceManager.GetString("aboutTextLine2") + Assembly.GetAssembly(this.GetType()).GetName().Version.ToString() + System.Environment.NewLine +
							resourceManager.GetString("aboutTextLine3"), 
							resourceManager.GetString("aboutDialogTitle"));
		}

		/// <summary>
		/// Draws labels side by side in one row per page, each with its name above a dashed border
		/// and its text lines inside. xCoord starts at a fixed left offset and moves right by each
		/// label's width plus a fixed gap. In current mode it draws the selected label once and
		/// resets labelCount. In all mode it keeps drawing while the next label's right edge stays
		/// left of MarginBounds.Right, or while it is the first label on the page, then asks for
		/// another page if labels remain.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			float yCoord = 0.0f;
			float startX = 0.0f;
			float startY = 0.0f;
			float linesInCell = 0.0f;
			float yRaiseFromTopCorner = 0.0f;
			float yDiffWithTopCorner = 0.0f;
			float newLineSpaceY = 0.0f;
			
			float xCoord = 59.055115f;
			float labelTop = 196.85039f;
			// MarginBounds is in hundredths of an inch, the default print units; only its right
			// edge is used, because the top and left offsets are fixed.
			float pageContentEnd = e.MarginBounds.Right;
			int objectsCount = 0;
			float labelHeight;
			float labelWidth;
			float rightPos;

			String print;
			PointF coord;
			SizeF size;
			RectangleF rect;
			UIdata myData = null;

			// Set current label for printing
			if(printPages == CURRENTPAGE)
			{
				// The selected tab index picks the UIdata, which relies on tabs following myxml's
				// object order.
				myData = myxml.GetUiData(tabPanel.SelectedIndex);
				objectsCount = 1;
			}

			// Set all labels for printing
			if(printPages == ALLPAGES)
			{
				objectsCount = myxml.GetObjectsCount();
				myData = myxml.GetUiData(labelCount);
			}

			// Right edge of the first label; a label 50 wide gives xCoord + 50 / 0.254 = xCoord +
			// 196.85.
			rightPos = xCoord + myData.getWidth()/(float)MMTOINC;

			// Keep on drawing objects until all objects are printed to output. The first label of a
			// page always enters, so one too wide for any page reaches the check below.
			while(((rightPos < pageContentEnd || xCoord == 59.055115f) && labelCount < objectsCount))
			{
				linesInCell = myData.getLines();

				labelHeight = myData.getHeight()/(float)MMTOINC;
				labelWidth = myData.getWidth()/(float)MMTOINC;

				// A label wider than the right margin edge fits on no page, so the job ends with
				// an error and labelCount is reset for the next job.
				if(labelWidth > pageContentEnd)
				{
					MessageBox.Show(this, resourceManager.GetString("paper_size_error"), resourceManager.GetString("error"),  MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.HasMorePages = false;
					labelCount = 0;
					return;
				}

				// A new dashed pen, 2 wide, is made for each label and disposed right after the
				// border is drawn.
				Pen myPen = new Pen(Color.Black, 2);
				myPen.DashCap = DashCap.Round;
				myPen.DashStyle = DashStyle.Dash;

				// Draw header name
				e.Graphics.DrawString(myData.getName(), this.headerFont, Brushes.Black,  
								xCoord, labelTop - 39.37008f);

				// Draw border
				e.Graphics.DrawRectangle(myPen, xCoord, labelTop, labelWidth, labelHeight);
				myPen.Dispose();

				// Draw lines
				for(int lineIterator=0; lineIterator < linesInCell; lineIterator++)
				{
					// Lines come from the label's string array, up to getLines(); the first null
					// ends that label's text.
					print = myData.getStringFromArray(lineIterator);

					// If the line is empty, break out from drawing lines
					if(print == null)
					{
						break;
					}
					else
					{
						// Calculate lines in X and Y - direction
						startY = myData.getStartY()/(float)MMTOINC;
						startX = myData.getStartX()/(float)MMTOINC;
						// Line n sits at labelTop + startY + n × font height − n × a fixed step +
						// n × line spacing. For n = 2, font height 16, spacing 1 (3.94 after
						// division) and startY 5 (19.69): y = labelTop + 19.69 + 32 − 11.81 +
						// 7.87.
						yRaiseFromTopCorner = lineIterator*5.905512f;
						yDiffWithTopCorner = lineIterator*this.printFont.GetHeight(e.Graphics);
						newLineSpaceY = lineIterator*myData.getSpaceBetweenLine()/(float)MMTOINC;

						// New starting point of the drawing line in page
						yCoord = labelTop + startY + yDiffWithTopCorner - yRaiseFromTopCorner;
						coord = new PointF(xCoord+startX, yCoord+newLineSpaceY);

						// A single-line cell gets a box one font height tall and MARGIN wider than
						// its line width; a multi-line cell gets two font heights and 2 more
						// width, so DrawString can wrap into a second line.
						if(!myData.getMultipleLineInCell())
							size = new SizeF((myData.getLineWidth() + MARGIN)/(float)MMTOINC, printFont.GetHeight(e.Graphics));
						else
							size = new SizeF((myData.getLineWidth() + 2f)/(float)MMTOINC, (printFont.GetHeight(e.Graphics))*2f);
						rect = new RectangleF(coord, size);

						// Draw the string
						e.Graphics.DrawString(print, this.printFont, Brushes.Black, rect);
					}
				}

				// Moves past this label plus a fixed gap, so the next label starts to its right.
				xCoord += myData.getWidth()/(float)MMTOINC + 39.37008f;

				// Increment label number
				labelCount++;

				// Get position and dimensions of next label
				if(labelCount < objectsCount && printPages == ALLPAGES)
				{
					// Only in all mode and while labels remain; after the last label myData keeps
					// the last one, so rightPos below can still be computed and the loop condition
					// ends the loop.
					myData = myxml.GetUiData(labelCount);
				}
				else
				{
					if(printPages == CURRENTPAGE)
					{
						labelCount = 0;
						break;
					}
				}

				rightPos = xCoord + myData.getWidth()/(float)MMTOINC;
			}

			// Check if more labels to print
			if(rightPos >= pageContentEnd && labelCount < myxml.GetObjectsCount() && printPages == ALLPAGES)
			{
				// Another page follows only in all mode, when labels remain and the loop stopped
				// because the next label would cross the right edge. Otherwise the job ends and
				// labelCount returns to 0, so the next job starts from the first label.
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
				labelCount = 0;
			}
		}
		/// <summary>
		/// Sets the window height from the panel height plus the menu and toolbar and 50 more
		/// pixels; with no layout loaded, 300 + 24 + 25 + 50 gives 399.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			windowHeight = tabPanelHeight + menuStrip1.Height + toolBar.Height;
			this.Height = windowHeight + 30 + 20;
		}

		/// <summary>
		/// Shows a preview of all labels through pd, sized to half the screen's working area.
		/// updateUIObjects runs first so the preview shows the edited text, and the wait cursor is
		/// restored after the dialog closes or an error is reported.
		/// </summary>
		private void printPreviewToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			updateUIObjects();
			this.printPages = ALLPAGES;
			try
			{
				PrintPreviewDialog printPreviewDlg = new PrintPreviewDialog();
				printPreviewDlg.Document = this.pd;
				printPreviewDlg.Width = Screen.GetWorkingArea(this).Width/2;
				printPreviewDlg.Height = Screen.GetWorkingArea(this).Height/2;
				// Mono's preview keeps its own print controller on the document, so later prints never reach the printer.
				PrintController printController = this.pd.PrintController;
				printPreviewDlg.ShowDialog(this);
				this.pd.PrintController = printController;
				printPreviewDlg.Dispose();
			}
			catch
			{
				MessageBox.Show(this, resourceManager.GetString("printPreviewError") + "\n" + resourceManager.GetString("checkPrinterSettings"),resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}


		/// <summary>
		/// Lets DeleteDialog act on the current saved-file names in SavedFiles, then rebuilds both
		/// Open lists from the disk whatever the dialog did.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DeleteDialog deleteDlg = new DeleteDialog(getSavedFileNames(), this.savedFilesFolder, this.PointToScreen(new Point(this.Width/2, toolBar.Height + MARGIN)));
			deleteDlg.ShowDialog(this);

			setSavedFilesToMenu(openToolStripDropDownButton, openToolStripMenuItem);
		}

		/// <summary>
		/// Replaces the current layout with the default file while keeping the window width. Save
		/// and print are enabled before the load and disabled again if it fails, and the height is
		/// then recomputed from tabPanelHeight.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			int currentWindowWidth = this.Width;



			// Clear old tab panel
			if(tabPanel != null)
			{
				// Under Mono, removing the selected page while one of its boxes has focus makes the
				// TabControl look up a page that is gone, so no page is selected first.
				this.tabPanel.SelectedIndex = -1;
				this.tabPanel.Controls.Clear();
			}
			this.Controls.Remove(this.tabPanel);

			this.printToolStripButton.Enabled = true;
			this.saveToolStripButton.Enabled = true;
			this.saveAsToolStripMenuItem.Enabled = true;
			this.printToolStripMenuItem.Enabled = true;
			this.printPreviewToolStripMenuItem.Enabled = true;
			
			try
			{
				myxml = new ReadXmlDocument(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "default", resourceManager);
				myxml.ParseDocument();
				createTabPanel();
			}
			catch(Exception)
			{
				MessageBox.Show(resourceManager.GetString("defaultFileNotFound"), resourceManager.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				myxml = null;
				tabPanelHeight = 300;

				this.printToolStripButton.Enabled = false;
				this.saveToolStripButton.Enabled = false;
				this.saveAsToolStripMenuItem.Enabled = false;
				this.printToolStripMenuItem.Enabled = false;
				this.printPreviewToolStripMenuItem.Enabled = false;
			}



			// createTabPanel may have changed the width; the width from before New is put back.
			this.Width = currentWindowWidth;
			this.Validate();

			if(myxml != null && myxml.GetObjectsCount() > 1)
			{
				printAllToolStripButton.Enabled = true;
				printAllToolStripMenuItem.Enabled = true;
			}
			else
			{
				printAllToolStripButton.Enabled = false;
				printAllToolStripMenuItem.Enabled = false;
			}

			windowHeight = tabPanelHeight + menuStrip1.Height + toolBar.Height;
			this.Height = windowHeight + 30 + 20;
		}
		#endregion Eventhandling
	}
}
