using System.Windows.Forms;
using System.Drawing;

namespace SELTANIA.RReportVB
{
  /* This class implements the window for editing of SQL queries. The SQL text is 
  contained in a large multiline TextBox. */
  internal class SQLEditForm : Form
  {
    private Panel jPanel1 = new Panel();
    private Panel jPanel2 = new Panel();

    private Panel jScrollPane1 = new Panel();
    private Button btnCancel = new Button();
    private Button btnOK = new Button();
    private TextBox sqltext = new TextBox();

    public bool cancelled = true; // until OK: the close box cancels too

    public SQLEditForm() : base()
    {
      // Layout is deferred while the controls are placed; ResumeLayout(false) below ends it
      // without forcing an immediate layout pass.
      SuspendLayout();
      Text = "Text editor ...";
      Size = new Size(350, 320);
      StartPosition = FormStartPosition.CenterScreen;

      btnCancel.Text = "Cancel";
      btnOK.Text = "OK";

      btnOK.Size = new Size(75, 27);
      btnCancel.Size = new Size(75, 27);

      btnOK.Location = new Point(80, 240);
      btnCancel.Location = new Point(195, 240);

      // Without Multiline the TextBox keeps a one-line height and ignores the 220 set below.
      sqltext.Multiline = true;

      sqltext.Size = new Size(320, 220);
      sqltext.Location = new Point(15, 10);

      Controls.Add(btnOK);
      Controls.Add(btnCancel);
      Controls.Add(sqltext);

      btnOK.Click += new System.EventHandler(this.btnOK_actionPerformed);
      btnCancel.Click += new System.EventHandler(this.btnCancel_actionPerformed);

			ResumeLayout(false);
    }

    private void btnOK_actionPerformed(object sender, System.EventArgs e)
    {
      cancelled = false;
      Close(); // Hide leaves the main window disabled on Mono
    }

    private void btnCancel_actionPerformed(object sender, System.EventArgs e)
    {
      cancelled = true;
      Close(); // Hide leaves the main window disabled on Mono
    }

    public void setText(string s)
    {
      sqltext.Text = s;
    }

    /// <summary>
    /// Returns the text whether or not the dialog was cancelled; callers check cancelled.
    /// </summary>
    public string getText()
    {
      return sqltext.Text;
    }
  }
}
