/*
 * Presents an RGraph report object as a 10 by 10 design control; the built chart is cached in
 * rObject.chart, and setting that to null makes the next print rebuild it. The rebuild flag is
 * used once: the next paint drops the cached chart and then clears the flag. designTime is set to
 * true only for the duration of the print call. The data file path is kept as a string on the
 * graph, with a FileInfo for it cached here.
 */
using System;
using System.Drawing;
using System.IO;
using SELTANIA.RReport;

namespace SELTANIA.RReportVB {
	/// <summary>
	/// Summary description for RVGraph.
	/// </summary>
	public class RVGraph: RVObject
	{
		/// <summary>
		/// Starts out true, so the first paint always builds a new chart.
		/// </summary>
		private bool rebuild = true;

		private RGraph rObject;
		FileInfo fDataFile=null; 

		public RVGraph()
		{
			rObject = new RGraph();
			rObject.name = robject.name;
			rObject.width = 10;
			rObject.height = 10;
			robject = rObject;
			drawBorder = false;
			drawName = false;

		}
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e){
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			// One-shot: the flag is cleared straight away, so later paints reuse the chart until
			// setPropRebuild(true) or a data file change.
			if (rebuild) rObject.chart = null;	//To force rebuild
			rebuild = false;
			updateCM();
			rObject.designTime = true;
			rObject.convertToPixels(area.report.getPropResolution());
			// Parses defaultParams with ";" between entries and "=" inside each one, such as
			// "a=1;b=2", and passes the result to print.
			rObject.print(g, 0,0, Util.stringToArray2D(rObject.defaultParams, ";", "="));
			rObject.designTime = false;
			base.OnPaint(e);
			
		}

		public override void export(StreamWriter o )
		{
			base.export(o);
			try {
				updateCM();
				o.WriteLine("DATAFILE="+rObject.dataFile);
				o.WriteLine("PARAMD  ="+this.getPropParam_default());
				o.WriteLine("PARAMS  ="+this.getPropParameters());
				
			} catch (Exception ex){
				Console.WriteLine("Error exporting RVGraph "+robject.name+" "+ex.Message);
				throw;
			}
		}


		internal override void cloneFields(RVObject copy) {
			base.cloneFields(copy);
			RVGraph newO = (RVGraph)copy;
			newO.rObject.dataFile = rObject.dataFile;
			newO.rObject.defaultParams = rObject.defaultParams;
		}


		public FileInfo getPropData_File() {
			// Created from the stored path on first use and then cached.
			if (fDataFile==null)
				fDataFile = new FileInfo(rObject.dataFile);
			return fDataFile;
		}
		public void   setPropData_File(FileInfo s) {
			string f = s.FullName;
			// Only a different full path drops the cached chart; setting the same file again keeps
			// it.
			if (rObject.dataFile.CompareTo(f)!=0) rObject.chart = null;	//Force rebuild
			rObject.dataFile = f;
			fDataFile = s;
		}
		public string getPropParam_default() { return rObject.defaultParams;}
		public void   setPropParam_default(string s) { rObject.defaultParams = s;}

		public string getPropParameters() { 
			string s =  (string)robject.getdefaultValue();
			// A null value reads as an empty string, so export and the property editor never get
			// null.
			if (s==null) s="";
			return s;}
		public void   setPropParameters(string t) { robject.setdefaultValue(t);}
		public bool getPropRebuild() { return rebuild;}
		public void   setPropRebuild(bool b) { rebuild = b;}
	} 
}
