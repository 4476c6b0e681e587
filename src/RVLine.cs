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
    private SELTANIA.RReport.RLine rObjectField;
    public RVLine() : base(){
        rObjectField=new SELTANIA.RReport.RLine();
        rObjectField.name=this.robject.name;
        robject=rObjectField;
        drawBorder=false;
        drawName=false;
    }
    public override void export(StreamWriter o){
        base.export(o);
        try{
            updateCM();
            o.WriteLine("COLOR   =" + RVObject.colorTostring(getPropColor()));
            o.WriteLine("STYLE   =" + rObjectField.Style.getType());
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
      newobj.rObjectField.Style=new SELTANIA.RReport.RLineStyle(rObjectField.Style.getWidth(),
                  rObjectField.Style.getColor(),rObjectField.Style.getType());
      newobj.rObjectField.color=rObjectField.color;
      newobj.rObjectField.lineDirection=rObjectField.lineDirection;
    }
    protected override void OnPaintBackground(PaintEventArgs pevent){
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.Clear(this.BackColor);
      updateCM();
      rObjectField.convertToPixels(area.report.getPropResolution());
      rObjectField.print(g,0,0,null);
      base.OnPaint(e);
    }
    public Color getPropColor(){
        return rObjectField.Style.getColor(); 
    }
    public void setPropColor(Color c){
        rObjectField.Style.setColor(c); 
        rObjectField.color=c;
    }
    public int getPropStyle(){
            return rObjectField.Style.getType()-1;
    }
    public void setPropStyle(int c){
         rObjectField.Style.setType(c+1);
    }
    public String[] getListStyle(){
        String[] l={"NORMAL", "DASHED", "DOTS"};
        return l;
    }
    public int getPropLine_Width(){
          return rObjectField.Style.getWidth();
    }
    public void setPropLine_Width(int d){
        rObjectField.Style.setWidth(d);
    }
    public int getPropDirection(){
        return rObjectField.lineDirection;
    }
    public void setPropDirection(int c){
        rObjectField.lineDirection=c;
    }
    public String[] getListDirection(){
        String[] l={"USER_DEFINED", "HORIZONTAL", "VERTICAL", "USER_DEFINED2"};
        return l;
    }

}
}
