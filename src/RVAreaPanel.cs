/*
 * Hosts one report area in a visual report designer as a WinForms panel: a name button docked on
 * top, the area canvas filling the middle, and a small grip docked at the bottom. Mouse events
 * from the grip and the canvas go to shared handlers that tell them apart by sender: the grip
 * resizes the panel vertically and writes the height back into the runtime area, while the canvas
 * drives object dragging and rubber-band selection. Property pairs named getProp/setProp/getList
 * read and write either the runtime area or local fields; importLine routes saved key/value pairs
 * through these setters, and export writes them back as text lines before handing the stream to
 * the area. Setting the SQL text asks the report's database command for column names, which
 * getListOfFields then serves, with group header and footer areas borrowing their detail area's
 * list.
 */
namespace SELTANIA.RReportVB { using System;
using System.Drawing;
using System.Windows.Forms;	
public class RVAreaPanel : System.Windows.Forms.Panel {
/// <summary>
/// Static and shared by every panel; restored on the grip when the pointer leaves it.
/// </summary>
private static System.Windows.Forms.Cursor defCursor = Cursors.Default;
/// <summary>
/// Captured before any colour change so setSelected(false) can restore the button's original look.
/// </summary>
private Color deselectedButtonColor;
private System.Windows.Forms.Panel page = new System.Windows.Forms.Panel();
internal System.Windows.Forms.Button btnName = new System.Windows.Forms.Button();
private System.Windows.Forms.Panel dragPanel = new System.Windows.Forms.Panel();
/// <summary>
/// True only between a press and a release on the grip; resizingY is the pointer's Y inside the
/// grip at the press, the reference point for each height delta.
/// </summary>
private bool resizing = false;
private int resizingY = 0;
public RVArea area = new RVArea();

private string SQLTable = "";
/// <summary>
/// Slot 0 holds a blank choice; a length of 1 or less tells setPropDB_sel_table that no columns
/// have been loaded yet.
/// </summary>
private string[] listOfFields = new string[] {""};
/// <summary>
/// Static, so one table list set through setListOfTables serves every panel.
/// </summary>
private static string[] listOfTables = new string[0];
private string superArea = "";
private string headerArea = "";
private string linkFrom = "";
private string linkTo = "";
private string groupBy = "";
private string groupHeaderArea = "";
private string groupFooterArea = "";
private string rsourceName = "";
/// <summary>
/// Set by a press on the canvas and cleared on release or when the pointer leaves the canvas; while
/// set, mouse moves draw a selection rectangle.
/// </summary>
private bool mouseButtonIsPressed = false;

public RVAreaPanel() {
  ForeColor = Color.LightGray;

  deselectedButtonColor = btnName.BackColor;

  btnName.Size = new Size(115,20);
  btnName.Font = new Font("Arial", 7); // Mono draws no text of its default font in a 20 pixel button
  btnName.ForeColor = Color.Black;
  btnName.Text = "";
  btnName.Dock = DockStyle.Top;
  dragPanel.Size = new Size(14,8);
  dragPanel.Dock = DockStyle.Bottom;
  dragPanel.BorderStyle = BorderStyle.Fixed3D;
  dragPanel.MouseMove += new MouseEventHandler(mouseMoved);
  dragPanel.MouseEnter += new EventHandler(mouseEntered);
  dragPanel.MouseLeave += new EventHandler(mouseExited);
  dragPanel.MouseDown += new MouseEventHandler(mousePressed);
  dragPanel.MouseUp += new MouseEventHandler(mouseUp);
  area.MouseMove += new MouseEventHandler(mouseMoved); 
  area.MouseEnter += new EventHandler(mouseEntered);
  area.MouseLeave += new EventHandler(mouseExited);
  area.MouseDown += new MouseEventHandler(mousePressed);
  area.MouseUp += new MouseEventHandler(mouseUp);
  
  // The fill page is added before the button and grip, so in WinForms it docks last and takes only
  // the space left between them.
  page.Dock = DockStyle.Fill;
  Controls.Add(page);
  Controls.Add(btnName);
  Controls.Add(dragPanel);

   btnName.Click += new EventHandler(btn_actionPerformed);
   area.runtimeArea.marginBottom = 0;
   area.runtimeArea.marginLeft = 0;
   area.runtimeArea.marginRight = 0;
   area.runtimeArea.marginTop = 0;
   // Back-reference so the area can reach its hosting panel.
   area.areaPanel = this; 
   area.Dock = DockStyle.Fill;
   page.Controls.Add(area);
}

/// <summary>
/// Leaving the canvas cancels any press and object drag, so a release outside the canvas cannot
/// leave them active.
/// </summary>
private void mouseExited(object sender, EventArgs e)  {
  if(sender == dragPanel) dragPanel.Cursor = defCursor;
  
  if(sender == area)  {
   mouseButtonIsPressed = false;
   RVObject.dragging = false;
   RVObject.draggedObject = null;
	}	   
}

private void mouseMoved(object sender, MouseEventArgs e) {
  // An object is moved by the pointer's offset from its stored pixel position, e.g. pointer X 120
  // and object X 100 give dx 20.
  if(sender == area && RVObject.dragging && RVObject.draggedObject != null)  {
    int dx = (int) (e.X - RVObject.draggedObject.xpixels);
    int dy = (int) (e.Y - RVObject.draggedObject.ypixels);
    area.moveSelected(dx,dy);
	}

  if(sender == dragPanel) {
	// Moves over the grip without a prior press do nothing.
	if(!resizing) return;
    int pos = e.Y;
    // Delta from the press point, e.g. pressed at Y 3 and now at Y 13 gives +10, so a 100 pixel
    // panel becomes 110.
    int dif = pos-resizingY;
    int newHeight = Size.Height + dif;
    // Clamped so the panel never shrinks below the button plus grip heights (20 + 8 pixels),
    // leaving the canvas no negative height.
    if(newHeight < btnName.Size.Height + dragPanel.Size.Height) 
      newHeight = btnName.Size.Height + dragPanel.Size.Height;
      
    // Removes the 20 pixel name button and divides by the report resolution to get model units,
    // e.g. 120 pixels at resolution 100 gives 1.0; setPropHeight applies the inverse.
    area.runtimeArea.height = (double) (newHeight - 20) / area.report.getPropResolution(); 
    area.runtimeArea.layoutHeight = area.runtimeArea.height;
    	
    Size = new Size(Size.Width, newHeight);
    area.report.resizeReport();    
  }

  // The first move after a press records the rectangle's start corner; later moves only update the
  // end corner and repaint.
  if(sender == area && mouseButtonIsPressed)  {
    if(!area.dragging)  {
     area.dragging = true;
     area.startXDragging = e.X;
     area.startYDragging = e.Y;
    }
    else  {
      area.endXDragging = e.X;
      area.endYDragging = e.Y;
      Refresh();
    }
  }

}

/// <summary>
/// A press on the grip starts a resize; a press on the canvas clears the current selection and arms
/// rectangle selection.
/// </summary>
private void mousePressed(object sender, MouseEventArgs e) {
if(sender == dragPanel)  {
  resizing = true;
  resizingY = e.Y;	
}	  

if(sender == area)  {
  area.deSelect();
  mouseButtonIsPressed = true;
}       
}

private void mouseUp(object sender, MouseEventArgs e) {
// Cleared on any release, whichever control sent it.
resizing = false;

if(sender == area)  {
  mouseButtonIsPressed = false;
  RVObject.dragging = false;
  RVObject.draggedObject = null;
  // Only when a rectangle was actually started: the final corner is stored and selectRectangle
  // picks the objects inside it.
  if(area.dragging)  {
    area.endXDragging = e.X;
    area.endYDragging = e.Y;
    area.dragging = false;
    area.selectRectangle();
    Refresh();
}  }

}

private void mouseEntered(object sender, EventArgs e)  {
  if(sender == dragPanel) dragPanel.Cursor = Cursors.SizeNS;
}

public string getPropName() { return area.runtimeArea.getName(); }
public void setPropName(string n) { 
  // References are renamed only when an existing non-empty name changes, so the first naming (as
  // during import) skips it; the call comes before setName so the runtime area still holds the old
  // name.
  if(area.runtimeArea.getName() != null && 
    area.runtimeArea.getName().Length > 0 && area.runtimeArea.getName().CompareTo(n) != 0)
        area.report.changeReferences(this,n);
  area.runtimeArea.setName(n);
  btnName.Text = n;
}

internal string[] getListOfFields() { 
  // Group header and footer areas reuse the field list of the detail area found by name, falling
  // back to their own list if none is found.
  if(area.runtimeArea.getAreaType() == SELTANIA.RReport.RArea.AREA_GROUP_FOOTER ||
     area.runtimeArea.getAreaType() == SELTANIA.RReport.RArea.AREA_GROUP_HEADER)
     {
       RVAreaPanel p = area.report.findGroupDetailArea(getPropName());
       if(p != null) return p.getListOfFields();
     }
  return listOfFields;		
}

/// <summary>
/// Always reports index 0; the setter turns a chosen table name into a SELECT * query and ignores
/// empty names.
/// </summary>
public int getPropDB_list_tables() { return 0;}
public void setPropDB_list_tables(int i) { 
  if(listOfTables[i].Length > 0)
    setPropDB_sel_table("SELECT * FROM " + listOfTables[i]);
}
public string[] getListDB_list_tables() { return listOfTables; }

public static void setListOfTables(string[] t) {
  listOfTables = t;
}

public string getPropDB_sel_table() { return SQLTable; }
public void setPropDB_sel_table(string n) { 
   // Queries again only when the text changed or no columns are loaded yet, and only for non-blank
   // text with a database command available.
   if(SQLTable.CompareTo(n) != 0 || listOfFields.GetLength(0) <= 1)
   if(n.Trim().Length > 0 && area.report.getDBCommand()  != null) {
   try {
     System.Data.IDbCommand dbCmd = area.report.getDBCommand();
     if( dbCmd.Connection.State != System.Data.ConnectionState.Open)
	  dbCmd.Connection.Open();
	  
     // Text containing "[%" is stored without being queried.
     if(dbCmd != null && n.IndexOf("[%") < 0) {
       dbCmd.CommandText = n;
       // CloseConnection closes the connection when the reader is closed.
       System.Data.IDataReader dr = dbCmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
       System.Data.DataTable schemaTable = dr.GetSchemaTable();
       System.Data.DataRowCollection drCol = schemaTable.Rows;
       // One extra slot keeps the blank entry at 0, e.g. 3 columns give an array of 4.
       listOfFields = new string[drCol.Count+1];
       listOfFields[0] = "";

  
       int i=1;
       foreach (System.Data.DataRow column in drCol) {
           listOfFields[i] = (string) column["ColumnName"];
           i++;
       }
       dr.Close();
   }
   }  catch (Exception e) { 
     // Failures are only logged; the old field list stays and the new text is still stored below.
     System.Console.WriteLine("Error reading list of fields of " + n + " : " + e.Message);
   }
   }
  // Stored whatever the query's outcome.
  SQLTable = n;     
}

public string getPropDB_super_area() { return superArea; }

public string getPropGroup_header() { return groupHeaderArea; }
public string getPropGroup_footer() { return groupFooterArea; }

public string[] getListDB_super_area() { 
 return area.report.getAreaNames(true,true);
}

public string[] getListHeader_area() { 
 return area.report.getAreaNames(false);
}
public string getPropHeader_area() { return headerArea; }
public void setPropHeader_area(string s) { headerArea = s; }

public void setPropDB_super_area(string n) { 
  superArea = n;
}
public void setPropGroup_footer(string n) { 
  groupFooterArea = n;
}
public void setPropGroup_header(string n) { 
  groupHeaderArea = n;
}
public void setPropDB_link_from(string n) { 
  linkFrom = n;
}
public void setPropDB_link_to(string n) { 
  linkTo = n;
}

public string getPropDB_link_from() { return linkFrom; }
public void setPropGroup_by(string n) { 
  groupBy = n;
}

public string getPropDB_link_to() { return linkTo; }
public string getPropGroup_by() { return groupBy; }

public double getPropHeight() { return area.runtimeArea.height; }

public double getPropWidth() { return area.runtimeArea.width; }

public string getPropRSource() { return rsourceName; }
public void setPropRSource(string s) {rsourceName = s; }

public void setPropHeight(double h) { 
 // Inverse of the grip computation: pixels are 20 plus height times resolution, e.g. 1.5 at 100
 // gives 170.
 Size = new Size(Size.Width, 20 + (int) (h * area.report.getPropResolution()));  
 area.runtimeArea.height = h; 
 area.runtimeArea.layoutHeight = h;	
 area.report.resizeReport();
}

public void setPropWidth(double w) { area.runtimeArea.width = w; }

/// <summary>
/// Every pair reaches the runtime area first; known keys also go through the setters so the button
/// text, panel size and local fields follow; unknown keys reach only the runtime area.
/// </summary>
public void importLine(string key, string val) {
  area.runtimeArea.importLine(key,val);
  if(key.CompareTo("NAME")==0) setPropName(val);
  if(key.CompareTo("TABLE")==0) setPropDB_sel_table(val);
  if(key.CompareTo("HEIGHT")==0) setPropHeight(SELTANIA.RReport.Util.ToDouble(val));
  if(key.CompareTo("WIDTH")==0) setPropWidth(SELTANIA.RReport.Util.ToDouble(val));  
  if(key.CompareTo("LINKAREA")==0) setPropDB_super_area(val);
  if(key.CompareTo("HDRAREA")==0) setPropHeader_area(val);
  if(key.CompareTo("LINKTO")==0) setPropDB_link_to(val);
  if(key.CompareTo("LINKFROM")==0) setPropDB_link_from(val);

  if(key.CompareTo("RSOURCEN")==0) setPropRSource(val);
  if(key.CompareTo("GROUPBY")==0) setPropGroup_by(val);
  if(key.CompareTo("GROUPHDR")==0) setPropGroup_header(val);
  if(key.CompareTo("GROUPFOO")==0) setPropGroup_footer(val);

}

/// <summary>
/// Selects this area in the report, highlights its button and shows the property form topmost,
/// pointed at this panel.
/// </summary>
public void btn_actionPerformed(object sender, EventArgs e) {
   area.report.setSelectedArea(this);
   setSelected(true);
   RVObject.propertiesF.setObject(this);
   if(!RVObject.propertiesF.Visible) {
      RVObject.propertiesF.Show(); 
      RVObject.propertiesF.TopMost = true;
   }
}

// Mono invalidates the children of a control, not theirs
protected override void OnPaint(PaintEventArgs e) { area.Invalidate(true); base.OnPaint(e); }

public void setSelected(bool b) {
   if(b)
     btnName.BackColor = Color.LightGray;
   else
     btnName.BackColor = deselectedButtonColor;
}	

/// <summary>
/// Keys are padded so the "=" falls in the same column; GROUPBY is written twice, and any exception
/// is logged and rethrown.
/// </summary>
public void export(System.IO.StreamWriter o) { 
    try {
 	  o.WriteLine("NAME    =" + getPropName());
 	  o.WriteLine("HEIGHT  =" + SELTANIA.RReport.Util.ToString(getPropHeight()));
 	  o.WriteLine("TESTING =" + getPropTest_Repetitions());
 	  o.WriteLine("COLUMNS =" + getPropColumns());
 	  o.WriteLine("WIDTH   =" + SELTANIA.RReport.Util.ToString(getPropWidth()));
 	  if(getPropNew_Page()) o.WriteLine("NEWPAGE =1");
  	  else o.WriteLine("NEWPAGE =0");
	  o.WriteLine("GROUPBY =" + getPropGroup_by());

 	  o.WriteLine("ATYPE   =" + area.runtimeArea.getAreaType());

	  String t =  getPropDB_sel_table();
	  // Line breaks in the SQL text become spaces so it stays on one output line.
	  t = t.Replace('\n',' ');
	  t = t.Replace('\r',' ');

      o.WriteLine("TABLE   =" + t);            

	  o.WriteLine("LINKAREA=" + getPropDB_super_area());
	  o.WriteLine("HDRAREA =" + getPropHeader_area());
	  o.WriteLine("GROUPHDR=" + getPropGroup_header());
	  o.WriteLine("GROUPFOO=" + getPropGroup_footer());
	  o.WriteLine("GROUPBY =" + getPropGroup_by());
	  o.WriteLine("LINKTO  =" + getPropDB_link_to());
	  o.WriteLine("LINKFROM=" + getPropDB_link_from());

	  o.WriteLine("FRTYPE  =" + area.runtimeArea.getFrameType());
	  o.WriteLine("FRCOLOR =" + RVObject.colorTostring(area.runtimeArea.getFrameStyle().getColor()));
	  o.WriteLine("FRSTYLE =" + area.runtimeArea.getFrameStyle().getType());
	  o.WriteLine("FRWIDTH =" + SELTANIA.RReport.Util.ToString(area.runtimeArea.getFrameStyle().getWidth()));
	  
	  if(getPropRSource().Length > 0) o.WriteLine("RSOURCEN=" + getPropRSource());
     
      double [] p = area.runtimeArea.getGrid();
      // Grid lines are written only when a grid is set, joined with "|", e.g. {1.5, 3} gives
      // "1.5|3".
      if(p != null) {
	     string g = "";
	     for(int i=0; i < p.Length; i++)  {
	       if(i > 0) g += "|";
		   g += p[i];
		 }
	 
	    o.WriteLine("GRID    =" + g);
        o.WriteLine("GRCOLOR =" + RVObject.colorTostring(area.runtimeArea.getGridStyle().getColor()));
	    o.WriteLine("GRSTYLE =" + area.runtimeArea.getGridStyle().getType());
	    o.WriteLine("GRWIDTH =" + area.runtimeArea.getGridStyle().getWidth());
	  }
      
      string hg = "0";
      if(area.runtimeArea.getHorizontalGrid()) hg = "1";
      o.WriteLine("HGRID   =" + hg);
      
      
	  o.WriteLine("BCOLOR  =" + RVObject.colorTostring(area.runtimeArea.getBackground()));
      
	  // The area writes its own content after the area settings.
	  area.export(o);
      
    }  catch (Exception e) { System.Console.WriteLine("Error: " + e.Message); throw; }
}

public int getPropFrame() { return area.runtimeArea.getFrameType(); }
public string[] getListFrame() { return new string[] {"NONE", "PAGE", "AREA"}; }

public void setPropFrame(int i) { area.runtimeArea.setFrameType(i); }

public void setPropNew_Page(bool b) { area.runtimeArea.newPage = b; }
public bool getPropNew_Page() { return area.runtimeArea.newPage; }

public void setPropTest_Repetitions(int r) { area.runtimeArea.testRepetitions = r; }
public int getPropTest_Repetitions() { return area.runtimeArea.testRepetitions; }

public void setPropColumns(int r) { area.runtimeArea.columns = r; }
public int getPropColumns() { return area.runtimeArea.columns;}

public Color getPropFrame_Color() { return area.runtimeArea.getFrameStyle().getColor(); }	
public void setPropFrame_Color(Color c) { area.runtimeArea.getFrameStyle().setColor(c); } 

/// <summary>
/// Style types are stored 1-based while the list is 0-based, so index 0 ("NORMAL") maps to type 1.
/// </summary>
public int getPropFrame_Style() { return area.runtimeArea.getFrameStyle().getType() - 1; }	
public void setPropFrame_Style(int c) { area.runtimeArea.getFrameStyle().setType(c+1); } 
public string[] getListFrame_Style() { return new string[] {"NORMAL", "DASHED", "DOTS"}; }

public double getPropFrame_Width() { return area.runtimeArea.getFrameStyle().getWidth(); }	
/// <summary>
/// Width is truncated to an integer, e.g. 2.7 becomes 2.
/// </summary>
public void setPropFrame_Width(double d) { area.runtimeArea.getFrameStyle().setWidth((int) d); } 

public bool getPropHorizontal_Grid() { return area.runtimeArea.getHorizontalGrid(); }	
public void setPropHorizontal_Grid(bool b) { area.runtimeArea.setHorizontalGrid(b); } 

public string getPropGrid() { 
    double [] p = area.runtimeArea.getGrid();
   if(p == null) return "";
    string g = "";
    for(int i=0; i < p.Length; i++) {
      if(i > 0) g += "|";
      g += p[i];
    }
    
    
    return g;
}

public void setPropGrid(string i) { 
 // Blank text clears the grid, so getPropGrid returns "" and export skips the grid lines.
 if(i.Trim().Length == 0) area.runtimeArea.setGrid(null);
 else area.runtimeArea.setGrid(SELTANIA.RReport.RObject.convertDoubleList(i));
}

public Color getPropGrid_Color() { return area.runtimeArea.getGridStyle().getColor(); }	
public void setPropGrid_Color(Color c) { area.runtimeArea.getGridStyle().setColor(c); } 

/// <summary>
/// Same 1-based mapping as the frame style.
/// </summary>
public int getPropGrid_Style() { return area.runtimeArea.getGridStyle().getType() - 1; }	
public void setPropGrid_Style(int c) { area.runtimeArea.getGridStyle().setType(c+1); } 
public string[] getListGrid_Style() { return new string[] {"NORMAL", "DASHED", "DOTS"}; }


public double getPropGrid_Width() { return area.runtimeArea.getGridStyle().getWidth(); }	
public void setPropGrid_Width(double d) { area.runtimeArea.getGridStyle().setWidth((int) d); } 

public Color getPropBackground() { return area.runtimeArea.getBackground(); }	
public void setPropBackground(Color c) { area.runtimeArea.setBackground(c); } 

}}
