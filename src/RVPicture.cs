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
public class RVPicture:RVObject{
    private SELTANIA.RReport.RPicture rObjectField;
    public RVPicture() : base(){
        rObjectField=new SELTANIA.RReport.RPicture();
        rObjectField.name=this.robject.name;
        robject=rObjectField;
        drawBorder=true;
        drawName=false;
    }
    public override void export(StreamWriter o){
        base.export(o);
        try{
            updateCM();
            if(rObjectField.currentImage.getLoaded())
            o.WriteLine("VALUE   =" +  rObjectField.currentImage.getUrlLocation() );
            o.WriteLine("HTMLI   =" +  rObjectField.ImageHTMLAddress );
            if(rObjectField.scale)o.WriteLine("SCALE   =1");
            else o.WriteLine("SCALE   =0");
        }
        catch(Exception e){
            Console.WriteLine("Error exporting RVPicture "+ robject.name+" "+ e.Message);
            throw;
        }
    }
    internal override void cloneFields(RVObject copy) {
      base.cloneFields(copy);
      RVPicture newobj=(RVPicture) copy;
      newobj.rObjectField.setdefaultValue(rObjectField.getdefaultValue());
      newobj.rObjectField.currentImage=new SELTANIA.RReport.RImageFile("");
      newobj.rObjectField.currentImage.setImage(rObjectField.currentImage.getName(),rObjectField.currentImage.getImage());
      newobj.rObjectField.ImageHTMLAddress=rObjectField.ImageHTMLAddress;
      newobj.rObjectField.scale=rObjectField.scale;
    }
    protected override void OnPaintBackground(PaintEventArgs pevent){
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.Clear(this.BackColor);
      
      drawName=false;
      if(rObjectField.getdefaultValue()==null)drawName=true;
      
      updateCM();
      rObjectField.convertToPixels(area.report.getPropResolution());
      rObjectField.print(g,0,0,null);
      base.OnPaint(e);
    }
    public SELTANIA.RReport.RImageFile getPropImage(){
         return rObjectField.currentImage; 
    }
     public void setPropImage(SELTANIA.RReport.RImageFile i){
         if(!i.getLoaded())i.loadImage();
         rObjectField.currentImage =i; 
         if(rObjectField.currentImage.getLoaded()){robject.setdefaultValue(rObjectField.currentImage.getImage());
            if(getPropHTML_image().Length==0)setPropHTML_image(i.getUrlLocation());
         }
    }
    public string getPropHTML_image(){
        return rObjectField.ImageHTMLAddress;
    }
    public  void setPropHTML_image(string s){
        rObjectField.ImageHTMLAddress=s;
    }
    public bool getPropScale_to_fit(){
         return rObjectField.scale; 
    }
    public  void setPropScale_to_fit(bool s){
         rObjectField.scale=s;
    }
}
}
