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
		Panel Panel1 = new Panel();
		Label Label1 = new Label();
		Label Label2 = new Label();
		Label Label3 = new Label();
		Button Button1 = new Button();
		Label Label4 = new Label();
		Label Label5 = new Label();

		public about() {
			Init();
			this.Size = new Size(330, 240);
			this.Button1.Click += new EventHandler(this.buttonCLicked);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ControlBox = false;
		}

		void Init() {
			this.SuspendLayout();

			// Panel1
			this.Panel1.BorderStyle = BorderStyle.Fixed3D;
			this.Panel1.Size = new Size(308, 155);
			this.Panel1.Location = new Point(7, 10);

            // Label1
			this.Label1.Font = new Font(new FontFamily("Arial"), 14, FontStyle.Bold);
			this.Label1.ForeColor = Color.FromArgb(255, 0, 110, 190);
			this.Label1.Text = "RReport Visual Builder 1.0 for .NET";
			this.Label1.Size = new Size(294, 40);
			this.Label1.Location = new Point(9, 3);

			// Label2
			this.Label2.Font = new Font(new FontFamily("Arial"), 12);
			this.Label2.ForeColor = Color.FromArgb(255, 0, 110, 190);
			this.Label2.Text = "All rights reserved. ";
			this.Label2.Size = new Size(294, 25);
			this.Label2.Location = new Point(11,70);
			
			// Label3
			this.Label3.Size = new Size(294, 25);
			this.Label3.Location = new Point(10, 50);
			this.Label3.Text  = "Copyright (c) 2003. SELTANIA Components";
			this.Label3.Font = new Font(new FontFamily("Arial"), 12);
			this.Label3.ForeColor = Color.FromArgb(255, 0, 110, 190);

			// About box
			this.Text = "About RReport Visual Builder for .NET";

			// Button1
			this.Button1.Text = "OK";
			this.Button1.Size = new Size(70, 27);
			this.Button1.Location = new Point(125, 172);
			
			// Label4
			this.Label4.Size = new Size(294, 17);
			this.Label4.Location = new Point(11, 99);
			this.Label4.Text  = "web: http://www.vendor.example";
			this.Label4.Font = new Font(new FontFamily("Arial"), 10);
			this.Label4.ForeColor = Color.Black;

			// Label5
			this.Label5.Font = new Font(new FontFamily("Arial"), 10);
			this.Label5.Text = "email: info@vendor.example";
			this.Label5.Size = new Size(294, 17);
			this.Label5.Location = new Point(12, 121);
			this.Label5.ForeColor = Color.Black;

			// form (overall)
			this.Controls.Add(this.Panel1);
			this.Panel1.Controls.Add(this.Label1);
			this.Panel1.Controls.Add(this.Label2);
			this.Panel1.Controls.Add(this.Label3);
			this.Controls.Add(this.Button1);
			this.Panel1.Controls.Add(this.Label5);
			this.Panel1.Controls.Add(this.Label4);

			this.ResumeLayout(false);
            
		}

		public void buttonCLicked(Object sender, EventArgs e) {
			
			this.Close(); // Hide leaves the main window disabled on Mono
		}
	}
}
