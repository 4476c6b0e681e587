/*
 * Wraps an RBarcoding report object as a control that can be placed on the design surface and
 * edited through get/set property pairs. The constructor creates the barcode and swaps it in as
 * the base class's robject, so that base-class code and this class work on the same instance. Each
 * paint converts the object to pixels at the report's resolution and redraws it. export first
 * writes the base object's lines, then one KEY=value line for each barcode setting. Every property
 * pair reads or writes a field of rObject.barcode directly.
 */
using System;
using System.Drawing;
using System.IO;
using SELTANIA.RReport;
using SELTANIA.RBarcode;

namespace SELTANIA.RReportVB {
	/// <summary>
	/// Summary description for RVBarcoding.
	/// </summary>
	public class RVBarcoding: RVObject
	{
		private RBarcoding rObject;
		/// <summary>
		/// getListType returns this array as the list of type names; setPropType casts the chosen
		/// int straight to Rbarcode1D.tbarType without checking it against this array's length.
		/// </summary>
		string[] barTypes = {"BAR39","BAR39EXT","INTERLEAVED25","CODE11","CODABAR","MSI","UPCA", "IND25", "MAT25", "CODE93", "EAN13", "EAN8", "UPCE", "CODE128", "CODE93EXT", "POSTNET","","","EAN128"};

		public RVBarcoding()
		{
			rObject = new RBarcoding();
			// Copies the name that the base constructor gave robject before robject is replaced,
			// so the new barcode keeps that name.
			rObject.name = robject.name;
			rObject.width=6;
			rObject.height=3;
			// From here on, robject and rObject refer to the same barcode, so base-class members
			// such as export and cloneFields act on it.
			robject = rObject;
			drawBorder = false;
			drawName = false;
			
			DBAware = true;
		}
		/// <summary>
		/// The empty override skips background painting; OnPaint clears the whole area with
		/// BackColor itself.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e){
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			updateCM();
			// The conversion runs on every paint, so a change to the report resolution shows up on
			// the next redraw.
			rObject.convertToPixels(area.report.getPropResolution());
			// Passes null as the value to print, whereas the check box passes its stored value.
			rObject.print(g, 0, 0, null);
			base.OnPaint(e);
			
		}

		public override void export(StreamWriter o )
		{
			// The base object's lines come first and the barcode's lines follow, so a reader sees
			// the common settings before these keys.
			base.export(o);
			try {
				updateCM();
				o.WriteLine("CODETYPE="+rObject.barcode.BarType);
				o.WriteLine("NSIZE   ="+rObject.barcode.Nsize);
				o.WriteLine("XSIZE   ="+rObject.barcode.Xsize);
				o.WriteLine("ISIZE   ="+rObject.barcode.Isize);
				o.WriteLine("HSIZE   ="+rObject.barcode.Hsize);
				o.WriteLine("SUP_SEPA="+rObject.barcode.BarSupSeparation);
				o.WriteLine("SUP_HEIG="+rObject.barcode.BarSupHeight);
				// At most one supplement is written, and the 2-digit one wins: with Supplement2
				// "12" and Supplement5 "12345" the output is SUPPLEME=2 and SUP_CODE=12. When both
				// are empty, no SUPPLEME line is written and SUP_CODE carries BarSupplement.
				if (rObject.barcode.BarUPCEANSupplement2.Length>0){
					o.WriteLine("SUPPLEME=2");
					o.WriteLine("SUP_CODE="+rObject.barcode.BarUPCEANSupplement2);
				}else if (rObject.barcode.BarUPCEANSupplement5.Length>0){
					o.WriteLine("SUPPLEME=5");
					o.WriteLine("SUP_CODE="+rObject.barcode.BarUPCEANSupplement5);
				}else 
					o.WriteLine("SUP_CODE="+rObject.barcode.BarSupplement);

				o.WriteLine("POSTNETT="+rObject.barcode.BarPostnetHeightTallBar);
				o.WriteLine("POSTNETS="+rObject.barcode.BarPostnetHeightShortBar);
	
				o.WriteLine("LEFTMARG="+rObject.barcode.BarleftMargin);
				o.WriteLine("TOPMARGI="+rObject.barcode.BartopMargin);
				
				o.WriteLine("BARCOLOR="+colorTostring(rObject.barcode.BarForeColor));
				o.WriteLine("FONTC   ="+colorTostring(rObject.barcode.BarFontColor));
				o.WriteLine("BACKC   ="+colorTostring(rObject.barcode.BarBackColor));
				// Boolean settings are written as Y or N, not as True or False.
				if(rObject.barcode.BarTextOnTop) o.WriteLine("TEXTTOP ="+"Y");
				else o.WriteLine("TEXTTOP ="+"N");

				if(rObject.barcode.BarguardBars) o.WriteLine("GUARDBAR="+"Y");
				else o.WriteLine("GUARDBAR="+"N");

				o.WriteLine("UPCES   =" + rObject.barcode.BarUPCESytem );
				o.WriteLine("CODABARP=" + rObject.barcode.BarCODABARStopChar );
				o.WriteLine("CODABARS=" + rObject.barcode.BarCODABARStartChar );
				o.WriteLine("TEXTFONT="+fontTostring(rObject.barcode.BarFont));

				o.WriteLine("BARCODE ="+rObject.barcode.Code);
				if(rObject.barcode.BarCheckCharacter) o.WriteLine("CHECKC  ="+"Y");
				else o.WriteLine("CHECKC  ="+"N");

				o.WriteLine("CODE128S=" + rObject.barcode.BarCode128Set );
				o.WriteLine("BARHEIGH="+rObject.barcode.BarHeight);
			
			} catch (Exception ex){
				// Logs the object's name and the message to the console, then rethrows, so the
				// caller still sees the export fail.
				Console.WriteLine("Error exporting RVbarcode "+robject.name+" "+ex.Message);
				throw;
			}
		}


		internal override void cloneFields(RVObject copy) {
			base.cloneFields(copy);
		}

		public string getPropCode() { return rObject.barcode.Code;}
		public void   setPropCode(string s) { rObject.barcode.Code = s;}
		//Font
		public Font getPropText_Font() { return rObject.barcode.BarFont;}
		public void   setPropText_Font(Font f) { rObject.barcode.BarFont = f;}
		public Color getPropText_Color() { return rObject.barcode.BarFontColor;}
		public void   setPropText_Color(Color c) { rObject.barcode.BarFontColor = c;}
		//Bar
		public Color getPropBar_Color() { return rObject.barcode.BarForeColor;}
		public void   setPropBar_Color(Color c) { rObject.barcode.BarForeColor = c;}
		public Color getPropBackground_Color() { return rObject.barcode.BarBackColor;}
		public void   setPropBackground_Color(Color c) { rObject.barcode.BarBackColor = c;}

		//Barcodes thick
		public int getPropBarcode_X() { return rObject.barcode.Xsize;}
		public int getPropBarcode_I() { return rObject.barcode.Isize;}
		public int getPropBarcode_N() { return rObject.barcode.Nsize;}
		public double getPropBarcode_H() { return rObject.barcode.Hsize;}
		public void   setPropBarcode_X(int v) { rObject.barcode.Xsize = v;}
		public void   setPropBarcode_I(int v) { rObject.barcode.Isize = v;}
		public void   setPropBarcode_N(int v) { rObject.barcode.Nsize = v;}
		public void   setPropBarcode_H(double  v) { rObject.barcode.Hsize =v;}
		//Type 
		public string[] getListType() {
			return barTypes;
		}
		
		public void setPropType(int t) {
			// Unchecked cast: an int outside the enum's defined values is stored as is.
			rObject.barcode.BarType = (Rbarcode1D.tbarType)t;
		}
		public int getPropType() {
			return (int)rObject.barcode.BarType;
		}
		//Check 
		public void setPropCheck_Character(bool t) {
			rObject.barcode.BarCheckCharacter= t;
		}
		public bool getPropCheck_Character() {
			return rObject.barcode.BarCheckCharacter ;
		}
		//Margins 
		public void setPropLeft_Margin(int t) {
			rObject.barcode.BarleftMargin= t;
		}
		public int getPropLeft_Margin() {
			return rObject.barcode.BarleftMargin ;
		}
		public void setPropTop_Margin(int t) {
			rObject.barcode.BartopMargin= t;
		}
		public int getPropTop_Margin() {
			return rObject.barcode.BartopMargin ;
		}
		public int getPropPostnet_Height_Tall() { return rObject.barcode.BarPostnetHeightTallBar;}
		public void   setPropPostnet_Height_Tall(int d) { rObject.barcode.BarPostnetHeightTallBar = d;}
		public int getPropPostnet_Short_Tall() { return rObject.barcode.BarPostnetHeightShortBar;}
		public void   setPropPostnet_Short_Tall(int d) { rObject.barcode.BarPostnetHeightShortBar = d;}

		public string getPropSuplement() { return rObject.barcode.BarSupplement;}
		public void   setPropSuplement(string s) { rObject.barcode.BarSupplement = s;}
		public bool getPropEAN_Guard_Bars() { return rObject.barcode.BarguardBars;}
		public void   setPropEAN_Guard_Bars(bool b) { rObject.barcode.BarguardBars = b;}
		public int getPropBar_Height() { return rObject.barcode.BarHeight;}
		public void   setPropBar_Height(int d) { rObject.barcode.BarHeight = d;}

		public string getPropUPCE_Sytem() { 
			// Any system value other than 0 is reported as "1".
			if (rObject.barcode.BarUPCESytem==0) return "0"; else return "1";
		}
		public void   setPropUPCE_Sytem(string s) {
			// Only the exact strings "0" and "1" change the setting; any other input leaves it
			// unchanged.
			if (s.CompareTo("0")==0)rObject.barcode.BarUPCESytem = (Rbarcode1D.tUPCESystem) 0;
			if (s.CompareTo("1")==0)rObject.barcode.BarUPCESytem = (Rbarcode1D.tUPCESystem) 1;
		}
		public string getPropCODABAR_Start_Char() { return ""+rObject.barcode.BarCODABARStartChar;}
		public void   setPropCODABAR_Start_Char(string s) { 
			// Only the first character is kept, so "AB" stores "A"; an empty string is ignored.
			if(s.Length>0) rObject.barcode.BarCODABARStartChar = ""+s[0];
		}
		public string getPropCODABAR_Stop_Char() { return ""+rObject.barcode.BarCODABARStopChar;}
		public void   setPropCODABAR_Stop_Char(string s) { 
			if(s.Length>0) rObject.barcode.BarCODABARStopChar = ""+s[0];
		}
		public string getPropUPCEAN_Supplement2() { return rObject.barcode.BarUPCEANSupplement2;}
		public void   setPropUPCEAN_Supplement2(string b) { rObject.barcode.BarUPCEANSupplement2 = b;}
		public string getPropUPCEAN_Supplement5() { return rObject.barcode.BarUPCEANSupplement5;}
		public void   setPropUPCEAN_Supplement5(string b) { rObject.barcode.BarUPCEANSupplement5 = b;}

		public string getPropCode128_Set() { 
			// The set is compared against 0 for "A" and against tCSB for "B"; every other value
			// reads as "C".
			if (rObject.barcode.BarCode128Set==0) return "A";
			else if (rObject.barcode.BarCode128Set==Rbarcode1D.tCode128Type.tCSB) return "B";
			else return "C";
		}
		public void   setPropCode128_Set(string s) {
			// Only "A", "B" or "C" change the set; any other string is ignored.
			if (s=="A")rObject.barcode.BarCode128Set = Rbarcode1D.tCode128Type.tCSA;
			if (s=="B")rObject.barcode.BarCode128Set = Rbarcode1D.tCode128Type.tCSB;
			if (s=="C")rObject.barcode.BarCode128Set = Rbarcode1D.tCode128Type.tCSC;
		}
		public int getPropSup_Separation() { return rObject.barcode.BarSupSeparation;}
		public void   setPropSup_Separation(int d) { rObject.barcode.BarSupSeparation = d;}
		public int getPropSup_Height() { return rObject.barcode.BarSupHeight;}
		public void   setPropSup_Height(int d) { rObject.barcode.BarSupHeight = d;}
	}
}
