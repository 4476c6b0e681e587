/*
 * Builds one report layout through the designer's own handlers and runs it three ways: paginated
 * into HTML, exported to PDF and then printed, and previewed. design() places a field in each area
 * and adds a new area that holds a page break. pageTexts() reads the generated pages back through
 * reflection, listing each page's field values from top to bottom. Each test starts from a fresh
 * designer, disposes it at the end, and relies on Ui to answer message boxes with Ui.answer.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RReportVB;
using Xunit;

public class RuntimeTest
{
	/// <summary>
	/// Picks the RVField tool, clicks at x,y in the named area and gives the new field its value;
	/// the cast needs Ui.place to have created an object, since it returns null when the click adds
	/// nothing.
	/// </summary>
	private static void text(RVReport w, string area, int x, int y, string value)
	{
		RVField f = (RVField) Ui.place(w, area, "RVField", x, y);
		f.setPropValue(value);
		f.setPropWidth(6);
	}

	/** page header and footer, a detail area of 12 cm printed 3 times, then an area with a page break **/
	private static RVReport design()
	{
		RVReport w = Ui.designer();
		Ui.call(w, "itemBackground_Click", null, EventArgs.Empty);
		text(w, "Header", 5, 5, "Report title");
		text(w, "Page Header", 5, 5, "Page top");
		text(w, "Page Footer", 5, 5, "Page bottom");
		text(w, "Footer", 5, 5, "The end");
		RVAreaPanel d = Ui.area(w, "Detail");
		// A height of 12 with 3 repetitions is what the first test relies on: it expects one
		// detail row on page 1 after the title and two on page 2.
		d.setPropHeight(12);
		d.setPropTest_Repetitions(3);
		text(w, "Detail", 5, 5, "Detail row");
		// Footer is selected first, so itemNewArea_Click has a selected area to act on; the area
		// it adds is then reached by the name "Detail 1".
		w.setSelectedArea(Ui.area(w, "Footer"));
		Ui.call(w, "itemNewArea_Click", null, EventArgs.Empty);
		text(w, "Detail 1", 5, 5, "Before break");
		// The break at y 30 lies between the fields at y 5 and y 60, which is why the expected
		// pages 3 and 4 split the area there.
		Ui.place(w, "Detail 1", "RVPageBreak", 5, 30);
		text(w, "Detail 1", 5, 60, "After break");
		return w;
	}

	private static string[][] pageTexts(RVReport w)
	{
		Report r = (Report) Ui.field(w, "report");
		// Only instances of RField are kept, ordered by y so each array reads top to bottom; "" +
		// value gives an empty string for a null value.
		return r.pages.Cast<RPage>().Select(p => p.objects.Cast<RObjectInstance>().Where(o => o.obj is RField)
			.OrderBy(o => o.y).Select(o => "" + o.value).ToArray()).ToArray();
	}

	[Fact]
	public void pagesHoldHeadersFootersAndBreakWhereAreasDoNotFit()
	{
		RVReport w = design();
		// "No" declines the offer to open the created file, whose prompt is asserted below.
		Ui.answer = "No";
		// Across these tests the four flags choose preview, print, PDF and HTML in that order;
		// here only HTML is written.
		Ui.call(w, "printReport", false, false, false, true);
		Assert.Equal(new[] {
			new[] {"Report title", "Page top", "Detail row", "Page bottom"},
			new[] {"Page top", "Detail row", "Detail row", "Page bottom"},
			new[] {"Page top", "Before break", "Page bottom"},
			new[] {"Page top", "After break", "The end", "Page bottom"}}, pageTexts(w));
		string html = File.ReadAllText(RVReport.wDir + "report.html");
		// Splitting on a text yields one more part than it has occurrences, so 3 means the detail
		// row appears once per repetition.
		Assert.Equal(3, html.Split(new[] {"Detail row"}, StringSplitOptions.None).Length - 1);
		Assert.Contains("File created: " + RVReport.wDir + "report.html. Do you want to open it?", Ui.messages);
		w.Dispose();
	}

	[Fact]
	public void exportsToPdfThenPrintPrints()
	{
		RVReport w = design();
		Ui.answer = "No";
		// The old file is deleted so pdfText reads what this run writes.
		File.Delete(RVReport.wDir + "report.pdf");
		Ui.call(w, "printReport", false, false, true, false);
		string text = Ui.pdfText(RVReport.wDir + "report.pdf");
		// pdftotext separates pages with a form feed, so this counts the pages that carry both
		// page header and page footer.
		Assert.Equal(4, text.Split('\f').Count(p => p.Contains("Page top") && p.Contains("Page bottom")));
		Assert.Contains("After break", text);
		// Printed output is expected as PDF files under $HOME/PDF; start is set a second back so
		// that a file stamped within the same second still counts as newer.
		string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
		Directory.CreateDirectory(dir);
		DateTime start = DateTime.Now.AddSeconds(-1);
		Ui.call(w, "printReport", false, true, false, false);
		string printed = null;
		// Polls up to 60 times at 500 ms, so the print gets about 30 seconds to appear.
		for (int i=0; i<60 && printed == null; i++)
		{
			Thread.Sleep(500);
			printed = Directory.GetFiles(dir).FirstOrDefault(f => File.GetLastWriteTime(f) > start);
		}
		Thread.Sleep(1000);
		Assert.Contains("After break", Ui.pdfText(printed));
		start = DateTime.Now;
		// With printing disabled, no file newer than start may appear within the 3 seconds waited
		// below.
		w.setPropDisable_printing(true);
		Ui.call(w, "printReport", false, true, false, false);
		Thread.Sleep(3000);
		Assert.DoesNotContain(Directory.GetFiles(dir), f => File.GetLastWriteTime(f) > start);
		w.Dispose();
	}

	[Fact]
	public void previewInSystemAndCustomWindow()
	{
		RVReport w = design();
		Ui.call(w, "printReport", true, false, false, false);
		// The default preview opens a PrintPreviewDialog, which Ui closes and records as
		// "preview".
		Assert.Contains("preview", Ui.messages);
		Ui.call(w, "itemPreviewCustom_Click", null, EventArgs.Empty);
		Ui.call(w, "printReport", true, false, false, false);
		// After itemPreviewCustom_Click, the preview goes to the window held in previewWindow, and
		// its page label reports all 4 pages.
		RReportWindow win = (RReportWindow) Ui.field(w, "previewWindow");
		Assert.True(win.Visible);
		Assert.Equal("Page 1 of 4", ((Label) Ui.field(win, "lblPage")).Text);
		win.Close();
		w.Dispose();
	}
}
