// Stand-in for the area of SELTANIA.RReport, the maker's runtime library, which is not to be had.
using System;
using System.Drawing;

namespace SELTANIA.RReport
{
	public class RArea
	{
		public const int AREA_DETAIL = 1;
		public const int AREA_REPORT_HEADER = 2;
		public const int AREA_PAGE_HEADER = 4;
		public const int AREA_REPORT_FOOTER = 8;
		public const int AREA_PAGE_FOOTER = 16;
		public const int AREA_BACKGROUND = 32;
		public const int AREA_GROUP_HEADER = 64;
		public const int AREA_GROUP_FOOTER = 128;
		public const int AREA_GROUP_DETAIL = 256;

		public double marginTop = 0, marginBottom = 0, marginLeft = 0, marginRight = 0;
		public double height = 1.5, layoutHeight = 1.5, width = 19;
		public bool newPage = false;
		public int testRepetitions = 0;
		public int columns = 1;
		public Vector items = new Vector();

		private string name = "";
		private int areaType = AREA_DETAIL;
		private RArea linkedArea = null, headerArea = null, groupHeaderArea = null, groupFooterArea = null;
		private RSource dataSource = null;
		private string[] groupByFields = null;
		private int frameType = 0;
		private RLineStyle frameStyle = new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL);
		private double[] grid = null;
		private RLineStyle gridStyle = new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL);
		private bool horizontalGrid = false;
		private Color background = Color.White;

		public string getName() { return name; }
		public void setName(string n) { name = n; }
		public int getAreaType() { return areaType; }
		public void setAreaType(int t) { areaType = t; }
		public RArea getLinkedArea() { return linkedArea; }
		public void setLinkedArea(RArea a) { linkedArea = a; }
		public RArea getHeaderArea() { return headerArea; }
		public void setHeaderArea(RArea a) { headerArea = a; }
		public RArea getGroupHeaderArea() { return groupHeaderArea; }
		public void setGroupHeaderArea(RArea a) { groupHeaderArea = a; }
		public RArea getGroupFooterArea() { return groupFooterArea; }
		public void setGroupFooterArea(RArea a) { groupFooterArea = a; }
		public string[] getGroupByFields() { return groupByFields; }
		public void setGroupByFields(string[] f) { groupByFields = f; }
		public RSource getDataSource() { return dataSource; }
		public void setDataSource(RSource s) { dataSource = s; }
		public int getFrameType() { return frameType; }
		public void setFrameType(int t) { frameType = t; }
		public RLineStyle getFrameStyle() { return frameStyle; }
		public double[] getGrid() { return grid; }
		public void setGrid(double[] g) { grid = g; }
		public RLineStyle getGridStyle() { return gridStyle; }
		public bool getHorizontalGrid() { return horizontalGrid; }
		public void setHorizontalGrid(bool b) { horizontalGrid = b; }
		public Color getBackground() { return background; }
		public void setBackground(Color c) { background = c; }

		public void add(RObject o) { items.addElement(o); }
		public void add(RObject o, bool b) { items.addElement(o); }

		/** draws background, grid and frame of a piece of the area h pixels high **/
		public void print(Graphics g, int x, int y, int w, int h, int resolution)
		{
			if (background.ToArgb() != Color.White.ToArgb()) g.FillRectangle(new SolidBrush(background), x, y, w, h);
			if (grid != null)
				for (int i=0; i<grid.Length; i++)
				{
					int gx = x + (int) (grid[i] * resolution);
					g.DrawLine(gridStyle.getPen(), gx, y, gx, y + h);
				}
			if (horizontalGrid) g.DrawLine(gridStyle.getPen(), x, y + h - 1, x + w, y + h - 1);
			if (frameType > 0) g.DrawRectangle(frameStyle.getPen(), x, y, w - 1, h - 1);
		}

		public void importLine(string key, string val)
		{
			if (key == "NAME") name = val;
			if (key == "HEIGHT") { height = Util.ToDouble(val); layoutHeight = height; }
			if (key == "WIDTH") width = Util.ToDouble(val);
			if (key == "TESTING") testRepetitions = Convert.ToInt32(val);
			if (key == "COLUMNS") columns = Convert.ToInt32(val);
			if (key == "NEWPAGE") newPage = val == "1";
			if (key == "ATYPE") areaType = Convert.ToInt32(val);
			if (key == "FRTYPE") frameType = Convert.ToInt32(val);
			if (key == "FRCOLOR") frameStyle.setColor(Util.toColor(val));
			if (key == "FRSTYLE") frameStyle.setType(Convert.ToInt32(val));
			if (key == "FRWIDTH") frameStyle.setWidth((int) Util.ToDouble(val));
			if (key == "GRID") grid = RObject.convertDoubleList(val);
			if (key == "GRCOLOR") gridStyle.setColor(Util.toColor(val));
			if (key == "GRSTYLE") gridStyle.setType(Convert.ToInt32(val));
			if (key == "GRWIDTH") gridStyle.setWidth((int) Util.ToDouble(val));
			if (key == "HGRID") horizontalGrid = val == "1";
			if (key == "BCOLOR") background = Util.toColor(val);
		}
	}
}
