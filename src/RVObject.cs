/*
 * Represents one element on a report design area as a WinForms panel. It keeps two copies of its
 * geometry: report units in robject and pixels in the *pixels fields, converted through the
 * report's resolution. Mouse handlers turn presses and moves into selection, dragging and edge
 * resizing, and hand the actual moving and resizing of every selected object to the owning area.
 * Static fields share the drag flags, one properties form and a naming counter across all
 * instances. export writes KEY=value lines that importLine reads back, and area must be set before
 * any setter, updateCM or mouse event runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using SELTANIA.RReport;
using SELTANIA.RReport.DataSource;
using SELTANIA.RReport.Constant;

namespace SELTANIA.RReportVB
{
	public class RVObject : Panel
	{
		/// <summary>
		/// Static, so these flags are shared by every object; a mouse exit on one object clears
		/// dragging for all of them.
		/// </summary>
		public static bool dragging = false;
		public static bool startDragging = false;
		/// <summary>
		/// Set on mouse down to the object pressed inside its handle-free region.
		/// </summary>
		public static RVObject draggedObject = null;
		internal static propertiesForm propertiesF = new propertiesForm();
		/// <summary>
		/// Axes the current resize changes, chosen by where the pointer hovered before the press.
		/// </summary>
		bool resizeIncx = false;
		bool resizeIncy = false;
		/// <summary>
		/// Shared counter for default names across all subclasses; setPropName raises it past any
		/// numbered name it sees.
		/// </summary>
		private static int nextnumber = 1;
		private static Cursor defCursor = Cursors.Default;
		public RVArea area;
		internal bool selected = false;
		/// <summary>
		/// True when the pointer was last over a resize band, so the next press starts a resize
		/// instead of a drag.
		/// </summary>
		bool startResizing = true;
		internal bool resizing = true;
		/// <summary>
		/// Pixel geometry that OnPaint applies to Location and Size; the setters keep it equal to
		/// the unit value times the report resolution.
		/// </summary>
		internal double wpixels = 50;
		internal double hpixels = 20;
		internal double xpixels = 0;
		internal double ypixels = 0;
		/// <summary>
		/// Side in pixels of the corner handles, and also the width of the right and bottom bands
		/// that start a resize.
		/// </summary>
		internal int selectRec = 4;
		internal RObject robject = new RObject();
		internal bool DBAware = false;
		/// <summary>
		/// Drag origin and last resize point, both in this control's own coordinates.
		/// </summary>
		internal int startDragx = 0;
		internal int startDragy = 0;
		internal int resizex = 0;
		internal int resizey = 0;
		internal bool drawBorder = true;
		internal bool drawName = true;
		private ContextMenu popup = new ContextMenu();
		private MenuItem editMenu = new MenuItem();
		private MenuItem copyMenu = new MenuItem();
		private MenuItem cutMenu = new MenuItem();
		private MenuItem pasteMenu = new MenuItem();
		private MenuItem sendBackMenu = new MenuItem();
		private MenuItem sendFrontMenu = new MenuItem();
		private MenuItem alignMenu = new MenuItem();
		private MenuItem resizeMenu = new MenuItem();
		private MenuItem alignLeftMenu = new MenuItem();
		private MenuItem alignRightMenu = new MenuItem();
		private MenuItem alignTopMenu = new MenuItem();
		private MenuItem alignBottomMenu = new MenuItem();
		private MenuItem resizeHigherMenu = new MenuItem();
		private MenuItem resizeNarrowMenu = new MenuItem();
		private MenuItem resizeWidthMenu = new MenuItem();
		private MenuItem resizeShortMenu = new MenuItem();

		public RVObject(
		)
		{
			editMenu.Text = "properties";
			copyMenu.Text = "copy (CRLT-C)";
			cutMenu.Text = "cut (CRLT-X)";
			pasteMenu.Text = "paste (CRLT-V)";
			sendBackMenu.Text = "send to Back";
			sendFrontMenu.Text = "bring to Front";
			alignMenu.Text = "align";
			resizeMenu.Text = "resize";
			alignLeftMenu.Text = "left";
			alignRightMenu.Text = "right";
			alignTopMenu.Text = "top";
			alignBottomMenu.Text = "bottom";
			resizeHigherMenu.Text = "tallest";
			resizeNarrowMenu.Text = "narrowest";
			resizeWidthMenu.Text = "widest";
			resizeShortMenu.Text = "shortest";
            this.BackColor = Color.White;

			this.MouseDown += new MouseEventHandler(mouseDown);
			this.MouseUp += new MouseEventHandler(mouseUp);
			this.MouseMove += new MouseEventHandler(mouseMoved);
			this.MouseLeave += new EventHandler(this.mouseExit);

			Location = new Point(0, 0);
			Size = new Size(10, 10);
			popup.MenuItems.Add(editMenu);
			popup.MenuItems.Add(copyMenu);
			popup.MenuItems.Add(cutMenu);		
			popup.MenuItems.Add(pasteMenu);		
			popup.MenuItems.Add(sendFrontMenu);		
			popup.MenuItems.Add(sendBackMenu);
			popup.MenuItems.Add(alignMenu);
			popup.MenuItems.Add(resizeMenu);
			this.ContextMenu = popup;
			alignMenu.MenuItems.Add(alignLeftMenu);
			alignMenu.MenuItems.Add(alignRightMenu);
			alignMenu.MenuItems.Add(alignTopMenu);
			alignMenu.MenuItems.Add(alignBottomMenu);
			resizeMenu.MenuItems.Add(resizeHigherMenu);
			resizeMenu.MenuItems.Add(resizeNarrowMenu);
			resizeMenu.MenuItems.Add(resizeWidthMenu);
			resizeMenu.MenuItems.Add(resizeShortMenu);

			alignLeftMenu.Click += new EventHandler(menu_actionPerformed);
			alignRightMenu.Click += new EventHandler(menu_actionPerformed);
			alignTopMenu.Click += new EventHandler(menu_actionPerformed);
			alignBottomMenu.Click += new EventHandler(menu_actionPerformed);
			resizeHigherMenu.Click += new EventHandler(menu_actionPerformed);
			resizeNarrowMenu.Click += new EventHandler(menu_actionPerformed);
			resizeWidthMenu.Click += new EventHandler(menu_actionPerformed);
			resizeShortMenu.Click += new EventHandler(menu_actionPerformed);

			editMenu.Click += new EventHandler(menu_actionPerformed);
			cutMenu.Click += new EventHandler(menu_actionPerformed);
			copyMenu.Click += new EventHandler(menu_actionPerformed);
			pasteMenu.Click += new EventHandler(menu_actionPerformed);
			sendBackMenu.Click += new EventHandler(menu_actionPerformed);
			sendFrontMenu.Click += new EventHandler(menu_actionPerformed);

            // Default name is the type name plus the shared counter; with a type named Box and
            // then one named Label, the first two objects get Box1 and Label2.
            string n = this.GetType().Name;
            if (n.IndexOf("SELTANIA.RReportVB.") == 0) n = n.Substring(24, n.Length);
			robject.name = n + nextnumber;
			nextnumber++;
		}

		public bool getDBAware()
		{
			return DBAware;
		}
		public string getPropName()
		{
			return robject.name;
		}
		public double getPropX()
		{
			return robject.x;
		}
		public double getPropY()
		{
			return robject.y;
		}
		public double getPropWidth()
		{
			return robject.width;
		}
		public double getPropHeight()
		{
			return robject.height;
		}
		/// <summary>
		/// When the name starts with the type name, its numeric suffix moves the counter ahead;
		/// "Box7" with a counter of 3 sets it to 8, and a non-numeric suffix parses as 0 and
		/// changes nothing.
		/// </summary>
		public void setPropName(string n)
		{
			robject.name = n;
            if (n.IndexOf(this.GetType().Name) == 0)
			{
				int l = 0;
				try
				{
                    l = Convert.ToInt32(n.Substring(this.GetType().Name.Length));
				}
				catch (Exception e)
				{
					l = 0;
					Console.WriteLine(e.Message);
				}
				if (l >= nextnumber) nextnumber = l + 1;
			}
		}

		public bool getPropConstant()
		{
			if (robject == null) return false;
			return robject.isConstant();
		}
		public void setPropConstant(bool b)
		{
			if (robject == null) return;
			robject.setConstant(b);
		}
		/// <summary>
		/// Stores the unit value and its pixel equivalent; a resolution of 40 and p of 2.5 give
		/// xpixels of 100.
		/// </summary>
		public void setPropX(double p)
		{
			if (robject != null) robject.x = p;
			xpixels = area.report.getPropResolution() * p;
		}
		public void setPropY(double p)
		{
			if (robject != null) robject.y = p;
			ypixels = area.report.getPropResolution() * p;
		}
		public void setPropWidth(double p)
		{
			if (robject != null) robject.width = p;
			wpixels = area.report.getPropResolution() * p;
		}
		public void setPropHeight(double p)
		{
			if (robject != null) robject.height = p;
			hpixels = area.report.getPropResolution() * p;
		}

		/// <summary>
		/// Inverse of the setters: divides the pixel geometry by the resolution so robject matches
		/// what was dragged on screen. Call it before showing properties or exporting.
		/// </summary>
		public void updateCM()
		{
			robject.x = xpixels / area.report.getPropResolution();
			robject.y = ypixels / area.report.getPropResolution();
			robject.width = wpixels / area.report.getPropResolution();
			robject.height = hpixels / area.report.getPropResolution();
		}
		/// <summary>
		/// Background painting is skipped, so only what OnPaint draws appears.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{ 
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics g = e.Graphics;
			int x = (int)xpixels;
			int y = (int)ypixels;
			int w = (int)wpixels;
			int h = (int)hpixels;
            // Location and Size are reapplied from the pixel fields on every paint, so pixel
            // changes take effect at the next paint.
            Location = new Point(x, y);
			Size = new Size(w, h);
			// w - 1 and h - 1 keep the right and bottom border lines inside the client area.
			if (drawBorder) g.DrawRectangle(Pens.DarkGray, new Rectangle(0, 0, w - 1, h - 1));
			if (drawName) using (System.Drawing.Font f = new System.Drawing.Font("Arial", 11)) g.DrawString(robject.name, f, Brushes.Black, selectRec, 2);

			// Selection shows as four black squares of selectRec pixels, one in each corner.
			if (selected)
			{
				g.FillRectangle(Brushes.Black, new Rectangle(0, 0, selectRec, selectRec));
				g.FillRectangle(Brushes.Black, new Rectangle(w - selectRec, 0, selectRec, selectRec));
				g.FillRectangle(Brushes.Black, new Rectangle(0, h - selectRec, selectRec, selectRec));
				g.FillRectangle(Brushes.Black, new Rectangle(w - selectRec, h - selectRec, selectRec, selectRec));
			}
		}

		private void refresh()
		{
			area.refresh();
		}

		/// <summary>
		/// Leaving the panel ends any drag or resize, even if the button is still down.
		/// </summary>
		private void mouseExit(object sender, EventArgs e)
		{
			resizing = false;
            dragging = false;
            this.Cursor =  defCursor;
		}
		private void mouseMoved(object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;


			startResizing = false;

			// A drag starts only after the pointer moves more than 2 pixels on either axis from
			// the press point; dx of 3 starts it, dx of 2 does not.
			if (startDragging)
			{
				int dx = e.X - startDragx;
				int dy = e.Y - startDragy;
				if (dx > 2 || dx < -2 || dy > 2 || dy < -2)
				{
					dragging = true;
					startDragging = false;
					startResizing = false;
					resizing = false;
				}
			}
			if (dragging && !resizing)
			{
				selected = true;
				// The offset is measured from the press point each time, not from the previous
				// move.
				int dx = e.X - startDragx;
				int dy = e.Y - startDragy;
				area.moveSelected(dx, dy);
			}
			if (!dragging && resizing)
			{
				// Resize deltas run from the last recorded point, and that point advances only on
				// the axes being resized.
				area.resizeSelected(resizeIncx, resizeIncy, e.X - resizex, e.Y - resizey);
				if (resizeIncx) resizex = e.X;
				if (resizeIncy) resizey = e.Y;
			}
			// While selected and idle, hovering picks the resize mode. With wpixels 50 and
			// selectRec 4, x above 46 is the right band (width only); the bottom band changes
			// height only; the corner changes both.
			if (!resizing && selected && !dragging)
			{
				resizex = x;
				resizey = y;
				resizeIncx = true;
				resizeIncy = true;
				if (x > wpixels - selectRec && y > hpixels - selectRec)
				{
					Cursor = Cursors.SizeNWSE;
					startResizing = true;
				}
				else if (x > wpixels - selectRec)
				{
					Cursor = Cursors.SizeWE;
					startResizing = true;
					resizeIncy = false;
				}
				else if (y > hpixels - selectRec)
				{
					Cursor = Cursors.SizeNS;
					startResizing = true;
					resizeIncx = false;
				}
				if (!startResizing && Cursor != defCursor)
				{
					Cursor = defCursor;
				}
			}
		}
		
		/// <summary>
		/// Only the left button acts; right clicks are left to the context menu.
		/// </summary>
		private void mouseDown(object sender, MouseEventArgs e)
		{
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			area.Focus();
			area.report.setSelectedArea(area.areaPanel);
            
            // A double click opens the properties form instead of changing the selection.
            if (e.Clicks > 1)
			{//double click brings up .....
				viewProps();
			}
			else
			{
				// Without shift, the area clears all selections first; this object's selection
				// then toggles from its state before the clear.
				bool prevSelected = selected;
                if (!area.report.shiftPressed) area.deSelect();

				selected = !prevSelected;
				if (!area.menuPopupShowing)
				{
					// A pending resize from the last hover becomes an active one, and resizing
					// always forces selection.
					if (startResizing) resizing = true;
					if (resizing) selected = true;
					// An open properties form is switched to this object, with its units refreshed
					// first.
					if (propertiesF.Visible)
					{
                        if (propertiesF.currentObject != this)
                        {
                            updateCM();
                            propertiesF.setObject(this);
                        }
					}
				}
				// Dragging is armed only when the press is outside the right and bottom resize
				// bands.
				if (e.X < wpixels - selectRec && e.Y < hpixels - selectRec && !dragging)
				{
					startDragging = true;
					startDragx = e.X;
					startDragy = e.Y;
					draggedObject = this;
				}

				area.menuPopupShowing = false;
				refresh();
			}
		}

		/// <summary>
		/// Clears the shift state, syncs units from pixels, then points the shared form at this
		/// object and shows it.
		/// </summary>
		public void viewProps()
		{
			area.report.shiftPressed = false;
			updateCM();
			propertiesF.setObject(this);
			if (!propertiesF.Visible) propertiesF.Show();
		}

		private void mouseUp(object sender, MouseEventArgs e)
		{
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            if (dragging || resizing)
            {
                // Only a drag snaps to the grid; a resize keeps its exact size.
                if (dragging) area.alignSelectedToGrid();
                area.refresh();
                if (propertiesF.Visible)
                {
                    updateCM();
                    propertiesF.setObject(this);
                }
            }
            dragging = false;
            startDragging = false;

            if (resizing)
            {
                this.Cursor =  defCursor;
                resizing = false;
            }
		}

		/// <summary>
		/// Every command clears the report's shift flag. Cut, copy and the send commands first mark
		/// this object selected so the area operation includes it; paste, align and resize act on
		/// the current selection as it is. Cut is copy followed by delete.
		/// </summary>
		private void menu_actionPerformed(object sender, EventArgs e)
		{
			if (sender == cutMenu)
			{
				area.report.shiftPressed = false;
				selected = true;
				area.copySelected();
				area.delSelected();
			}
			if (sender == copyMenu)
			{
				area.report.shiftPressed = false;
				selected = true;
				area.copySelected();
			}
			if (sender == sendBackMenu)
			{
				area.report.shiftPressed = false;
				selected = true;
				area.sendBackSelected();
			}
			if (sender == sendFrontMenu)
			{
                Console.WriteLine("Send fortn");
                area.report.shiftPressed = false;
				selected = true;
				area.sendFrontSelected();
			}
			if (sender == pasteMenu)
			{
				area.report.shiftPressed = false;
				area.pasteSelected();
			}
			if (sender == alignLeftMenu)
			{
				area.report.shiftPressed = false;
				area.alignSelected("LEFT");
			}
			if (sender == alignRightMenu)
			{
				area.report.shiftPressed = false;
				area.alignSelected("RIGHT");
			}
			if (sender == alignTopMenu)
			{
				area.report.shiftPressed = false;
				area.alignSelected("TOP");
			}
			if (sender == alignBottomMenu)
			{
				area.report.shiftPressed = false;
				area.alignSelected("BOTTOM");
			}
			if (sender == resizeWidthMenu)
			{
				area.report.shiftPressed = false;
				area.alignSizeSelected("WIDER");
			}
			if (sender == resizeShortMenu)
			{
				area.report.shiftPressed = false;
				area.alignSizeSelected("SHORTER");
			}
			if (sender == resizeHigherMenu)
			{
				area.report.shiftPressed = false;
				area.alignSizeSelected("HIGHER");
			}
			if (sender == resizeNarrowMenu)
			{
				area.report.shiftPressed = false;
				area.alignSizeSelected("NARROWER");
			}
			if (sender == editMenu) viewProps();
		}

		/// <summary>
		/// Copies the unit geometry, constant flag, name and field name. The name goes through
		/// setPropName, so the copy has the same name as the source and the counter is updated.
		/// Subclasses override this to copy their own fields.
		/// </summary>
		internal virtual void cloneFields(RVObject copy)
		{
			copy.robject.x = robject.x;
			copy.robject.y = robject.y;
			copy.robject.width = robject.width;
			copy.robject.height = robject.height;
			copy.robject.setConstant(robject.isConstant());
			copy.setPropName(getPropName());
			copy.robject.fieldName = robject.fieldName;
		}
		/// <summary>
		/// Needs a parameterless constructor on the runtime type; constructing one also takes a
		/// number from the naming counter before the name is overwritten. Logs and returns null on
		/// failure.
		/// </summary>
		public Object clone()
		{
			try
			{
                Object o = System.Activator.CreateInstance(this.GetType() );
				cloneFields((RVObject) o);
				return o;
			}
			catch (Exception e)
			{
				Console.WriteLine("Error cloning: " + e.Message);
			}
			return null;
		}

		/// <summary>
		/// robject receives every pair first; the geometry keys then also go through the setters so
		/// the pixel fields follow, which requires area to be set.
		/// </summary>
		public void importLine(string key, string val)
		{
            if (robject != null) robject.importLine(key, val);
            if (key.CompareTo("NAME") == 0) setPropName(val);
            if (key.CompareTo("HEIGHT") == 0) setPropHeight(SELTANIA.RReport.Util.ToDouble(val));
            if (key.CompareTo("WIDTH") == 0) setPropWidth(SELTANIA.RReport.Util.ToDouble(val));
            if (key.CompareTo("X") == 0) setPropX(SELTANIA.RReport.Util.ToDouble(val));
            if (key.CompareTo("Y") == 0) setPropY(SELTANIA.RReport.Util.ToDouble(val));
        }
		/// <summary>
		/// Syncs units from pixels first. Each key is padded to eight characters before '=', and
		/// booleans are written as 1 or 0. Errors are logged and rethrown.
		/// </summary>
		public virtual void export(StreamWriter o)
		{
			try
			{
				updateCM();
				o.WriteLine("NAME    =" + getPropName());
				o.WriteLine("FNAME   =" + robject.fieldName);
				o.WriteLine("HEIGHT  =" + SELTANIA.RReport.Util.ToString(getPropHeight()));
				o.WriteLine("WIDTH   =" + SELTANIA.RReport.Util.ToString(getPropWidth()));
				o.WriteLine("X       =" + SELTANIA.RReport.Util.ToString(getPropX()));
				o.WriteLine("Y       =" + SELTANIA.RReport.Util.ToString(getPropY()));
                string t = "";
				if (robject.isConstant()) t = "1"; else t = "0";
				o.WriteLine("CONSTANT=" + t);
				if (robject.isVisible()) t = "1"; else t = "0";
				o.WriteLine("VISIBLE =" + t);
				if (robject.selectable) t = "1"; else t = "0";
				o.WriteLine("SELECTAB=" + t);
				if (robject.getActivateAction()) t = "1"; else t = "0";
				o.WriteLine("ACTION  =" + t);
				o.WriteLine("TOOLTIP =" + robject.tooltip);
				o.WriteLine("HTMLLINK=" + robject.DHTMLLink);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error exporting object " + robject.name + " " + e.Message);
				throw;
			}
		}

		/// <summary>
		/// Produces name|styles|size. Styles are run together with no separator, so a bold italic
		/// Arial gives "Arial|BOLDITALIC|" followed by the size; no style at all gives PLAIN.
		/// </summary>
		public static string fontTostring(Font f)
		{
			string fn = f.Name;
			string fs = "" + Util.ToString(f.Size);
			string fst = "";
			if (f.Bold) fst = fst + "BOLD";
			if (f.Italic) fst = fst + "ITALIC";
			if (f.Underline) fst = fst + "UNDERLINE";
			if (f.Strikeout) fst = fst + "STRIKEOUT";
			if (fst.Length == 0) fst = "PLAIN";
			return fn + "|" + fst + "|" + fs;
		}

		/// <summary>
		/// Packs R, G and B into one int, drops alpha, and writes lowercase hex without leading
		/// zeros; R 255, G 0, B 16 gives 16711696, which is "0xff0010", and pure blue gives "0xff".
		/// </summary>
		public static string colorTostring(Color c)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			int rgb = r * 256 * 256 + g * 256 + b;
			String h = "0x" + Convert.ToString(rgb, 16);
			return h;
		}

        public string getPropDB_sel_field()
        {
            return robject.fieldName;
        }
        public void setPropDB_sel_field(string n)
        {
            robject.fieldName = n;
        }

        /// <summary>
        /// Always reports index 0; the setter below uses the index to pick a field name from the
        /// area's list.
        /// </summary>
        public  int getPropDB_list_fields()
        {
            return 0;
        }
        public string[] getListDB_list_fields()
        {
            return area.areaPanel.getListOfFields();
        }
        /// <summary>
        /// n must be a valid index into the area's field list; an empty entry leaves fieldName
        /// unchanged.
        /// </summary>
        public void setPropDB_list_fields(int n)
        {
            string[] tlist = area.areaPanel.getListOfFields();
            if (tlist[n].Length > 0) robject.fieldName = tlist[n];
        }

        /// <summary>
        /// These accessors fall back to false or an empty string when robject is null, and their
        /// setters then do nothing.
        /// </summary>
        public bool getPropVisible()
        {
            if (robject == null) return false;
            return robject.isVisible();
        }
        public void setPropVisible(bool b)
        {
            if (robject == null) return;
            robject.setVisible(b);
        }

        public bool getPropSelectable()
        {
            if (robject == null) return false;
            return robject.selectable;
        }
        public void setPropSelectable(bool b)
        {
            if (robject == null) return;
            robject.selectable = b;
        }

        public bool getPropActivate_Action()
        {
            if (robject == null) return false;
            return robject.getActivateAction();
        }
        public void setPropActivate_Action(bool b)
        {
            if (robject == null) return;
            robject.setActivateAction(b);
        }

        public string getPropDHTML_link()
        {
            if (robject == null) return "";
            return robject.DHTMLLink;
        }
        public void setPropDHTML_link(string s)
        {
            if (robject == null) return;
            robject.DHTMLLink = s;
        }

    }
}
