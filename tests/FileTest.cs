/*
 * Builds a report with several object types, an extra area and a group, and checks that saving and
 * reopening keeps it whole. exportFile writes KEY=value lines and importFile reads them back; a
 * second export must then match the first exactly. The recent file entry in the File menu and
 * failed opens and saves are checked as well.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RReportVB;
using Xunit;

public class FileTest
{
	/** a report with every object type, an inserted area and a group, edited through the Properties window **/
	public static RVReport design(string dir)
	{
		RVReport w = Ui.designer();
		Ui.call(w, "itemNewArea_Click", null, EventArgs.Empty);
		Ui.call(w, "itemGroup_Click", null, EventArgs.Empty);
		RVObject f = Ui.place(w, "Header", "RVField", 10, 5);
		Ui.type(f, "Value", "Customers");
		Ui.edit(f, "Font", c => ((RFontField) c).setMyFont(new Font("DejaVu Serif", 12, FontStyle.Bold)));
		Ui.edit(f, "Font_Color", c => ((RColorField) c).setColorText("ff0000"));
		foreach (string t in new[] {"RVCheck", "RVCombo", "RVLine", "RVRectangle", "RVPageBreak"})
			Ui.place(w, "Detail", t, 10 + 20 * Ui.area(w, "Detail").area.objects.size(), 5);
		string png = Path.Combine(dir, "logo.png");
		Bitmap b = new Bitmap(20, 10);
		Graphics.FromImage(b).Clear(Color.Blue);
		b.Save(png);
		RVObject p = Ui.place(w, "Detail 1", "RVPicture", 5, 5);
		Ui.edit(p, "Image", c => ((RFileField) c).setFile(png));
		// Type index 10, set just below, is saved as CODETYPE=EAN13.
		RVObject bc = Ui.place(w, "Detail 1", "RVBarcoding", 80, 5);
		((ComboBox) Ui.prop(bc, "Type")).SelectedIndex = 10;
		Ui.type(bc, "Code", "590123412345");
		Ui.place(w, "Group 2 detail", "RVGraph", 5, 5);
		RVAreaPanel detail = Ui.area(w, "Detail");
		Ui.edit(detail, "DB_sel_table", c => ((RLargeTextField) c).setText("SELECT * FROM t"));
		Ui.type(detail, "Test_Repetitions", "3");
		return w;
	}

	[Fact]
	public void savedDesignOpensAgainTheSame()
	{
		string dir = Path.Combine(Path.GetTempPath(), "rvfile");
		Directory.CreateDirectory(dir);
		RVReport w = design(dir);
		string a = Path.Combine(dir, "a.rep"), b = Path.Combine(dir, "b.rep");
		w.exportFile(a);
		string saved = File.ReadAllText(a);
		foreach (string line in new[] {"VALUE   =Customers", "FONT    =DejaVu Serif|BOLD|12", "FCOLOR  =0xff0000", "VALUE   =" + Path.Combine(dir, "logo.png"),
			"CODETYPE=EAN13", "BARCODE =590123412345", "TABLE   =SELECT * FROM t", "TESTING =3", "NAME    =Group 2 header", "RVOBJECT=RVPageBreak"})
			Assert.Contains(line + "\n", saved.Replace("\r", ""));
		w.importFile(a);
		// After reopening, the group header still has the AREA_GROUP_HEADER type, and Detail 1
		// still holds the picture and the barcode.
		Assert.Equal(RArea.AREA_GROUP_HEADER, Ui.area(w, "Group 2 header").area.runtimeArea.getAreaType());
		Assert.Equal(2, Ui.area(w, "Detail 1").area.objects.size());
		w.exportFile(b);
		Assert.Equal(saved, File.ReadAllText(b));
		w.Dispose();
	}

	[Fact]
	public void recentReportReopensFromTheFileMenu()
	{
		RVReport w = Ui.designer();
		string f = Path.Combine(Path.GetTempPath(), "recent.rep");
		w.setPropName("Recent report");
		w.exportFile(f);
		Ui.call(w, "addLastReport", f);
		w.setPropName("Other");
		MenuItem file = (MenuItem) Ui.field(w, "menuFile");
		RMenuItem item = (RMenuItem) file.MenuItems[file.MenuItems.Count - 1];
		// The recent entry is the last item of menuFile, and its UserData is "FILE" followed by
		// the path.
		Assert.Equal("FILE" + f, item.UserData);
		item.PerformClick();
		Assert.Equal("Recent report", w.getPropName());
		// a file that does not open whole is no longer the one Save writes to
		string bad = Path.Combine(Path.GetTempPath(), "bad.rep");
		File.WriteAllText(bad, "REPORT\n--- END REPORT HEADER---\nAREA\nRVOBJECT=RVUnknown\n");
		Ui.call(w, "addLastReport", bad);
		file.MenuItems.OfType<RMenuItem>().First(m => m.UserData == "FILE" + bad).PerformClick();
		Assert.Contains(Ui.messages, m => m.StartsWith("Error importing file"));
		Assert.Equal("", Ui.field(w, "currentFileName"));
		// nor is a report that could not be written saved
		Assert.False(w.exportFile(Path.GetTempPath()));
		Assert.Contains(Ui.messages, m => m.StartsWith("Error exporting report"));
		w.Dispose();
	}
}
