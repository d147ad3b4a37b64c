using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A table read from CSV text. The first line names the columns; every further line is a row keyed by its first
/// column. Quoted fields may hold commas, line breaks and "" for a quote; blank lines are skipped. A cell missing
/// from a short line reads as null. Enumeration gives the rows in file order.
/// </summary>
public class CSVTable : IEnumerable<KeyValuePair<string, Dictionary<string, string>>>
{
	private List<string> mColumns = new List<string>();
	private Dictionary<string, Dictionary<string, string>> mRows = new Dictionary<string, Dictionary<string, string>>();
	private List<string> mKeys = new List<string>();

	public CSVTable(string text)
	{
		List<List<string>> lines = Parse(text);
		if (lines.Count == 0)
			return;
		mColumns = lines[0];
		for (int i = 1; i < lines.Count; i++)
		{
			Dictionary<string, string> row = NewRow(lines[i][0]);
			for (int c = 0; c < mColumns.Count && c < lines[i].Count; c++)
				row[mColumns[c]] = lines[i][c];
		}
	}

	public int Count
	{
		get { return mKeys.Count; }
	}

	public Dictionary<string, Dictionary<string, string>> Rows
	{
		get { return mRows; }
	}

	public Dictionary<string, string> this[string row]
	{
		get
		{
			Dictionary<string, string> r;
			mRows.TryGetValue(row, out r);
			return r;
		}
	}

	public string this[string row, string col]
	{
		get
		{
			Dictionary<string, string> r = this[row];
			string v = null;
			if (r != null)
				r.TryGetValue(col, out v);
			return v;
		}
		set
		{
			Dictionary<string, string> r = this[row];
			if (r == null)
				r = NewRow(row);
			r[col] = value;
		}
	}

	public IEnumerator<KeyValuePair<string, Dictionary<string, string>>> GetEnumerator()
	{
		foreach (string key in mKeys)
			yield return new KeyValuePair<string, Dictionary<string, string>>(key, mRows[key]);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	// A row with every column present (null until filled) and its first column set to the key.
	private Dictionary<string, string> NewRow(string key)
	{
		Dictionary<string, string> row = new Dictionary<string, string>();
		foreach (string col in mColumns)
			row[col] = null;
		if (mColumns.Count > 0)
			row[mColumns[0]] = key;
		if (!mRows.ContainsKey(key))
			mKeys.Add(key);
		mRows[key] = row;
		return row;
	}

	private static List<List<string>> Parse(string text)
	{
		List<List<string>> lines = new List<List<string>>();
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char ch = i < text.Length ? text[i] : '\n';
			if (quoted && i < text.Length)
			{
				if (ch != '"')
					field.Append(ch);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (ch == '"')
				quoted = true;
			else if (ch == ',' || ch == '\n')
			{
				fields.Add(field.ToString());
				field.Length = 0;
				if (ch == '\n')
				{
					if (fields.Count > 1 || fields[0].Length > 0)
						lines.Add(fields);
					fields = new List<string>();
				}
			}
			else if (ch != '\r')
				field.Append(ch);
		}
		return lines;
	}
}
