/*
 * Keeps the report editor's settings (grid size, align-to-grid flag, browser, working directory
 * and recent reports) in a modal dialog and stores them as KEY=value lines in a text file. The
 * constructor lays out the controls and then loads the file. myShow copies the fields into the
 * controls before showing the dialog. OK copies the controls back into the fields, while Cancel
 * leaves the fields as they were. Neither button writes the file; the owner must call saveSettings
 * for that.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SELTANIA.RReportVB
{
	/** Administration > Settings: grid, align to grid, browser, working directory and the last reports, kept in RVSettings.txt **/
	internal class RSettings : Form
	{
		public string browser = "";
		public string workingDirectory = "";
		public SELTANIA.RReport.Vector lastReports = new SELTANIA.RReport.Vector();
		private double grid = 0;
		private bool alignToGrid = false;
		/// <summary>
		/// The path is fixed from the current directory when the form is built, so later directory
		/// changes do not move it.
		/// </summary>
		private string settingsFile = Path.Combine(Directory.GetCurrentDirectory(), "RVSettings.txt");

		private TextBox txtGrid = new TextBox();
		private CheckBox chkAlign = new CheckBox();
		private TextBox txtBrowser = new TextBox();
		private TextBox txtDirectory = new TextBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public RSettings()
		{
			Text = "Settings";
			Size = new Size(420, 210);
			StartPosition = FormStartPosition.CenterScreen;
			addRow("Grid (cm)", txtGrid, 10);
			addRow("Align to grid", chkAlign, 40);
			addRow("Browser", txtBrowser, 70);
			addRow("Working directory", txtDirectory, 100);
			btnOK.Text = "OK";
			btnOK.Bounds = new Rectangle(120, 135, 75, 27);
			btnOK.Click += new EventHandler(btnOK_actionPerformed);
			btnCancel.Text = "Cancel";
			btnCancel.Bounds = new Rectangle(210, 135, 75, 27);
			btnCancel.Click += new EventHandler(btnCancel_actionPerformed);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			loadSettings();
		}

		/// <summary>
		/// Puts the label at x=10 (130 wide) and the control at x=150 (240 wide) on the same row y;
		/// the callers space rows 30 pixels apart.
		/// </summary>
		private void addRow(string text, Control c, int y)
		{
			Label l = new Label();
			l.Text = text;
			l.Bounds = new Rectangle(10, y, 130, 20);
			c.Bounds = new Rectangle(150, y, 240, 20);
			Controls.Add(l);
			Controls.Add(c);
		}

		public double getGrid() { return grid; }
		public bool getAlignToGrid() { return alignToGrid; }

		public void myShow()
		{
			txtGrid.Text = SELTANIA.RReport.Util.ToString(grid);
			chkAlign.Checked = alignToGrid;
			txtBrowser.Text = browser;
			txtDirectory.Text = workingDirectory;
			ShowDialog();
		}

		private void btnOK_actionPerformed(object sender, EventArgs e)
		{
			// If parsing fails, grid keeps its old value and the other fields are still applied.
			try { grid = SELTANIA.RReport.Util.ToDouble(txtGrid.Text); }
			catch (Exception ex) { Console.WriteLine("Error reading grid: " + ex.Message); }
			alignToGrid = chkAlign.Checked;
			browser = txtBrowser.Text;
			workingDirectory = txtDirectory.Text;
			Close();
		}

		private void btnCancel_actionPerformed(object sender, EventArgs e)
		{
			Close();
		}

		private void loadSettings()
		{
			if (!File.Exists(settingsFile)) return;
			foreach (string line in File.ReadAllLines(settingsFile))
			{
				// Splits at the first '=' only, so "BROWSER=a=b" gives the value "a=b". Lines
				// without '=' and unknown keys are skipped.
				int p = line.IndexOf('=');
				if (p < 0) continue;
				string key = line.Substring(0, p), val = line.Substring(p + 1);
				if (key == "GRID") grid = SELTANIA.RReport.Util.ToDouble(val);
				// Any value other than "1" means false.
				if (key == "ALIGN") alignToGrid = val == "1";
				if (key == "BROWSER") browser = val;
				if (key == "WORKDIR") workingDirectory = val;
				// REPORT lines add up in file order, while a repeated single-value key simply
				// overwrites the earlier one.
				if (key == "REPORT") lastReports.addElement(val);
			}
		}

		public void saveSettings()
		{
			try
			{
				// Overwrites the whole file, writing REPORT entries last in list order, in the
				// format loadSettings reads.
				StreamWriter w = new StreamWriter(settingsFile);
				w.WriteLine("GRID=" + SELTANIA.RReport.Util.ToString(grid));
				w.WriteLine("ALIGN=" + (alignToGrid ? "1" : "0"));
				w.WriteLine("BROWSER=" + browser);
				w.WriteLine("WORKDIR=" + workingDirectory);
				for (int i=0; i<lastReports.size(); i++)
					w.WriteLine("REPORT=" + lastReports.elementAt(i));
				w.Close();
			}
			catch (Exception e) { Console.WriteLine("Error saving settings: " + e.Message); }
		}
	}
}
