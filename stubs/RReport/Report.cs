// Stand-in for the report runtime of SELTANIA.RReport, the maker's runtime library, which is not to be had.
// Lays the areas out on pages, previews and prints them with System.Drawing.Printing, and hands them to
// PDFLayer and getHTML. Written from the designer's calls: only the members it uses.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using SELTANIA.RReport.Exp;

namespace SELTANIA.RReport
{
	public interface RObjectListener
	{
		void objectClicked(RPage p, RObjectInstance o);
	}

	/** a printed page: the areas and objects on it, in the order they are drawn **/
	public class RPage
	{
		public Vector objects = new Vector();
	}

	/** an object (or, with area set, an area's background) printed at x,y pixels of a page **/
	public class RObjectInstance
	{
		public RObject obj;
		public RArea area;
		public int x, y, height;
		public object value;
	}

	public class Report
	{
		public double mPageWidthCM = 21, mPageHeightCM = 29.7;
		public double marginLeft = 1, marginRight = 1, marginTop = 1, marginBottom = 1;
		public bool printingCancelled = false;
		public bool useSystemPreviewWindow = true;
		public bool showPrintDialog = false;
		public string exportImagesFormat = "JPG";
		public string exportDirectory = "";
		public string pdfFontsDirectory = "";

		private int resolution = 28;
		private int orientation = 0;
		private Color pageBackground = Color.White;
		private RLineStyle pageFrameStyle = null;
		private double frameVMargin = 0, frameHMargin = 0;
		private string pdfFile = "", dateFormat = "yyyy-MM-dd", title = "";
		private string dbString = "", dbProvider = "", dbClass = "", dbAssembly = "";
		private bool DHTMLActive = false, printingDisabled = false, preview = false;
		private IDbConnection dbCon = null;
		internal RObjectListener listener = null;
		private RArea pageHeader, reportHeader, pageFooter, reportFooter, background;
		private Vector areas = new Vector();

		internal Vector pages = new Vector();
		private RPage currentPage = null;
		private int curY = 0, bodyStart = 0;
		private static Evaluator evaluator = new Evaluator();

		public Report() { }
		public Report(int r) { resolution = r; }

		public int getResolution() { return resolution; }
		public void setResolution(int r) { resolution = r; }
		public int getOrientation() { return orientation; }
		public void setOrientation(int o) { orientation = o; }
		public void setDefaultPageSize(double w, double h) { mPageWidthCM = w; mPageHeightCM = h; }
		public int getPageWidthPixels() { return (int) ((orientation == 1 ? mPageHeightCM : mPageWidthCM) * resolution); }
		public int getPageHeightPixels() { return (int) ((orientation == 1 ? mPageWidthCM : mPageHeightCM) * resolution); }
		public Color getPageBackground() { return pageBackground; }
		public void setPageBackground(Color c) { pageBackground = c; }
		public RLineStyle getPageFrameStyle() { return pageFrameStyle; }
		public void setPageFrameStyle(RLineStyle s) { pageFrameStyle = s; }
		public double getPageFrameVerticalMargin() { return frameVMargin; }
		public void setPageFrameVerticalMargin(double m) { frameVMargin = m; }
		public double getPageFrameHorizontalMargin() { return frameHMargin; }
		public void setPageFrameHorizontalMargin(double m) { frameHMargin = m; }
		public string getPDFFile() { return pdfFile; }
		public void setPDFFile(string f) { pdfFile = f; }
		public string getDateFormat() { return dateFormat; }
		public void setDateFormat(string f) { dateFormat = f; }
		public bool getDHTMLActive() { return DHTMLActive; }
		public void setDHTMLActive(bool b) { DHTMLActive = b; }
		public void disablePrinting(bool b) { printingDisabled = b; }
		public bool isPrintingDisabled() { return printingDisabled; }
		public void setPreview(bool b) { preview = b; }
		public void setObjectListener(RObjectListener l) { listener = l; }
		public void setTitle(string t) { title = t; }
		public string getTitle() { return title; }
		public void setPageHeader(RArea a) { pageHeader = a; }
		public void setReportHeader(RArea a) { reportHeader = a; }
		public void setPageFooter(RArea a) { pageFooter = a; }
		public void setReportFooter(RArea a) { reportFooter = a; }
		public void setPageBackgroundArea(RArea a) { background = a; }
		public void removeAllAreas() { areas.removeAllElements(); }
		public void addArea(RArea a) { areas.addElement(a); }

		public string getDBString() { return dbString; }
		public void setDBString(string s) { dbString = s; }
		public string getDBConProvider() { return dbProvider; }
		public void setDBConProvider(string s) { dbProvider = s; }
		public string getDBConClass() { return dbClass; }
		public void setDBConClass(string s) { dbClass = s; }
		public string getDBConAssembly() { return dbAssembly; }
		public void setDBConAssembly(string s) { dbAssembly = s; }
		public IDbConnection getDBCon() { return dbCon; }

		/** opens a connection of the class DB_Con_Class (from DB_Con_Assembly when given) with the connection string **/
		public bool openDB()
		{
			try
			{
				closeDB();
				Type t = Type.GetType(dbClass);
				if (t == null && dbAssembly.Length > 0) t = Assembly.LoadFrom(dbAssembly).GetType(dbClass);
				if (t == null) t = typeof(IDbConnection).Assembly.GetType(dbClass);
				dbCon = (IDbConnection) Activator.CreateInstance(t);
				dbCon.ConnectionString = dbString;
				dbCon.Open();
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine("Error opening database: " + e.Message);
				dbCon = null;
				return false;
			}
		}

		public void closeDB()
		{
			if (dbCon != null) dbCon.Close();
			dbCon = null;
		}

		public void importLine(string key, string val)
		{
			if (key == "ORIENTAT") orientation = 1;
			if (key == "WIDTH") mPageWidthCM = Util.ToDouble(val);
			if (key == "HEIGHT") mPageHeightCM = Util.ToDouble(val);
			if (key == "LEFT") marginLeft = Util.ToDouble(val);
			if (key == "TOP") marginTop = Util.ToDouble(val);
			if (key == "BOTTOM") marginBottom = Util.ToDouble(val);
			if (key == "RIGHT") marginRight = Util.ToDouble(val);
			if (key == "TTFFONTS") pdfFontsDirectory = val;
			if (key == "FRAMEMAR") frameVMargin = Util.ToDouble(val);
			if (key == "FRAMEHMA") frameHMargin = Util.ToDouble(val);
			if (key == "BCOLOR") pageBackground = Util.toColor(val);
			if (key == "IMFORMAT") exportImagesFormat = val;
			if (key == "EXPORTDI") exportDirectory = val;
			if (key == "PDFFILE") pdfFile = val;
			if (key == "RESOLUTI") resolution = Convert.ToInt32(val);
			if (key == "PRDIALOG") showPrintDialog = val == "1";
			if (key == "DHTML") DHTMLActive = val == "1";
			if (key == "DISABLE") printingDisabled = val == "1";
			if (key == "DATEF") dateFormat = val;
			if (key == "DB") dbString = val;
			if (key == "DBPROV") dbProvider = val;
			if (key == "DBASSEM") dbAssembly = val;
			if (key == "DBCLASS") dbClass = val;
			if (key == "FRAME") pageFrameStyle = val == "1" ? new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL) : null;
			if (key == "FRCOLOR") pageFrameStyle.setColor(Util.toColor(val));
			if (key == "FRSTYLE") pageFrameStyle.setType(Convert.ToInt32(val));
			if (key == "FRWIDTH") pageFrameStyle.setWidth(Convert.ToInt32(val));
		}

		//************* layout *************

		private int pix(double cm) { return (int) (cm * resolution); }

		/** where the page footer starts **/
		private int bottomLimit()
		{
			return getPageHeightPixels() - pix(marginBottom) - (pageFooter == null ? 0 : pix(pageFooter.height));
		}

		/** starts the report: the first page with the report header, then the page header **/
		public void prepare()
		{
			pages = new Vector();
			startPage(false);
			if (reportHeader != null) place(reportHeader, null);
			if (pageHeader != null) placeFixed(pageHeader, null, 0, pix(pageHeader.height));
			bodyStart = curY;
		}

		private void startPage(bool withHeader)
		{
			currentPage = new RPage();
			pages.addElement(currentPage);
			curY = pix(marginTop);
			if (background != null)
			{
				int y = curY;
				placeFixed(background, null, 0, pix(background.height));
				curY = y;
			}
			if (withHeader && pageHeader != null) placeFixed(pageHeader, null, 0, pix(pageHeader.height));
			bodyStart = curY;
		}

		private void endPage()
		{
			if (pageFooter == null) return;
			curY = bottomLimit();
			placeFixed(pageFooter, null, 0, pix(pageFooter.height));
		}

		private void newPage()
		{
			endPage();
			startPage(true);
		}

		/** places the objects of area a between from and to pixels of the area at curY **/
		private void placeFixed(RArea a, Hashtable row, int from, int to)
		{
			RObjectInstance ai = new RObjectInstance();
			ai.area = a;
			ai.x = pix(marginLeft);
			ai.y = curY;
			ai.height = to - from;
			currentPage.objects.addElement(ai);
			for (int i=a.items.size()-1; i>=0; i--) // the first object is the one in front: it is drawn last
			{
				RObject o = (RObject) a.items.elementAt(i);
				o.convertToPixels(resolution);
				if (o is RPageBreak || !o.isVisible() || o.py < from || (o.py >= to && to < pix(a.height))) continue;
				RObjectInstance oi = new RObjectInstance();
				oi.obj = o;
				oi.x = pix(marginLeft) + o.px;
				oi.y = curY + o.py - from;
				oi.value = getValue(o, row);
				currentPage.objects.addElement(oi);
			}
			curY += to - from;
		}

		/** places area a at the current position: a new page when it does not fit, at its page breaks and for New page **/
		private void place(RArea a, Hashtable row)
		{
			int h = pix(a.height);
			if (a.newPage && curY > bodyStart) newPage();
			ArrayList cuts = new ArrayList();
			for (int i=0; i<a.items.size(); i++)
				if (a.items.elementAt(i) is RPageBreak) cuts.Add(pix(((RObject) a.items.elementAt(i)).y));
			cuts.Sort();
			cuts.Add(h);
			int from = 0;
			for (int i=0; i<cuts.Count; i++)
			{
				int to = Math.Max(from, Math.Min(h, (int) cuts[i]));
				if (curY + to - from > bottomLimit() && curY > bodyStart) newPage();
				placeFixed(a, row, from, to);
				if (i < cuts.Count - 1) newPage();
				from = to;
			}
		}

		/** the value of an object: the row's column for its field name, else its own value, an expression evaluated on the row **/
		private object getValue(RObject o, Hashtable row)
		{
			object v = o.getdefaultValue();
			if (row != null && o.fieldName.Length > 0 && row.ContainsKey(o.fieldName)) v = row[o.fieldName];
			if (v is DateTime) v = ((DateTime) v).ToString(dateFormat);
			if (o is RField && ((RField) o).evaluateExpression && v is string && ((string) v).Trim().StartsWith("="))
			{
				try { v = evaluator.evaluate((string) v, row); }
				catch (Exception e) { v = e.Message; }
			}
			return v;
		}

		private bool isHeaderArea(RArea a)
		{
			for (int i=0; i<areas.size(); i++)
				if (((RArea) areas.elementAt(i)).getHeaderArea() == a) return true;
			return false;
		}

		/** prints an area: once, or once per row of its data source, with its header, group and linked areas **/
		public void printArea(RArea a)
		{
			if (isHeaderArea(a)) return;
			RSource ds = a.getDataSource();
			if (a.getHeaderArea() != null) place(a.getHeaderArea(), null);
			if (ds == null)
			{
				if (a.getGroupHeaderArea() != null) place(a.getGroupHeaderArea(), null);
				place(a, null);
				printLinkedAreas(a);
				if (a.getGroupFooterArea() != null) place(a.getGroupFooterArea(), null);
				return;
			}
			Vector rows = ds.getRows();
			string lastKey = null;
			Hashtable prev = null;
			for (int r=0; r<rows.size(); r++)
			{
				Hashtable row = (Hashtable) rows.elementAt(r);
				ds.current = row;
				if (a.getGroupByFields() != null)
				{
					string key = "";
					foreach (string f in a.getGroupByFields()) key += row[f] + "|";
					if (key != lastKey)
					{
						if (lastKey != null && a.getGroupFooterArea() != null) place(a.getGroupFooterArea(), prev);
						if (a.getGroupHeaderArea() != null) place(a.getGroupHeaderArea(), row);
						lastKey = key;
					}
				}
				place(a, row);
				printLinkedAreas(a);
				prev = row;
			}
			if (lastKey != null && a.getGroupFooterArea() != null) place(a.getGroupFooterArea(), prev);
			ds.current = null;
		}

		private void printLinkedAreas(RArea master)
		{
			for (int i=0; i<areas.size(); i++)
				if (((RArea) areas.elementAt(i)).getLinkedArea() == master)
				{
					RArea a = (RArea) areas.elementAt(i);
					if (a.getDataSource() != null) a.getDataSource().setLinkSource(master.getDataSource());
					printArea(a);
				}
		}

		/** ends the report with the report footer, then previews or prints it **/
		public void endReport()
		{
			if (reportFooter != null) place(reportFooter, null);
			endPage();
			if (preview)
			{
				if (useSystemPreviewWindow)
				{
					PrintPreviewDialog d = new PrintPreviewDialog();
					d.Document = getPrintDocument();
					d.ShowDialog();
				}
			}
			else if (!printingDisabled)
			{
				PrintDocument doc = getPrintDocument();
				if (showPrintDialog)
				{
					PrintDialog pd = new PrintDialog();
					pd.Document = doc;
					if (pd.ShowDialog() != DialogResult.OK) { printingCancelled = true; return; }
				}
				doc.Print();
			}
		}

		//************* output *************

		public int getPageCount() { return pages.size(); }

		/** draws page i at pixel scale **/
		public void drawPage(Graphics g, int i)
		{
			RPage p = (RPage) pages.elementAt(i);
			int w = getPageWidthPixels();
			g.FillRectangle(new SolidBrush(pageBackground), 0, 0, w, getPageHeightPixels());
			for (int n=0; n<p.objects.size(); n++)
			{
				RObjectInstance oi = (RObjectInstance) p.objects.elementAt(n);
				if (oi.area != null) oi.area.print(g, oi.x, oi.y, w - pix(marginLeft + marginRight), oi.height, resolution);
				else
				{
					oi.obj.convertToPixels(resolution);
					oi.obj.print(g, oi.x, oi.y, oi.value);
				}
			}
			if (pageFrameStyle != null)
				g.DrawRectangle(pageFrameStyle.getPen(), pix(marginLeft - frameHMargin), pix(marginTop - frameVMargin),
					w - pix(marginLeft + marginRight - 2 * frameHMargin), getPageHeightPixels() - pix(marginTop + marginBottom - 2 * frameVMargin));
		}

		/** the pages as a document for the printer and the system preview **/
		public PrintDocument getPrintDocument()
		{
			PrintDocument doc = new PrintDocument();
			doc.DocumentName = title;
			doc.DefaultPageSettings.Landscape = orientation == 1;
			int page = 0;
			doc.BeginPrint += delegate { page = 0; };
			doc.PrintPage += delegate (object s, PrintPageEventArgs e)
			{
				e.Graphics.PageUnit = GraphicsUnit.Point;
				e.Graphics.ResetTransform();
				e.Graphics.ScaleTransform(72f / 2.54f / resolution, 72f / 2.54f / resolution);
				drawPage(e.Graphics, page++);
				e.HasMorePages = page < pages.size();
			};
			return doc;
		}

		public void exportPDF(string f)
		{
			new PDFLayer().write(this, f);
		}

		public string getHTML()
		{
			return new HTMLLayer().write(this);
		}
	}
}
