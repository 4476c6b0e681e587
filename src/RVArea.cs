/*
 * A WinForms panel that serves as one editable area of a report designer. It holds RVObject
 * controls both in the `objects` vector and as child controls, and keeps the two lists in the same
 * order when adding, deleting or reordering. Selection is a flag on each object: the align,
 * resize, move, copy and delete methods scan the vector, change pixel values, call updateCM and
 * then ask the owning report to refresh. Painting goes to an off-screen bitmap, which is then
 * copied to the screen. Mouse clicks with a tool active create new objects, and key presses route
 * cut, copy, paste and delete to the report's selected area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SELTANIA.RReport; 


namespace SELTANIA.RReportVB
{
public class RVArea : System.Windows.Forms.Panel
{
		public RVReport report;
	public RVAreaPanel areaPanel;
		private System.Drawing.Image bufImage=null;
	
		/// <summary>
		/// Mirrors the child control order: sendFrontSelected puts an object at index 0 together
		/// with BringToFront, and sendBackSelected and addObject append at the end.
		/// </summary>
		internal  SELTANIA.RReport.Vector objects=new SELTANIA.RReport.Vector();
		public bool menuPopupShowing=false;
		public SELTANIA.RReport.RArea runtimeArea=new SELTANIA.RReport.RArea();
		
		/// <summary>
		/// Static, so it is shared by every RVArea and a copy in one area can be pasted into
		/// another. It holds references to the originals; clones are made only when pasting.
		/// </summary>
		static public SELTANIA.RReport.Vector copyObjects=new SELTANIA.RReport.Vector();

		// Drag objects
		internal bool dragging=false;
		/// <summary>
		/// Rubber-band corners in panel pixels. Start may be right of or below end, so every reader
		/// orders them first.
		/// </summary>
		internal int startXDragging=0;
		internal int startYDragging=0;		
		internal int endXDragging=0;		
		internal int endYDragging=0;		

		// Grid pixels
		int gridPixels=1;

	public RVArea()
	{
			this.BackColor=Color.White;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mouseDown);
			this.MouseEnter += new System.EventHandler(this.mouseEntered);
			this.MouseLeave += new System.EventHandler(this.mouseExited);

	}
		
		/// <summary>
		/// Orders the corners, e.g. start (50,40) and end (10,10) give x 10..50 and y 10..40. It
		/// then selects objects whose top-left corner lies inside, edges included. Objects already
		/// selected stay selected.
		/// </summary>
		public void selectRectangle()
		{
			int x1=startXDragging;
			int x2=endXDragging;
			int y1=startYDragging;
			int y2=endYDragging;

			if (x1>x2)
			{
				x2=startXDragging;
				x1=endXDragging;
			}
			if (y1>y2)
			{
				y2=startYDragging;
				y1=endYDragging;				
			}

			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rvobj=(RVObject)objects.elementAt(n);

				if ((rvobj.xpixels>=x1) && (rvobj.xpixels<=x2) && 
					(rvobj.ypixels>=y1) && (rvobj.ypixels<=y2))
					rvobj.selected=true;
			
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The background is painted in OnPaint
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// The buffer must match the panel, so it is rebuilt whenever the size changed since
			// the last paint.
			if (bufImage!=null)
				if (this.Size.Height!=bufImage.Height || this.Size.Width!=bufImage.Width)
				{
					bufImage.Dispose();
					bufImage=null;
				}

			if (bufImage==null)	
				bufImage=new Bitmap(this.Size.Width,this.Size.Height);

			Graphics gr=Graphics.FromImage(bufImage);
	
			Graphics g=e.Graphics;
			Region clip=g.Clip;

			// Copies the screen clip so only the invalidated part of the buffer is redrawn; the
			// rest keeps earlier content.
			gr.Clip=clip;
			// Fill the background
			using (SolidBrush b=new SolidBrush(runtimeArea.getBackground())) gr.FillRectangle(b,new Rectangle(0,0,this.Size.Width,this.Size.Height));

			// Draw the grid
			gridPixels=1;
			// Grid spacing in pixels is the grid setting times the resolution, e.g. 0.5 × 20 gives
			// a line every 10 px. Below one pixel no lines are drawn.
			if (report.settingsForm.getGrid()*report.getPropResolution()>=1)
			{
				gridPixels=(int)(report.settingsForm.getGrid()*report.getPropResolution());
				int inc=gridPixels;
					
				for (int n=inc;n<this.Size.Width;n+=inc)
					gr.DrawLine(Pens.LightGray,n,0,n,this.Size.Height);
				for (int n=inc;n<this.Size.Height;n+=inc)
					gr.DrawLine(Pens.LightGray,0,n,this.Size.Width,n);
			
			}

			this.BackColor=runtimeArea.getBackground();



			RectangleF clipbounds=clip.GetBounds(gr);


			// Children and Paint handlers draw into the buffer graphics rather than the screen,
			// clipped to the same bounds.
			PaintEventArgs pe=new PaintEventArgs(gr,new Rectangle((int)clipbounds.X,(int)clipbounds.Y,(int)clipbounds.Width,(int)clipbounds.Height));
			base.OnPaint(pe);

			if (dragging)
			{
				int x1=startXDragging;
				int x2=endXDragging;
				int y1=startYDragging;
				int y2=endYDragging;

				if (x1>x2)
				{
					x2=startXDragging;
					x1=endXDragging;
				}
				if (y1>y2)
				{
					y2=startYDragging;
					y1=endYDragging;				
				}

				gr.DrawRectangle(Pens.Red,new Rectangle(x1,y1,x2-x1,y2-y1));
			}
	
			// The whole bitmap is drawn; the screen Graphics clip limits what actually changes.
			g.DrawImage(bufImage,0,0);
			gr.Dispose();

			

			
		}

		
		/// <summary>
		/// The back-reference is set before sizing. A height or width of zero or less on the
		/// underlying object keeps the control's current size. The object is appended to both
		/// lists.
		/// </summary>
		public void addObject(RVObject rv)
		{
			rv.area=this;

			if (rv.robject.height>0)
				rv.setPropHeight(rv.robject.height);
			if (rv.robject.width>0)
				rv.setPropWidth(rv.robject.width);

			objects.addElement(rv);
			this.Controls.Add(rv);
			
		}

		/// <summary>
		/// Moves each selected object to the end of both lists and clears its flag. The backward
		/// loop never revisits the appended item, since it now sits above the index being scanned.
		/// </summary>
		public void sendBackSelected()
		{

			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					objects.RemoveAt(n);

					this.Controls.Remove(rv);
					objects.addElement(rv);
					this.Controls.Add(rv);
					rv.selected=false;

				}
			}
			this.refresh();
		}

		public void sendFrontSelected()
		{
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					Console.WriteLine("111");
					
					objects.RemoveAt(n);
					objects.Insert(0,rv);
		
					// Builds an array with rv first, followed by the remaining controls in their
					// current order, and then adds them in that order.
					Control[] reordered=new Control[this.Controls.Count];
					
					this.Controls.Remove(rv);
					reordered[0]=rv;
					for (int i=1;i<reordered.GetLength(0);i++)
						reordered[i]=this.Controls[i-1];
					
					for (int i=0;i<reordered.GetLength(0);i++)
						this.Controls.Add(reordered[i]);
					rv.BringToFront(); // Mono leaves a control that is added again where it is
					
					rv.selected=false;
				}
			}
			this.refresh();
		}

		/// <summary>
		/// The backward loop keeps lower indices valid after each RemoveAt. Objects are removed
		/// from both lists.
		/// </summary>
		public void delSelected()
		{

			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);

				if (rv.selected)
				{
					objects.RemoveAt(n);
					this.Controls.Remove(rv);
					
				}
			}
			this.refresh();

		}

		/// <summary>
		/// Passing null excludes nothing, so it counts every selected object.
		/// </summary>
		public int getSelectedCount(RVObject exclude)
		{
			int total=0;
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);

				if (rv.selected && rv!=exclude)
					total++;
			}
			return total;
		}


		/// <summary>
		/// -999 marks "no value yet". The first pass finds the smallest or largest width or height
		/// among selected objects, e.g. WIDER over widths 40, 60 and 55 gives 60. The second pass
		/// applies it. An unknown keyword changes no size, but updateCM still runs.
		/// </summary>
		public void alignSizeSelected(String align)
		{
			double baseValue=-999;
		
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{

					if (align.CompareTo("NARROWER")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.wpixels);
						if (baseValue>(rv.wpixels))
							baseValue=(rv.wpixels);
					}
					if (align.CompareTo("WIDER")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.wpixels);
						if (baseValue<(rv.wpixels))
							baseValue=(rv.wpixels);
					}
					if (align.CompareTo("HIGHER")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.hpixels);
						if (baseValue<(rv.hpixels))
							baseValue=(rv.hpixels);
					}	
					if (align.CompareTo("SHORTER")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.hpixels);
						if (baseValue>(rv.hpixels))
							baseValue=(rv.hpixels);
					}

				}
			}
			
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					if (align.CompareTo("WIDER")==0)
						rv.wpixels=baseValue;
					if (align.CompareTo("NARROWER")==0)
						rv.wpixels=baseValue;

										
					if (align.CompareTo("HIGHER")==0)
						rv.hpixels=baseValue;
					if (align.CompareTo("SHORTER")==0)
						rv.hpixels=baseValue;
										
					rv.updateCM();

				}
			}
			this.refresh();
		}


		/// <summary>
		/// RIGHT and BOTTOM work on the far edge, not the position. With x=10,w=50 (edge 60) and
		/// x=30,w=20 (edge 50), RIGHT gives base 60 and moves the second object to x=40.
		/// </summary>
		public void alignSelected(String align)
		{
			double baseValue=-999;
			
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					if (align.CompareTo("LEFT")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.xpixels);
						if (baseValue>(rv.xpixels))
							baseValue=(rv.xpixels);
					}
					if (align.CompareTo("RIGHT")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.xpixels+rv.wpixels);
						if (baseValue<(rv.xpixels+rv.wpixels))
							baseValue=(rv.xpixels+rv.wpixels);
					}
					if (align.CompareTo("TOP")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.ypixels);
						if (baseValue>(rv.ypixels))
							baseValue=(rv.ypixels);
					}	
					if (align.CompareTo("BOTTOM")==0)
					{
						if (baseValue==-999)
							baseValue=(rv.ypixels+rv.hpixels);
						if (baseValue<(rv.ypixels+rv.hpixels))
							baseValue=(rv.ypixels+rv.hpixels);
					}

				}
			}
			
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					if (align.CompareTo("LEFT")==0)
						rv.xpixels=baseValue;
					if (align.CompareTo("RIGHT")==0)
						rv.xpixels=baseValue-rv.wpixels;

										
					if (align.CompareTo("TOP")==0)
						rv.ypixels=baseValue;
					if (align.CompareTo("BOTTOM")==0)
						rv.ypixels=baseValue-rv.hpixels;
										
					rv.updateCM();

				}
			}
			this.refresh();
		}



		/// <summary>
		/// Clears the current selection, then clones each copied object. The clone is added here,
		/// so the original is untouched. It is offset by 0.1 in the proportional units so it does
		/// not cover its source. Pasted objects stay selected.
		/// </summary>
		public void pasteSelected()
		{
			
			this.deSelect();
			for (int n=copyObjects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)copyObjects.elementAt(n);

				RVObject rvnew=(RVObject)rv.clone();
				rvnew.selected=true;
				this.addObject(rvnew);
				rvnew.setPropX(rvnew.getPropX()+0.1);
				rvnew.setPropY(rvnew.getPropY()+0.1);
			}
			this.refresh();
		}

		public void copySelected()
		{
			// updateCM first brings the proportional values up to date with the pixels, so later
			// clones carry the current geometry.
			copyObjects.removeAllElements();
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{
					rv.updateCM();
					copyObjects.addElement(rv);
				}
			}
		}

		public void refresh()
		{
			report.refresh();
		}
		
		/// <summary>
		/// Refreshes only when a flag actually changed.
		/// </summary>
		public void deSelect()
		{	bool somethingSelected=false;
	
				for (int n=objects.size()-1;n>=0;n--)
				{
					RVObject rv=(RVObject)objects.elementAt(n);
					
					if (rv.selected)
					{
						rv.selected=false;
						somethingSelected=true;
					}
				}

			if (somethingSelected)
				this.refresh();
		}

		/// <summary>
		/// Unlike the other editing methods, it does not refresh; the caller must.
		/// </summary>
		public void alignSelectedToGrid()
		{
			
						for (int n=objects.size()-1;n>=0;n--)
						{
							RVObject rv=(RVObject)objects.elementAt(n);

							if (rv.selected)
							{
								rv.xpixels=this.alignToGrid(rv.xpixels);
								rv.ypixels=this.alignToGrid(rv.ypixels);
								rv.updateCM();
							}
						}
		}


		/// <summary>
		/// Only the top-left corner is clamped: x to 0..report width and y to 0..panel height. An
		/// object can therefore still extend past the edge.
		/// </summary>
		public void moveSelected(int incX,int incY)
		{
			bool somethingSelected=false;
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);

				if (rv.selected)
				{
					rv.xpixels=rv.xpixels+incX;
					rv.ypixels=rv.ypixels+incY;

					if (rv.xpixels<0)
						rv.xpixels=0;
					if (rv.ypixels<0)
						rv.ypixels=0;
					if (rv.ypixels>this.Size.Height)
						rv.ypixels=this.Size.Height;
					if (rv.xpixels>report.getReportWidthPixels())
						rv.xpixels=report.getReportWidthPixels();
					somethingSelected=true;
					rv.updateCM();
			

				}
			}
			if (somethingSelected)
			 this.refresh();
		}

		/// <summary>
		/// Size changes are floored at 5 px, so repeated shrinking never reaches zero or below.
		/// </summary>
		public void resizeSelected(bool resizeIncx,bool resizeIncy,int incx,int incy)
		{
			bool somethingSelected=false;
			for (int n=objects.size()-1;n>=0;n--)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
				
				if (rv.selected)
				{

					if (resizeIncx)
					{
						rv.wpixels=rv.wpixels+incx;
						if (rv.wpixels<5)
							rv.wpixels=5;
					}

					if (resizeIncy)
					{
						rv.hpixels=rv.hpixels+incy;

						if (rv.hpixels<5)
							rv.hpixels=5;
					}	
					rv.updateCM();
					somethingSelected=true;
				}
			}
			
			if (somethingSelected)
				this.refresh();
			}

		/// <summary>
		/// Floors to a multiple of gridPixels, e.g. 37 with spacing 10 gives 30. It returns c
		/// unchanged when snapping is off.
		/// </summary>
		private double alignToGrid(double c)
		{

			if (!report.settingsForm.getAlignToGrid())
				return c;
			
			double res=Math.Floor(c/gridPixels);
			return(int)(res*gridPixels);
							

		}

		/// <summary>
		/// The Shift state lives on the report, so all areas share it.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode==Keys.ShiftKey)
				report.shiftPressed=false;
					
		}

		/// <summary>
		/// The shortcuts act on the report's selected area, which may be a different area from this
		/// one. Ctrl+X is a copy followed by a delete.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode==Keys.ShiftKey)
				report.shiftPressed=true;

			if (e.KeyCode==Keys.X && (e.Modifiers==Keys.Control))
			{
				if (report.selectedArea!=null)
					report.selectedArea.area.copySelected();
				if (report.selectedArea!=null)
					report.selectedArea.area.delSelected();
			}

			if (e.KeyCode==Keys.Delete)
			{
				if (report.selectedArea!=null)
					report.selectedArea.area.delSelected();
			}

			if (e.KeyCode==Keys.C && (e.Modifiers==Keys.Control))
			{
				if (report.selectedArea!=null)
					report.selectedArea.area.copySelected();
			}	

			if (e.KeyCode==Keys.V && (e.Modifiers==Keys.Control))
			{
				if (report.selectedArea!=null)
					report.selectedArea.area.pasteSelected();
			}	

		}

		/// <summary>
		/// Marks this area as selected and takes focus so later key presses reach OnKeyDown.
		/// </summary>
		private void mouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			report.setSelectedArea(areaPanel);
			this.Focus();
			
			try
			{
				if (report.currentTool!=null && report.currentTool!=report.normalMode)
				{
					
					// The tool's UserData names an RVObject subclass in this namespace. An unknown
					// name makes Type.GetType return null, CreateInstance then throws, and the
					// catch below only logs it.
					String cname="SELTANIA.RReportVB."+report.currentTool.UserData; // Label, TextField, etc..
					
					
					RVObject rv =(RVObject)Activator.CreateInstance(Type.GetType(cname));  
					rv.xpixels=e.X;
					rv.ypixels=e.Y;

					rv.xpixels=this.alignToGrid(rv.xpixels);
					rv.ypixels=this.alignToGrid(rv.ypixels);
						
					Boolean pageBreakCanBeDropped=true;
					// Page breaks are refused in the five fixed areas returned by the report
					// getters.
					if (rv is RVPageBreak)
					{
						if (report.getbackArea().area==this)
							pageBreakCanBeDropped=false;
						if (report.gethdrArea().area==this)
							pageBreakCanBeDropped=false;
						if (report.getfooterArea().area==this)
							pageBreakCanBeDropped=false;
						if (report.getfooterPageArea().area==this)
							pageBreakCanBeDropped=false;
						if (report.gethdrPageArea().area==this)
							pageBreakCanBeDropped=false;
							
					}
					
					if (!pageBreakCanBeDropped)
						MessageBox.Show("The object is not allowed in this area","Warning",MessageBoxButtons.OK,MessageBoxIcon.Information);
					else
					{
					
					this.addObject(rv);
					
					// After one drop the tool reverts to normal mode, so each placement needs the
					// tool chosen again.
					report.currentTool.SetSelected(false);
					report.normalMode.SetSelected(true);
					report.currentTool=report.normalMode;

					this.Cursor=Cursors.Default;
					this.refresh();
					}


				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error: "+ex.Message);
			}
			

		}

		/// <summary>
		/// The cross cursor signals that a click will place an object.
		/// </summary>
		private void mouseEntered(object sender, System.EventArgs e)
		{
			if (report.currentTool!=null && report.currentTool!=report.normalMode)
				this.Cursor=Cursors.Cross;	
		}	

		private void mouseExited(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.Default;	
		}	
	

		/// <summary>
		/// Writes, for each object in vector order, the two type-name lines, the object's own
		/// fields and an end marker. Errors are logged with the area name and rethrown.
		/// </summary>
		public  void export(System.IO.StreamWriter o) 
		{
			try
			{
			for (int n=0;n<this.objects.size();n++)
			{
				RVObject rv=(RVObject)objects.elementAt(n);
	
				o.WriteLine("RVOBJECT="+(rv).GetType().Name);
				o.WriteLine("ROBJECT ="+(rv.robject).GetType().Name);
				
				rv.export(o);

				o.WriteLine("--- END OBJECT ---");
			}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error exporting area "+this.Name+": "+ex.Message);
				throw;
			}
			
		}


	}
}
