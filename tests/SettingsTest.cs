/*
 * Sets a 0.5 grid with snapping and a browser value through the settings form, then checks that
 * placing and dragging snap to it. It also checks that quitting asks first, and that a second
 * designer reads the stored values back. It then applies a sub-pixel grid, checking that painting
 * finishes and placement stays unsnapped. It ends by applying and saving empty settings, so the
 * stored values no longer hold the grid or browser.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SELTANIA.RReportVB;
using Xunit;

public class SettingsTest
{
	[Fact]
	public void gridSnapsDraggedObjectsAndSettingsSurviveRestart()
	{
		RVReport w = Ui.designer();
		((TextBox) Ui.field(w.settingsForm, "txtGrid")).Text = "0.5";
		((CheckBox) Ui.field(w.settingsForm, "chkAlign")).Checked = true;
		((TextBox) Ui.field(w.settingsForm, "txtBrowser")).Text = "true";
		Ui.call(w.settingsForm, "btnOK_actionPerformed", null, EventArgs.Empty);
		Ui.area(w, "Detail").area.Refresh();
		RVObject o = Ui.place(w, "Detail", "RVRectangle", 20, 20);
		// The 0.5 grid spans 14 pixels here, so a click at 20,20 lands on 14,14.
		Assert.Equal(new double[] {14, 14}, new[] {o.xpixels, o.ypixels});
		Ui.mouse(o, "mouseDown", 2, 2);
		Ui.mouse(o, "mouseMoved", 20, 10);
		Ui.mouse(o, "mouseUp", 20, 10);
		// Grabbed at 2,2 and moved to 20,10, the object shifts by 18,8 to 32,22; snapping takes
		// the lower multiple of 14, giving 28 and 14.
		Assert.Equal(new double[] {28, 14}, new[] {o.xpixels, o.ypixels});
		Ui.answer = "No";
		Ui.call(w, "itemQuit_Click", null, EventArgs.Empty);
		// Answering No keeps the window open; both quit attempts show the same prompt, which is
		// counted below.
		Assert.True(w.Visible);
		Ui.answer = "Yes";
		Ui.call(w, "itemQuit_Click", null, EventArgs.Empty);
		Assert.False(w.Visible);
		Assert.Equal(2, Ui.messages.Count(m => m == "Do you want to exit?"));
		RVReport w2 = Ui.designer();
		Assert.Equal(new object[] {0.5, true, "true"}, new object[] {w2.settingsForm.getGrid(), w2.settingsForm.getAlignToGrid(), w2.settingsForm.browser});
		// a grid under a pixel is not drawn and does not snap
		((TextBox) Ui.field(w2.settingsForm, "txtGrid")).Text = "0.02";
		Ui.call(w2.settingsForm, "btnOK_actionPerformed", null, EventArgs.Empty);
		RVArea area = Ui.area(w2, "Detail").area;
		// Painting runs on a background thread with a 10 second join, so a grid drawing that never
		// ends fails the test instead of hanging it.
		Thread paint = new Thread(() => Ui.call(area, "OnPaint", new PaintEventArgs(Graphics.FromImage(new Bitmap(area.Width, area.Height)), area.ClientRectangle)));
		paint.IsBackground = true;
		paint.Start();
		Assert.True(paint.Join(10000));
		o = Ui.place(w2, "Detail", "RVRectangle", 20, 21);
		// With a 0.02 grid the click point 20,21 is kept as it is.
		Assert.Equal(new double[] {20, 21}, new[] {o.xpixels, o.ypixels});
		((CheckBox) Ui.field(w2.settingsForm, "chkAlign")).Checked = false;
		((TextBox) Ui.field(w2.settingsForm, "txtGrid")).Text = "0";
		((TextBox) Ui.field(w2.settingsForm, "txtBrowser")).Text = "";
		Ui.call(w2.settingsForm, "btnOK_actionPerformed", null, EventArgs.Empty);
		w2.settingsForm.saveSettings();
		w.Dispose();
		w2.Dispose();
	}
}
