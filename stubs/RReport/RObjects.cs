// Stand-in for the report objects of SELTANIA.RReport, the maker's runtime library, which is not to be had.
// Written from the designer's calls: only the members it uses, drawing each object with System.Drawing.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace SELTANIA.RReport
{
	public class Vector : ArrayList
	{
		public int size() { return Count; }
		public object elementAt(int i) { return this[i]; }
		public void addElement(object o) { Add(o); }
		public void removeAllElements() { Clear(); }
	}

	public class Util
	{
		public static double ToDouble(string s)
		{
			return double.Parse(s.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
		}

		public static string ToString(double d)
		{
			return d.ToString(CultureInfo.InvariantCulture);
		}

		/** "a=1;b=2" gives {{"a","1"},{"b","2"}} **/
		public static string[][] stringToArray2D(string s, string rowSep, string colSep)
		{
			if (s == null || s.Trim().Length == 0) return new string[0][];
			string[] rows = s.Split(new string[] {rowSep}, StringSplitOptions.RemoveEmptyEntries);
			string[][] r = new string[rows.Length][];
			for (int i=0; i<rows.Length; i++)
				r[i] = rows[i].Split(new string[] {colSep}, 2, StringSplitOptions.None);
			return r;
		}

		public static Color toColor(string s)
		{
			s = s.Trim();
			if (s.StartsWith("0x")) s = s.Substring(2);
			return Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(s, 16)));
		}

		public static Font toFont(string s)
		{
			string[] p = s.Split('|');
			FontStyle st = FontStyle.Regular;
			if (p[1].IndexOf("BOLD") >= 0) st = st | FontStyle.Bold;
			if (p[1].IndexOf("ITALIC") >= 0) st = st | FontStyle.Italic;
			if (p[1].IndexOf("UNDERLINE") >= 0) st = st | FontStyle.Underline;
			if (p[1].IndexOf("STRIKEOUT") >= 0) st = st | FontStyle.Strikeout;
			return new Font(p[0], (float) ToDouble(p[2]), st);
		}
	}

	public class RLineStyle
	{
		public const int LINE_NORMAL = 1;
		public const int LINE_DASHED = 2;
		public const int LINE_DOTS = 3;
		private int width;
		private Color color;
		private int type;

		public RLineStyle(int w, Color c, int t) { width = w; color = c; type = t; }
		public int getWidth() { return width; }
		public void setWidth(int w) { width = w; }
		public Color getColor() { return color; }
		public void setColor(Color c) { color = c; }
		public int getType() { return type; }
		public void setType(int t) { type = t; }

		public Pen getPen()
		{
			Pen p = new Pen(color, Math.Max(width, 1));
			if (type == LINE_DASHED) p.DashStyle = DashStyle.Dash;
			if (type == LINE_DOTS) p.DashStyle = DashStyle.Dot;
			return p;
		}
	}

	public class RImageFile
	{
		private string location;
		private Image image = null;

		public RImageFile(string f) { location = f; }
		public string getUrlLocation() { return location; }
		public string getName() { return location; }
		public bool getLoaded() { return image != null; }
		public Image getImage() { return image; }
		public void setImage(string n, Image im) { location = n; image = im; }

		public void loadImage()
		{
			try { image = Image.FromFile(location); }
			catch (Exception e) { Console.WriteLine("Error loading image " + location + ": " + e.Message); }
		}
	}

	public class RObject
	{
		public string name = "";
		public double x = 0, y = 0, width = 2, height = 0.7;
		public string fieldName = "";
		public string tooltip = "";
		public string DHTMLLink = "";
		public bool selectable = false;
		private bool constant = false, visible = true, activateAction = false;
		private object defaultValue = null;
		// size and position in pixels, set by convertToPixels
		public int px, py, pw, ph;

		public bool isConstant() { return constant; }
		public void setConstant(bool b) { constant = b; }
		public bool isVisible() { return visible; }
		public void setVisible(bool b) { visible = b; }
		public bool getActivateAction() { return activateAction; }
		public void setActivateAction(bool b) { activateAction = b; }
		public object getdefaultValue() { return defaultValue; }
		public void setdefaultValue(object o) { defaultValue = o; }

		public virtual void convertToPixels(int resolution)
		{
			px = (int) (x * resolution);
			py = (int) (y * resolution);
			pw = (int) (width * resolution);
			ph = (int) (height * resolution);
		}

		/** draws the object with its top left corner at x,y **/
		public virtual void print(Graphics g, int x, int y, object value) { }

		public virtual void importLine(string key, string val)
		{
			if (key == "NAME") name = val;
			if (key == "FNAME") fieldName = val;
			if (key == "X") x = Util.ToDouble(val);
			if (key == "Y") y = Util.ToDouble(val);
			if (key == "WIDTH") width = Util.ToDouble(val);
			if (key == "HEIGHT") height = Util.ToDouble(val);
			if (key == "CONSTANT") constant = val == "1";
			if (key == "VISIBLE") visible = val == "1";
			if (key == "SELECTAB") selectable = val == "1";
			if (key == "ACTION") activateAction = val == "1";
			if (key == "TOOLTIP") tooltip = val;
			if (key == "HTMLLINK") DHTMLLink = val;
		}

		public static string[] convertList(string s)
		{
			return s.Split('|');
		}

		public static double[] convertDoubleList(string s)
		{
			string[] l = convertList(s);
			double[] d = new double[l.Length];
			for (int i=0; i<l.Length; i++) d[i] = Util.ToDouble(l[i]);
			return d;
		}

		/** draws the text aligned 0 right, 1 left, 2 center in r; multiLine keeps its line breaks **/
		internal static void drawText(Graphics g, string s, Font f, Color c, int align, bool multiLine, Rectangle r)
		{
			// at a point: Mono's printing draws nothing more after a text drawn in a rectangle
			StringFormat sf = new StringFormat();
			sf.Alignment = align == 0 ? StringAlignment.Far : (align == 2 ? StringAlignment.Center : StringAlignment.Near);
			if (!multiLine) s = s.Replace("\r", "").Replace("\n", " ");
			g.DrawString(s, f, new SolidBrush(c), new PointF(align == 0 ? r.Right : (align == 2 ? r.X + r.Width / 2f : r.X), r.Y), sf);
		}
	}

	public class RField : RObject
	{
		public Font FontType = new Font("Arial", 10);
		public Color FontColor = Color.Black;
		public int Align = 1;
		public string format = "";
		public bool Expand = false, Compress = false, multiLine = false, evaluateExpression = false;
		public int rotation = 0, totalFunctionsScope = 0, maxChars = 0;

		/** the text printed for a value: formatted and cut to maxChars **/
		public string getText(object value)
		{
			string s = value == null ? "" : value.ToString();
			double d;
			if (format.Length > 0)
			{
				if (value is IFormattable) s = ((IFormattable) value).ToString(format, CultureInfo.InvariantCulture);
				else if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) s = d.ToString(format, CultureInfo.InvariantCulture);
			}
			if (maxChars > 0 && s.Length > maxChars) s = s.Substring(0, maxChars);
			return s;
		}

		public override void print(Graphics g, int x, int y, object value)
		{
			drawText(g, getText(value), FontType, FontColor, Align, multiLine, new Rectangle(x, y, pw, ph + 2));
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "FCOLOR") FontColor = Util.toColor(val);
			if (key == "FONT") FontType = Util.toFont(val);
			if (key == "FORMAT") format = val;
			if (key == "VALUE") setdefaultValue(val);
			if (key == "ALIGN") Align = Convert.ToInt32(val);
			if (key == "MAXCHAR") maxChars = Convert.ToInt32(val);
			if (key == "TOTALFUN") totalFunctionsScope = Convert.ToInt32(val);
			if (key == "MULTILIN") multiLine = val == "1";
			if (key == "EXPAND") Expand = val == "1";
			if (key == "COMPRESS") Compress = val == "1";
			if (key == "EVAL") evaluateExpression = val == "1";
		}
	}

	public class RCheck : RObject
	{
		public string imageHTMLTrue = "";
		public string imageHTMLFalse = "";
		private RImageFile trueImage = null, falseImage = null;

		public RImageFile getTrueImage() { return trueImage; }
		public void setTrueImage(RImageFile i) { trueImage = i; }
		public RImageFile getFalseImage() { return falseImage; }
		public void setFalseImage(RImageFile i) { falseImage = i; }

		public static bool isTrue(object value)
		{
			if (value is bool) return (bool) value;
			string s = value == null ? "" : value.ToString().Trim().ToUpper();
			return s == "1" || s == "TRUE" || s == "Y" || s == "YES";
		}

		public override void print(Graphics g, int x, int y, object value)
		{
			bool b = isTrue(value);
			RImageFile im = b ? trueImage : falseImage;
			if (im != null && im.getImage() != null)
			{
				g.DrawImage(im.getImage(), x, y, pw, ph);
				return;
			}
			Pen p = new Pen(Color.Black);
			g.DrawRectangle(p, x + 2, y + 2, pw - 5, ph - 5);
			if (b)
			{
				g.DrawLine(p, x + 4, y + 4, x + pw - 5, y + ph - 5);
				g.DrawLine(p, x + pw - 5, y + 4, x + 4, y + ph - 5);
			}
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "VALUE") setdefaultValue(val == "1");
			if (key == "HTMLTRUE") imageHTMLTrue = val;
			if (key == "HTMLFALS") imageHTMLFalse = val;
			if (key == "IMAGTRUE") { trueImage = new RImageFile(val); trueImage.loadImage(); }
			if (key == "IMAGFALS") { falseImage = new RImageFile(val); falseImage.loadImage(); }
		}
	}

	public class RCombo : RObject
	{
		public object Values = new object[0];
		public string[] Keys = new string[0];
		public Font FontType = new Font("Arial", 10);
		public Color FontColor = Color.Black;
		public Font KeyFontType = new Font("Arial", 10);
		public Color KeyFontColor = Color.Black;
		public int Align = 1;
		public bool printKey = false;

		/** the value shown for a key, or the key itself when it has none **/
		public string getText(object key)
		{
			string k = key == null ? "" : key.ToString();
			int i = Array.IndexOf(Keys, k);
			if (printKey || i < 0 || i >= ((object[]) Values).Length) return k;
			return "" + ((object[]) Values)[i];
		}

		public override void print(Graphics g, int x, int y, object value)
		{
			drawText(g, getText(value), printKey ? KeyFontType : FontType, printKey ? KeyFontColor : FontColor, Align, false, new Rectangle(x, y, pw, ph + 2));
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "FCOLOR") FontColor = Util.toColor(val);
			if (key == "FONT") FontType = Util.toFont(val);
			if (key == "KFCOLOR") KeyFontColor = Util.toColor(val);
			if (key == "KFONT") KeyFontType = Util.toFont(val);
			if (key == "ALIGN") Align = Convert.ToInt32(val);
			if (key == "KEYS") Keys = convertList(val);
			if (key == "VALUES") Values = convertList(val);
			if (key == "VALUE") setdefaultValue(val);
			if (key == "KEY") printKey = val == "1";
		}
	}

	public class RLine : RObject
	{
		public RLineStyle Style = new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL);
		public Color color = Color.Black;
		public int lineDirection = 1;

		public override void print(Graphics g, int x, int y, object value)
		{
			Pen p = Style.getPen();
			if (lineDirection == 0) g.DrawLine(p, x, y, x + pw, y + ph);
			if (lineDirection == 1) g.DrawLine(p, x, y + ph / 2, x + pw, y + ph / 2);
			if (lineDirection == 2) g.DrawLine(p, x + pw / 2, y, x + pw / 2, y + ph);
			if (lineDirection == 3) g.DrawLine(p, x, y + ph, x + pw, y);
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "COLOR") { color = Util.toColor(val); Style.setColor(color); }
			if (key == "STYLE") Style.setType(Convert.ToInt32(val));
			if (key == "SWIDTH") Style.setWidth((int) Util.ToDouble(val));
			if (key == "DIR") lineDirection = Convert.ToInt32(val);
		}
	}

	public class RRectangle : RObject
	{
		public RLineStyle Style = new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL);
		public Color color = Color.Black;
		public Color fillColor = Color.White;
		public bool fill = false;

		public override void print(Graphics g, int x, int y, object value)
		{
			if (fill) g.FillRectangle(new SolidBrush(fillColor), x, y, pw - 1, ph - 1);
			g.DrawRectangle(Style.getPen(), x, y, pw - 1, ph - 1);
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "FCOLOR") fillColor = Util.toColor(val);
			if (key == "COLOR") { color = Util.toColor(val); Style.setColor(color); }
			if (key == "STYLE") Style.setType(Convert.ToInt32(val));
			if (key == "SWIDTH") Style.setWidth((int) Util.ToDouble(val));
			if (key == "FILL") fill = val == "1";
		}
	}

	public class RPicture : RObject
	{
		public RImageFile currentImage = new RImageFile("");
		public string ImageHTMLAddress = "";
		public bool scale = true;

		public override void print(Graphics g, int x, int y, object value)
		{
			Image im = value as Image;
			if (im == null) im = currentImage.getImage();
			if (im == null) return;
			if (scale) g.DrawImage(im, x, y, pw, ph);
			else g.DrawImage(im, new Rectangle(x, y, pw, ph), new Rectangle(0, 0, pw, ph), GraphicsUnit.Pixel);
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "VALUE")
			{
				currentImage = new RImageFile(val);
				currentImage.loadImage();
				if (currentImage.getLoaded()) setdefaultValue(currentImage.getImage());
			}
			if (key == "HTMLI") ImageHTMLAddress = val;
			if (key == "SCALE") scale = val == "1";
		}
	}

	public class RPageBreak : RObject
	{
	}
}
