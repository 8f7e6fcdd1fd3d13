// Stand-in for the SQLite kit the game's scripts were written against (its SqliteException came
// with src/). It opens the named file in Application.streamingAssetsPath, runs the SQL as given and
// hands the work on to Microsoft.Data.Sqlite.
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
	private string connectionString;

	public SqliteDatabase(string dbName)
	{
		string path = Path.Combine(Application.streamingAssetsPath, dbName);
		if (!File.Exists(path))
		{
			throw new global::SqliteException("Database not found: " + path);
		}
		connectionString = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly }.ToString();
	}

	/// <summary>
	/// INTEGER comes back as int, REAL as double, TEXT as string and NULL as null.
	/// </summary>
	public DataTable ExecuteQuery(string query)
	{
		var dataTable = new DataTable();
		try
		{
			using (var connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				var command = connection.CreateCommand();
				command.CommandText = query;
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var row = new DataRow();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
							row[reader.GetName(i)] = value is long number ? (object)(int)number : value;
						}
						dataTable.Rows.Add(row);
					}
				}
			}
		}
		catch (Microsoft.Data.Sqlite.SqliteException e)
		{
			throw new global::SqliteException(e.Message);
		}
		return dataTable;
	}
}
