using System.IO;
using System.Linq;
using System.Windows.Forms;
using SELTANIA.RReportVB;
using Xunit;

public class StartTest
{
	[Fact]
	public void mainWindowHasAToolForEachRObjectAndSixAreas()
	{
		RVReport w = Ui.designer();
		Assert.Contains("You are running an evaluation version. Please read license in enclosed readme.txt file. Select YES if you agree.", Ui.messages);
		ToolBar tb = (ToolBar) Ui.field(w, "toolbar");
		string[] tools = tb.Buttons.OfType<RToolBarButton>().Select(b => b.UserData).ToArray();
		foreach (string f in Directory.GetFiles("RObjects", "*.txt"))
			Assert.Contains(Path.GetFileNameWithoutExtension(f), tools);
		SELTANIA.RReport.Vector areas = (SELTANIA.RReport.Vector) Ui.field(w, "areas");
		Assert.Equal(new[] {"Header", "Page Header", "Detail", "Footer", "Page Footer", "Background"},
			areas.Cast<RVAreaPanel>().Select(a => a.btnName.Text).ToArray());
		w.Dispose();
	}
}
