/*
 * Presents an RCombo report object as a design control that holds parallel arrays of keys and
 * display values, plus a selected value. The constructor seeds two key/value pairs and selects
 * "Key1". The lists are edited and exported as pipe-separated strings and parsed back with
 * RObject.convertList. Paint prints the selected value, or the control's name when that value is
 * empty. cloneFields copies the fonts, colours, alignment, value and print-key flag, and hands the
 * copy the same Keys and Values arrays.
 */
using System;
using System.Drawing;
using System.IO;
using SELTANIA.RReport;

namespace SELTANIA.RReportVB {
	/// <summary>
	/// Summary description for RVCombo.
	/// </summary>
	public class RVCombo: RVObject
	{
		private RCombo rObject;

		public RVCombo()
		{
			rObject = new RCombo();
			rObject.name = robject.name;
			robject = rObject;
			// The default selection matches the first seeded key.
			robject.setdefaultValue("Key1");
			// Values is cast to object[] wherever it is read, so it must always hold an object
			// array.
			rObject.Values = new object[2];
			((object[])rObject.Values)[0]="Value1";
			((object[])rObject.Values)[1]="Value2";
			rObject.Keys = new string[2];
			rObject.Keys[0]="Key1";
			rObject.Keys[1]="Key2";
			drawBorder = true;
			drawName = false;
			
			DBAware = true;
		}

		public override void export(StreamWriter o )
		{
			base.export(o);
			try {
				updateCM();
				o.WriteLine("FCOLOR  ="+colorTostring(this.getPropFont_Color()));
				o.WriteLine("FONT    ="+fontTostring(this.getPropFont()));
				o.WriteLine("KFCOLOR ="+colorTostring(this.getPropKey_Color()));
				o.WriteLine("KFONT   ="+fontTostring(this.getPropKey_Font()));
				o.WriteLine("ALIGN   ="+this.getPropAlign() );
				o.WriteLine("KEYS    ="+this.getPropKeys_List());
				o.WriteLine("VALUES  ="+this.getPropValues_List());
				// The stored value is cast to string; any other type raises an exception, which
				// the handler below logs and rethrows.
				o.WriteLine("VALUE   ="+(string)robject.getdefaultValue());
				string value="";
				if (this.getPropPrint_Key()) value = "1"; else value="0";
				o.WriteLine("KEY     ="+value);
				
			} catch (Exception ex){
				Console.WriteLine("Error exporting RVCombo "+robject.name+" "+ex.Message);
				throw;
			}
		}


		internal override void cloneFields(RVObject copy) {
			base.cloneFields(copy);
			RVCombo newO = (RVCombo)copy;
			newO.rObject.FontColor = rObject.FontColor;
			newO.rObject.FontType = rObject.FontType;
			newO.rObject.KeyFontColor = rObject.KeyFontColor;
			newO.rObject.KeyFontType = rObject.KeyFontType;
			newO.rObject.Align = rObject.Align;
			newO.rObject.setdefaultValue(rObject.getdefaultValue());
			newO.rObject.printKey = rObject.printKey;
			// Assigns the array references, so the copy and the original share the same arrays
			// until a setPropKeys_List or setPropValues_List call replaces them with new ones.
			newO.rObject.Values = rObject.Values;
			newO.rObject.Keys = rObject.Keys;

		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e){
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			string prn = getPropValue();
			// An empty value falls back to the name, so the control is never drawn blank.
			if (prn.Length==0) prn = getPropName();
			updateCM();
			rObject.convertToPixels(area.report.getPropResolution());
			rObject.print(g, 0,-2, prn);
			base.OnPaint(e);
			
		}

		public string getPropValue() { return (string)robject.getdefaultValue();}
		public void   setPropValue(string t) { robject.setdefaultValue(t);}
		public bool getPropPrint_Key() { return rObject.printKey;}
		public void   setPropPrint_Key(bool b) { rObject.printKey = b;}

		public void setPropAlign(int c) {
			rObject.Align = c;
		}
		public int getPropAlign( ) {
			return rObject.Align ;
		}
		public string[] getListAlign()
		{
			string[] ret ={"RIGHT", "LEFT", "CENTER"} ;
			return ret;
		}
		public Font getPropFont() { return rObject.FontType;}
		public Color getPropFont_Color() { return rObject.FontColor;}
		public void setPropFont(Font f) { rObject.FontType = f;}
		public void setPropFont_Color(Color c) { rObject.FontColor = c;}
		public Font getPropKey_Font() { return rObject.KeyFontType;}
		public Color getPropKey_Color() { return rObject.KeyFontColor;}
		public void setPropKey_Font(Font f) { rObject.KeyFontType = f;}
		public void setPropKey_Color(Color c) { rObject.KeyFontColor = c;}

		/// <summary>
		/// Joins the keys with "|" and no leading or trailing separator: {"Key1","Key2"} gives
		/// "Key1|Key2", and an empty array gives "".
		/// </summary>
		public string getPropKeys_List() {
			string list = "";
			for (int i=0; i<rObject.Keys.GetLength(0); i++)
			{
				if (i > 0) {
					list +="|";
				}
				list += rObject.Keys[i] ;
			}
			return list;}
		public string getPropValues_List() {
			string list = "";
			// Builds the string the same way for the values, casting each element to string.
			for (int i=0; i<((object[])rObject.Values).GetLength(0); i++)
			{
				if (i > 0) {
					list +="|";
				}
				list += (string)((object[])rObject.Values)[i] ;
			}
			return list;}
		public void   setPropKeys_List(string s) { 
			rObject.Keys = RObject.convertList(s);
		}
		public void   setPropValues_List(string s) { 
			// Replaces Values with a new object array of the same length as the parsed list. Keys
			// and Values are set independently, so nothing keeps their lengths equal.
			string[] vals = RObject.convertList(s);
			rObject.Values = new object[vals.GetLength(0)];
			for  (int i=0;i<vals.GetLength(0);i++) ((object[])rObject.Values)[i] = vals[i];
		}
	}
}
