/*
 * Drives the designer through its private handlers via reflection and answers its dialogs as a
 * user would. A 50 ms timer, started once, scans the open forms on each tick and handles at most
 * one visible about box, print preview or message box. It logs that dialog's text in messages and
 * clicks the button matching answer. place, prop, edit and mouse send synthetic clicks and
 * property edits, while field and call climb the type hierarchy to reach private members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using SELTANIA.RReportVB;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/** answers the program's message boxes as a user would, and starts the designer behind the evaluation prompt **/
static class Ui
{
	/// <summary>
	/// Compared with button text after &amp; accelerators are removed; designer() resets it to Yes.
	/// </summary>
	public static string answer = "Yes";
	public static List<string> messages = new List<string>();
	/// <summary>
	/// A Windows Forms timer ticks on the thread's message loop, so it also fires inside a modal
	/// dialog's loop and can close that dialog.
	/// </summary>
	private static Timer timer;

	public static void start()
	{
		if (timer != null) return;
		timer = new Timer();
		timer.Interval = 50;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f.GetType().Name == "about" && f.Visible)
				{
					messages.Add(f.Text);
					((Button) field(f, "btnOK")).PerformClick();
					return;
				}
				if (f is PrintPreviewDialog && f.Visible)
				{
					messages.Add("preview");
					f.Close();
					return;
				}
				if (f.GetType().Name == "MessageBoxForm" && f.Visible)
				{
					// The private msgbox_text field is read when it exists; otherwise the form's
					// caption is logged.
					FieldInfo t = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					messages.Add(t == null ? f.Text : (string) t.GetValue(f));
					Button ok = null;
					foreach (Control c in f.Controls)
						if (c is Button && (ok == null || c.Text.Replace("&", "") == answer)) ok = (Button) c;
					ok.PerformClick();
					return;
				}
			}
		};
		timer.Start();
	}

	/** the main window, as RVReport.Main makes it, with the evaluation prompt answered Yes **/
	public static RVReport designer()
	{
		start();
		answer = "Yes";
		// Cleared so that each test sees only the messages from its own designer.
		messages.Clear();
		return new RVReport();
	}

	public static RVAreaPanel area(RVReport w, string name)
	{
		foreach (RVAreaPanel a in (SELTANIA.RReport.Vector) field(w, "areas"))
			if (a.getPropName() == name) return a;
		return null;
	}

	/** chooses the tool of class cls in the toolbar and clicks at x,y in the area **/
	public static RVObject place(RVReport w, string areaName, string cls, int x, int y)
	{
		ToolBar tb = (ToolBar) field(w, "toolbar");
		foreach (ToolBarButton b in tb.Buttons)
			if (b is RToolBarButton && ((RToolBarButton) b).UserData == cls)
				call(w, "toolbar_actionPerformed", tb, new ToolBarButtonClickEventArgs(b));
		RVArea a = area(w, areaName).area;
		int before = a.objects.size();
		call(a, "mouseDown", a, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		// The last object is returned only when the click added one; otherwise null.
		return a.objects.size() > before ? (RVObject) a.objects.elementAt(a.objects.size() - 1) : null;
	}

	/** the Properties window's editor of property name for object o **/
	public static Control prop(object o, string name)
	{
		RVObject.propertiesF.setObject(o);
		foreach (Control c in ((Panel) field(RVObject.propertiesF, "fieldsArea")).Controls)
			if (c.Name == name && !(c is Label)) return c;
		return null;
	}

	/** changes the editor of property name for object o, and leaves it **/
	public static void edit(object o, string name, Action<Control> change)
	{
		Control c = prop(o, name);
		change(c);
		// RFieldChanged commits the changed editor, as leaving the field would.
		RVObject.propertiesF.RFieldChanged(c, name);
	}

	public static void type(object o, string name, string text)
	{
		edit(o, name, c => c.Text = text);
	}

	public static void mouse(object o, string handler, int x, int y)
	{
		call(o, handler, o, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
	}

	/** the text of a PDF file **/
	public static string pdfText(string file)
	{
		// pdftotext writes the text to standard output when given "-"; the output is read before
		// WaitForExit so a full pipe cannot stall the process.
		System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
		string t = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return t;
	}

	public static object field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if (f != null) return f.GetValue(o);
		}
		// Throws with the field's name when no type in the chain declares it.
		throw new ArgumentException(name);
	}

	public static object call(object o, string name, params object[] args)
	{
		// DeclaredOnly combined with this walk reaches private methods of base types; the loop has
		// no end test, so a missing name reaches a null type and GetMethod fails there.
		for (Type t = o.GetType(); ; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m != null) return m.Invoke(o, args);
		}
	}
}
