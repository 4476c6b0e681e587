using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELTANIA.RReportVB
{
	/** a text with a button that edits it in a larger window (an area's SQL) **/
	internal class RLargeTextField : Panel
	{
		public RFieldListener listener = null;
		private TextBox val = new TextBox();
		private Button btn = new Button();

		public RLargeTextField(int width)
		{
			Size = new Size(width, 20);
			val.Bounds = new Rectangle(0, 0, width - 30, 20);
			val.LostFocus += new EventHandler(val_lostfocus);
			btn.Text = "...";
			btn.Bounds = new Rectangle(width - 30, 0, 30, 20);
			val.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // the Properties window sets another width
			btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btn.Font = new Font(new FontFamily("Arial"), 10); // as RColorField: the default font shows no text on Mono
			btn.Click += new EventHandler(btn_actionPerformed);
			Controls.Add(val);
			Controls.Add(btn);
		}

		public void setText(string s) { val.Text = s; }
		public string getText() { return val.Text; }

		/// <summary>
		/// This fires on every focus loss, even when the text is unchanged, so listeners must
		/// tolerate repeated reports.
		/// </summary>
		private void val_lostfocus(object sender, EventArgs e)
		{
			if (listener != null) listener.RFieldChanged(this, Name);
		}

		private void btn_actionPerformed(object sender, EventArgs e)
		{
			using (SQLEditForm editor = new SQLEditForm())
			{
				editor.setText(getText());
				editor.ShowDialog();
				// A cancelled edit keeps the old text and does not notify the listener.
				if (editor.cancelled) return;
				setText(editor.getText());
			}
			if (listener != null) listener.RFieldChanged(this, Name);
		}
	}

	/** a font, chosen in the font dialog **/
	internal class RFontField : Panel
	{
		public RFieldListener listener = null;
		private Font font = new Font("Arial", 10);
		private TextBox val = new TextBox();
		private Button btn = new Button();

		public RFontField()
		{
			Size = new Size(150, 20);
			val.Bounds = new Rectangle(0, 0, 80, 20);
			val.ReadOnly = true;
			btn.Text = "Font ...";
			btn.Font = new Font(new FontFamily("Arial"), 10); // as RColorField: the default font shows no text on Mono
			btn.Bounds = new Rectangle(80, 0, 50, 20);
			btn.Click += new EventHandler(btn_actionPerformed);
			Controls.Add(val);
			Controls.Add(btn);
		}

		/// <summary>
		/// The font is kept as given, not copied. The box shows its name and point size, as in
		/// "Arial 10".
		/// </summary>
		public void setMyFont(Font f)
		{
			font = f;
			val.Text = f.Name + " " + f.SizeInPoints;
		}

		public Font getMyFont() { return font; }

		private void btn_actionPerformed(object sender, EventArgs e)
		{
			FontDialog d = new FontDialog();
			d.Font = font;
			// If the dialog is closed without OK, the font stays as it was and the listener is not
			// told.
			if (d.ShowDialog() != DialogResult.OK) return;
			setMyFont(d.Font);
			if (listener != null) listener.RFieldChanged(this, Name);
		}
	}

	/** a file path, typed or chosen in a file dialog **/
	internal class RFileField : Panel
	{
		public RFieldListener listener = null;
		private TextBox val = new TextBox();
		private Button btn = new Button();

		// dirOnly: its callers pass true for image and data files, which are chosen as files
		public RFileField(bool dirOnly, int width)
		{
			Size = new Size(width, 20);
			val.Bounds = new Rectangle(0, 0, width - 30, 20);
			val.LostFocus += new EventHandler(val_lostfocus);
			btn.Text = "...";
			btn.Bounds = new Rectangle(width - 30, 0, 30, 20);
			val.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right; // the Properties window sets another width
			btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btn.Font = new Font(new FontFamily("Arial"), 10); // as RColorField: the default font shows no text on Mono
			btn.Click += new EventHandler(btn_actionPerformed);
			Controls.Add(val);
			Controls.Add(btn);
		}

		public void setFile(string f) { val.Text = f; }
		public string getFile() { return val.Text; }

		private void val_lostfocus(object sender, EventArgs e)
		{
			if (listener != null) listener.RFieldChanged(this, Name);
		}

		private void btn_actionPerformed(object sender, EventArgs e)
		{
			OpenFileDialog d = new OpenFileDialog();
			d.FileName = getFile();
			if (d.ShowDialog() != DialogResult.OK) return;
			setFile(d.FileName);
			if (listener != null) listener.RFieldChanged(this, Name);
		}
	}

	/** the colour dialog behind RColorField, on the hex text (rrggbb) that it shows **/
	internal class RColorSelector
	{
		public bool cancelled = false;
		public string colorSelected = "";
		private Color color = Color.White;

		/// <summary>
		/// Convert.ToInt32 with base 16 on six digits leaves alpha at 0, so alpha is forced to 255.
		/// For example, "ff8000" gives an opaque colour with R 255, G 128, B 0. Text that does not
		/// parse keeps the previous colour, which starts as white.
		/// </summary>
		public void setColor(string s)
		{
			try { color = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(s, 16))); }
			catch (Exception e) { Console.WriteLine(e.Message); }
		}

		public void ShowDialog()
		{
			using (ColorDialog dialog = new ColorDialog()) // made for each showing: a colour field holds no window
			{
				dialog.Color = color;
				cancelled = dialog.ShowDialog() != DialogResult.OK;
				// This is set even on cancel, when it holds the starting colour. The mask drops
				// alpha, so R 0x12, G 0x34, B 0x56 gives "123456".
				colorSelected = (dialog.Color.ToArgb() & 0xFFFFFF).ToString("x6");
			}
		}
	}
}
