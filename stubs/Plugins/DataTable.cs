// Stand-in for the rows and tables of the SQLite kit the game's scripts were written against.
using System.Collections.Generic;

public class DataTable
{
	public List<DataRow> Rows = new List<DataRow>();
}

public class DataRow
{
	private Dictionary<string, object> values = new Dictionary<string, object>();

	public object this[string column]
	{
		get { return values[column]; }
		set { values[column] = value; }
	}
}
