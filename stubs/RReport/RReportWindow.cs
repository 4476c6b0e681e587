// Stand-in for the preview window of SELTANIA.RReport, the maker's runtime library, which is not to be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELTANIA.RReport
{
	public class RReportWindow : Form
	{
		private Report report;
		private int page = 0;
		private Panel pagePanel = new Panel();
		private Button btnPrevious = new Button();
		private Button btnNext = new Button();
		private Label lblPage = new Label();

		public RReportWindow(Report r)
		{
			report = r;
			Text = "Preview";
			Size = new Size(700, 800);
			btnPrevious.Text = "<";
			btnPrevious.Bounds = new Rectangle(5, 5, 40, 25);
			btnPrevious.Click += delegate { showPage(page - 1); };
			btnNext.Text = ">";
			btnNext.Bounds = new Rectangle(50, 5, 40, 25);
			btnNext.Click += delegate { showPage(page + 1); };
			lblPage.Bounds = new Rectangle(100, 10, 200, 20);
			pagePanel.Location = new Point(5, 35);
			pagePanel.Paint += delegate (object s, PaintEventArgs e) { report.drawPage(e.Graphics, page); };
			pagePanel.MouseDown += pageClicked;
			Panel scroll = new Panel();
			scroll.AutoScroll = true;
			scroll.Dock = DockStyle.Fill;
			scroll.Controls.Add(pagePanel);
			scroll.Controls.Add(btnPrevious);
			scroll.Controls.Add(btnNext);
			scroll.Controls.Add(lblPage);
			Controls.Add(scroll);
		}

		public void ShowNow()
		{
			showPage(0);
			Show();
		}

		private void showPage(int p)
		{
			if (p < 0 || p >= report.getPageCount()) return;
			page = p;
			pagePanel.Size = new Size(report.getPageWidthPixels(), report.getPageHeightPixels());
			lblPage.Text = "Page " + (page + 1) + " of " + report.getPageCount();
			pagePanel.Invalidate();
		}

		/** tells the report's listener of the object clicked **/
		private void pageClicked(object sender, MouseEventArgs e)
		{
			if (report.listener == null) return;
			RPage p = (RPage) report.pages.elementAt(page);
			foreach (RObjectInstance oi in p.objects)
				if (oi.obj != null && e.X >= oi.x && e.X < oi.x + oi.obj.pw && e.Y >= oi.y && e.Y < oi.y + oi.obj.ph)
					report.listener.objectClicked(p, oi);
		}
	}
}
