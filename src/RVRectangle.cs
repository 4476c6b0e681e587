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
public class RVRectangle:RVObject{
    private SELTANIA.RReport.RRectangle rObjectField;
    public RVRectangle() : base(){
        rObjectField=new SELTANIA.RReport.RRectangle();
        rObjectField.name=this.robject.name;
        robject=rObjectField;
        drawBorder=false;
        drawName=false;
    }
    public override void export(StreamWriter o){
        base.export(o);
        try{
            updateCM();
            o.WriteLine("FCOLOR  =" + RVObject.colorTostring(getPropFill_Color()));
            o.WriteLine("COLOR   =" + RVObject.colorTostring(getPropColor()));
            o.WriteLine("STYLE   =" + rObjectField.Style.getType());
            o.WriteLine("SWIDTH  =" + SELTANIA.RReport.Util.ToString(getPropLine_Width()));
            String b="";
            if(getPropFill())b="1";else b="0";
            o.WriteLine("FILL    =" + b);
        }
        catch(Exception e){
            Console.WriteLine(e.Message);
            throw;
        }
    }
    internal override void cloneFields(RVObject copy) {
      base.cloneFields(copy);
      RVRectangle newobj=(RVRectangle) copy;
      newobj.rObjectField.fill=rObjectField.fill;
      newobj.rObjectField.fillColor=rObjectField.fillColor;
      newobj.rObjectField.color=rObjectField.color;
      newobj.rObjectField.Style=new SELTANIA.RReport.RLineStyle(rObjectField.Style.getWidth(),
                  rObjectField.Style.getColor(),rObjectField.Style.getType());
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
    public Color getPropFill_Color(){
        return rObjectField.fillColor; 
    }
    public void setPropFill_Color(Color c){
        rObjectField.fillColor=c;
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
    public bool getPropFill(){
        return rObjectField.fill;
    }
    public void setPropFill(bool b){
        rObjectField.fill=b;
    }
    
}
}
