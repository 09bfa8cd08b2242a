// Stand-in for the SQLite kit's query (outside code): one SQL statement on a SQLiteDB, run through
// Microsoft.Data.Sqlite.
using Microsoft.Data.Sqlite;
using Community.CsharpSqlite;

public class SQLiteQuery
{
	private SqliteCommand command;
	private SqliteDataReader reader;

	public SQLiteQuery(SQLiteDB db, string sql)
	{
		command = db.connection.CreateCommand();
		command.CommandText = sql;
	}

	// Binds the next positional '?' as text. The package binds by name only, so the '?' becomes $pN.
	public void Bind(string value)
	{
		string name = "$p" + command.Parameters.Count;
		int at = command.CommandText.IndexOf('?');
		command.CommandText = command.CommandText.Substring(0, at) + name + command.CommandText.Substring(at + 1);
		command.Parameters.AddWithValue(name, value);
	}

	// The first call runs the statement (an UPDATE runs here); every call moves to the next row.
	public bool Step()
	{
		if (reader == null)
			reader = command.ExecuteReader();
		return reader.Read();
	}

	public string GetString(string column)
	{
		return SqliteColumn.GetString(reader, column);
	}

	public int GetInteger(string column)
	{
		return SqliteColumn.GetInteger(reader, column);
	}

	public void Release()
	{
		if (reader != null)
			reader.Dispose();
		command.Dispose();
	}
}
