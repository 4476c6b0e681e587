/*
 * Runs the designer against a small SQLite database reached through ODBC. connect writes the
 * database and opens it through the report's connection properties. bind gives an area a query and
 * a field bound to one column. html prints the report to HTML and reads back the text of its div
 * elements.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SELTANIA.RReportVB;
using Xunit;

public class DatabaseTest
{
	/** a database of customers and their orders, and a designer connected to it **/
	private static RVReport connect()
	{
		// The file is removed first so that every run starts from the same two customers and three
		// orders; File.Delete does not throw when the file is absent.
		string db = Path.Combine(Path.GetTempPath(), "shop.db");
		File.Delete(db);
		OdbcConnection c = new OdbcConnection("Driver=SQLite3;Database=" + db);
		c.Open();
		foreach (string sql in new[] {"CREATE TABLE customers (id INTEGER, name TEXT)", "CREATE TABLE orders (customer INTEGER, item TEXT)",
			"INSERT INTO customers VALUES (1, 'Ann')", "INSERT INTO customers VALUES (2, 'Bob')",
			"INSERT INTO orders VALUES (1, 'apples')", "INSERT INTO orders VALUES (2, 'bread')", "INSERT INTO orders VALUES (1, 'pears')"})
			new OdbcCommand(sql, c).ExecuteNonQuery();
		c.Close();
		RVReport w = Ui.designer();
		Ui.edit(w, "DB_Con_Provider", b => ((ComboBox) b).SelectedItem = "ODBC");
		Ui.type(w, "DB_Con_String", "Driver=SQLite3;Database=" + db);
		// Index 0 of DB_Active turns the connection on and index 1 turns it off, as the first test
		// shows by toggling it around a new connection string.
		Ui.edit(w, "DB_Active", b => ((ComboBox) b).SelectedIndex = 0);
		return w;
	}

	/** sets the area's SQL and binds a new field to column **/
	private static void bind(RVReport w, string area, string sql, string column)
	{
		RVAreaPanel a = Ui.area(w, area);
		// An empty sql leaves the area's query unchanged, which lets a field be bound in an area
		// such as the group header without setting a query there.
		if (sql.Length > 0) Ui.edit(a, "DB_sel_table", c => ((RLargeTextField) c).setText(sql));
		// Each new field goes 20 pixels below the previous one; with two objects already in the
		// area it lands at y 45.
		RVObject f = Ui.place(w, area, "RVField", 5, 5 + 20 * a.area.objects.size());
		Ui.edit(f, "DB_list_fields", c => ((ComboBox) c).SelectedItem = column);
	}

	private static string html(RVReport w)
	{
		Ui.answer = "No";
		Ui.call(w, "printReport", false, false, false, true);
		Ui.answer = "Yes";
		// Only text directly inside a div element is kept, joined with single spaces, so the
		// result lists the printed values in file order.
		return string.Join(" ", Regex.Matches(File.ReadAllText(RVReport.wDir + "report.html"), ">([^<>]+)</div>").Cast<Match>().Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void connectionOpensAndAreaSqlGivesTheFieldList()
	{
		RVReport w = connect();
		Assert.Contains("Database successfully opened", Ui.messages);
		Assert.Equal("System.Data.Odbc.OdbcConnection", w.getPropDB_Con_Class());
		RVAreaPanel d = Ui.area(w, "Detail");
		Ui.edit(d, "DB_sel_table", c => ((RLargeTextField) c).setText("SELECT * FROM customers"));
		RVObject f = Ui.place(w, "Detail", "RVField", 5, 5);
		// The list offers an empty entry first, then the query's columns.
		Assert.Equal(new[] {"", "id", "name"}, ((ComboBox) Ui.prop(f, "DB_list_fields")).Items.Cast<string>().ToArray());
		Ui.edit(w, "DB_Active", c => ((ComboBox) c).SelectedIndex = 1);
		Ui.type(w, "DB_Con_String", "Driver=SQLite3;Database=/nonexistent/dir/x.db");
		Ui.edit(w, "DB_Active", c => ((ComboBox) c).SelectedIndex = 0);
		Assert.Contains("Couldn't open database", Ui.messages);
		w.Dispose();
	}

	[Fact]
	public void linkedAreaPrintsTheOrdersOfEachCustomer()
	{
		RVReport w = connect();
		bind(w, "Detail", "SELECT * FROM customers ORDER BY id", "name");
		Ui.call(w, "itemNewArea_Click", null, EventArgs.Empty);
		bind(w, "Detail 1", "SELECT * FROM orders ORDER BY item", "item");
		RVAreaPanel orders = Ui.area(w, "Detail 1");
		Ui.edit(orders, "DB_super_area", c => ((ComboBox) c).SelectedItem = "Detail");
		Ui.type(orders, "DB_link_from", "id");
		Ui.type(orders, "DB_link_to", "customer");
		// Orders are linked from customers.id to orders.customer. Ann (1) gets apples and pears,
		// in item order, and Bob (2) gets bread.
		Assert.Equal("Ann apples pears Bob bread", html(w));
		w.Dispose();
	}

	[Fact]
	public void groupHeaderAndFooterPrintWhenTheGroupFieldChanges()
	{
		RVReport w = connect();
		Ui.call(w, "itemGroup_Click", null, EventArgs.Empty);
		bind(w, "Group 1 detail", "SELECT * FROM customers JOIN orders ON id = customer ORDER BY name, item", "item");
		Ui.type(Ui.area(w, "Group 1 detail"), "Group_by", "name");
		bind(w, "Group 1 header", "", "name");
		RVField total = (RVField) Ui.place(w, "Group 1 footer", "RVField", 5, 5);
		total.setPropEvaluate(true);
		total.setPropValue("=\"end of \" & name");
		// Rows are sorted by name then item, so the group changes once. That gives Ann's header,
		// her two items and her footer, then the same for Bob; the footer joins the text and the
		// name with &.
		Assert.Equal("Ann apples pears end of Ann Bob bread end of Bob", html(w));
		w.Dispose();
	}
}
