// Stand-in for the barcode object of SELTANIA.RReport, the maker's runtime library, which is not to be had.
using System;
using System.Drawing;
using SELTANIA.RBarcode;

namespace SELTANIA.RReport
{
	public class RBarcoding : RObject
	{
		public Rbarcode1D barcode = new Rbarcode1D();
		private string supplementKind = "";

		/** draws the code: the row's value when bound to a field, else its own code **/
		public override void print(Graphics g, int x, int y, object value)
		{
			barcode.paint(g, x, y, pw, ph, value == null ? barcode.Code : value.ToString());
		}

		public override void importLine(string key, string val)
		{
			base.importLine(key, val);
			Rbarcode1D b = barcode;
			if (key == "CODETYPE") b.BarType = (Rbarcode1D.tbarType) Enum.Parse(typeof(Rbarcode1D.tbarType), val);
			if (key == "NSIZE") b.Nsize = Convert.ToInt32(val);
			if (key == "XSIZE") b.Xsize = Convert.ToInt32(val);
			if (key == "ISIZE") b.Isize = Convert.ToInt32(val);
			if (key == "HSIZE") b.Hsize = Util.ToDouble(val);
			if (key == "SUP_SEPA") b.BarSupSeparation = Convert.ToInt32(val);
			if (key == "SUP_HEIG") b.BarSupHeight = Convert.ToInt32(val);
			if (key == "SUPPLEME") supplementKind = val;
			if (key == "SUP_CODE")
			{
				if (supplementKind == "2") b.BarUPCEANSupplement2 = val;
				else if (supplementKind == "5") b.BarUPCEANSupplement5 = val;
				else b.BarSupplement = val;
			}
			if (key == "POSTNETT") b.BarPostnetHeightTallBar = Convert.ToInt32(val);
			if (key == "POSTNETS") b.BarPostnetHeightShortBar = Convert.ToInt32(val);
			if (key == "LEFTMARG") b.BarleftMargin = Convert.ToInt32(val);
			if (key == "TOPMARGI") b.BartopMargin = Convert.ToInt32(val);
			if (key == "BARCOLOR") b.BarForeColor = Util.toColor(val);
			if (key == "FONTC") b.BarFontColor = Util.toColor(val);
			if (key == "BACKC") b.BarBackColor = Util.toColor(val);
			if (key == "TEXTTOP") b.BarTextOnTop = val == "Y";
			if (key == "GUARDBAR") b.BarguardBars = val == "Y";
			if (key == "UPCES") b.BarUPCESytem = (Rbarcode1D.tUPCESystem) Enum.Parse(typeof(Rbarcode1D.tUPCESystem), val);
			if (key == "CODABARP") b.BarCODABARStopChar = val;
			if (key == "CODABARS") b.BarCODABARStartChar = val;
			if (key == "TEXTFONT") b.BarFont = Util.toFont(val);
			if (key == "BARCODE") b.Code = val;
			if (key == "CHECKC") b.BarCheckCharacter = val == "Y";
			if (key == "CODE128S") b.BarCode128Set = (Rbarcode1D.tCode128Type) Enum.Parse(typeof(Rbarcode1D.tCode128Type), val);
			if (key == "BARHEIGH") b.BarHeight = Convert.ToInt32(val);
		}
	}
}
