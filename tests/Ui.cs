using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using SELTANIA.RReportVB;

/** answers the program's message boxes as a user would, and starts the designer behind the evaluation prompt **/
static class Ui
{
	public static string answer = "Yes";
	public static List<string> messages = new List<string>();
	private static Timer timer;

	public static void start()
	{
		if (timer != null) return;
		timer = new Timer();
		timer.Interval = 50;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
				if (f.GetType().Name == "MessageBoxForm" && f.Visible)
				{
					FieldInfo t = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					messages.Add(t == null ? f.Text : (string) t.GetValue(f));
					foreach (Control c in f.Controls)
						if (c is Button && c.Text.Replace("&", "") == answer) { ((Button) c).PerformClick(); return; }
				}
		};
		timer.Start();
	}

	/** the main window, as RVReport.Main makes it, with the evaluation prompt answered Yes **/
	public static RVReport designer()
	{
		start();
		answer = "Yes";
		messages.Clear();
		return new RVReport();
	}

	public static object field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if (f != null) return f.GetValue(o);
		}
		throw new ArgumentException(name);
	}

	public static object call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
	}
}
