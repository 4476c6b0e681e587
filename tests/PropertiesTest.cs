/*
 * Checks that editors in the Properties window write through to a field, an area and the report.
 * It also checks that a malformed expression is refused with its error while a valid one is kept.
 */
using System;
using System.Windows.Forms;
using SELTANIA.RReport.Exp;
using SELTANIA.RReportVB;
using Xunit;

public class PropertiesTest
{
	[Fact]
	public void propertiesWindowWritesObjectAreaAndReport()
	{
		RVReport w = Ui.designer();
		RVField f = (RVField) Ui.place(w, "Detail", "RVField", 5, 5);
		Ui.type(f, "Max_Chars", "4");
		Ui.edit(f, "Align", c => ((ComboBox) c).SelectedIndex = 2);
		// Index 0 of the MultiLine combo gives true.
		Ui.edit(f, "MultiLine", c => ((ComboBox) c).SelectedIndex = 0);
		Assert.Equal(new object[] {4, 2, true}, new object[] {f.getPropMax_Chars(), f.getPropAlign(), f.getPropMultiLine()});
		RVAreaPanel d = Ui.area(w, "Detail");
		Assert.Null(Ui.prop(d, "Group_by"));
		Control sql = Ui.prop(d, "DB_sel_table");
		// The second child of the SQL editor ends flush with the editor's right edge.
		Assert.Equal(sql.Width, sql.Controls[1].Right);
		Ui.edit(d, "Background", c => ((RColorField) c).setColorText("00ff00"));
		Assert.Equal(0xff00, d.getPropBackground().ToArgb() & 0xffffff);
		Ui.type(w, "Margin_Left", "2.5");
		Assert.Equal(2.5, w.getPropMargin_Left());
		w.Dispose();
	}

	[Fact]
	public void badExpressionIsRefusedWithItsErrorAndGoodOneKept()
	{
		RVReport w = Ui.designer();
		RVField f = (RVField) Ui.place(w, "Detail", "RVField", 5, 5);
		Ui.edit(f, "Evaluate", c => ((ComboBox) c).SelectedIndex = 0);
		Ui.type(f, "Value", "=[PRICE] * (1 + ");
		Assert.Contains("Error at position 15: value expected", Ui.messages);
		// After the refusal the value is still the field's name.
		Assert.Equal(f.getPropName(), f.getPropValue());
		Ui.type(f, "Value", "=[PRICE] * (1 + VAT) & \" EUR\"");
		Assert.Equal("=[PRICE] * (1 + VAT) & \" EUR\"", f.getPropValue());
		Evaluator e = new Evaluator();
		// Evaluator.check must reject each of these incomplete or malformed expressions.
		foreach (string bad in new[] {"=1 +", "=(1", "=\"abc", "=1 $ 2", "=[A"})
			Assert.False(e.check(bad), bad);
		w.Dispose();
	}
}
