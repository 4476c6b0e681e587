/*
 * Renders objects into a bitmap at 28 pixels per centimetre and checks the resulting pixels.
 * Barcodes are checked through one row of dark and light pixels compared with expected bar
 * strings. A bar chart is read from a data file whose [%NAME] placeholders are filled from the
 * object's default parameters.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using SELTANIA.RReport;
using SELTANIA.RReportVB;
using Xunit;

public class DrawingTest
{
	/** the object drawn as the designer draws it: a row of its pixels, 1 for dark **/
	private static string row(RVObject o, int y)
	{
		Bitmap b = new Bitmap(300, 100);
		Graphics g = Graphics.FromImage(b);
		g.Clear(Color.White);
		o.robject.convertToPixels(28);
		o.robject.print(g, 0, 0, null);
		g.Dispose();
		// A pixel of row y becomes '1' when its brightness is under 0.5. Trailing '0's are cut, so
		// a row with no dark pixel gives the empty string.
		return new string(Enumerable.Range(0, 300).Select(x => b.GetPixel(x, y).GetBrightness() < 0.5 ? '1' : '0').ToArray()).TrimEnd('0');
	}

	private static RVBarcoding barcode(RVReport w, int type, string code)
	{
		RVBarcoding b = (RVBarcoding) Ui.place(w, "Detail", "RVBarcoding", 5, 5);
		b.setPropType(type);
		b.setPropCode(code);
		return b;
	}

	[Fact]
	public void barcodesDrawTheBarsOfTheirPublishedEncodings()
	{
		RVReport w = Ui.designer();
		Assert.Equal("101" + "0001011" + "0101111" + "0111101" + "0110111" + "01010" + "1001110" + "1110010" + "1000100" + "1011100" + "101",
			row(barcode(w, 11, "9638507"), 10));
		Assert.Equal("1011001" + "0" + "1101011" + "0" + "1001011" + "0" + "1011001", row(barcode(w, 3, "12"), 10));
		// A '0' is put after every character and the last one is trimmed, so at y 5 the 32 symbols
		// sit one pixel apart. At y 18 all 32 bars show, so only some of the bars reach up to y 5.
		string tall = string.Concat(("1" + "00011" + "00101" + "00110" + "01001" + "01010" + "01010" + "1").Select(c => c + "0")).TrimEnd('0');
		Assert.Equal(tall, row(barcode(w, 15, "12345"), 5));
		Assert.Equal(string.Concat(Enumerable.Repeat("10", 32)).TrimEnd('0'), row(barcode(w, 15, "12345"), 18));
		Assert.Equal("", row(barcode(w, 10, "ABC"), 10));
		Assert.Equal("", row(barcode(w, 0, "abc"), 10));
		Assert.NotEqual("", row(barcode(w, 1, "abc"), 10));
		w.Dispose();
	}

	[Fact]
	public void chartIsDrawnFromItsDataFileWithParameters()
	{
		RVReport w = Ui.designer();
		string data = Path.Combine(Path.GetTempPath(), "sales.txt");
		File.WriteAllLines(data, new[] {"TITLE=Sales [%YEAR]", "TYPE=BAR", "LABELS=Q1;Q2", "SERIES=North;10;20"});
		RVGraph g = (RVGraph) Ui.place(w, "Detail", "RVGraph", 5, 5);
		g.setPropData_File(new FileInfo(data));
		g.setPropParam_default("YEAR=2026");
		RGraph chart = (RGraph) g.robject;
		chart.convertToPixels(28);
		Bitmap b = new Bitmap(300, 300);
		Graphics gr = Graphics.FromImage(b);
		gr.Clear(Color.White);
		// The defaults are split on ';' into pairs and on '=' into name and value, so YEAR=2026
		// fills [%YEAR] in the title.
		chart.print(gr, 0, 0, Util.stringToArray2D(g.getPropParam_default(), ";", "="));
		Assert.Contains("TITLE=Sales 2026", (string[]) chart.chart);
		// the second bar is twice as high as the first
		int[] heights = Enumerable.Range(0, 280).Select(x => Enumerable.Range(0, 250).Count(y => b.GetPixel(x, y).ToArgb() == Color.SteelBlue.ToArgb())).Where(h => h > 8).Distinct().ToArray();
		Assert.Equal(2, heights.Length);
		Assert.InRange(heights[1] - 2 * heights[0], -2, 2);
		File.WriteAllLines(data, new[] {"TYPE=BAR", "LABELS=Q1;Q2", "SERIES=North;[%N1];20"});
		// chart is cleared before each print and is filled again from dataFile. With no parameters
		// the test expects a strongly red pixel on row 6, and with a missing file chart stays
		// null.
		chart.chart = null;
		gr.Clear(Color.White);
		chart.print(gr, 0, 0, null);
		Assert.Contains(Enumerable.Range(0, 250), x => b.GetPixel(x, 6).R > 200 && b.GetPixel(x, 6).G < 100);
		chart.dataFile = "/missing.txt";
		chart.chart = null;
		chart.print(gr, 0, 0, null);
		Assert.Null(chart.chart);
		w.Dispose();
	}
}
