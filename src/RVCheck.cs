/*
 * Presents an RCheck report object as a 20 by 20 pixel design control whose value is a boolean.
 * The value is stored as the wrapped object's default value and starts out true. Paint passes that
 * value to print, so the drawing follows the current state. export writes the value as 1 or 0, the
 * two HTML image strings and, for each image that is set, its URL location. cloneFields carries
 * the value, the HTML strings and the two image references over to the copy.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SELTANIA.RReport;
using SELTANIA.RBarcode;

namespace SELTANIA.RReportVB {
	public class RVCheck: RVObject
	{
		private RCheck rObject;

		public RVCheck()
		{
			rObject = new RCheck();
			rObject.name = robject.name;
			robject = rObject;
			
			robject.setdefaultValue(true);

			wpixels = 20;
			hpixels = 20;
			drawBorder = true;
			drawName = false;
			DBAware = true;
		}

		public override void export(StreamWriter o )
		{
			base.export(o);
			try {
				updateCM();
				string value="";
				// Reads the value through getPropValue, so a stored value that is not a bool is
				// exported as 0.
				if (this.getPropValue()) value = "1"; else value="0";
				o.WriteLine("VALUE   ="+value);
				o.WriteLine("HTMLTRUE="+rObject.imageHTMLTrue);
				o.WriteLine("HTMLFALS="+rObject.imageHTMLFalse);
				// An image line is written only when that image is set; a missing image leaves out
				// its whole line.
				if (rObject.getTrueImage()!=null)
					o.WriteLine("IMAGTRUE="+rObject.getTrueImage().getUrlLocation());
				if (rObject.getFalseImage()!=null)
					o.WriteLine("IMAGFALS="+rObject.getFalseImage().getUrlLocation());
				
			} catch (Exception ex){
				Console.WriteLine("Error exporting RVCheck "+robject.name+" "+ex.Message);
				throw;
			}
		}


		internal override void cloneFields(RVObject copy) {
			base.cloneFields(copy);
			RVCheck newO = (RVCheck)copy;
			newO.rObject.setdefaultValue(rObject.getdefaultValue());
			newO.rObject.imageHTMLTrue = rObject.imageHTMLTrue;
			newO.rObject.imageHTMLFalse = rObject.imageHTMLFalse;
			// Passes the same RImageFile references to the copy's setters.
			newO.rObject.setFalseImage(rObject.getFalseImage());
			newO.rObject.setTrueImage(rObject.getTrueImage());
		}
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e){
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			updateCM();
			rObject.convertToPixels(area.report.getPropResolution());
			rObject.print(g, 0,0, robject.getdefaultValue());
			base.OnPaint(e);
			
		}

		public bool getPropValue() { 
			object val = robject.getdefaultValue();
			// Any stored value that is not a bool, including null, reads as false.
			if (val is bool) return (bool)val; else return false;}
		public void   setPropValue(bool b) { robject.setdefaultValue(b);}
		public string getPropHTML_Image_True() { return rObject.imageHTMLTrue;}
		public void   setPropHTML_Image_True(string t) { rObject.imageHTMLTrue = t;}
		public string getPropHTML_Image_False() { return rObject.imageHTMLFalse;}
		public void   setPropHTML_Image_False(string t) { rObject.imageHTMLFalse = t;}
		public RImageFile getPropImage_False() { 
			return rObject.getFalseImage();
		}
		public RImageFile getPropImage_True() { 
			return rObject.getTrueImage();
		}
		public void    setPropImage_False(RImageFile i) { 
			if (i == null) rObject.setFalseImage(null);
			else {
				// Loads the image first if it is not yet loaded, so a stored image is always in
				// the loaded state; passing null clears the image.
				if(!i.getLoaded()) i.loadImage();
				rObject.setFalseImage(i);
			}
		}
		public void    setPropImage_True(RImageFile i) { 
			if (i == null ) rObject.setTrueImage(null);
			else {
				if(!i.getLoaded()) i.loadImage();
				rObject.setTrueImage(i);
			}
		}
	}
}
