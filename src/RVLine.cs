/*
 * Wraps a report line in a designer control. The constructor installs the line as the base's
 * report object, and the property pairs read and write its style, colour, width and direction.
 * Export appends these as key lines after the base's own lines, and OnPaint prints the line at the
 * report resolution.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.IO;
using SELTANIA.RReport;
using SELTANIA.RReportEvents;
//////////////////////////////////////////////////////////////////////////////////
namespace SELTANIA.RReportVB{
public class RVLine:RVObject{
    private SELTANIA.RReport.RLine rObject;
    public RVLine() : base(){
        rObject=new SELTANIA.RReport.RLine();
        // The name is copied from the base's object before the base field is pointed at the line,
        // so the line keeps the name the base gave it.
        rObject.name=this.robject.name;
        robject=rObject;
        drawBorder=false;
        drawName=false;
    }
    public override void export(StreamWriter o){
        base.export(o);
        try{
            updateCM();
            o.WriteLine("COLOR   =" + RVObject.colorTostring(getPropColor()));
            o.WriteLine("STYLE   =" + rObject.Style.getType());
            o.WriteLine("SWIDTH  =" + SELTANIA.RReport.Util.ToString(getPropLine_Width()));
            o.WriteLine("DIR     =" + getPropDirection());
        }
        catch(Exception e){
            Console.WriteLine(e.Message);
            throw;
        }
    }
    internal override void cloneFields(RVObject copy) {
      base.cloneFields(copy);
      RVLine newobj=(RVLine) copy;
      // A new style object is built so the copy and the original do not share one, and changing
      // the copy's colour later leaves the original alone.
      newobj.rObject.Style=new SELTANIA.RReport.RLineStyle(rObject.Style.getWidth(),
                  rObject.Style.getColor(),rObject.Style.getType());
      newobj.rObject.color=rObject.color;
      newobj.rObject.lineDirection=rObject.lineDirection;
    }
    protected override void OnPaintBackground(PaintEventArgs pevent){
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.Clear(this.BackColor);
      updateCM();
      rObject.convertToPixels(area.report.getPropResolution());
      rObject.print(g,0,0,null);
      base.OnPaint(e);
    }
    public Color getPropColor(){
        return rObject.Style.getColor(); 
    }
    public void setPropColor(Color c){
        rObject.Style.setColor(c); 
        rObject.color=c;
    }
    public int getPropStyle(){
            // Style indexes in getListStyle start at 0 while stored types start at 1, so choosing
            // DASHED (index 1) stores type 2, and export writes that stored type.
            return rObject.Style.getType()-1;
    }
    public void setPropStyle(int c){
         rObject.Style.setType(c+1);
    }
    public String[] getListStyle(){
        String[] l={"NORMAL", "DASHED", "DOTS"};
        return l;
    }
    public int getPropLine_Width(){
          return rObject.Style.getWidth();
    }
    public void setPropLine_Width(int d){
        rObject.Style.setWidth(d);
    }
    public int getPropDirection(){
        return rObject.lineDirection;
    }
    public void setPropDirection(int c){
        rObject.lineDirection=c;
    }
    public String[] getListDirection(){
        String[] l={"USER_DEFINED", "HORIZONTAL", "VERTICAL", "USER_DEFINED2"};
        return l;
    }

}
}
