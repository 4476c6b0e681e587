/*
 * Drives the designer's mouse handlers directly. It checks tool placement, the refusal of page
 * breaks outside detail areas, single and shift selection, moving all selected objects together,
 * resizing by edge and corner, and rubber band selection. Points sent to an object's handlers are
 * relative to that object, and points sent to the area panel are area coordinates.
 */
using System;
using System.Windows.Forms;
using SELTANIA.RReportVB;
using Xunit;

public class DesignTest
{
	[Fact]
	public void toolPlacesItsObjectAndPageBreakIsRefusedInHeaders()
	{
		RVReport w = Ui.designer();
		RVObject o = Ui.place(w, "Detail", "RVField", 30, 10);
		Assert.IsType<RVField>(o);
		Assert.Equal(30, o.xpixels);
		// After an object is placed, the current tool is back to normalMode.
		Assert.Same(w.normalMode, w.currentTool);
		Assert.IsType<RVPageBreak>(Ui.place(w, "Detail", "RVPageBreak", 5, 50));
		foreach (string a in new[] {"Header", "Page Header", "Footer", "Page Footer", "Background"})
			Assert.Null(Ui.place(w, a, "RVPageBreak", 5, 5));
		Assert.Contains("The object is not allowed in this area", Ui.messages);
		w.Dispose();
	}

	[Fact]
	public void objectsAreSelectedMovedResizedAndBandSelected()
	{
		RVReport w = Ui.designer();
		RVObject a = Ui.place(w, "Detail", "RVRectangle", 10, 10);
		RVObject b = Ui.place(w, "Detail", "RVRectangle", 100, 40);
		Ui.mouse(a, "mouseDown", 5, 5);
		Assert.True(a.selected);
		Ui.mouse(b, "mouseDown", 5, 5);
		Assert.False(a.selected);
		w.shiftPressed = true;
		Ui.mouse(a, "mouseDown", 5, 5);
		Assert.True(a.selected && b.selected);
		w.shiftPressed = false;
		// drag a by 20,10: both selected objects move
		Ui.mouse(a, "mouseMoved", 25, 15);
		Ui.mouse(a, "mouseUp", 25, 15);
		// The drag from 5,5 to 25,15 moves a from 10,10 to 30,20, and moves b, also selected, from
		// 100,40 to 120,50.
		Assert.Equal(new double[] {30, 20, 120, 50}, new[] {a.xpixels, a.ypixels, b.xpixels, b.ypixels});
		// resize by the right edge, then by the bottom edge
		RVArea area = Ui.area(w, "Detail").area;
		area.deSelect();
		Ui.mouse(b, "mouseDown", 5, 5);
		Ui.mouse(b, "mouseUp", 5, 5);
		// A new rectangle measures 56 by 19.6. The point 55,8 lies on its right edge, and dragging
		// to 75 widens it by 20 to 76. The point 30,18 lies on its bottom edge, and dragging to 28
		// adds 10 to give 29.6.
		Ui.mouse(b, "mouseMoved", 55, 8);
		Ui.mouse(b, "mouseDown", 55, 8);
		Ui.mouse(b, "mouseMoved", 75, 30);
		Ui.mouse(b, "mouseUp", 0, 0);
		Ui.mouse(b, "mouseMoved", 30, 18);
		Ui.mouse(b, "mouseDown", 30, 18);
		Ui.mouse(b, "mouseMoved", 50, 28);
		Ui.mouse(b, "mouseUp", 0, 0);
		Assert.Equal(new double[] {76, 29.6}, new[] {b.wpixels, Math.Round(b.hpixels, 1)});
		// then by the bottom right corner: both ways
		Ui.mouse(b, "mouseMoved", 74, 28);
		Assert.Equal(Cursors.SizeNWSE, b.Cursor);
		Ui.mouse(b, "mouseDown", 74, 28);
		Ui.mouse(b, "mouseMoved", 84, 38);
		Ui.mouse(b, "mouseUp", 0, 0);
		Assert.Equal(new double[] {86, 39.6}, new[] {b.wpixels, Math.Round(b.hpixels, 1)});
		// rubber band around b only
		RVAreaPanel panel = Ui.area(w, "Detail");
		area.deSelect();
		// The band from 110,45 to 200,100 reaches b at 120,50 but not a, which ends at x 86.
		Ui.call(panel, "mousePressed", area, new MouseEventArgs(MouseButtons.Left, 1, 110, 45, 0));
		Ui.call(panel, "mouseMoved", area, new MouseEventArgs(MouseButtons.Left, 1, 110, 45, 0));
		Ui.call(panel, "mouseMoved", area, new MouseEventArgs(MouseButtons.Left, 1, 200, 100, 0));
		Ui.call(panel, "mouseUp", area, new MouseEventArgs(MouseButtons.Left, 1, 200, 100, 0));
		Assert.True(b.selected);
		Assert.False(a.selected);
		w.Dispose();
	}
}
