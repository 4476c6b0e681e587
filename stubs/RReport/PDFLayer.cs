// Stand-in for the PDF and HTML export of SELTANIA.RReport, the maker's runtime library, which is not to be had.
// PDFLayer writes the laid-out pages as a PDF: texts in Helvetica, lines and rectangles as paths, the other
// objects as JPEG images. HTMLLayer writes them as positioned HTML with the images in exportImagesFormat.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace SELTANIA.RReport
{
	public class PDFLayer
	{
		private ArrayList objs = new ArrayList();
		private static Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");

		private int add(string s) { return add(latin1.GetBytes(s)); }
		private int add(byte[] b) { objs.Add(b); return objs.Count; }

		private static string n(double d) { return d.ToString("0.##", CultureInfo.InvariantCulture); }
		private static string rgb(Color c) { return n(c.R / 255.0) + " " + n(c.G / 255.0) + " " + n(c.B / 255.0); }

		private int addStream(string dict, byte[] data)
		{
			MemoryStream m = new MemoryStream();
			byte[] h = latin1.GetBytes("<< " + dict + " /Length " + data.Length + " >>\nstream\n");
			m.Write(h, 0, h.Length);
			m.Write(data, 0, data.Length);
			h = latin1.GetBytes("\nendstream");
			m.Write(h, 0, h.Length);
			return add(m.ToArray());
		}

		/** an object drawn on its own bitmap, scale times its pixel size **/
		internal static Bitmap render(RObject o, object value, int scale, Color back)
		{
			Bitmap b = new Bitmap(Math.Max(o.pw * scale, 1), Math.Max(o.ph * scale, 1));
			Graphics g = Graphics.FromImage(b);
			g.Clear(back);
			g.ScaleTransform(scale, scale);
			o.print(g, 0, 0, value);
			g.Dispose();
			return b;
		}

		public void write(Report r, string file)
		{
			double k = 72.0 / 2.54 / r.getResolution();
			double H = r.getPageHeightPixels() * k;
			add("<< /Type /Catalog /Pages 2 0 R >>");
			add("");
			add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
			add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
			Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
			measure.PageUnit = GraphicsUnit.Point;
			string kids = "";
			for (int p=0; p<r.getPageCount(); p++)
			{
				StringBuilder c = new StringBuilder();
				string images = "";
				c.Append(rgb(r.getPageBackground()) + " rg 0 0 " + n(r.getPageWidthPixels() * k) + " " + n(H) + " re f\n");
				foreach (RObjectInstance oi in ((RPage) r.pages.elementAt(p)).objects)
				{
					double x = oi.x * k, y = H - oi.y * k;
					if (oi.area != null)
					{
						double w = (r.getPageWidthPixels() - (r.marginLeft + r.marginRight) * r.getResolution()) * k, h = oi.height * k;
						if (oi.area.getBackground().ToArgb() != Color.White.ToArgb())
							c.Append(rgb(oi.area.getBackground()) + " rg " + n(x) + " " + n(y - h) + " " + n(w) + " " + n(h) + " re f\n");
						if (oi.area.getFrameType() > 0)
							c.Append(rgb(oi.area.getFrameStyle().getColor()) + " RG " + n(x) + " " + n(y - h) + " " + n(w) + " " + n(h) + " re S\n");
						continue;
					}
					RObject o = oi.obj;
					o.convertToPixels(r.getResolution());
					double ow = o.pw * k, oh = o.ph * k;
					if (o is RField || o is RCombo)
					{
						Font f = o is RField ? ((RField) o).FontType : (((RCombo) o).printKey ? ((RCombo) o).KeyFontType : ((RCombo) o).FontType);
						Color fc = o is RField ? ((RField) o).FontColor : (((RCombo) o).printKey ? ((RCombo) o).KeyFontColor : ((RCombo) o).FontColor);
						int align = o is RField ? ((RField) o).Align : ((RCombo) o).Align;
						string s = o is RField ? ((RField) o).getText(oi.value) : ((RCombo) o).getText(oi.value);
						double tx = x, tw = measure.MeasureString(s, f).Width;
						if (align == 0) tx = x + ow - tw;
						if (align == 2) tx = x + (ow - tw) / 2;
						s = s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "").Replace("\n", " ");
						c.Append("BT /F" + (f.Bold ? "2 " : "1 ") + n(f.SizeInPoints) + " Tf " + rgb(fc) + " rg " + n(tx) + " " + n(y - f.SizeInPoints) + " Td (" + s + ") Tj ET\n");
					}
					else if (o is RLine || o is RRectangle)
					{
						RLineStyle st = o is RLine ? ((RLine) o).Style : ((RRectangle) o).Style;
						string dash = st.getType() == RLineStyle.LINE_DASHED ? "[6 3] 0 d " : (st.getType() == RLineStyle.LINE_DOTS ? "[1 2] 0 d " : "[] 0 d ");
						c.Append(rgb(st.getColor()) + " RG " + n(Math.Max(st.getWidth(), 1) * k) + " w " + dash);
						if (o is RRectangle)
						{
							if (((RRectangle) o).fill) c.Append(rgb(((RRectangle) o).fillColor) + " rg " + n(x) + " " + n(y - oh) + " " + n(ow) + " " + n(oh) + " re f ");
							c.Append(n(x) + " " + n(y - oh) + " " + n(ow) + " " + n(oh) + " re S\n");
						}
						else
						{
							int d = ((RLine) o).lineDirection;
							double[] l = d == 1 ? new double[] {x, y - oh / 2, x + ow, y - oh / 2} : d == 2 ? new double[] {x + ow / 2, y, x + ow / 2, y - oh}
								: d == 3 ? new double[] {x, y - oh, x + ow, y} : new double[] {x, y, x + ow, y - oh};
							c.Append(n(l[0]) + " " + n(l[1]) + " m " + n(l[2]) + " " + n(l[3]) + " l S\n");
						}
					}
					else if (!(o is RPageBreak))
					{
						Bitmap b = render(o, oi.value, 3, Color.White);
						MemoryStream m = new MemoryStream();
						b.Save(m, ImageFormat.Jpeg);
						int im = addStream("/Type /XObject /Subtype /Image /Width " + b.Width + " /Height " + b.Height + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", m.ToArray());
						images += " /Im" + im + " " + im + " 0 R";
						c.Append("q " + n(ow) + " 0 0 " + n(oh) + " " + n(x) + " " + n(y - oh) + " cm /Im" + im + " Do Q\n");
					}
				}
				int content = addStream("", latin1.GetBytes(c.ToString()));
				int page = add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + n(r.getPageWidthPixels() * k) + " " + n(H) + "] /Contents " + content
					+ " 0 R /Resources << /Font << /F1 3 0 R /F2 4 0 R >> /XObject <<" + images + " >> >> >>");
				kids += page + " 0 R ";
			}
			objs[1] = latin1.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + r.getPageCount() + " >>");

			FileStream fs = new FileStream(file, FileMode.Create);
			ArrayList offsets = new ArrayList();
			byte[] t = latin1.GetBytes("%PDF-1.4\n");
			fs.Write(t, 0, t.Length);
			for (int i=0; i<objs.Count; i++)
			{
				offsets.Add(fs.Position);
				t = latin1.GetBytes((i + 1) + " 0 obj\n");
				fs.Write(t, 0, t.Length);
				fs.Write((byte[]) objs[i], 0, ((byte[]) objs[i]).Length);
				t = latin1.GetBytes("\nendobj\n");
				fs.Write(t, 0, t.Length);
			}
			long xref = fs.Position;
			StringBuilder xrefTable = new StringBuilder("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
			foreach (long o in offsets) xrefTable.Append(o.ToString("0000000000") + " 00000 n \n");
			xrefTable.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
			t = latin1.GetBytes(xrefTable.ToString());
			fs.Write(t, 0, t.Length);
			fs.Close();
		}
	}

	public class HTMLLayer
	{
		private static string esc(string s)
		{
			return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		private static string css(Color c)
		{
			return "#" + (c.ToArgb() & 0xFFFFFF).ToString("x6");
		}

		public string write(Report r)
		{
			StringBuilder h = new StringBuilder("<html><head><title>" + esc(r.getTitle()) + "</title></head><body>\n");
			string ext = r.exportImagesFormat.ToLower();
			ImageFormat fmt = ext == "gif" ? ImageFormat.Gif : (ext == "png" ? ImageFormat.Png : ImageFormat.Jpeg);
			int w = r.getPageWidthPixels() - (int) ((r.marginLeft + r.marginRight) * r.getResolution());
			for (int p=0; p<r.getPageCount(); p++)
			{
				h.Append("<div style=\"position:relative;margin:10px;border:1px solid #888;width:" + r.getPageWidthPixels() + "px;height:"
					+ r.getPageHeightPixels() + "px;background:" + css(r.getPageBackground()) + "\">\n");
				int count = 0;
				foreach (RObjectInstance oi in ((RPage) r.pages.elementAt(p)).objects)
				{
					string pos = "position:absolute;left:" + oi.x + "px;top:" + oi.y + "px;";
					if (oi.area != null)
					{
						if (oi.area.getBackground().ToArgb() != Color.White.ToArgb() || oi.area.getFrameType() > 0)
							h.Append("<div style=\"" + pos + "width:" + w + "px;height:" + oi.height + "px;background:" + css(oi.area.getBackground())
								+ (oi.area.getFrameType() > 0 ? ";border:1px solid " + css(oi.area.getFrameStyle().getColor()) : "") + "\"></div>\n");
						continue;
					}
					RObject o = oi.obj;
					o.convertToPixels(r.getResolution());
					pos += "width:" + o.pw + "px;height:" + o.ph + "px;";
					string e = "";
					if (o is RField || o is RCombo)
					{
						Font f = o is RField ? ((RField) o).FontType : ((RCombo) o).FontType;
						Color fc = o is RField ? ((RField) o).FontColor : ((RCombo) o).FontColor;
						int align = o is RField ? ((RField) o).Align : ((RCombo) o).Align;
						string s = o is RField ? ((RField) o).getText(oi.value) : ((RCombo) o).getText(oi.value);
						e = "<div style=\"" + pos + "font-family:" + f.Name + ";font-size:" + f.SizeInPoints + "pt;color:" + css(fc) + ";text-align:"
							+ (align == 0 ? "right" : (align == 2 ? "center" : "left")) + (f.Bold ? ";font-weight:bold" : "") + "\">" + esc(s) + "</div>";
					}
					else if (!(o is RPageBreak))
					{
						string src = "";
						if (o is RPicture) src = ((RPicture) o).ImageHTMLAddress;
						if (o is RCheck) src = RCheck.isTrue(oi.value) ? ((RCheck) o).imageHTMLTrue : ((RCheck) o).imageHTMLFalse;
						if (src.Length == 0)
						{
							src = o.name + "_" + (p + 1) + "_" + (++count) + "." + ext;
							PDFLayer.render(o, oi.value, 1, Color.White).Save(Path.Combine(r.exportDirectory, src), fmt);
						}
						e = "<img style=\"" + pos + "\" src=\"" + src + "\">";
					}
					if (o.DHTMLLink.Length > 0) e = "<a href=\"" + o.DHTMLLink + "\">" + e + "</a>";
					if (o.tooltip.Length > 0) e = "<span title=\"" + esc(o.tooltip) + "\">" + e + "</span>";
					h.Append(e + "\n");
				}
				h.Append("</div>\n");
			}
			return h.Append("</body></html>\n").ToString();
		}
	}
}
