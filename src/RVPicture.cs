/*
 * Wraps a report picture in a designer control. setPropImage loads an image, installs it and makes
 * it the element's default value. Export appends the image location, HTML address and scale flag
 * after the base's lines, and cloneFields gives a copy its own image file holder. OnPaint prints
 * the picture at the report resolution and shows the name while no image is set.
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
public class RVPicture:RVObject{
    private SELTANIA.RReport.RPicture rObject;
    public RVPicture() : base(){
        rObject=new SELTANIA.RReport.RPicture();
        rObject.name=this.robject.name;
        robject=rObject;
        drawBorder=true;
        drawName=false;
    }
    public override void export(StreamWriter o){
        base.export(o);
        try{
            updateCM();
            // VALUE is written only for a loaded image, while HTMLI and SCALE are written every
            // time, SCALE as 1 or 0.
            if(rObject.currentImage.getLoaded())
            o.WriteLine("VALUE   =" +  rObject.currentImage.getUrlLocation() );
            o.WriteLine("HTMLI   =" +  rObject.ImageHTMLAddress );
            if(rObject.scale)o.WriteLine("SCALE   =1");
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
      newobj.rObject.setdefaultValue(rObject.getdefaultValue());
      // A fresh image file holder is filled with the original's name and image, so the copy does
      // not share the holder object.
      newobj.rObject.currentImage=new SELTANIA.RReport.RImageFile("");
      newobj.rObject.currentImage.setImage(rObject.currentImage.getName(),rObject.currentImage.getImage());
      newobj.rObject.ImageHTMLAddress=rObject.ImageHTMLAddress;
      newobj.rObject.scale=rObject.scale;
    }
    protected override void OnPaintBackground(PaintEventArgs pevent){
    }
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      Graphics g = e.Graphics;
      g.Clear(this.BackColor);
      
      // drawName is reset on each paint, so it turns back off once a default value has been set.
      drawName=false;
      if(rObject.getdefaultValue()==null)drawName=true;
      
      updateCM();
      rObject.convertToPixels(area.report.getPropResolution());
      rObject.print(g,0,0,null);
      base.OnPaint(e);
    }
    public SELTANIA.RReport.RImageFile getPropImage(){
         return rObject.currentImage; 
    }
     public void setPropImage(SELTANIA.RReport.RImageFile i){
         if(!i.getLoaded())i.loadImage();
         rObject.currentImage =i; 
         if(rObject.currentImage.getLoaded()){robject.setdefaultValue(rObject.currentImage.getImage());
            // The HTML address is filled from the image's location only when it is empty, so an
            // address set by hand is kept.
            if(getPropHTML_image().Length==0)setPropHTML_image(i.getUrlLocation());
         }
    }
    public string getPropHTML_image(){
        return rObject.ImageHTMLAddress;
    }
    public  void setPropHTML_image(string s){
        rObject.ImageHTMLAddress=s;
    }
    public bool getPropScale_to_fit(){
         return rObject.scale; 
    }
    public  void setPropScale_to_fit(bool s){
         rObject.scale=s;
    }
}
}
