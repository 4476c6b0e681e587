/*
 * Shows a page break in the designer as a fixed 20 by 20 pixel icon, with no border or name, drawn
 * from one image shared by every instance.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using SELTANIA.RReport;
using SELTANIA.RReportEvents;
//////////////////////////////////////////////////////////////////////////////////

namespace SELTANIA.RReportVB{
public class RVPageBreak:RVObject{
    private SELTANIA.RReport.RPageBreak rObject;
    public RVPageBreak() : base(){
        rObject=new SELTANIA.RReport.RPageBreak();
        rObject.name=this.robject.name;
        robject=rObject;
        wpixels=20;
        hpixels=20;
        drawBorder=false;
        drawName=false;
    }
    static SELTANIA.RReport.RImageFile im=new SELTANIA.RReport.RImageFile("RVPageBreak.gif");
    protected override void OnPaintBackground(PaintEventArgs pevent){
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.Clear(this.BackColor);                
      // The shared image is loaded by the first paint that finds it unloaded; if it yields no
      // image, only the cleared background shows.
      if(!im.getLoaded())im.loadImage();
      Image graphicsImage =im.getImage();;
      if(graphicsImage!=null)g.DrawImage(graphicsImage,0,0);
      base.OnPaint(e);
    }
}
}
