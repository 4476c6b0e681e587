/*
 * Checks a fresh designer's startup: the prompt shown at launch, a tool button for each .txt file
 * in RObjects, the six default areas in order, and the ruler lengths. The second test covers the
 * About box and the help items. It uses a shell script as browser that writes its first argument
 * to a file, so the page it was asked to open can be read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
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
		// Each .txt file in RObjects must have a tool whose UserData equals the file name without
		// its extension.
		foreach (string f in Directory.GetFiles("RObjects", "*.txt"))
			Assert.Contains(Path.GetFileNameWithoutExtension(f), tools);
		SELTANIA.RReport.Vector areas = (SELTANIA.RReport.Vector) Ui.field(w, "areas");
		Assert.Equal(new[] {"Header", "Page Header", "Detail", "Footer", "Page Footer", "Background"},
			areas.Cast<RVAreaPanel>().Select(a => a.btnName.Text).ToArray());
		// the rulers follow the report's width and the areas' heights
		Assert.Equal(w.getReportWidthPixels(), Ui.field(Ui.field(w, "columnRule"), "length"));
		// The row ruler's length equals the summed heights of all the area panels.
		Assert.Equal(areas.Cast<RVAreaPanel>().Sum(a => a.Height), Ui.field(Ui.field(w, "rowRule"), "length"));
		w.Dispose();
	}

	[Fact]
	public void aboutBoxAndHelpPagesInTheBrowserFromSettings()
	{
		RVReport w = Ui.designer();
		Ui.call(w, "itemAbout_Click", null, EventArgs.Empty);
		Assert.Contains("About RReport Visual Builder for .NET", Ui.messages);
		// With an empty browser setting, the help item shows a prompt to define one.
		w.settingsForm.browser = "";
		Ui.call(w, "itemHelpVB_Click", null, EventArgs.Empty);
		Assert.Contains("Please define browser to be used: administration->settings", Ui.messages);
		string opened = Path.Combine(Path.GetTempPath(), "opened.txt"), browser = Path.Combine(Path.GetTempPath(), "browser.sh");
		// The script stands in as browser: it writes the path it receives to opened.txt.
		File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
		Process.Start("chmod", "+x " + browser).WaitForExit();
		w.settingsForm.browser = browser;
		File.Delete(opened);
		Ui.call(w, "itemHelpRReport_Click", null, EventArgs.Empty);
		// Waits up to 4 seconds for the file, then 200 ms more so the echo has finished writing.
		for (int i=0; i<40 && !File.Exists(opened); i++) Thread.Sleep(100);
		Thread.Sleep(200);
		Assert.Equal(RVReport.wDir + "RReportNET_Help.html", File.ReadAllText(opened).Trim());
		Assert.True(File.Exists(RVReport.wDir + "RReportNET_Help.html"));
		w.Dispose();
	}
}
