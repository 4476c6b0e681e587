// Stand-in for the chart object of SELTANIA.RReport and SELTANIA.RChart, the maker's chart library, which is
// not to be had: a plain bar or line chart drawn with System.Drawing from a data file of its own:
//   TITLE=Sales [%YEAR]        TYPE=BAR (or LINE)        LABELS=Q1;Q2;Q3
//   SERIES=North;10;20;30      (one line a series: its name, then a value a label)
// where each [%NAME] is replaced by the parameter NAME (parameters are written NAME=value;NAME2=value2).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace SELTANIA.RReport
{
	public class RGraph : RObject
	{
		public string dataFile = "";
		public string defaultParams = "";
		public bool designTime = false;
		/** the data file's lines with the parameters filled in; null forces a rebuild **/
		public object chart = null;
		private string chartParams = null;
		private static readonly Color[] colors = {Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple};

		private string[] build(string[][] pars)
		{
			string[] lines = File.ReadAllLines(dataFile);
			for (int i=0; i<lines.Length; i++)
				foreach (string[] p in pars)
					if (p.Length == 2) lines[i] = lines[i].Replace("[%" + p[0].Trim() + "]", p[1].Trim());
			return lines;
		}

		public override void print(Graphics g, int x, int y, object value)
		{
			string[][] pars = value is string[][] ? (string[][]) value : Util.stringToArray2D(value as string, ";", "=");
			string key = string.Join(";", Array.ConvertAll(pars, p => string.Join("=", p)));
			Font f = new Font("Arial", 8);
			try
			{
				if (chart == null || key != chartParams) chart = build(pars);
				chartParams = key;
			}
			catch (Exception e)
			{
				chart = null;
				g.DrawString("Chart data file not found: " + dataFile, f, Brushes.Red, x, y);
				return;
			}
			string title = "", type = "BAR";
			string[] labels = new string[0];
			List<string[]> series = new List<string[]>();
			foreach (string l in (string[]) chart)
			{
				int p = l.IndexOf('=');
				if (p < 0) continue;
				string k = l.Substring(0, p).Trim().ToUpper(), v = l.Substring(p + 1);
				if (k == "TITLE") title = v;
				if (k == "TYPE") type = v.Trim().ToUpper();
				if (k == "LABELS") labels = v.Split(';');
				if (k == "SERIES") series.Add(v.Split(';'));
			}
			double max = 0;
			string number = "";
			try
			{
				foreach (string[] s in series)
					for (int i=1; i<s.Length; i++)
					{
						number = s[i];
						max = Math.Max(max, Util.ToDouble(number));
					}
			}
			catch (FormatException e)
			{
				g.DrawString("Chart value is not a number: " + number, f, Brushes.Red, x, y);
				return;
			}
			if (max == 0) max = 1;
			int th = (int) f.GetHeight(g) + 2;
			g.DrawString(title, new Font("Arial", 9, FontStyle.Bold), Brushes.Black, x + 2, y + 1);
			Rectangle plot = new Rectangle(x + 30, y + th + 4, pw - 40, ph - 3 * th - 8);
			g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
			g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			g.DrawString(Util.ToString(max), f, Brushes.Black, x + 1, plot.Top);
			int n = Math.Max(labels.Length, 1), slot = plot.Width / n;
			for (int i=0; i<labels.Length; i++) g.DrawString(labels[i], f, Brushes.Black, plot.Left + i * slot + 2, plot.Bottom + 1);
			for (int s=0; s<series.Count; s++)
			{
				Brush b = new SolidBrush(colors[s % colors.Length]);
				Point last = Point.Empty;
				for (int i=1; i<series[s].Length && i<=n; i++)
				{
					int h = (int) (Util.ToDouble(series[s][i]) / max * plot.Height);
					int bw = Math.Max((slot - 4) / Math.Max(series.Count, 1), 1);
					Point pt = new Point(plot.Left + (i - 1) * slot + slot / 2, plot.Bottom - h);
					if (type == "LINE")
					{
						if (i > 1) g.DrawLine(new Pen(b, 2), last, pt);
						last = pt;
					}
					else g.FillRectangle(b, plot.Left + (i - 1) * slot + 2 + s * bw, plot.Bottom - h, bw, h);
				}
				g.FillRectangle(b, x + 30 + s * 70, y + ph - th, 8, 8);
				g.DrawString(series[s][0], f, Brushes.Black, x + 40 + s * 70, y + ph - th - 2);
			}
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			if (key == "DATAFILE") dataFile = val;
			if (key == "PARAMD") defaultParams = val;
			if (key == "PARAMS") setdefaultValue(val);
		}
	}
}
