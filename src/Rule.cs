/*
 * Draws a centimetre ruler on a light yellow strip 20 pixels thick. setWidth or setHeight stores
 * the length to mark and repaints. OnPaint then puts a long tick and its number at each whole
 * centimetre, and a short tick halfway to the next.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SELTANIA.RReportVB
{
	/** the ruler in cm along the top (HORIZONTAL) or the left (VERTICAL) of the report **/
	public class Rule : Panel
	{
		public const int HORIZONTAL = 0;
		public const int VERTICAL = 1;
		public static int pixelsCM = 28;
		private const int SIZE = 20;
		private int orientation;
		private int length = 0;

		public Rule(int o)
		{
			orientation = o;
			BackColor = Color.LightYellow;
			Size = new Size(SIZE, SIZE);
		}

		public void setWidth(int w)
		{
			length = w;
			Refresh();
		}

		public void setHeight(int h)
		{
			length = h;
			Refresh();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Font f = new Font("Arial", 7);
			// the vertical ruler starts beside the horizontal one
			int start = orientation == HORIZONTAL ? 0 : SIZE;
			// With length 100 and pixelsCM 28, centimetres 0 to 3 get ticks at 28-pixel steps,
			// because 4 × 28 = 112 passes the length.
			for (int cm = 0; cm * pixelsCM <= length; cm++)
			{
				int p = start + cm * pixelsCM;
				int half = p + pixelsCM / 2;
				if (orientation == HORIZONTAL)
				{
					g.DrawLine(Pens.Black, p, SIZE - 8, p, SIZE);
					g.DrawLine(Pens.Black, half, SIZE - 4, half, SIZE);
					g.DrawString("" + cm, f, Brushes.Black, p + 1, 0);
				}
				else
				{
					g.DrawLine(Pens.Black, SIZE - 8, p, SIZE, p);
					g.DrawLine(Pens.Black, SIZE - 4, half, SIZE, half);
					g.DrawString("" + cm, f, Brushes.Black, 0, p + 1);
				}
			}
			f.Dispose();
		}
	}
}
