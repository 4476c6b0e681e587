/*
 * Presents an RField report object as a design control for a text field whose value is stored as
 * the wrapped object's default value, starting from the control's name. When expression evaluation
 * is turned on, setPropValue runs any value that begins with "=" through a shared Evaluator and
 * rejects it with a message box if the check fails. Paint prints the value, or the name when the
 * value is empty. export writes the font, format, value, alignment, character limit and total
 * scope, followed by the four flags as 1 or 0. cloneFields copies every setting of the wrapped
 * field to the copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SELTANIA.RReport;
using SELTANIA.RReport.Exp;

namespace SELTANIA.RReportVB {
	/// <summary>
	/// Summary description for RVField.
	/// </summary>
	public class RVField: RVObject
	{
		private RField rObject;
		/// <summary>
		/// Static, so every field control shares one Evaluator instance.
		/// </summary>
		private static Evaluator evaluator = new Evaluator();
		public RVField()
		{
			rObject = new RField();
			rObject.name = robject.name;
			robject = rObject;
			// The field starts out showing its own name as its value.
			robject.setdefaultValue(getPropName());
			drawBorder = false;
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
				o.WriteLine("FORMAT  ="+this.getPropFormat());
				o.WriteLine("VALUE   ="+this.getPropValue());
				o.WriteLine("ALIGN   ="+this.getPropAlign());
				o.WriteLine("MAXCHAR ="+this.getPropMax_Chars());
				o.WriteLine("TOTALFUN="+this.getPropEvaluate_totals());
				string value="";
				if (this.getPropMultiLine()) value = "1"; else value="0";
				o.WriteLine("MULTILIN="+value);
				if (this.getPropExpand()) value = "1"; else value="0";
				o.WriteLine("EXPAND  ="+value);
				if (this.getPropCompress()) value = "1"; else value="0";
				o.WriteLine("COMPRESS="+value);
				if (this.getPropEvaluate()) value = "1"; else value="0";
				// The flags are written as 1 or 0, in the order multi-line, expand, compress,
				// evaluate.
				o.WriteLine("EVAL    ="+value);
				
			} catch (Exception ex){
				Console.WriteLine("Error exporting RVField "+robject.name+" "+ex.Message);
				throw;
			}
		}


		internal override void cloneFields(RVObject copy) {
			base.cloneFields(copy);
			RVField newO = (RVField)copy;
			newO.rObject.FontColor = rObject.FontColor;
			newO.rObject.FontType = rObject.FontType;
			newO.rObject.Align = rObject.Align;
			newO.rObject.format = rObject.format;
			newO.rObject.setdefaultValue(rObject.getdefaultValue());
			newO.rObject.Expand = rObject.Expand;
			newO.rObject.Compress = rObject.Compress;
			newO.rObject.multiLine = rObject.multiLine;
			// Rotation is copied here along with the other settings of the wrapped field.
			newO.rObject.rotation = rObject.rotation;
			newO.rObject.totalFunctionsScope = rObject.totalFunctionsScope;
			newO.rObject.maxChars = rObject.maxChars;
			newO.rObject.evaluateExpression = rObject.evaluateExpression;
		}
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e){
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			string prn = getPropValue();
			if (prn.Length==0) prn = getPropName();
			updateCM();
			rObject.convertToPixels(area.report.getPropResolution());
			rObject.print(g, 0,-2, prn);
			base.OnPaint(e);
			
		}

		public string getPropFormat() { return rObject.format;}
		public void setPropFormat(string t) { rObject.format = t;}
		public string getPropValue() { return (string)robject.getdefaultValue();}
		public void   setPropValue(string t) { 
			// The value is rejected only when all three hold: evaluation is on, the trimmed text
			// starts with "=", and evaluator.check fails. For example, with Evaluate on and "
			// =SUM(x" failing the check, the error message is shown and the old value stays.
			// Short-circuiting means the evaluator runs only for expressions, and plain text is
			// always stored.
			if(getPropEvaluate() && t.Trim().IndexOf("=")==0 && !evaluator.check(t))
			MessageBox.Show(evaluator.getErrorMessage(), "Expression Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			else 
				robject.setdefaultValue(t);
		}
		public int getPropMax_Chars() { return rObject.maxChars;}
		public void   setPropMax_Chars(int t) { rObject.maxChars = t;}
		public bool getPropExpand() { return rObject.Expand;}
		public bool getPropCompress() { return rObject.Compress;}
		public bool getPropEvaluate() { return rObject.evaluateExpression;}
		public int getPropEvaluate_totals() { return rObject.totalFunctionsScope;}
		public bool getPropMultiLine() { return rObject.multiLine;}
		public void   setPropExpand(bool b) { rObject.Expand = b;}
		public void   setPropEvaluate(bool b) { rObject.evaluateExpression = b;}
		public void   setPropEvaluate_totals(int b) { rObject.totalFunctionsScope = b;}
		public string[] getListEvaluate_totals()
		{
			// The names of the choices for the total-function scope, which is stored as an int.
			string[] ret ={"Default", "Report", "Page", "Group"} ;
			return ret;
		}
		public void   setPropCompress(bool b) { rObject.Compress = b;}
		public void   setPropMultiLine(bool b) { rObject.multiLine = b;}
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
		public void   setPropFont(Font f) { rObject.FontType = f;}
		public void   setPropFont_Color(Color c) { rObject.FontColor = c;}
		public string[] getListRotation()
		{
			string[] ret ={"0","90", "180", "270"} ;
			return ret;
		}
	}
}
