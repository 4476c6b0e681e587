/*
 * Builds the main window of a visual report designer. It is a Windows Forms form that shows a
 * report as a vertical stack of RVAreaPanel bands under two rulers, with a toolbar and menus to
 * edit, save, load, preview, print and export it. Every visible band sits in the ordered areas
 * list; the five fixed bands (report header and footer, page header and footer, background) are
 * also kept in their own fields, and updateAreas moves them in or out of that list by their menu
 * check marks before resizeReport stacks them on screen. exportFile writes a fixed-column text
 * file that importFile reads back into bands and objects. getRuntimeReport copies bands,
 * data-source settings and objects into the report engine's areas, and printReport then drives the
 * engine for preview, printing, PDF or HTML.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Resources;
using System.Reflection;
using System.IO;

namespace SELTANIA.RReportVB
{ 
	/// <summary>
	/// The form also implements the report engine's object listener so the Report objects it
	/// creates can call back into it; objectClicked, near the end, is that callback and does
	/// nothing.
	/// </summary>
	public class RVReport : Form, SELTANIA.RReport.RObjectListener
	{ 
		/// <summary>
		/// scrollArea fills the form and scrolls; reportArea inside it holds the band panels as
		/// children and is sized by resizeReport to the bands' total height.
		/// </summary>
		private Panel scrollArea = new Panel();
		private Panel reportArea = new Panel();
				
		/// <summary>
		/// The report being edited. newReport and importFile replace it, and getRuntimeReport
		/// reconfigures this same object for output, so every getProp and setProp method below
		/// works on whichever Report is current.
		/// </summary>
		private SELTANIA.RReport.Report report = null;
		/// <summary>
		/// Report title: written as NAME on save, read back on load, and passed to setTitle when
		/// the runtime report is built.
		/// </summary>
		private string name = "Untitled";

		/// <summary>
		/// Folder with a trailing separator, set in the constructor from the current directory;
		/// report.pdf, report.html and the two help pages are looked for here.
		/// </summary>
		public static string wDir = "";

		/// <summary>
		/// Folder and file name of the open report. An empty currentFileName makes Save behave as
		/// Save as, and the name is set only after a successful save or load.
		/// </summary>
		private string currentDirName = Directory.GetCurrentDirectory();
		private string currentFileName = "";
				
		/// <summary>
		/// True only after setPropDB_Active has opened the database. It is saved as DBSOURCE, and
		/// while it is true getRuntimeReport opens the database again before each output run.
		/// </summary>
		private bool DBAccess = false;
		
		/// <summary>
		/// Command created from the open connection. getDBCommand hands it out, and it is cleared
		/// when setPropDB_Active closes the database.
		/// </summary>
		private IDbCommand dbCommand = null;
		
		/// <summary>
		/// Number put into the names of new detail bands and groups. It goes up by one for each
		/// band or group, is reset to 1 by File New, and is saved and loaded as ACOUNTER.
		/// </summary>
		int areaNameCounter = 1;

		/// <summary>
		/// Public flag that every align, resize and stacking menu command clears before it acts on
		/// the selected band.
		/// </summary>
		public bool shiftPressed = false;

		/// <summary>
		/// Band that the object, align, resize and delete commands act on. Null means no selection,
		/// and it is cleared when its band is hidden or deleted.
		/// </summary>
		internal RVAreaPanel selectedArea = null;
		/// <summary>
		/// Active drawing tool: normalMode, or whichever object tool button toolbar_actionPerformed
		/// last selected.
		/// </summary>
		internal RToolBarButton currentTool = null;

		/// <summary>
		/// Ordered list of the bands now shown. Its order is the on-screen stacking order, the
		/// order ordinary bands are saved in and the order areas are added to the runtime report.
		/// </summary>
		private SELTANIA.RReport.Vector areas = new SELTANIA.RReport.Vector();
		/// <summary>
		/// The fixed bands keep their panels in these fields even while hidden, so hidden bands and
		/// their objects are still saved and can be shown again.
		/// </summary>
		private RVAreaPanel hdrArea; 
		private RVAreaPanel footerArea; 
		private RVAreaPanel hdrPageArea;
		private RVAreaPanel footerPageArea;
		private RVAreaPanel backArea;

		internal RSettings settingsForm;

		/// <summary>
		/// The first eight images, indexes 0 to 7, belong to the fixed buttons; loadRObjects
		/// appends one more image for each object tool it finds.
		/// </summary>
		private ToolBar toolbar = new ToolBar();
		private ImageList toolbarImages = new ImageList();

		//toolbar buttons
		internal RToolBarButton normalMode = new RToolBarButton();
		private RToolBarButton btnSave = new RToolBarButton();
		private RToolBarButton btnOpen = new RToolBarButton();
		private RToolBarButton btnNew = new RToolBarButton();
		private RToolBarButton btnPdf = new RToolBarButton();
		private RToolBarButton btnHTML = new RToolBarButton();
		private RToolBarButton btnPreview = new RToolBarButton();
		private RToolBarButton btnPrint = new RToolBarButton();
		
		private MainMenu menuBar = new MainMenu();
				
		private MenuItem menuFile = new MenuItem();
		private MenuItem menuHelp = new MenuItem();
		private MenuItem itemAbout = new MenuItem();
		private MenuItem itemNew = new MenuItem();
		private MenuItem itemOpen = new MenuItem();
		private MenuItem itemSave = new MenuItem();
		private MenuItem itemSaveAs = new MenuItem();
		/// <summary>
		/// Recent-file items now in the File menu, kept so createLastFilesMenu can remove them
		/// before it rebuilds the list.
		/// </summary>
		private MenuItem[] lastFilesItem = new MenuItem[5];
		private MenuItem itemQuit = new MenuItem();
		private MenuItem menuAreas = new MenuItem();
		private MenuItem itemNewArea = new MenuItem();
		private MenuItem itemDeleteArea = new MenuItem();
		private MenuItem menuHeader = new MenuItem();
		private MenuItem menuFooter = new MenuItem();
		private MenuItem itemHeaderReport = new MenuItem();
		private MenuItem itemHeaderPage = new MenuItem();
		private MenuItem itemFooterReport = new MenuItem();
		private MenuItem itemFooterPage = new MenuItem();
		private MenuItem itemBackground = new MenuItem();
		private MenuItem itemReportProperties = new MenuItem();
		
		/// <summary>
		/// Rulers along the top and left edges. Rule.pixelsCM sets their scale and resizeReport
		/// sets their length.
		/// </summary>
		private Rule columnRule = new Rule (Rule.HORIZONTAL);
		private Rule rowRule = new Rule (Rule.VERTICAL);
		
		private MenuItem menuObjects = new MenuItem();
		private MenuItem itemCopy = new MenuItem();
		private MenuItem itemCut = new MenuItem();
		private MenuItem itemPaste = new MenuItem();
		
		private MenuItem menuAdministration = new MenuItem();
		private MenuItem menuPreview = new MenuItem();
		private MenuItem itemPreviewCustom = new MenuItem();
		private MenuItem itemPreviewSystem = new MenuItem();
		private MenuItem jMenu2 = new MenuItem();
		private MenuItem jMenu3 = new MenuItem();
		private MenuItem itemSettings = new MenuItem();
		private MenuItem itemHelpVB = new MenuItem();
		private MenuItem itemHelpRReport = new MenuItem();
		
		private MenuItem itemFront = new MenuItem();
		private MenuItem itemBack = new MenuItem();
		private MenuItem menuAlign = new MenuItem();
		private MenuItem itemTop = new MenuItem();
		private MenuItem itemBottom = new MenuItem();
		private MenuItem itemLeft = new MenuItem();
		private MenuItem itemRight = new MenuItem();
		private MenuItem menuResize = new MenuItem();
		private MenuItem itemWider = new MenuItem();
		private MenuItem itemNarrower = new MenuItem();
		private MenuItem itemShorter = new MenuItem();
		private MenuItem itemHigher = new MenuItem();
		private MenuItem itemGroup = new MenuItem();

		/// <summary>
		/// Static reference to the designer window, set in the constructor once the first report
		/// exists.
		/// </summary>
		public static Form mainWindow;
		/// <summary>
		/// Custom preview window. printReport creates a new one for each preview when the Custom
		/// preview item is checked.
		/// </summary>
		SELTANIA.RReport.RReportWindow previewWindow;


		// main constructor
		public RVReport()
		{
			// Paired with ResumeLayout(false) near the end, so the many controls added below are
			// laid out once rather than after each addition.
			SuspendLayout();
			this.Closing += new System.ComponentModel.CancelEventHandler(Form_Closing);
			scrollArea.AutoScroll = true;

			normalMode.ToolTipText = "Normal mode";
			normalMode.UserData = "NORMAL";

			btnSave.ToolTipText = "Save report";

			btnOpen.ToolTipText = "Open report";

			btnNew.ToolTipText = "New report";

			btnPdf.ToolTipText = "Export to PDF";

			btnHTML.ToolTipText = "Export to HTML";

			btnPreview.ToolTipText = "Preview report";

			btnPrint.ToolTipText = "Print report";

			menuFile.Text = "File";

			menuHelp.Text = "Help";
			itemAbout.Text = "about...";
			itemAbout.Click += new System.EventHandler(itemAbout_Click);

			itemNew.Text = "New";
			itemNew.Click += new System.EventHandler(itemNew_Click);

			itemOpen.Text = "Open";
			itemOpen.Click += new System.EventHandler(itemOpen_Click);

			itemSave.Text = "Save";
			itemSave.Click += new System.EventHandler(itemSave_Click);

			itemSaveAs.Text = "Save as ...";
			itemSaveAs.Click += new System.EventHandler(itemSaveAs_Click);

			itemQuit.Text = "Quit";
			itemQuit.Click += new System.EventHandler(itemQuit_Click);

			Menu = menuBar;

			this.Text = "RReport Visual Builder for .NET";

			menuAreas.Text = "Areas";
			itemNewArea.Text = "Insert";
			itemNewArea.Click += new System.EventHandler(itemNewArea_Click);

			itemDeleteArea.Text = "Delete";
			itemDeleteArea.Click += new System.EventHandler(itemDeleteArea_Click);

			itemBackground.Text = "Background";
			itemBackground.Click += new System.EventHandler(itemBackground_Click);

			menuHeader.Text = "Header";

			menuFooter.Text = "Footer";

			itemHeaderReport.Text = "Report";
			itemHeaderReport.Click += new System.EventHandler(itemHeaderReport_Click);

			itemHeaderPage.Text = "Page";
			itemHeaderPage.Click += new System.EventHandler(itemHeaderPage_Click);

			itemFooterReport.Text = "Report";
			itemFooterReport.Click += new System.EventHandler(itemFooterReport_Click);

			itemFooterPage.Text = "Page";
			itemFooterPage.Click += new System.EventHandler(itemFooterPage_Click);

			itemReportProperties.Text = "Properties";
			itemReportProperties.Click += new System.EventHandler(itemReportProperties_Click);

			menuObjects.Text = "Objects";

			itemCopy.Text = "copy CRTL + C";
			itemCopy.Click += new System.EventHandler(itemCopy_Click);

			itemCut.Text = "cut   CRTL + X";
			itemCut.Click += new System.EventHandler(itemCut_Click);

			itemPaste.Text = "paste CRTL + V";
			itemPaste.Click += new System.EventHandler(itemPaste_Click);

			menuAdministration.Text = "Administration";

			menuPreview.Text = "Preview window";

			itemPreviewCustom.Text = "Custom";
			itemPreviewCustom.Click += new System.EventHandler(itemPreviewCustom_Click);
			itemPreviewCustom.Checked = false;

			itemPreviewSystem.Text = "System";
			itemPreviewSystem.Click += new System.EventHandler(itemPreviewSystem_Click);
			itemPreviewSystem.Checked = true;

			itemSettings.Text = "Settings";
			itemSettings.Click += new System.EventHandler(itemSettings_Click);

			itemHelpVB.Text = "Visual Builder";
			itemHelpVB.Click += new System.EventHandler(itemHelpVB_Click);

			itemHelpRReport.Text = "RReport";
			itemHelpRReport.Click += new System.EventHandler(itemHelpRReport_Click);

			itemFront.Text = "bring to Front";
			itemFront.Click += new System.EventHandler(itemFront_Click);

			itemBack.Text = "send to back";
			itemBack.Click += new System.EventHandler(itemBack_Click);

			menuAlign.Text = "Align";

			itemTop.Text = "top";
			itemTop.Click += new System.EventHandler(itemTop_Click);

			itemBottom.Text = "bottom";
			itemBottom.Click += new System.EventHandler(itemBottom_Click);

			itemLeft.Text = "left";
			itemLeft.Click += new System.EventHandler(itemLeft_Click);

			itemRight.Text = "right";
			itemRight.Click += new System.EventHandler(itemRight_Click);

			menuResize.Text = "resize";

			itemWider.Text = "wider";
			itemWider.Click += new System.EventHandler(itemWider_Click);

			itemNarrower.Text = "narrower";
			itemNarrower.Click += new System.EventHandler(itemNarrower_Click);

			itemShorter.Text = "shorter";
			itemShorter.Click += new System.EventHandler(itemShorter_Click);

			itemHigher.Text = "higher";
			itemHigher.Click += new System.EventHandler(itemHigher_Click);

			itemGroup.Text = "Insert group";
			itemGroup.Click += new System.EventHandler(itemGroup_Click);

			itemHeaderReport.Checked = true;
			itemHeaderPage.Checked = true;
			itemFooterReport.Checked = true;
			itemFooterPage.Checked = true;
			itemBackground.Checked = true;

			// Settings load first because their working directory, recent-file list and browser
			// are used below. A stored working directory overrides the process directory, and the
			// result is written back into the settings.
			settingsForm = new RSettings();
			if (settingsForm.workingDirectory.Length > 0)
				currentDirName = settingsForm.workingDirectory;
			settingsForm.workingDirectory = currentDirName;
			//**********************
			//*** NEW REPORT *******
			//**********************
			wDir =  Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar;
			// A blank report must exist before the next lines, which register the listener and
			// copy the report's resolution into the rulers' pixels-per-centimetre scale.
			newReport(false);
			report.setObjectListener(this);
			mainWindow = this;
			Rule.pixelsCM = report.getResolution();
			this.Size = new System.Drawing.Size(800, 600);
			this.StartPosition = FormStartPosition.CenterScreen;
			toolbar.ShowToolTips = true;
			normalMode.ToolTipText = "cursor";

			// Toolbar images come from the "Images" resource in this assembly. The order of the
			// Add calls fixes the ImageIndex values set just below, so the two lists must change
			// together.
			ResourceManager rsc = new ResourceManager("Images",Assembly.GetExecutingAssembly());

			toolbar.ButtonSize = new Size(24,24);
			toolbar.ImageList = toolbarImages;
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("open.gif"));	
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("new.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("pdf.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("html.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("Save.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("Preview.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("printer.gif"));
			toolbarImages.Images.Add((System.Drawing.Image) rsc.GetObject("cursor.gif"));
			btnOpen.ImageIndex = 0;
			btnNew.ImageIndex = 1;
			btnPdf.ImageIndex = 2;
			btnHTML.ImageIndex = 3;
			btnSave.ImageIndex = 4;
			btnPreview.ImageIndex = 5;
			btnPrint.ImageIndex = 6;
			normalMode.ImageIndex = 7;

			toolbar.Name = "Tools";
			toolbar.ButtonClick += new ToolBarButtonClickEventHandler(this.toolbar_actionPerformed);

			System.Drawing.Image im = (System.Drawing.Image) rsc.GetObject("RReportVB.gif");
			this.Icon =  Icon.FromHandle( ((System.Drawing.Bitmap) im).GetHicon() );
			this.Location = new Point(100,100);

			// lets the normal mode be the default tool
			currentTool = normalMode;
			normalMode.SetSelected(true);

			toolbar.Dock = DockStyle.Top;
			toolbar.Appearance = ToolBarAppearance.Flat;
			toolbar.Divider = true;
			rowRule.Dock = DockStyle.Left;
			columnRule.Dock = DockStyle.Top;
			scrollArea.Dock = DockStyle.Fill;
			// The fixed buttons come first, then a separator and normalMode. loadRObjects runs
			// after this so its object tools follow normalMode.
			toolbar.Buttons.Add(btnNew);
			toolbar.Buttons.Add(btnOpen);
			toolbar.Buttons.Add(btnSave);
			toolbar.Buttons.Add(btnPreview);
			toolbar.Buttons.Add(btnPrint);
			toolbar.Buttons.Add(btnPdf);
			toolbar.Buttons.Add(btnHTML);
			ToolBarButton sep = new ToolBarButton();
			sep.Style = ToolBarButtonStyle.Separator;
			toolbar.Buttons.Add(sep);
			toolbar.Buttons.Add(normalMode);
			loadRObjects();
			
			
			scrollArea.AutoScroll = true;
			// reportArea is the scrolled content; its size, set by resizeReport, decides the
			// scroll range.
			scrollArea.Controls.Add(reportArea);
						
			menuBar.MenuItems.Add(menuFile);
			menuBar.MenuItems.Add(menuObjects);
			menuBar.MenuItems.Add(menuAreas);
			menuBar.MenuItems.Add(menuAdministration);
			menuBar.MenuItems.Add(menuHelp);
			menuHelp.MenuItems.Add(itemAbout);
			menuHelp.MenuItems.Add(itemHelpVB);
			menuHelp.MenuItems.Add(itemHelpRReport);

			menuFile.MenuItems.Add(itemNew);
			menuFile.MenuItems.Add(itemOpen);
			menuFile.MenuItems.Add(itemSave);
			menuFile.MenuItems.Add(itemSaveAs);
			menuFile.MenuItems.Add(itemReportProperties);
			menuFile.MenuItems.Add(itemQuit);

			menuAreas.MenuItems.Add(itemNewArea);
			menuAreas.MenuItems.Add(itemDeleteArea);
			menuAreas.MenuItems.Add(itemBackground);
			menuAreas.MenuItems.Add(itemGroup);
			menuAreas.MenuItems.Add(menuHeader);
			menuAreas.MenuItems.Add(menuFooter);
			menuHeader.MenuItems.Add(itemHeaderReport);
			menuHeader.MenuItems.Add(itemHeaderPage);
			menuFooter.MenuItems.Add(itemFooterReport);
			menuFooter.MenuItems.Add(itemFooterPage);

			menuObjects.MenuItems.Add(itemCopy);
			menuObjects.MenuItems.Add(itemCut);
			menuObjects.MenuItems.Add(itemPaste);
			menuObjects.MenuItems.Add(itemFront);
			menuObjects.MenuItems.Add(itemBack);
			menuObjects.MenuItems.Add(menuAlign);
			menuObjects.MenuItems.Add(menuResize);
						
			menuAdministration.MenuItems.Add(itemSettings);
			menuAdministration.MenuItems.Add(menuPreview);
			menuPreview.MenuItems.Add(itemPreviewCustom);
			menuPreview.MenuItems.Add(itemPreviewSystem);

			menuAlign.MenuItems.Add(itemTop);
			menuAlign.MenuItems.Add(itemBottom);
			menuAlign.MenuItems.Add(itemLeft);
			menuAlign.MenuItems.Add(itemRight);

			menuResize.MenuItems.Add(itemWider);
			menuResize.MenuItems.Add(itemNarrower);
			menuResize.MenuItems.Add(itemShorter);
			menuResize.MenuItems.Add(itemHigher);
						
			// Docking runs in reverse of the order controls are added, so the toolbar takes the
			// top edge first, then the left ruler, then the top ruler, and the scroll area fills
			// the rest.
			this.Controls.Add(scrollArea);
			this.Controls.Add(columnRule);
			this.Controls.Add(rowRule);
			this.Controls.Add(toolbar);

			// Built after the File items are added, so the recent files appear below Quit.
			createLastFilesMenu();
			ResumeLayout(false);
			// The splash stays up for at least a second. Invoke is used when the splash already
			// has a handle because it belongs to the other thread; otherwise closing waits for its
			// Load event.
			System.Threading.Thread.Sleep(1000);
			if (splash.IsHandleCreated) splash.Invoke(new EventHandler(closeSplash), new object[] {null, null}); // the splash runs on its own thread
			else splash.Load += new EventHandler(closeSplash);
			this.WindowState = FormWindowState.Normal;
			this.Show();
			this.Activate();
			// d() returns true, so the evaluation prompt appears at every start, and any answer
			// except Yes ends the process.
			if (d())
			if (MessageBox.Show ("You are running an evaluation version. Please read license in enclosed readme.txt file. Select YES if you agree.", "Evaluation version Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Question) != DialogResult.Yes )
				Environment.Exit(0); // Application.Exit asks "Do you want to exit?", and No there went on unlicensed
		}

		/// <summary>
		/// Moves a path to the top of the recent list, removing any earlier entry for it so no path
		/// appears twice, then rebuilds the menu.
		/// </summary>
		private void addLastReport(string file)
		{
			settingsForm.lastReports.Remove(file);
			// When more than five entries remain after the removal, the one at index 5 is dropped
			// before the new path is inserted at the front.
			if (settingsForm.lastReports.size() > 5) settingsForm.lastReports.RemoveAt(5);
			settingsForm.lastReports.Insert(0,file);
			createLastFilesMenu();			
		}
		
		/// <summary>
		/// Removes the recent items added last time, then appends one item for each stored path, up
		/// to five, in list order.
		/// </summary>
		private void createLastFilesMenu()
		{
			for (int i=0; i<lastFilesItem.GetLength(0); i++)
			if (lastFilesItem[i] != null)
			{
				menuFile.MenuItems.Remove(lastFilesItem[i]);			
				lastFilesItem[i] = null;
			}

			for (int i=0; i<5; i++)
			if (settingsForm.lastReports.size() > i)
			{
				string file = (string) settingsForm.lastReports.elementAt(i);
				RMenuItem f = new RMenuItem ();

				// The full path is stored after a FILE prefix, which itemFile_actionPerformed
				// strips before loading.
				f.UserData = "FILE" + file;
				// Long paths show only their tail: a 35-character path appears as "... " followed
				// by its last 20 characters.
				if (file.Length < 20) f.Text = file;
				else f.Text = "... " + file.Substring(file.Length-20);
				f.Click += new System.EventHandler(itemFile_actionPerformed);
				

				menuFile.MenuItems.Add(f);
				lastFilesItem[i] = f;
			}
		}
				
		/** loads a list of rtools objecst resources **/
		private void loadRObjects()
		{
			// Relative to the current directory. Each text file here defines one object tool
			// button; without the folder no tools are added.
			string fileDir = "RObjects";

			if (Directory.Exists(fileDir))
			{
				string[] filesS = Directory.GetFiles(fileDir);
				for (int i=0; i<filesS.GetLength(0); i++)
				{
					try
					{
						// Any path with ".txt" somewhere after its first character qualifies, and
						// its last four characters are then dropped as the extension.
						if (filesS[i].IndexOf(".txt") >0)
						{
							string name = filesS[i].Substring(0, filesS[i].Length- 4);
							// Drops the first nine characters, the length of "RObjects" plus a
							// separator, leaving the file stem; for example RObjects\RText.txt
							// gives RText.
							name = name.Substring(9);
							StreamReader reader = new StreamReader (filesS[i]);
							// The file's first line becomes the tooltip, and an empty file gives
							// an empty tooltip.
							string tooltip = reader.ReadLine();
							if (tooltip == null) tooltip = "";
						
							reader.Close();								
							RToolBarButton rb = new RToolBarButton();
							
							//try to add the picture 
							ResourceManager gif;
							// The button image is stem + ".gif" from the same resource. If it is
							// missing the error is logged and the button is still added, without a
							// picture.
							try
							{
							gif = new ResourceManager("Images", Assembly.GetExecutingAssembly() );

							toolbarImages.Images.Add((System.Drawing.Image)gif.GetObject(name+".gif"));
							rb.ImageIndex = toolbarImages.Images.Count-1;
							}
							catch (System.Exception e)
							{Console.WriteLine("Error loading " + name + ".gif :"+ e.Message);}
							
							rb.Text = "";
							rb.ToolTipText = tooltip;
							// The stem becomes the button's UserData, in the same way normalMode
							// carries NORMAL.
							rb.UserData = name;
							toolbar.Buttons.Add(rb);
						}
					}
					catch (System.Exception e)
					{Console.WriteLine("Error loading RObjects: " + e.Message);}					
				}					
			}			
		}

		/// <summary>
		/// Printable width in pixels: the page width in pixels minus both margins times the
		/// resolution. For example, 800 pixels with resolution 40 and margins of 1 and 1 gives 800
		/// − 80 = 720.
		/// </summary>
		public int getReportWidthPixels()
		{
			double widthCM = report.getPageWidthPixels();
			int resolution = report.getResolution();

			widthCM = widthCM - ((report.marginLeft+report.marginRight) * resolution);
			
			return (int) widthCM;
		}

		
		
		
		public string[] getAreaNames(bool includeReportHeader) //returns an array with the names of the areas
		{
			return getAreaNames(includeReportHeader, false);
		}

		/// <summary>
		/// Builds names for a choice list, with an empty first entry for "none". The page header is
		/// listed only with includePageHeader and the report header only with includeReportHeader;
		/// footers and the background never are. With a new report and (true, false) the result is
		/// "", "Header", "Detail".
		/// </summary>
		public string[] getAreaNames(bool includeReportHeader, bool includePageHeader) //returns an array with the names of the areas
		{
			string[] found = new string[100];
			int c = 0;

			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);

				if ((rap != hdrPageArea) || includePageHeader)
				if ((rap != footerPageArea) )
					if ((rap != footerArea))
						if ((rap != backArea))					
							if (includeReportHeader || (rap != hdrArea ))
								found[c++] = rap.getPropName();
			}

			// The result is one longer than the number found so the empty entry can take index 0.
			string[] names = new string[c+1];
			names[0] = "";
			for (int i=0; i<c; i++)
				names[i+1] = found[i];

			return names;
		}
		public RVAreaPanel gethdrArea()
		{
			return hdrArea;
		}
		public RVAreaPanel getfooterArea()
		{
			return footerArea;
		}
		public RVAreaPanel gethdrPageArea()
		{
			return  hdrPageArea;
		}
		public RVAreaPanel getfooterPageArea()
		{
			return footerPageArea;
		}
		public RVAreaPanel getbackArea()
		{
			return backArea;
		}
		
									
		
		
		/// <summary>
		/// Creates a band h centimetres high, h × resolution pixels, across the full printable
		/// width. The band is not added to areas; the caller does that.
		/// </summary>
		private RVAreaPanel createNewArea (double h)
		{
			RVAreaPanel panel = new RVAreaPanel();
			panel.area.report = this;
	
			int width = getReportWidthPixels();
			int height = (int) (h * report.getResolution());

			panel.Size = new System.Drawing.Size (width,height);
			panel.setPropHeight(h);
			// Integer division: 730 pixels at resolution 40 gives a width of 18, with the fraction
			// dropped.
			panel.setPropWidth(getReportWidthPixels() / report.getResolution());
			return panel;
		}
				
		/// <summary>
		/// Uses a default height of 3.
		/// </summary>
		public void addArea(RVAreaPanel rap, RVAreaPanel before){ this.addArea(rap, before, 3); }
		/// <summary>
		/// Height is in whole centimetres, and the panel is 20 pixels taller than height ×
		/// resolution; 3 at resolution 40 gives 140. A null before appends the band; otherwise it
		/// goes just ahead of before, and if before is not in the list the band is not added.
		/// </summary>
		public void addArea(RVAreaPanel rap, RVAreaPanel before, int height)
		{
			rap.area.report = this;
			rap.setPropHeight(height);
			rap.Size = new System.Drawing.Size (getReportWidthPixels(),20+height*report.getResolution());
			if (before == null)
				areas.addElement(rap);
			else
			{
				for (int i=0; i<areas.size(); i++)
				{
					if ((RVAreaPanel)areas.elementAt(i) == before)
					{	
						areas.Insert(i,rap);
						break;
					}
				}
			}
		}
				
		/** resizes report. Should be raised each time the size has been changed **/
		public void refresh()
		{this.Refresh(); foreach (RVAreaPanel rap in areas) rap.Refresh();}

		/// <summary>
		/// Stacks the bands top to bottom in list order. Each keeps its own height, gets the
		/// current printable width, and the rulers and reportArea are sized to the total. Heights
		/// 80, 80 and 180 give tops 0, 80 and 160 and a total of 340.
		/// </summary>
		public void resizeReport()
		{
			int h = 0;
			for (int i=0; i<areas.size(); i++)
			{
				Panel panel = (Panel) areas.elementAt(i);
				int height = panel.Size.Height;

				panel.Size = new System.Drawing.Size(getReportWidthPixels(),height);
				panel.Location = new Point(0,h);
				h=h+height;
			}

			rowRule.setHeight(h);
			columnRule.setWidth(getReportWidthPixels());

			reportArea.Size = new System.Drawing.Size (getReportWidthPixels(),h);
			reportArea.Refresh();
			this.Invalidate();
		}
		
		/** get an input file or output file to save or open a report **/
		private FileInfo getFileName(string t, string initDir, string initFile, bool save)
		{
			// Both dialogs start in initDir, or in the process directory when it is empty.
			if (save)
			{
				SaveFileDialog fd = new SaveFileDialog ();
				if (initDir.Length > 0)
					fd.InitialDirectory = initDir;
				else
					fd.InitialDirectory = Directory.GetCurrentDirectory();
				fd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				// Index 2 preselects "All files", so report files with any extension are listed.
				fd.FilterIndex = 2 ;
				fd.RestoreDirectory = true;
			
				if (fd.ShowDialog() == DialogResult.OK)
				if (fd.FileName.Length > 0)
				{
					return new FileInfo (fd.FileName);
				}
			}
			else
			{
				OpenFileDialog fd = new OpenFileDialog();
				if (initDir.Length > 0)
					fd.InitialDirectory = initDir;
				else
					fd.InitialDirectory = Directory.GetCurrentDirectory();
				fd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				fd.FilterIndex = 2 ;
				fd.RestoreDirectory = true;
		
				if (fd.ShowDialog() == DialogResult.OK)
				if (fd.FileName.Length > 0)
				{
					return new FileInfo (fd.FileName);
				}
			}
			// Returns null when the dialog is cancelled or returns an empty name.
			return null;
		}
		
		/** exit the program **/	
		void Form_Closing(Object sender, CancelEventArgs e)
		{
			// Every close passes through here. No cancels it; Yes closes the database and saves
			// the settings, including the recent-file list.
			if (MessageBox.Show ("Do you want to exit?", "Exit...",MessageBoxButtons.YesNo,MessageBoxIcon.Question) != DialogResult.Yes )
				e.Cancel = true;
			else
			{
				closeDB();
				settingsForm.saveSettings();
			}

		}
		
		private void itemQuit_Click(object sender, EventArgs e) //event from the popup menu
		{
			
			this.Close(); // Form_Closing asks, closes the database and saves the settings
		}
	
		private void itemSave_Click(object sender, EventArgs e) //event from the popup menu
		{
			// With no file name yet, Save behaves as Save as.
			if (currentFileName.Length == 0)
				itemSaveAs_Click (null, null);
			else
				exportFile(Path.Combine(currentDirName, currentFileName));
		}
		
				private void itemSaveAs_Click(object sender, EventArgs e) //event from the popup menu
		{
			FileInfo fileName = getFileName("Select File", currentDirName, currentFileName, true);
			if (fileName != null)
			{
				string n = fileName.FullName;
				string nc = fileName.Name;
				// Appends .rep unless the name already contains ".rep" anywhere, in any case:
				// "sales" becomes "sales.rep" and "Sales.REP" stays as it is.
				if (nc.ToLower().IndexOf(".rep") <0 )   
				{
					n = n + ".rep";
					nc = nc + ".rep";
				}
				
				this.Cursor = Cursors.WaitCursor;
				bool saved = exportFile(n);
				this.Cursor = Cursors.Default;
				// The file name, folder and recent list change only when the write succeeded.
				if (!saved) return;
				currentFileName = nc;
				currentDirName = fileName.DirectoryName ;
				addLastReport(n);
				settingsForm.workingDirectory = currentDirName;
			}
						
		}

		private void itemOpen_Click(object sender, EventArgs e) //event from the popup menu
		{
			
			FileInfo fileName = getFileName("Select File to be loaded", currentDirName, currentFileName, false);
			if ((fileName != null)&&fileName.Exists)
			{
				this.Cursor = Cursors.Default;
				// Closes any open connection before importFile replaces the report.
				closeDB();
				currentFileName = "";
				// The file name is kept only on success, so Save after a failed load asks for a
				// name. The folder and recent list are updated either way.
				if (importFile(fileName.FullName))
				currentFileName = fileName.Name;
				currentDirName = fileName.DirectoryName ;
				addLastReport(fileName.FullName);
				settingsForm.workingDirectory = currentDirName;
				this.Cursor = Cursors.Default;
				// Reapplies the loaded page size and restacks the bands to the new printable
				// width.
				setPropWidth(report.mPageWidthCM);
				setPropHeight(report.mPageHeightCM);
				resizeReport();
			}
		}

		/// <summary>
		/// Brings the list into line with the five check marks. Each fixed band is inserted only
		/// when absent and removed only when present, so repeated calls never duplicate a band;
		/// afterwards reportArea's children are rebuilt from the list and restacked.
		/// </summary>
		public void updateAreas()
		{
			//rebuild areas vector
				if (itemHeaderReport.Checked) 
				if (!areas.Contains(hdrArea))
					areas.Insert(0, hdrArea);
				if (!itemHeaderReport.Checked) 
				if (areas.Contains(hdrArea))
					areas.Remove(hdrArea);
				if (itemHeaderPage.Checked ) 
				if (!areas.Contains(hdrPageArea)) 
				{
					// The page header goes right after the report header, or first when the report
					// header is hidden.
					int index =1;
					if (!itemHeaderReport.Checked) index = 0;
					areas.Insert(index, hdrPageArea);
				}
				if (!itemHeaderPage.Checked) 
				if (areas.Contains(hdrPageArea))
					areas.Remove(hdrPageArea);
				// The else belongs to the inner page-footer test. When the page footer is in the
				// list, the report footer is inserted one place before the last entry; otherwise
				// it is appended.
				if (itemFooterReport.Checked) 
				if (!areas.Contains(footerArea)) 
				if (areas.Contains(footerPageArea))
					areas.Insert(areas.size()-1, footerArea);
				else
					areas.addElement(footerArea);
				if (!itemFooterReport.Checked) 
				if (areas.Contains(footerArea))
					areas.Remove(footerArea);
				if (itemFooterPage.Checked) 
				if (!areas.Contains(footerPageArea)) 
					areas.addElement(footerPageArea);
				if (!itemFooterPage.Checked) 
				if (areas.Contains(footerPageArea))
					areas.Remove(footerPageArea);
				if (!itemBackground.Checked) 
				if (areas.Contains(backArea))
					areas.Remove(backArea);
				if (itemBackground.Checked) 
				if (!areas.Contains(backArea))
					areas.addElement(backArea);
			   	scrollArea.Focus();
			   	SuspendLayout();
				// Clearing and re-adding the children makes their order follow the list, which
				// resizeReport then uses for positions.
				reportArea.Controls.Clear();
			
				for (int i=0; i<areas.size(); i++)
					reportArea.Controls.Add((RVAreaPanel) areas.elementAt(i));
            
			ResumeLayout();
			resizeReport();			
		}

		private void itemNew_Click(object sender, System.EventArgs e) //event from popup menu
		{
			currentFileName = "";
			areaNameCounter = 1;
			this.Cursor = Cursors.WaitCursor;
			
			newReport(true);
			this.Cursor = Cursors.Default;
		}

		private bool d()
		{
			return true;
		}
		
		/** close the connection with the database **/
		private string closeDB()
		{
			// Returns an empty string when there is no report or closing worked, otherwise the
			// exception text; callers test its Length.
			if (report != null)			
			{
				try
				{
					report.closeDB();
				}
				catch (System.Exception e)
				{
					Console.WriteLine("Error: "+ e.Message);
					return e.Message;
				}
			}
			return "";
		}
	
		/** gets the database command **/
		internal IDbCommand getDBCommand () { return dbCommand; }
		
		
		private void newReport(bool interactive)
		{
			// Only the interactive form asks. Answering No leaves the current report untouched.
			if (interactive)
			if (MessageBox.Show("Do you want to create a new report?", "new...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			
			closeDB();		
			// Fresh report: OLE DB provider, A4 portrait (21 × 29.7 cm), no page frame, database
			// inactive, list emptied.
			report = new SELTANIA.RReport.Report();

			report.setDBConProvider("OLEDB");
			report.setObjectListener(this);
			setPropHeight(29.7);
			setPropWidth(21);
			setPropFrame(false);
			setPropDB_Active(false);
			areas.removeAllElements();

			// Fixed bands are 1.5 cm high, the detail band 4 cm and the background 10 cm. Only the
			// detail goes through addArea, and updateAreas then places the rest: Header, Page
			// Header, Detail, Footer, Page Footer, Background.
			hdrArea = createNewArea(1.5);
			hdrArea.setPropName("Header");
			hdrArea.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_REPORT_HEADER);

			hdrPageArea = createNewArea(1.5);
			hdrPageArea.setPropName("Page Header");
			hdrPageArea.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_PAGE_HEADER);

			footerArea = createNewArea(1.5);
			footerArea.setPropName("Footer");
			footerArea.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_REPORT_FOOTER);

			footerPageArea = createNewArea(1.5);
			footerPageArea.setPropName("Page Footer");
			footerPageArea.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_PAGE_FOOTER);

			RVAreaPanel panel = createNewArea(4);
			panel.setPropName("Detail");
			panel.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_DETAIL);

			backArea = createNewArea(10);
			backArea.setPropName("Background");
			backArea.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_BACKGROUND);

			itemFooterPage.Checked = true;
			itemFooterReport.Checked = true;
			itemHeaderReport.Checked = true;
			itemHeaderPage.Checked = true;
			itemBackground.Checked = true;
						
			addArea(panel, null);			
			updateAreas();
		}
		
		private void itemAbout_Click(object sender, System.EventArgs e)
		{
			about win = new about ();
			win.TopMost = true;
			win.ShowDialog();
		}

		/// <summary>
		/// When the selection moves, the previous band's objects are deselected, and every band
		/// other than rap has its selected state cleared; rap itself is not changed here.
		/// </summary>
		public void setSelectedArea(RVAreaPanel rap)
		{
			if (selectedArea != null)
			if (selectedArea != rap)
				selectedArea.area.deSelect();
			selectedArea = rap;
			
			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel other = (RVAreaPanel) areas.elementAt(i);
				
				if (other != rap)
						other.setSelected(false);
				
			}
		}

		/// <summary>
		/// Must be called with the new name while rap still has its old one. Every other band whose
		/// super area, header area, group header or group footer names the old name is pointed at
		/// n. A null or empty n is ignored, so references are never cleared here.
		/// </summary>
		internal void changeReferences (RVAreaPanel rap, string n)
		{
			if (n == null) return;
			if (n.Length == 0) return;
			
			string oldN = rap.getPropName();
			
			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel other = (RVAreaPanel) areas.elementAt(i);
				
				if (other != rap)
				{
					if (other.getPropDB_super_area().CompareTo(oldN) == 0)
						other.setPropDB_super_area(n);
					if (other.getPropHeader_area().CompareTo(oldN) == 0)
						other.setPropHeader_area(n);
					if (other.getPropGroup_header().CompareTo(oldN) == 0)
						other.setPropGroup_header(n);
					if (other.getPropGroup_footer().CompareTo(oldN) == 0)
						other.setPropGroup_footer(n);
				}
			}
		}

		/// <summary>
		/// Returns the band whose group footer or group header names headerOrFooter, that is, the
		/// group detail it belongs to. The footer match is tested first; null or empty input, or no
		/// match, gives null.
		/// </summary>
		public RVAreaPanel findGroupDetailArea(string headerOrFooter)
		{
			if (headerOrFooter == null) return null;
			if (headerOrFooter.Length == 0) return null;

			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
				
				if (rap.getPropGroup_footer().CompareTo(headerOrFooter) == 0) return rap;
				if (rap.getPropGroup_header().CompareTo(headerOrFooter) == 0) return rap;
			}
			return null;
		}

		/// <summary>
		/// Returns the first band whose name matches n by CompareTo; null or empty n gives null.
		/// </summary>
		public RVAreaPanel findArea(string n)
		{
			if (n == null) return null;
			if (n.Length == 0) return null;

			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
				
				if (rap.getPropName().CompareTo(n) == 0) return rap;
			}
			return null;
		}
		
		private void itemReportProperties_Click(object sender, System.EventArgs e)
		{
			// The shared properties form is pointed at this report's settings and shown only if it
			// is hidden.
			RVObject.propertiesF.setObject(this);

			if (!RVObject.propertiesF.Visible)
			RVObject.propertiesF.Show();
		}

		private void itemNewArea_Click(object sender, System.EventArgs e)
		{
			// The new band goes before the selected band. With no selection or a header selected,
			// the target becomes the first band after the headers, so in a new report with nothing
			// selected the band lands above Detail.
			RVAreaPanel before = selectedArea;
			if ((before == hdrArea) || (before == hdrPageArea) || (before == null))
			{
				for (int i=0; i<areas.size(); i++)
				{
					RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
					if ((rap != hdrArea) && (rap != hdrPageArea))
					{
						before = rap;
						break;
					}
				}
			}
			
			// A target of the report footer, page footer or background becomes the report footer
			// whenever it is shown, so new bands stay above the footers.
			if (areas.Contains(footerArea) && ((before == footerArea) || (before == footerPageArea) || (before == backArea)))
				before = footerArea;

			RVAreaPanel newRap = new RVAreaPanel();
			// Names run Detail 1, Detail 2 and so on, and the counter is saved with the report so
			// numbering continues after reload.
			newRap.setPropName("Detail " + areaNameCounter);
			areaNameCounter++; 
			newRap.area.report = this;
			newRap.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_DETAIL);
			
			newRap.setPropHeight(5);			
			newRap.Size = new System.Drawing.Size (getReportWidthPixels(),5*report.getResolution());
			// addArea is called with its default height of 3, which sets the final panel size.
			addArea(newRap,before);			
			updateAreas();
			
		}

		private void itemDeleteArea_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (selectedArea != null)
				{
					// Group headers and footers are removed only together with their group detail
					// band.
					if ((selectedArea.area.runtimeArea.getAreaType() == SELTANIA.RReport.RArea.AREA_GROUP_HEADER)
						||(selectedArea.area.runtimeArea.getAreaType() == SELTANIA.RReport.RArea.AREA_GROUP_FOOTER))
					{
						MessageBox.Show("Please select the detail area for deleting the group", "Delete...", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					if (MessageBox.Show("Do you want to delete " + selectedArea.getPropName() + " ?", "Delete...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

					// Fixed bands are hidden by clearing their check mark rather than removed
					// here. updateAreas takes them out of the list, but their panels stay in the
					// fields and are still saved.
					bool fixedArea = false;
					if (selectedArea == hdrArea)
					{ 
						itemHeaderReport.Checked = false;
						fixedArea = true;
					}
					
					if (selectedArea == hdrPageArea)
					{
						itemHeaderPage.Checked = false;
						fixedArea = true;
					}

					if (selectedArea == footerArea)
					{
						itemFooterReport.Checked = false;
						fixedArea = true;
					}

					if (selectedArea == footerPageArea)
					{
						itemFooterPage.Checked = false;
						fixedArea = true;
					}
					if (selectedArea == backArea)
					{
						itemBackground.Checked = false;
						fixedArea = true;
					}
					
					if (!fixedArea)
					{ 
                        // Deleting a group detail also removes the header and footer that its
                        // group names point to.
                        if (selectedArea.area.runtimeArea.getAreaType() == SELTANIA.RReport.RArea.AREA_GROUP_DETAIL)
						{
							RVAreaPanel groupFooter = findArea(selectedArea.getPropGroup_footer());
							RVAreaPanel groupHeader = findArea(selectedArea.getPropGroup_header());
							if (groupFooter != null)
								areas.Remove(groupFooter);
							if (groupHeader != null)
								areas.Remove(groupHeader);							
						}
						areas.Remove(selectedArea);
					}
					// The selection is cleared before the rebuild because the selected band may no
					// longer be shown.
					selectedArea = null;
					updateAreas();
				}
			}
			catch (Exception ex)
			{Console.WriteLine("Error deleting area: " + ex.Message);}
		}

		private void itemBackground_Click(object sender, System.EventArgs e)
		{
			// This and the four handlers below flip the band's check mark, drop the selection if
			// it is the band being hidden, and rebuild the list.
			itemBackground.Checked = ! itemBackground.Checked;
			if (!itemBackground.Checked)
			if (selectedArea == backArea)
				selectedArea =null;
			updateAreas();
		}

		private void itemHeaderReport_Click(object sender, System.EventArgs e)
		{
			itemHeaderReport.Checked = ! itemHeaderReport.Checked;
			if (!itemHeaderReport.Checked)
			if (selectedArea == hdrArea)
				selectedArea = null;
			updateAreas();		
		}

		private void itemFooterPage_Click(object sender, System.EventArgs e)
		{
			itemFooterPage.Checked = ! itemFooterPage.Checked;
			if (!itemFooterPage.Checked)
			if (selectedArea == footerPageArea)
				selectedArea = null;
			updateAreas();
		}

		private void itemHeaderPage_Click(object sender, System.EventArgs e)
		{
			itemHeaderPage.Checked = ! itemHeaderPage.Checked;
			if (!itemHeaderPage.Checked)
			if (selectedArea == hdrPageArea)
				selectedArea = null;
			updateAreas();		
		}

		private void itemFooterReport_Click(object sender, System.EventArgs e)
		{
			itemFooterReport.Checked = ! itemFooterReport.Checked;
			if (!itemFooterReport.Checked)
			if (selectedArea == footerArea)
				selectedArea = null;
			updateAreas();		
		}
		
		protected void toolbar_actionPerformed(System.Object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The fixed buttons call the same handlers as their menu items.
			if (e.Button == btnNew)
			{
				itemNew_Click(null, null);
			}
			else if (e.Button == btnOpen)
			{
				itemOpen_Click(null, null);
			}
			else if (e.Button == btnPdf)
			{
				this.printReport(false, false, true, false);
			}
			else if (e.Button == btnHTML)
			{
				this.printReport(false, false, false, true);
			}
			else if (e.Button == btnSave)
			{
				itemSave_Click(null, null);
			}
			else if (e.Button == btnPreview)
			{
				printReport(true, false, false, false);
			}
			else if (e.Button == btnPrint)
			{
				printReport(false, true, false, false);
			}
			// toolbar button otherwise
			else 
			{
				// Any other button is a tool. Clicking the selected tool again switches back to
				// normalMode; otherwise the clicked tool is selected, and all other tool buttons
				// are then deselected.
				RToolBarButton tb = (RToolBarButton) e.Button;
				if (tb.GetSelected())
					{
						tb = normalMode;
						normalMode.SetSelected(true);
					}
				else
					tb.SetSelected(true);
				this.currentTool = tb;

				// removes selection from other buttons
				for( int i = 0; i < this.toolbar.Buttons.Count; i++ )
					if (this.toolbar.Buttons[i] is RToolBarButton)
					{
						RToolBarButton otb = (RToolBarButton) this.toolbar.Buttons[i];
						if (tb != otb)
							otb.SetSelected(false);
					}

			}
		}

		private void printReport(bool preview, bool print, bool exportPDF, bool exportToHTML)
		{
			// Each caller sets exactly one flag: preview, print, PDF export or HTML export.
			this.Cursor = Cursors.WaitCursor;
			// getRuntimeReport returns the report field itself after rebuilding its areas, so rep
			// and report are the same object below. Null means the database could not be opened.
			SELTANIA.RReport.Report rep = getRuntimeReport();
			if (rep == null) //probably couldn't open DB
			{
				this.Cursor = Cursors.Default;
				return;
			}
			rep.printingCancelled = false;
			// Default PDF target in wDir, used unless the report names its own PDF file.
			string pdfFileName = wDir + "report.pdf";
			
			bool removeAfter = false;
			// When the report has its own PDF file, that property is cleared during the run and
			// restored afterwards, and the output is exported to that file even when PDF export
			// was not asked for.
			if (rep.getPDFFile() != null)
				if (rep.getPDFFile().Length > 0)
				{
					pdfFileName = rep.getPDFFile();
					rep.setPDFFile ("");
					removeAfter = true;
				}

			// Pure export runs turn printing off; the original flag is restored after endReport.
			bool printingDisabled = rep.isPrintingDisabled();
			if (!preview && !print)
			rep.disablePrinting(true);

			if (preview)
			if (itemPreviewCustom.Checked)
			previewWindow = new SELTANIA.RReport.RReportWindow (rep);

			if (exportToHTML)
				rep.setDHTMLActive(true);

			// Chooses between the engine's system preview and the custom window created above.
			report.useSystemPreviewWindow  = itemPreviewSystem.Checked;
			report.setPreview(preview);
			report.prepare();
			// Only top-level bands are printed. Fixed bands, group headers and footers, and bands
			// linked to a super area are skipped. Each band prints once, or Test_Repetitions times
			// when that is positive, so 3 prints the same band three times.
			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel rvrp = (RVAreaPanel) areas.elementAt(i);
				if (rvrp.area.runtimeArea.getAreaType() != SELTANIA.RReport.RArea.AREA_GROUP_HEADER)
				if (rvrp.area.runtimeArea.getAreaType() != SELTANIA.RReport.RArea.AREA_GROUP_FOOTER)
				if (rvrp != hdrArea)
				if (rvrp != hdrPageArea)
				if (rvrp != footerPageArea)
				if (rvrp != footerArea)
				if (rvrp != backArea)
				if (rvrp.area.runtimeArea.getLinkedArea() == null)
				{
					int repetitions=1;
					if ( rvrp.getPropTest_Repetitions() > 0)
						repetitions = rvrp.getPropTest_Repetitions();
				
					for (int j=0; j<repetitions; j++)
					rep.printArea(rvrp.area.runtimeArea);
				}
			}
			rep.endReport();
			rep.disablePrinting(printingDisabled);

			this.Cursor = Cursors.Default;
			if (preview)
			if (itemPreviewCustom.Checked)
				previewWindow.ShowNow();

			if (exportToHTML)
			{
				// The HTML is written to wDir report.html, and the user may then open it in the
				// browser set in Settings.
				if (exportHTML(rep, wDir + "report.html"))
				if (MessageBox.Show ("File created: " + wDir + "report.html. Do you want to open it?", "Export HTML",MessageBoxButtons.YesNo,MessageBoxIcon.Error) == DialogResult.Yes)
				{
					try
					{
						if (checkBrowser())
							System.Diagnostics.Process.Start(settingsForm.browser, wDir + "report.html");
					}
					 catch (System.Exception e)
					 {Console.WriteLine(e.Message);}
				}
			}

			// On export failure the PDF file property is restored and the method returns without
			// offering to open the file.
			if ( exportPDF || removeAfter)
			{
				try
				{
					rep.exportPDF(pdfFileName);
				}
				catch (System.Exception exce)
				{
					Console.WriteLine(exce.Message);

					MessageBox.Show ("Error exporting to PDF: " + exce.Message, "PDF Layer", MessageBoxButtons.OK, MessageBoxIcon.Error);
					if (removeAfter)
						rep.setPDFFile(pdfFileName);
					return;
				}
									
				if (removeAfter)
					rep.setPDFFile(pdfFileName);
				
				if (exportPDF)
				{
					if (MessageBox.Show ("File created: " + pdfFileName + ". Do you want to open it?", "Export PDF",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
					{
						try
						{
							if (checkBrowser())
								System.Diagnostics.Process.Start(settingsForm.browser, pdfFileName);
						}
						catch (System.Exception e)
						{Console.WriteLine(e.Message);}
					}
				}
			}

		}

		/// <summary>
		/// Writes the HTML text produced by the last run. Returns true when written, or false after
		/// showing the error.
		/// </summary>
		private bool exportHTML (SELTANIA.RReport.Report rep, string fileName)
		{
			string HTML = rep.getHTML();
			try
			{
				using (StreamWriter w = new StreamWriter (fileName)) {
				w.Write(HTML);
				w.Close();
				}
				return true;
			}
			catch (System.Exception ex)
			{Console.WriteLine(ex.Message);
			MessageBox.Show ("Error exporting to HTML: " + ex.Message, "Export HTML", MessageBoxButtons.OK, MessageBoxIcon.Error);}
			return false;
		}
		
		public bool getPropDB_Active()
		{
			return DBAccess;
		}
		/// <summary>
		/// Turning on with an empty connection string returns at once. Turning off while open
		/// clears DBAccess only if closeDB reports no error. Turning on while closed opens the
		/// database and, on success, sets DBAccess, creates the shared command and, for OLE DB,
		/// loads the table list. Turning off while already closed does nothing.
		/// </summary>
		public void setPropDB_Active(bool b)
		{
			if (b && (report.getDBString().Length == 0))
				return;

			if (DBAccess && !b) //close
			{
				string r = closeDB();
				if (r.Length == 0)
				{
					MessageBox.Show("Database closed", "Close", MessageBoxButtons.OK, MessageBoxIcon.Question);
					DBAccess = false; 
					dbCommand = null;
				}
				else
					MessageBox.Show("Error closing database: " + r, "Close", MessageBoxButtons.OK, MessageBoxIcon.Question);
			}

			if (!DBAccess)
			{
				if (b)
				if (report.getDBString().Length == 0)
					MessageBox.Show("Enter ODBC or ADO connection string", "Open database", MessageBoxButtons.OK, MessageBoxIcon.Question);
				else
				{
					this.Cursor = Cursors.WaitCursor;
					if (report.openDB())
						{
							DBAccess = true;
							MessageBox.Show("Database successfully opened", "Open database", MessageBoxButtons.OK, MessageBoxIcon.Question);
							if (report.getDBCon() != null)
								dbCommand = report.getDBCon().CreateCommand();
							if (report.getDBCon() is OleDbConnection)
							{
								try
								{
									OleDbConnection oleCon =  (OleDbConnection) report.getDBCon();
	 								// The fourth restriction is the table type, so only entries of
	 								// type TABLE are returned and views are left out.
	 								DataTable dbTable = oleCon.GetOleDbSchemaTable(
                    					OleDbSchemaGuid.Tables,
                    					new object[] { null, null, null, "TABLE" });

									SELTANIA.RReport.Vector vTables = new SELTANIA.RReport.Vector();
									DataRowCollection drCol = dbTable.Rows;

									for (int i=0; i<drCol.Count; i++)
									{
										DataRow dr = drCol[i];
										string tableName = (string) dr["TABLE_NAME"];
										vTables.addElement (tableName);
									}

									// An empty first entry lets a band choose no table.
									string [] tables = new string [vTables.size()+1];
									tables[0] = "";
									for (int i=0; i<vTables.size(); i++)
									tables[i+1] = (string)vTables.elementAt(i);

									RVAreaPanel.setListOfTables(tables);
								
									for (int i=0; i<areas.size(); i++)
									{
										RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
								    	rap.setPropDB_sel_table(rap.getPropDB_sel_table());
									}							

								}
								catch (System.Exception e)
								{Console.WriteLine("Error: "+ e.Message);}
							}
							this.Cursor = Cursors.Default;
						}					
					else
					{
					this.Cursor = Cursors.Default;
					MessageBox.Show("Couldn't open database", "Open database", MessageBoxButtons.OK, MessageBoxIcon.Question);
					}

				}
			}

		}
		public string getPropHTML_Images_Format()
		{
			return report.exportImagesFormat;
			
		}
		public string[] getListHTML_Images_Format()
		{
			string[] s = new string[3];
			s[0] = "JPG";
			s[1] = "GIF";
			s[2] = "PNG";
			
			return s;
			
		}
		public void setPropHTML_Images_Format(string s)
		{
			report.exportImagesFormat = s;
			
		}
		
		public string getPropDate_Format()
		{
			return report.getDateFormat();
			
		}
		public void setPropDate_Format(string s)
		{
			report.setDateFormat(s);
			
		}
		
		public string getPropPDF_ttf_fonts()
		{
			return report.pdfFontsDirectory;
			
		}
		public void setPropPDF_ttf_fonts(string s)
		{
			report.pdfFontsDirectory = s;
			
		}
		
		public string getPropDB_Con_String()
		{
			return report.getDBString();
			
		}
		/// <summary>
		/// A new connection string marks the database inactive without closing the connection;
		/// setPropDB_Active(true) must be called again to use it.
		/// </summary>
		public void setPropDB_Con_String(string s)
		{
			DBAccess = false;
			report.setDBString(s);			
		}
		
		public string getPropDB_Con_Provider()
		{
			return report.getDBConProvider();
			
		}
		/// <summary>
		/// Known providers also set the matching connection class name. OTHER, and any name not
		/// listed, leave the class for the user to enter.
		/// </summary>
		public void setPropDB_Con_Provider(string s)
		{
			report.setDBConProvider(s);
			if (s.Equals("OLEDB")) setPropDB_Con_Class("System.Data.OleDb.OleDbConnection");
			if (s.Equals("ODBC")) setPropDB_Con_Class ("System.Data.Odbc.OdbcConnection");
			if (s.Equals("SQL Server")) setPropDB_Con_Class ("System.Data.SqlClient.SqlConnection");
			if (s.Equals("ORACLE")) setPropDB_Con_Class ("System.Data.OracleClient.OracleConnection");
			
		}

		public string getPropDB_Con_Assembly()
		{
			return report.getDBConAssembly();
			
		}
		public void setPropDB_Con_Assembly(string s)
		{
			report.setDBConAssembly(s);			
		}

		public string getPropDB_Con_Class()
		{
			return report.getDBConClass();
			
		}
		public void setPropDB_Con_Class(string s)
		{
			report.setDBConClass(s);			
		}
		
		/// <summary>
		/// These names match the strings tested in setPropDB_Con_Provider.
		/// </summary>
		public string[] getListDB_Con_Provider()
		{
		
			string [] s = new string[5];
			s[0] = "OLEDB";
			s[1] = "ODBC";
			s[2] = "SQL Server";
			s[3] = "ORACLE";
			s[4] = "OTHER";
		
			return s;
		
		}
		
		/// <summary>
		/// A non-empty PDF file is accepted only if Type.GetType can find and construct the
		/// PDFLayer type from its namespace-qualified name; otherwise a message is shown and the
		/// property is left as it was. An empty string clears it without the check.
		/// </summary>
		public void setPropPDF_file(string f)
		{
			if (f.Length > 0)
			{
				try
				{
					Activator.CreateInstance(Type.GetType("SELTANIA.RReport.PDFLayer"));
				}
				catch (System.Exception e)
				{
					Console.WriteLine(e.Message);
					MessageBox.Show("Could not load the PDF library. Is it installed?", "Load PDF Library...", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
			}	
			
			report.setPDFFile(f);	
		}		
		
		public string getPropPDF_file()
		{
			// Never returns null, so callers may test Length directly.
			if (report.getPDFFile() == null) return "";
				return report.getPDFFile();
		}
	
		public System.Drawing.Color getPropBackground()
		{
			return report.getPageBackground();
		}

		public void setPropBackground(Color c)
		{
			report.setPageBackground (c);
		}
		
		public bool getPropFrame()
		{
			// The page frame is on exactly when a frame style object exists.
			return (report.getPageFrameStyle() != null);
		}

		/// <summary>
		/// Turning the frame off removes the style. Turning it on creates a 1-wide black normal
		/// line only when none exists, so existing colour and width are kept.
		/// </summary>
		public void setPropFrame(bool b)
		{
			if ((report.getPageFrameStyle() != null) && !b)
				report.setPageFrameStyle(null);
			
			if (report.getPageFrameStyle() == null)
			if (b)
				report.setPageFrameStyle(new SELTANIA.RReport.RLineStyle(1, System.Drawing.Color.Black, SELTANIA.RReport.RLineStyle.LINE_NORMAL));
				
		}

		public System.Drawing.Color getPropFrame_Color()
		{
			// Reports white when there is no frame.
			if (report.getPageFrameStyle() != null)
			return report.getPageFrameStyle().getColor();
			else return System.Drawing.Color.White;
		}
		
		public void setPropFrame_Color(Color c)
		{
			if ( report.getPageFrameStyle() != null)
			report.getPageFrameStyle().setColor(c);
		}

		/// <summary>
		/// The list index is the line type minus one: DASHED at index 1 is stored as type 2. With
		/// no frame it reports the index for a normal line.
		/// </summary>
		public int getPropFrame_Style()
		{
			if (report.getPageFrameStyle() != null)
			return report.getPageFrameStyle().getType()-1;
			else return SELTANIA.RReport.RLineStyle.LINE_NORMAL-1;
		}
		
		public void setPropFrame_Style(int c)
		{
			if ( report.getPageFrameStyle() != null)
			report.getPageFrameStyle().setType(c+1);
		}

		public string[] getListFrame_Style()
		{
			string[] list = new string[3];
			
			list[0] = "NORMAL";
			list[1] = "DASHED";
			list[2] = "DOTS";
				
			return list;	
		}

		public double getPropFrame_Width()
		{
			if (report.getPageFrameStyle() != null)
			return report.getPageFrameStyle().getWidth();
			else return 0;
		}
		
		/// <summary>
		/// The width is truncated to a whole number, so 1.7 becomes 1.
		/// </summary>
		public void setPropFrame_Width(double d)
		{
			if (report.getPageFrameStyle() != null)
			report.getPageFrameStyle().setWidth((int)d);
		}

		public double getPropWidth()
		{
			return report.mPageWidthCM;
		}

		public double getPropHeight()
		{
			return report.mPageHeightCM;
		}

		public double getPropMargin_Top()
		{
			return report.marginTop;
		}
		
		public void setPropPrinter_Dialog(bool b)
		{
			report.showPrintDialog = b;
		}
		
		public bool getPropPrinter_Dialog()
		{
			return report.showPrintDialog;
		}
		
		/// <summary>
		/// Changing the resolution rescales the rulers. The bands are not resized here.
		/// </summary>
		public void setPropResolution(int r)
		{
			report.setResolution(r);
			Rule.pixelsCM = r;
			this.columnRule.Refresh();
			this.rowRule.Refresh();
		}
		
		public int getPropResolution()
		{
			return report.getResolution();	
		}
		
		public double getPropFrame_V_margin()
		{
			return report.getPageFrameVerticalMargin();
		}

		public double getPropFrame_H_margin()
		{
			return report.getPageFrameHorizontalMargin();
		}
		
		public double getPropMargin_Bottom()
		{
			return report.marginBottom;
		}

		public double getPropMargin_Left()
		{
			return report.marginLeft;
		}

		public double getPropMargin_Right()
		{
			return report.marginRight;	
		}

		public void setPropMargin_Top(double m)
		{
			report.marginTop = m;
		}

		public void setPropMargin_Bottom(double m)
		{
			report.marginBottom = m;
		}

		public void setPropFrame_V_margin(double m)
		{
			report.setPageFrameVerticalMargin(m);
		}

		public void setPropFrame_H_margin(double m)
		{
			report.setPageFrameHorizontalMargin(m);
		}

		public void setPropMargin_Left(double m)
		{
			report.marginLeft = m;
		}

		
		public void setPropMargin_Right(double m)
		{
			report.marginRight = m;
		}

		/// <summary>
		/// Each page setter changes one dimension and keeps the other.
		/// </summary>
		public void setPropWidth(double w)
		{
			report.setDefaultPageSize(w,report.mPageHeightCM);
		}
		
		public void setPropHeight(double h)
		{
			report.setDefaultPageSize(report.mPageWidthCM, h);
		}
		
		public string getPropName()
		{
			return name;
		}
		
		public void setPropName(string n)
		{
			name=n;
		}
		
		public int getPropOrientation()
		{
			return report.getOrientation();
		}
		
		public void setPropOrientation(int o)
		{
			report.setOrientation(o);
		}
		
		public bool getPropDHTML_active()
		{
			return report.getDHTMLActive();
		}
		
		public void setPropDHTML_active(bool b)
		{
			report.setDHTMLActive(b);
		}
		
		public bool getPropDisable_printing()
		{
			return report.isPrintingDisabled();
		}
		
		public void setPropDisable_printing(bool b)
		{
			report.disablePrinting(b);
		}

		/// <summary>
		/// Index 0 is vertical and 1 is horizontal, consistent with exportFile writing ORIENTAT
		/// only for orientation 1.
		/// </summary>
		public string[] getListOrientation()
		{
			string[] s = new string[2];
			s[0] = "Vertical";
			s[1] = "Horizontal";
			return s;
		}
		public bool importFile(string f)
		{
			// The report is replaced before the file is read, so after a failure the designer
			// holds whatever was loaded up to the error.
			report = new SELTANIA.RReport.Report(28);

			report.setDBString("");
			report.setDBConProvider("");
			report.setDBConClass("");
			report.setObjectListener(this);
			setPropDB_Active(false);
			areas.removeAllElements();
			// val is not reset between lines, so a line too short to carry a value keeps the
			// previous line's value.
			string line = "", name = "", val = "";
			RVAreaPanel rap = null;
			RVObject o = null;
			bool imported = true;

			try
			{
				using (StreamReader reader = new StreamReader (f)) {
				 
				if (selectedArea != null)
					selectedArea.area.deSelect();
				selectedArea = null;
 
				while ((line = reader.ReadLine()) != null)
				{
					// Fixed columns: the key is in the first eight characters, '=' at index 8 and
					// the value from index 9, so "WIDTH   =21" gives WIDTH and 21. A line of eight
					// or fewer characters becomes the whole key.
					name = line;
					if (name.Length > 8) 
						name = name.Substring(0, 8).Trim();

					if (line.Length > 8) 
						val = line.Substring(9).Trim();
		
					// exportFile writes DBSOURCE after the DB lines, so the connection string is
					// already set when the database is opened here.
					if (name.CompareTo("DBSOURCE")== 0)
					if (val.CompareTo("1") == 0)
					setPropDB_Active(true);

					if (name.CompareTo("NAME")== 0)
					this.name = val;
					
					// A non-numeric ACOUNTER throws, and the import is reported as failed.
					if (name.CompareTo("ACOUNTER")== 0)
						areaNameCounter = System.Convert.ToInt32(val);
					
					// Every header line, including those handled above, is also passed to the
					// report.
					report.importLine(name, val);
					// The end-of-header line starts with "---". It is passed to importLine and
					// then ends the loop.
					if (line.IndexOf("---")== 0) break;
				}
				
				// aP routes lines to the current band and oP to the current object.
				bool aP=false, oP=false;

				while (true)
				{
					line = reader.ReadLine();
					if (line == null)
						break; //EOF
					name = line;					
					if (name.Length > 8) 
						name = name.Substring(0, 8).Trim();
					if (line.Length > 8) 
						val = line.Substring(9).Trim();		

					// Each AREA line starts a new 1.5 cm band at full printable width; its own
					// lines then set the real size.
					if (name.CompareTo("AREA")== 0)
					{
						rap = new RVAreaPanel ();
						rap.area.report = this;
						rap.Size = new System.Drawing.Size(getReportWidthPixels(),(int)(1.5 * report.getResolution()));
						rap.setPropHeight(1.5);
						rap.setPropWidth(getReportWidthPixels() / report.getResolution());

						bool existing = false;

						// The value is matched by keyword. A bare "AREA" line keeps the previous
						// val; after "--- END AREA ---" that is "REA ---", which matches none of
						// them, so the band is ordinary.
						if (val.IndexOf("HEADER") >= 0 ) 
						{
							hdrArea = rap;
							itemHeaderReport.Checked = val.IndexOf("VISIBLE") >= 0 ;
							existing = true;

						}

						if (val.IndexOf("HPAGE") >= 0 ) 
						{
							hdrPageArea = rap;
							itemHeaderPage.Checked = val.IndexOf("VISIBLE") >= 0 ;
							existing = true;
						}						

						if (val.IndexOf("FOOTER") >= 0 ) 
						{
							footerArea = rap;
							itemFooterReport.Checked = val.IndexOf("VISIBLE") >= 0 ;
							existing = true;
						}						
						if 	(val.IndexOf("FPAGE") >= 0 ) 
						{
							footerPageArea = rap;
							itemFooterPage.Checked = val.IndexOf("VISIBLE") >= 0 ;
							existing = true;
						}	
						
						if (val.IndexOf("BACK") >= 0 ) 
						{
							backArea = rap;
							itemBackground.Checked =  val.IndexOf("VISIBLE") >= 0 ;
							existing = true;
						}					
												
						// Fixed bands are not added here; updateAreas places them by their check
						// marks at the end.
						if (!existing) addArea(rap, null);

						aP = true;
					}
					// Tested before aP is read, so the end line is not passed to the band.
					if (line.CompareTo("--- END AREA ---")== 0)
						aP = false;
					if (aP)
						rap.importLine(name, val);

					// The class is found by its short name in this designer's namespace, and an
					// unknown name throws and fails the whole import. aP is cleared, so a band's
					// own lines must come before its objects.
					if (name.CompareTo("RVOBJECT")== 0)
					{
						//complete path for the class name
						if (val.LastIndexOf(".")>0)
							val = val.Substring(val.LastIndexOf(".")+1);
						
						o = (RVObject) Activator.CreateInstance(Type.GetType("SELTANIA.RReportVB." + val));
						// An object line before any AREA line has no band to join; the exception
						// fails the import.
						rap.area.addObject(o);
						oP = true;
						aP = false;
					}

					if (line.CompareTo("--- END OBJECT ---")== 0)
						oP = false;

					if (oP)
						o.importLine(name, val);
				}

				reader.Close(); 
				}
			}
			catch (System.Exception e)
			{Console.WriteLine("Error importing file " + e.Message + " ("+(name + "=" + val)+")");
			MessageBox.Show("Error importing file " + e.Message + " ("+(name + "=" + val)+")", "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
			imported = false;}
			
			// Runs after success or failure, so the designer always shows the bands that were
			// loaded.
			updateAreas();			
			return imported;
		}

		/// <summary>
		/// Writes the format importFile reads. Returns true when written, or false after showing
		/// the error.
		/// </summary>
		public bool exportFile (string f)
		{
			try
			{
				using (StreamWriter w = new StreamWriter (f)) {
				
				w.WriteLine("REPORT");
				// Keys are padded to eight characters before '=' to match importFile's column
				// split.
				w.WriteLine("NAME    =" + name);
				w.WriteLine("ACOUNTER=" + areaNameCounter);				

				if (report.getOrientation() == 1)
				w.WriteLine("ORIENTAT=HORIZONTAL");
				w.WriteLine("WIDTH   =" + SELTANIA.RReport.Util.ToString(report.mPageWidthCM));
				w.WriteLine("HEIGHT  =" + SELTANIA.RReport.Util.ToString(report.mPageHeightCM));				
				w.WriteLine("LEFT    =" + report.marginLeft);
				w.WriteLine("TOP     =" + report.marginTop);	
				w.WriteLine("TTFFONTS=" + report.pdfFontsDirectory);				

				w.WriteLine("BOTTOM  =" + report.marginBottom);				
				w.WriteLine("RIGHT   =" + report.marginRight);
				w.WriteLine("FRAMEMAR=" + report.getPageFrameVerticalMargin());
				w.WriteLine("FRAMEHMA=" + report.getPageFrameHorizontalMargin());
				w.WriteLine("BCOLOR  =" + RVObject.colorTostring(report.getPageBackground()));
				w.WriteLine("IMFORMAT=" + report.exportImagesFormat);				
				w.WriteLine("EXPORTDI=" + report.exportDirectory);				
				w.WriteLine("PDFFILE =" + getPropPDF_file());
				w.WriteLine("RESOLUTI=" + getPropResolution());

				if (getPropPrinter_Dialog())
				w.WriteLine("PRDIALOG=1");
				else w.WriteLine("PRDIALOG=0");

				
				if (report.getDHTMLActive())
				w.WriteLine("DHTML   =1");
				else w.WriteLine("DHTML   =0");

				if (report.isPrintingDisabled())
				w.WriteLine("DISABLE =1");
				else w.WriteLine("DISABLE =0");

				w.WriteLine("DATEF   =" + report.getDateFormat());
				w.WriteLine("DB      =" + report.getDBString());
				w.WriteLine("DBPROV  =" + report.getDBConProvider());
				w.WriteLine("DBASSEM =" + report.getDBConAssembly());
				w.WriteLine("DBCLASS =" + report.getDBConClass());
				
				// Written after the DB lines because importFile opens the database as soon as it
				// reads this line.
				if (DBAccess)
				w.WriteLine("DBSOURCE=1");
				else w.WriteLine("DBSOURCE=0");
				
				if (report.getPageFrameStyle() == null)
					w.WriteLine("FRAME   =0");
				else
				{
					w.WriteLine("FRAME   =1");
					w.WriteLine("FRCOLOR =" + RVObject.colorTostring(report.getPageFrameStyle().getColor()));
					w.WriteLine("FRSTYLE =" + report.getPageFrameStyle().getType());
					w.WriteLine("FRWIDTH =" + report.getPageFrameStyle().getWidth());
				}
				// Starts with "---", which ends importFile's header loop.
				w.WriteLine("--- END REPORT HEADER---");
				
				// Fixed bands are tagged VISIBLE or HIDDEN and written in a set order: header,
				// page header, background, ordinary bands in list order, page footer, footer.
				if (itemHeaderReport.Checked) w.WriteLine("AREA    =HEADER VISIBLE"); else w.WriteLine("AREA    =HEADER HIDDEN");
				hdrArea.export(w);
				w.WriteLine("--- END AREA ---");
				if (itemHeaderPage.Checked) w.WriteLine("AREA    =HPAGE VISIBLE"); else w.WriteLine("AREA    =HPAGE HIDDEN");
				hdrPageArea.export(w);
				w.WriteLine("--- END AREA ---");
				
				if (itemBackground.Checked) w.WriteLine("AREA    =BACK VISIBLE"); else w.WriteLine("AREA    =BACK HIDDEN");
				backArea.export(w);
				w.WriteLine("--- END AREA ---");
                for (int i=0; i<areas.size(); i++)
				{
					
					RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
					if (rap != hdrArea)
					if (rap != hdrPageArea)
					if (rap != footerPageArea)
					if (rap != footerArea)
					if (rap != backArea)
					{
						// Ordinary bands start with a bare AREA line, which importFile treats as a
						// non-fixed band.
						w.WriteLine("AREA");
						rap.export(w);
						w.WriteLine("--- END AREA ---");
					}

				}					
				
				if (itemFooterPage.Checked) w.WriteLine("AREA    =FPAGE VISIBLE"); else w.WriteLine("AREA    =FPAGE HIDDEN");
				footerPageArea.export(w);
				w.WriteLine("--- END AREA ---");
				
				if (itemFooterReport.Checked) w.WriteLine("AREA    =FOOTER VISIBLE"); else w.WriteLine("AREA    =FOOTER HIDDEN");
				footerArea.export(w);
				w.WriteLine("--- END AREA ---");
				
				w.Close();	
				}
				return true;
			}
			catch (Exception e)	{Console.WriteLine("Error exporting report: " + e.Message);
			MessageBox.Show("Error exporting report: " + e.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);}
			return false;
		}

		private void itemPreviewCustom_Click(object sender, System.EventArgs e)
		{
			// Each preview handler sets the other item to the opposite, so exactly one of System
			// and Custom stays checked.
			itemPreviewCustom.Checked = ! itemPreviewCustom.Checked;
			itemPreviewSystem.Checked = ! itemPreviewCustom.Checked;
		}

		private void itemPreviewSystem_Click(object sender, System.EventArgs e)
		{
			itemPreviewSystem.Checked = ! itemPreviewSystem.Checked;	
			itemPreviewCustom.Checked = ! itemPreviewSystem.Checked;
		}

		private void itemPaste_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null)
			selectedArea.area.pasteSelected();
		}

		private void itemCopy_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null)
			selectedArea.area.copySelected();
		}

		private void itemCut_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null)
			{
				// Cut is a copy followed by deleting the selection in the same band.
				selectedArea.area.copySelected();
					selectedArea.area.delSelected();
			}	
		}
		
		public SELTANIA.RReport.Report getRuntimeReport()
		{
			// Reuses the edited report. Clearing its headers, footers, background and areas first
			// keeps repeated runs from adding areas twice.
			SELTANIA.RReport.Report rep = report;
			rep.setPageHeader(null);
			rep.setReportHeader(null);
			rep.setPageFooter(null);
			rep.setReportFooter(null);
			rep.setPageBackgroundArea(null);
			rep.removeAllAreas();
			rep.setDBString (report.getDBString());
			rep.setDHTMLActive (report.getDHTMLActive());
			rep.disablePrinting (report.isPrintingDisabled());
			rep.setPDFFile(report.getPDFFile());
			
			// The database is opened again on every run while DBAccess is set; failure shows a
			// message and returns null.
			if (DBAccess)
			if (!rep.openDB())
			{
				MessageBox.Show ("Error openning database", "Open database", MessageBoxButtons.OK, MessageBoxIcon.Error);				
				return null;			
			}			
			if (itemHeaderPage.Checked)	rep.setPageHeader(hdrPageArea.area.runtimeArea);
			if (itemHeaderReport.Checked) rep.setReportHeader(hdrArea.area.runtimeArea);			
			
			if (itemBackground.Checked) rep.setPageBackgroundArea(backArea.area.runtimeArea);			

			for (int i=0; i<areas.size(); i++)
			{
				RVAreaPanel p = (RVAreaPanel)areas.elementAt(i);				
				SELTANIA.RReport.RArea ra = p.area.runtimeArea;
				// Each band's runtime area loses its data source and items, which are rebuilt
				// below from the band's current settings.
				ra.setDataSource(null);
				ra.items.removeAllElements();
				
				if (p.getPropRSource().Length > 0)
				{
					try
					{
						// A user data source is created from its type name and used only if it is
						// an RSource; load errors are logged.
						object rso = Activator.CreateInstance(Type.GetType(p.getPropRSource()));
						if (rso is SELTANIA.RReport.RSource)
							ra.setDataSource((SELTANIA.RReport.RSource) rso);
					}
					catch (System.Exception e)
					{Console.WriteLine("Error loading user defined RSource class: " + e.Message);}
				}

				// A chosen table replaces any user data source when a connection is open, and the
				// source prompts for its parameters.
				if (p.getPropDB_sel_table().Length > 0)
				if (rep.getDBCon() != null)
				try		
				{
					ra.setDataSource(new SELTANIA.RReport.RDatabaseSource(p.getPropDB_sel_table(), rep.getDBCon(), rep.getDBString()));
					((SELTANIA.RReport.RDatabaseSource)ra.getDataSource()).promptForParameters = true;
				}
				catch (System.Exception e)
				{Console.WriteLine("Statement Error: " + e.Message);}

				
				// Link fields apply only when the band has a data source.
				if (p.getPropDB_link_from().Length >0)
				if (ra.getDataSource() != null)
					ra.getDataSource().setFromFields(SELTANIA.RReport.RObject.convertList(p.getPropDB_link_from()));

				if (p.getPropDB_link_to().Length >0)
				if (ra.getDataSource() != null)
					ra.getDataSource().setToFields(SELTANIA.RReport.RObject.convertList(p.getPropDB_link_to()));

				// The super area is found by runtime area name. The child's source is linked to
				// the parent's source as it stands now, so a parent should come earlier in the
				// list. The child is marked linked, which is why printReport skips it.
				if (p.getPropDB_super_area().Length > 0)
				{
					SELTANIA.RReport.RArea autoRef = null;
					for (int j=0; j<areas.size(); j++)
					if (((RVAreaPanel)areas.elementAt(j)).area.runtimeArea.getName().CompareTo(p.getPropDB_super_area())==0)
					{	
						autoRef = ((RVAreaPanel)areas.elementAt(j)).area.runtimeArea;
						break;
					}
					
					if (autoRef != null)
					{
						if (ra.getDataSource() != null)
							ra.getDataSource().setLinkSource(autoRef.getDataSource());
						ra.setLinkedArea(autoRef);
					}
				}

				if (p.getPropHeader_area().Length > 0)
				{
					SELTANIA.RReport.RArea header_area = null;
					for (int j=0; j<areas.size(); j++)
					if (((RVAreaPanel)areas.elementAt(j)).area.runtimeArea.getName().CompareTo(p.getPropHeader_area())==0)
					{	
						header_area = ((RVAreaPanel)areas.elementAt(j)).area.runtimeArea;
						break;
					}
					
					if (header_area != null)	
					ra.setHeaderArea(header_area);					
				}

				if (p.getPropGroup_by().Length >0)
					ra.setGroupByFields(SELTANIA.RReport.RObject.convertList(p.getPropGroup_by()));

				if (p.getPropGroup_header().Length > 0)
				{
					SELTANIA.RReport.RArea header = null;
					for (int j=0; j<areas.size(); j++)
					if (((RVAreaPanel)areas.elementAt(j)).area.runtimeArea.getName().CompareTo(p.getPropGroup_header())==0)
					{	
						header = ((RVAreaPanel)areas.elementAt(j)).area.runtimeArea;
						break;
					}
					
					if (header != null)				
						ra.setGroupHeaderArea(header);					
				}

				if (p.getPropGroup_footer().Length > 0)
				{
					SELTANIA.RReport.RArea footer = null;
					for (int j=0; j<areas.size(); j++)
					if (((RVAreaPanel)areas.elementAt(j)).area.runtimeArea.getName().CompareTo(p.getPropGroup_footer())==0)
					{	
						footer = ((RVAreaPanel)areas.elementAt(j)).area.runtimeArea;
						break;
					}
					
					if (footer != null)				
						ra.setGroupFooterArea(footer);					
				}
				// Each object updates its centimetre values before its engine object is added.
				// Page breaks use the one-argument add and other objects pass false.
				for (int j=0; j<p.area.objects.size(); j++)
				{
					RVObject rvO = (RVObject) p.area.objects.elementAt(j);
					rvO.updateCM();
					SELTANIA.RReport.RObject rO = rvO.robject;

					if (rO != null)			
					if (rO is SELTANIA.RReport.RPageBreak)
						ra.add (rO);
					else
						ra.add (rO, false);
				}
				
				// Fixed bands are set as headers above and as footers after the loop, not added as
				// ordinary areas.
				if ((p != hdrArea) && (p != hdrPageArea) && (p != footerPageArea) && (p != footerArea) && (p != backArea))	
					rep.addArea(ra);							
			}
			rep.setTitle (name);
			if (itemFooterReport.Checked) rep.setReportFooter(footerArea.area.runtimeArea);
			if (itemFooterPage.Checked)	rep.setPageFooter(footerPageArea.area.runtimeArea);			
			
			return rep;
		}
		
		private bool checkBrowser()
		{
			// Returns true only when a browser path is set, and otherwise shows where to set one.
			if (settingsForm.browser != null)
			if (settingsForm.browser.Length > 0) return true;

			MessageBox.Show("Please define browser to be used: administration->settings", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}

		private void itemSettings_Click(object sender, System.EventArgs e)
		{
			settingsForm.TopMost = true;
			settingsForm.myShow ();
			// The report is restacked after the settings dialog.
			resizeReport();
		}

		private void itemHelpRReport_Click(object sender, System.EventArgs e)
		{
			try
			{
			// Help pages are opened from wDir in the configured browser, and errors are shown in a
			// message box.
			if (checkBrowser())
				System.Diagnostics.Process.Start(settingsForm.browser, wDir + "RReportNET_Help.html");
			}
			catch (System.Exception ex)
			{MessageBox.Show ( "" + ex.Message, "Error openning help file", MessageBoxButtons.OK, MessageBoxIcon.Error);}
		}

		private void itemHelpVB_Click(object sender, System.EventArgs e)
		{
			try
			{
			if (checkBrowser())
				System.Diagnostics.Process.Start(settingsForm.browser, wDir + "RReportNETVB_Help.html");
			}
			catch (System.Exception ex)
			{MessageBox.Show ( "" + ex.Message, "Error openning help file", MessageBoxButtons.OK, MessageBoxIcon.Error);}

		}

		//align menu
		private void itemFront_Click(object sender, System.EventArgs e)
		{if (selectedArea != null) 
			{
				// Every align, resize and stacking handler clears shiftPressed and then acts only
				// when a band is selected.
				shiftPressed = false;
				selectedArea.area.sendFrontSelected();
			}		
		}

		private void itemBack_Click(object sender, System.EventArgs e)
		{if (selectedArea != null) 
		{
			shiftPressed = false;
			selectedArea.area.sendBackSelected();
		}		
		}

		private void itemTop_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null)
			{
				shiftPressed = false;
				selectedArea.area.alignSelected("TOP");
			}					
		}

		private void itemBottom_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSelected("BOTTOM");
			}					
		}

		private void itemLeft_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSelected("LEFT");
			}					
		}

		private void itemRight_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSelected("RIGHT");
			}					
		}

		private void itemWider_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSizeSelected("WIDER");
			}					
		}

		private void itemNarrower_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSizeSelected("NARROWER");
			}					
		}

		private void itemShorter_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSizeSelected("SHORTER");
			}					
		}

		private void itemHigher_Click(object sender, System.EventArgs e)
		{
			if (selectedArea != null) 
			{
				shiftPressed = false;
				selectedArea.area.alignSizeSelected("HIGHER");
			}					
		}
		
		private void itemFile_actionPerformed(System.Object sender, System.EventArgs e)
		{
			RMenuItem rb = (RMenuItem) sender;
			
			// Strips the FILE prefix added by createLastFilesMenu.
			string f = rb.UserData.Substring(4);

			closeDB();
			bool opened = importFile(f);

			// The recent list and folder are updated even when the load fails; the file name is
			// kept only on success.
			this.addLastReport(f);
			FileInfo fileName = new FileInfo(f);
			currentFileName = "";
			if (opened)
			currentFileName = fileName.Name;
			currentDirName = fileName.DirectoryName ;			
		}

		//implementation of the RObjectListener
		public void objectClicked (SELTANIA.RReport.RPage p, SELTANIA.RReport.RObjectInstance o)
		{

		}

		private void itemGroup_Click(object sender, System.EventArgs e)
		{
			// Chooses the insertion point in the same way as itemNewArea_Click.
			RVAreaPanel before = selectedArea;
			if ((before == hdrArea) || (before == hdrPageArea) || (before == null))
			{
				for (int i=0; i<areas.size(); i++)
				{
					RVAreaPanel rap = (RVAreaPanel) areas.elementAt(i);
					if ((rap != hdrArea) && (rap != hdrPageArea))
					{
						before = rap;
						break;
					}
				}
			}
			
			if (areas.Contains(footerArea) && ((before == footerArea) || (before == footerPageArea) || (before == backArea)))
				before = footerArea;

			RVAreaPanel groupDetail = new RVAreaPanel();
			// All three bands share one counter value; with counter 4 they are Group 4 header,
			// Group 4 detail and Group 4 footer.
			groupDetail.setPropName("Group " + areaNameCounter + " detail");
			groupDetail.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_GROUP_DETAIL);
			groupDetail.area.report = this;

			RVAreaPanel groupHeader = new RVAreaPanel();
			groupHeader.setPropName("Group " + areaNameCounter + " header");
			groupHeader.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_GROUP_HEADER);
			groupHeader.area.report = this;

			RVAreaPanel groupFooter = new RVAreaPanel();
			groupFooter.area.runtimeArea.setAreaType(SELTANIA.RReport.RArea.AREA_GROUP_FOOTER);
			groupFooter.setPropName("Group " + areaNameCounter + " footer");
			groupFooter.area.report = this;

			// The detail refers to its header and footer by runtime area name, which is what
			// deleting and printing look up.
			groupDetail.setPropGroup_footer(groupFooter.area.runtimeArea.getName());
			groupDetail.setPropGroup_header(groupHeader.area.runtimeArea.getName());
			areaNameCounter=areaNameCounter+1;
			// Each band is inserted before the same target, so they end up in the order header,
			// detail, footer, at 2, 3 and 2 cm.
			addArea(groupHeader,before,2);
			addArea(groupDetail,before,3);addArea(groupFooter,before,2);
			updateAreas();
		}
        /// <summary>
        /// Shared by the splash thread and the constructor, which closes it.
        /// </summary>
        private static Splash splash = new Splash();
        /// <summary>
        /// Shows the splash modally on its own thread until closeSplash closes it.
        /// </summary>
        public static void splashThread()
		{splash.ShowDialog();}
		private static void closeSplash(object sender, EventArgs e)
		{splash.Close();}
        /* @param args the command line arguments */
		public static void Main(string[] args)
		{try
			{
			// The splash thread starts before the form is built, so the splash is visible during
			// the constructor's work.
			Thread splashWorker = new Thread(new ThreadStart(splashThread));
            splashWorker.Start();
            Application.Run(new RVReport ());}
		catch (System.Exception e)
			{Console.WriteLine(e.Message);}

		}

	}
	
}
