// Stand-in for the data sources of SELTANIA.RReport, the maker's runtime library, which is not to be had.
using System;
using System.Collections;
using System.Data;

namespace SELTANIA.RReport
{
	/** the rows an area prints: a user's own data source extends it and returns its rows from readRows **/
	public abstract class RSource
	{
		/** the row being printed **/
		public Hashtable current = null;
		private string[] fromFields = new string[0], toFields = new string[0];
		private RSource linkSource = null;

		public void setFromFields(string[] f) { fromFields = f; }
		public void setToFields(string[] f) { toFields = f; }
		public void setLinkSource(RSource s) { linkSource = s; }

		/** each row is a Hashtable from field name to value **/
		protected abstract Vector readRows();

		/** the rows; for a linked source those whose to fields equal the from fields of the master's current row **/
		public Vector getRows()
		{
			Vector all = readRows();
			if (linkSource == null || linkSource.current == null) return all;
			Vector rows = new Vector();
			foreach (Hashtable row in all)
			{
				bool match = true;
				for (int i=0; i<fromFields.Length && i<toFields.Length; i++)
					if ("" + row[toFields[i]] != "" + linkSource.current[fromFields[i]]) match = false;
				if (match) rows.addElement(row);
			}
			return rows;
		}

		protected static Hashtable newRow()
		{
			return new Hashtable(StringComparer.OrdinalIgnoreCase);
		}
	}

	/** the rows of an SQL query **/
	public class RDatabaseSource : RSource
	{
		public bool promptForParameters = false;
		private string sql;
		private IDbConnection con;

		public RDatabaseSource(string s, IDbConnection c, string dbString)
		{
			sql = s;
			con = c;
		}

		protected override Vector readRows()
		{
			if (con.State != ConnectionState.Open) con.Open();
			IDbCommand cmd = con.CreateCommand();
			cmd.CommandText = sql;
			Vector rows = new Vector();
			IDataReader dr = cmd.ExecuteReader();
			while (dr.Read())
			{
				Hashtable row = newRow();
				for (int i=0; i<dr.FieldCount; i++) row[dr.GetName(i)] = dr.GetValue(i);
				rows.addElement(row);
			}
			dr.Close();
			return rows;
		}
	}
}
