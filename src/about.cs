using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RBarcode;
using SELTANIA.RChart;

namespace SELTANIA.RReportVB {
	class about : Form {
		Panel infoPanel = new Panel();
		Label titleLabel = new Label();
		Label rightsLabel = new Label();
		Label copyrightLabel = new Label();
		Button btnOK = new Button();
		Label webLabel = new Label();
		Label emailLabel = new Label();

		/// <summary>
		/// Controls are built before the size is set; with the control box turned off, the OK
		/// button is the only on-form way to dismiss the dialog.
		/// </summary>
		public about() {
			Init();
			// 330 by 240 leaves room for the panel (y 10, height 155) and the button below it (y
			// 172, height 27, ending at 199).
			this.Size = new Size(330, 240);
			this.btnOK.Click += new EventHandler(this.buttonClicked);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ControlBox = false;
		}

		void Init() {
			// Layout is suspended while controls are sized and added; ResumeLayout(false) at the
			// end applies the changes without forcing an immediate layout pass.
			this.SuspendLayout();

			// infoPanel
			this.infoPanel.BorderStyle = BorderStyle.Fixed3D;
			this.infoPanel.Size = new Size(308, 155);
			this.infoPanel.Location = new Point(7, 10);

            // titleLabel
			this.titleLabel.Font = new Font(new FontFamily("Arial"), 14, FontStyle.Bold);
			this.titleLabel.ForeColor = Color.FromArgb(255, 0, 110, 190);
			this.titleLabel.Text = "RReport Visual Builder 1.0 for .NET";
			this.titleLabel.Size = new Size(294, 40);
			this.titleLabel.Location = new Point(9, 3);

			// rightsLabel
			this.rightsLabel.Font = new Font(new FontFamily("Arial"), 12);
			this.rightsLabel.ForeColor = Color.FromArgb(255, 0, 110, 190);
			this.rightsLabel.Text = "All rights reserved. ";
			this.rightsLabel.Size = new Size(294, 25);
			this.rightsLabel.Location = new Point(11,70);
			
			// copyrightLabel
			this.copyrightLabel.Size = new Size(294, 25);
			this.copyrightLabel.Location = new Point(10, 50);
			this.copyrightLabel.Text  = "Copyright (c) 2003. SELTANIA Components";
			this.copyrightLabel.Font = new Font(new FontFamily("Arial"), 12);
			this.copyrightLabel.ForeColor = Color.FromArgb(255, 0, 110, 190);

			// About box
			this.Text = "About RReport Visual Builder for .NET";

			// btnOK
			this.btnOK.Text = "OK";
			this.btnOK.Size = new Size(70, 27);
			this.btnOK.Location = new Point(125, 172);
			
			// webLabel
			this.webLabel.Size = new Size(294, 17);
			this.webLabel.Location = new Point(11, 99);
			this.webLabel.Text  = "web: http://www.vendor.example";
			this.webLabel.Font = new Font(new FontFamily("Arial"), 10);
			this.webLabel.ForeColor = Color.Black;

			// emailLabel
			this.emailLabel.Font = new Font(new FontFamily("Arial"), 10);
			this.emailLabel.Text = "email: info@vendor.example";
			this.emailLabel.Size = new Size(294, 17);
			this.emailLabel.Location = new Point(12, 121);
			this.emailLabel.ForeColor = Color.Black;

			// form (overall)
			this.Controls.Add(this.infoPanel);
			// These labels are added to infoPanel, so their locations are relative to the panel;
			// only the panel and the button sit directly on the form.
			this.infoPanel.Controls.Add(this.titleLabel);
			this.infoPanel.Controls.Add(this.rightsLabel);
			this.infoPanel.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.btnOK);
			this.infoPanel.Controls.Add(this.emailLabel);
			this.infoPanel.Controls.Add(this.webLabel);

			this.ResumeLayout(false);
            
		}

		/// <summary>
		/// Attached to the OK button's Click in the constructor.
		/// </summary>
		public void buttonClicked(Object sender, EventArgs e) {
			
			this.Close(); // Hide leaves the main window disabled on Mono
		}
	}
}
