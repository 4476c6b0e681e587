/*
 * Shows a window with no control box, centered on screen and sized to an image loaded from the
 * assembly's "Images" resources, then paints that image itself.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;

namespace SELTANIA.RReportVB
{
public class Splash : Form {
  Image splashIm;

  public Splash() {
    ResourceManager resManager = new ResourceManager("Images", GetType().Assembly);
    splashIm = (Image)resManager.GetObject("splash.png");

    ControlBox = false;
    ClientSize = new Size(splashIm.Width, splashIm.Height);
    StartPosition = FormStartPosition.CenterScreen;
  }

  /// <summary>
  /// Left empty so no background is painted beneath the image.
  /// </summary>
  protected override void OnPaintBackground(PaintEventArgs pevent) {
  }

  protected override void OnPaint(PaintEventArgs e)
  {
    if (splashIm != null) e.Graphics.DrawImage(splashIm,0,0);
  }
}
}
