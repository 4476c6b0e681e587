// Stand-in for SELTANIA.RBarcode, the maker's barcode library, which is not to be had.
// Encodes with ZXing.Net where it has the symbology; CODE11, IND25, MAT25, POSTNET and the UPC/EAN
// supplements have small encoders of their own. A code that its type cannot encode draws no bars.
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.OneD;

namespace SELTANIA.RBarcode
{
	public class Rbarcode1D
	{
		// in the order of RVBarcoding.barTypes
		public enum tbarType { BAR39, BAR39EXT, INTERLEAVED25, CODE11, CODABAR, MSI, UPCA, IND25, MAT25, CODE93, EAN13, EAN8, UPCE, CODE128, CODE93EXT, POSTNET, EAN128 = 18 }
		public enum tUPCESystem { SYSTEM0, SYSTEM1 }
		public enum tCode128Type { tCSA, tCSB, tCSC }

		public tbarType BarType = tbarType.BAR39;
		public string Code = "123456";
		public int Xsize = 1;          // narrow bar, in pixels
		public int Nsize = 2;          // wide bar, in narrow bars
		public int Isize = 1;          // gap between characters, in narrow bars
		public double Hsize = 1;       // share of the free height taken by the bars when BarHeight is 0
		public int BarHeight = 0;      // in pixels
		public int BarSupSeparation = 10, BarSupHeight = 0;
		public string BarUPCEANSupplement2 = "", BarUPCEANSupplement5 = "", BarSupplement = "";
		public int BarPostnetHeightTallBar = 20, BarPostnetHeightShortBar = 8;
		public int BarleftMargin = 0, BartopMargin = 0;
		public Color BarForeColor = Color.Black, BarFontColor = Color.Black, BarBackColor = Color.White;
		public bool BarTextOnTop = false, BarguardBars = true, BarCheckCharacter = false;
		public tUPCESystem BarUPCESytem = tUPCESystem.SYSTEM0;
		public string BarCODABARStartChar = "A", BarCODABARStopChar = "B";
		public Font BarFont = new Font("Arial", 8);
		public tCode128Type BarCode128Set = tCode128Type.tCSB;

		private const string CODE39 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		private static readonly string[] C25 = {"00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010"};
		private static readonly string[] C11 = {"00001", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "10000", "00100"};
		private static readonly string[] POST = {"11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100"};
		private static readonly string[] EANL = {"0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011"};
		private static readonly string[] EANG = {"0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111"};
		private static readonly string[] EAN5 = {"GGLLL", "GLGLL", "GLLGL", "GLLLG", "LGGLL", "LLGGL", "LLLGG", "LGLGL", "LGLLG", "LLGLG"};

		/** the modules of the code (true: bar); text is what is printed with it; tall marks the POSTNET tall bars **/
		public bool[] encode(string code, out string text, out bool[] tall)
		{
			text = code;
			tall = null;
			List<bool> m = new List<bool>();
			switch (BarType)
			{
				case tbarType.BAR39:
					foreach (char c in code) if (CODE39.IndexOf(c) < 0 || c == '*') throw new ArgumentException("not in Code 39: " + c);
					if (BarCheckCharacter) text = code = code + CODE39[sum(code, CODE39, 1, 0) % 43];
					return new Code39Writer().encode(code);
				case tbarType.BAR39EXT:
					return new Code39Writer().encode(code);
				case tbarType.CODE93:
					foreach (char c in code) if (CODE39.IndexOf(c) < 0) throw new ArgumentException("not in Code 93: " + c);
					return new Code93Writer().encode(code);
				case tbarType.CODE93EXT:
					return new Code93Writer().encode(code);
				case tbarType.INTERLEAVED25:
					if (BarCheckCharacter) code = code + mod10(code, 3, 1);
					if (code.Length % 2 == 1) code = "0" + code;
					text = code;
					return new ITFWriter().encode(code);
				case tbarType.CODABAR:
					return new CodaBarWriter().encode(BarCODABARStartChar + code + BarCODABARStopChar);
				case tbarType.MSI:
					if (BarCheckCharacter) text = code = code + msiCheck(code);
					return new MSIWriter().encode(code);
				case tbarType.UPCA:
					return supplement(new EAN13Writer().encode("0" + code));
				case tbarType.EAN13:
					return supplement(new EAN13Writer().encode(code));
				case tbarType.EAN8:
					return supplement(new EAN8Writer().encode(code));
				case tbarType.UPCE:
					if (code.Length == 6) text = code = (int) BarUPCESytem + code;
					return supplement(new UPCEWriter().encode(code));
				case tbarType.CODE128:
				case tbarType.EAN128:
					Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
					if (BarType == tbarType.EAN128) hints[EncodeHintType.GS1_FORMAT] = true;
					else hints[EncodeHintType.FORCE_CODE_SET] = BarCode128Set.ToString().Substring(3);
					return new Code128Writer().encode(code.Replace("(", "").Replace(")", ""), hints);
				case tbarType.CODE11:
					if (BarCheckCharacter)
					{
						code = code + "0123456789-"[sum(code, "0123456789-", 1, 10) % 11];
						if (code.Length > 10) code = code + "0123456789-"[sum(code, "0123456789-", 1, 9) % 11];
						text = code;
					}
					add(m, "00110", true);
					foreach (char c in code) add(m, C11[index("0123456789-", c)], true);
					add(m, "00110", true);
					return m.ToArray();
				case tbarType.IND25:
				case tbarType.MAT25:
					if (BarCheckCharacter) text = code = code + mod10(code, 3, 1);
					bool ind = BarType == tbarType.IND25;
					add(m, ind ? "110" : "10000", !ind);
					foreach (char c in code) add(m, C25[index("0123456789", c)], !ind);
					add(m, ind ? "101" : "10000", !ind);
					return m.ToArray();
				case tbarType.POSTNET:
					code = code + mod10(code, 1, 1);
					List<bool> t = new List<bool>();
					string bars = "1";
					foreach (char c in code) bars += POST[index("0123456789", c)];
					bars += "1";
					foreach (char b in bars) { m.Add(true); t.Add(b == '1'); m.Add(false); t.Add(false); }
					tall = t.ToArray();
					return m.ToArray();
			}
			throw new ArgumentException("no barcode type " + BarType);
		}

		private static int index(string set, char c)
		{
			int i = set.IndexOf(c);
			if (i < 0) throw new ArgumentException("can't encode " + c);
			return i;
		}

		/** sum of the values of the characters, weighted 1, 2, ... from the right, restarting after max (0: never) **/
		private static int sum(string code, string set, int start, int max)
		{
			int s = 0, w = start;
			for (int i=code.Length-1; i>=0; i--)
			{
				s += index(set, code[i]) * (max == 0 ? 1 : w);
				w = (max > 0 && w == max) ? 1 : w + 1;
			}
			return s;
		}

		/** the check digit making the sum weighted w1, w2, w1 ... from the right a multiple of 10 **/
		private static char mod10(string code, int w1, int w2)
		{
			int s = 0;
			for (int i=0; i<code.Length; i++) s += index("0123456789", code[code.Length - 1 - i]) * (i % 2 == 0 ? w1 : w2);
			return (char) ('0' + (10 - s % 10) % 10);
		}

		private static char msiCheck(string code)
		{
			string odd = "";
			int s = 0;
			for (int i=0; i<code.Length; i++)
				if (i % 2 == 0) odd = code[code.Length - 1 - i] + odd; else s += index("0123456789", code[code.Length - 1 - i]);
			foreach (char c in (long.Parse("0" + odd) * 2).ToString()) s += c - '0';
			return (char) ('0' + (10 - s % 10) % 10);
		}

		/** adds bars (and, when spaces is true, spaces between them) narrow or wide (1) after a pattern, then the gap **/
		private void add(List<bool> m, string pattern, bool spaces)
		{
			bool bar = true;
			foreach (char p in pattern)
			{
				for (int i=0; i<(p == '1' ? Nsize : 1); i++) m.Add(bar);
				if (spaces) bar = !bar; else m.Add(false);
			}
			if (spaces) for (int i=0; i<Isize; i++) m.Add(false);
		}

		/** the 2 or 5 digit supplement of UPC and EAN codes, or null **/
		public string getSupplement()
		{
			string s = BarUPCEANSupplement2.Length > 0 ? BarUPCEANSupplement2 : (BarUPCEANSupplement5.Length > 0 ? BarUPCEANSupplement5 : BarSupplement);
			return (s.Length == 2 || s.Length == 5) ? s : null;
		}

		private bool[] supplementModules;

		private bool[] supplement(bool[] main)
		{
			supplementModules = null;
			string s = getSupplement();
			if (s == null) return main;
			string parity = s.Length == 2 ? new string[] {"LL", "LG", "GL", "GG"}[int.Parse(s) % 4]
				: EAN5[(3 * (s[0] + s[2] + s[4] - 3 * '0') + 9 * (s[1] + s[3] - 2 * '0')) % 10];
			string bits = "1011";
			for (int i=0; i<s.Length; i++)
				bits += (i > 0 ? "01" : "") + (parity[i] == 'L' ? EANL : EANG)[index("0123456789", s[i])];
			supplementModules = new bool[bits.Length];
			for (int i=0; i<bits.Length; i++) supplementModules[i] = bits[i] == '1';
			return main;
		}

		/** the start and end of the guard bars of UPC and EAN codes, in modules **/
		private int[] guards(int length)
		{
			if (BarType == tbarType.EAN13 || BarType == tbarType.UPCA) return new int[] {0, 3, 45, 50, 92, 95};
			if (BarType == tbarType.EAN8) return new int[] {0, 3, 31, 36, 64, 67};
			if (BarType == tbarType.UPCE) return new int[] {0, 3, 45, 51};
			return new int[0];
		}

		/** draws the code in the rectangle; nothing when its type cannot encode it **/
		public void paint(Graphics g, int x, int y, int w, int h, string code)
		{
			g.FillRectangle(new SolidBrush(BarBackColor), x, y, w, h);
			bool[] m, tall;
			string text;
			try { m = encode(code, out text, out tall); }
			catch (Exception e)
			{
				Console.WriteLine("Barcode " + BarType + " can't encode " + code + ": " + e.Message);
				return;
			}
			int textH = (int) BarFont.GetHeight(g) + 1;
			int left = x + BarleftMargin, top = y + BartopMargin + (BarTextOnTop ? textH : 0);
			int barH = BarHeight > 0 ? BarHeight : (int) (Hsize * (h - BartopMargin - textH));
			int[] gd = guards(m.Length);
			Brush bar = new SolidBrush(BarForeColor);
			for (int i=0; i<m.Length; i++)
			{
				if (!m[i]) continue;
				int bh = barH;
				if (tall != null) bh = tall[i] ? BarPostnetHeightTallBar : BarPostnetHeightShortBar;
				for (int k=0; k<gd.Length; k+=2) if (BarguardBars && i >= gd[k] && i < gd[k + 1]) bh += textH / 2;
				g.FillRectangle(bar, left + i * Xsize, top + (tall != null ? BarPostnetHeightTallBar - bh : 0), Xsize, bh);
			}
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			int ty = BarTextOnTop ? y + BartopMargin : top + (tall != null ? BarPostnetHeightTallBar : barH);
			if (tall == null) g.DrawString(text, BarFont, new SolidBrush(BarFontColor), new PointF(left + m.Length * Xsize / 2f, ty), sf);
			if (supplementModules == null) return;
			int sx = left + (m.Length + BarSupSeparation) * Xsize;
			int sh = BarSupHeight > 0 ? BarSupHeight : barH - textH;
			for (int i=0; i<supplementModules.Length; i++)
				if (supplementModules[i]) g.FillRectangle(bar, sx + i * Xsize, top + barH - sh, Xsize, sh);
			g.DrawString(getSupplement(), BarFont, new SolidBrush(BarFontColor), new PointF(sx + supplementModules.Length * Xsize / 2f, top + barH - sh - textH), sf);
		}
	}
}
