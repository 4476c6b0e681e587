// Stand-in for the expression evaluator of SELTANIA.RReport, the maker's runtime library, which is not to be had.
// A field whose value starts with "=" holds an expression: numbers, "texts", field names (or [field names]),
// + - * / & (joins texts), comparisons = <> < > <= >= and parentheses.
using System;
using System.Collections;
using System.Globalization;

namespace SELTANIA.RReport.Exp
{
	public class Evaluator
	{
		private string s;
		private int pos;
		private Hashtable row;
		private string error = "";

		public bool check(string e)
		{
			try { evaluate(e, null); error = ""; return true; }
			catch (Exception ex) { error = ex.Message; return false; }
		}

		public string getErrorMessage() { return error; }

		/** the value of the expression for the row's fields; without a row, fields are null **/
		public object evaluate(string e, Hashtable r)
		{
			s = e.Trim();
			if (s.StartsWith("=")) s = s.Substring(1);
			pos = 0;
			row = r;
			object v = comparison();
			skip();
			if (pos < s.Length) fail("unexpected '" + s[pos] + "'");
			return v;
		}

		private void fail(string m) { throw new Exception("Error at position " + (pos + 1) + ": " + m); }
		private void skip() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }

		private bool next(string op)
		{
			skip();
			if (string.CompareOrdinal(s, pos, op, 0, op.Length) != 0) return false;
			pos += op.Length;
			return true;
		}

		private static double num(object o)
		{
			if (o == null) return 0;
			return Convert.ToDouble(o, CultureInfo.InvariantCulture);
		}

		private object comparison()
		{
			object a = additive();
			foreach (string op in new string[] {"<>", "<=", ">=", "=", "<", ">"})
				if (next(op))
				{
					object b = additive();
					int c = (a is string || b is string) ? string.Compare("" + a, "" + b, StringComparison.Ordinal) : num(a).CompareTo(num(b));
					return op == "=" ? c == 0 : op == "<>" ? c != 0 : op == "<" ? c < 0 : op == ">" ? c > 0 : op == "<=" ? c <= 0 : c >= 0;
				}
			return a;
		}

		private object additive()
		{
			object a = term();
			while (true)
			{
				if (next("&")) a = "" + a + term();
				else if (next("+")) { object b = term(); a = (a is string || b is string) ? (object) ("" + a + b) : num(a) + num(b); }
				else if (next("-")) a = num(a) - num(term());
				else return a;
			}
		}

		private object term()
		{
			object a = unary();
			while (true)
			{
				if (next("*")) a = num(a) * num(unary());
				else if (next("/")) a = num(a) / num(unary());
				else return a;
			}
		}

		private object unary()
		{
			if (next("-")) return -num(unary());
			return primary();
		}

		private object primary()
		{
			skip();
			if (pos >= s.Length) fail("value expected");
			char c = s[pos];
			if (next("("))
			{
				object v = comparison();
				if (!next(")")) fail("')' expected");
				return v;
			}
			if (c == '"' || c == '\'')
			{
				int end = s.IndexOf(c, pos + 1);
				if (end < 0) fail("text not closed");
				string t = s.Substring(pos + 1, end - pos - 1);
				pos = end + 1;
				return t;
			}
			if (char.IsDigit(c) || c == '.')
			{
				int start = pos;
				while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
				double d;
				if (!double.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { pos = start; fail("bad number"); }
				return d;
			}
			string name = null;
			if (c == '[')
			{
				int end = s.IndexOf(']', pos);
				if (end < 0) fail("']' expected");
				name = s.Substring(pos + 1, end - pos - 1);
				pos = end + 1;
			}
			else if (char.IsLetter(c) || c == '_')
			{
				int start = pos;
				while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) pos++;
				name = s.Substring(start, pos - start);
			}
			else fail("unexpected '" + c + "'");
			if (row == null) return null;
			if (!row.ContainsKey(name)) fail("unknown field " + name);
			return row[name];
		}
	}
}
