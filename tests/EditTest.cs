/*
 * Checks editing commands on selected objects. These are copy, cut, paste and delete from the
 * menu, the object's popup menu and the area's keys, followed by aligning, resizing and reordering
 * a shift selection. The resulting order is confirmed on a printed page.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RReportVB;
using Xunit;

public class EditTest
{
	/// <summary>
	/// A press and release at 2,2 inside the object selects it. This replaces the current selection
	/// unless shiftPressed is set.
	/// </summary>
	private static void select(RVObject o)
	{
		Ui.mouse(o, "mouseDown", 2, 2);
		Ui.mouse(o, "mouseUp", 2, 2);
	}

	[Fact]
	public void copyCutPasteAndDeleteFromMenuPopupAndKeys()
	{
		RVReport w = Ui.designer();
		RVArea area = Ui.area(w, "Detail").area;
		RVField f = (RVField) Ui.place(w, "Detail", "RVField", 28, 28);
		f.setPropValue("Total");
		f.setPropMax_Chars(3);
		f.setPropEvaluate(true);
		select(f);
		Ui.call(w, "itemCopy_Click", null, EventArgs.Empty);
		Ui.call(w, "itemPaste_Click", null, EventArgs.Empty);
		Assert.Equal(2, area.objects.size());
		RVField copy = (RVField) area.objects.elementAt(1);
		Assert.Equal(new object[] {"Total", 3, true}, new object[] {copy.getPropValue(), copy.getPropMax_Chars(), copy.getPropEvaluate()});
		// The original sits at 28 pixels, which is 1 cm; the copy is pasted 0.1 cm to its right.
		Assert.Equal(1.1, copy.getPropX(), 3);
		Ui.call(copy, "menu_actionPerformed", Ui.field(copy, "cutMenu"), EventArgs.Empty);
		Assert.Equal(1, area.objects.size());
		// Ctrl+V pastes the object cut just before, and Delete then removes one object again.
		Ui.call(area, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.V));
		Assert.Equal(2, area.objects.size());
		Ui.call(area, "OnKeyDown", new KeyEventArgs(Keys.Delete));
		Assert.Equal(1, area.objects.size());
		select(f);
		Ui.call(area, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.X));
		Assert.Equal(0, area.objects.size());
		w.Dispose();
	}

	[Fact]
	public void alignResizeAndOrderSelectedObjects()
	{
		RVReport w = Ui.designer();
		RVArea area = Ui.area(w, "Detail").area;
		RVObject a = Ui.place(w, "Detail", "RVRectangle", 10, 10);
		RVObject b = Ui.place(w, "Detail", "RVRectangle", 40, 30);
		b.wpixels = 80;
		b.hpixels = 40;
		select(a);
		w.shiftPressed = true;
		select(b);
		Ui.call(w, "itemLeft_Click", null, EventArgs.Empty);
		Ui.call(w, "itemBottom_Click", null, EventArgs.Empty);
		Ui.call(w, "itemWider_Click", null, EventArgs.Empty);
		Ui.call(w, "itemShorter_Click", null, EventArgs.Empty);
		// At the start, a is 56 by 19.6 at 10,10 and b is 80 by 40 at 40,30. Left moves b to x 10,
		// and Bottom aligns both bottoms at 70, which puts a at y 50.4. Wider makes both 80 wide,
		// and Shorter makes both 19.6 high while keeping their tops.
		Assert.Equal(new double[] {10, 50.4, 80, 19.6, 10, 30, 80, 19.6}, Array.ConvertAll(new[] {a.xpixels, a.ypixels, a.wpixels, a.hpixels, b.xpixels, b.ypixels, b.wpixels, b.hpixels}, d => Math.Round(d, 1)));
		a.selected = false;
		Ui.call(w, "itemFront_Click", null, EventArgs.Empty);
		// The front object comes first in objects and first among the area's controls, and it is
		// the last rectangle on the printed page.
		Assert.Same(b, area.objects.elementAt(0));
		Assert.Equal(0, area.Controls.GetChildIndex(b));
		Ui.answer = "No";
		Ui.call(w, "printReport", false, false, false, true);
		RPage page = (RPage) ((Report) Ui.field(w, "report")).pages.elementAt(0);
		Assert.Equal(b.getPropName(), page.objects.Cast<RObjectInstance>().Last(o => o.obj is RRectangle).obj.name);
		a.selected = true;
		Ui.call(w, "itemBack_Click", null, EventArgs.Empty);
		Assert.Same(a, area.objects.elementAt(1));
		w.Dispose();
	}
}
