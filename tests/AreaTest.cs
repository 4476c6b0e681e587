/*
 * Checks how the designer manages areas. It inserts a plain area and a group before the selected
 * Detail area, deletes the group again, hides and shows the page header and background, and
 * resizes an area by dragging its bottom bar. Each step is checked by reading the areas vector
 * through names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RReportVB;
using Xunit;

public class AreaTest
{
	/// <summary>
	/// Returns the property names of the areas vector in their stored order, so a hidden area
	/// disappears from the result.
	/// </summary>
	private static string[] names(RVReport w)
	{
		return ((Vector) Ui.field(w, "areas")).Cast<RVAreaPanel>().Select(a => a.getPropName()).ToArray();
	}

	[Fact]
	public void insertDeleteShowHideAndResizeAreas()
	{
		RVReport w = Ui.designer();
		w.setSelectedArea(Ui.area(w, "Detail"));
		Ui.call(w, "itemNewArea_Click", null, EventArgs.Empty);
		Ui.call(w, "itemGroup_Click", null, EventArgs.Empty);
		Assert.Equal(new[] {"Header", "Page Header", "Detail 1", "Group 2 header", "Group 2 detail", "Group 2 footer", "Detail", "Footer", "Page Footer", "Background"}, names(w));
		w.setSelectedArea(Ui.area(w, "Group 2 header"));
		// Deleting while the group header is selected is refused. Deleting from the group detail,
		// a few lines below, removes all three group areas at once.
		Ui.call(w, "itemDeleteArea_Click", null, EventArgs.Empty);
		Assert.Contains("Please select the detail area for deleting the group", Ui.messages);
		w.setSelectedArea(Ui.area(w, "Group 2 detail"));
		Ui.call(w, "itemDeleteArea_Click", null, EventArgs.Empty);
		Assert.Equal(new[] {"Header", "Page Header", "Detail 1", "Detail", "Footer", "Page Footer", "Background"}, names(w));
		// Each of these two items toggles its area. After one call the area is gone from areas,
		// and a second call on the page header puts it back at index 1.
		Ui.call(w, "itemHeaderPage_Click", null, EventArgs.Empty);
		Ui.call(w, "itemBackground_Click", null, EventArgs.Empty);
		Assert.Equal(new[] {"Header", "Detail 1", "Detail", "Footer", "Page Footer"}, names(w));
		Ui.call(w, "itemHeaderPage_Click", null, EventArgs.Empty);
		Assert.Equal("Page Header", names(w)[1]);
		// drag the bottom bar of Detail 28 pixels down: one cm more
		RVAreaPanel d = Ui.area(w, "Detail");
		Panel bar = (Panel) Ui.field(d, "dragPanel");
		double h = d.getPropHeight();
		// The press at y 2 and the release at y 30 give the 28 pixel drag. Both events go to the
		// Detail panel's handlers, with the bar as sender.
		Ui.call(d, "mousePressed", bar, new MouseEventArgs(MouseButtons.Left, 1, 5, 2, 0));
		Ui.call(d, "mouseMoved", bar, new MouseEventArgs(MouseButtons.Left, 1, 5, 30, 0));
		Ui.call(d, "mouseUp", bar, new MouseEventArgs(MouseButtons.Left, 1, 5, 30, 0));
		Assert.Equal(h + 1, d.getPropHeight(), 3);
		w.Dispose();
	}
}
