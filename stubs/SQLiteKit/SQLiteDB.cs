// Stand-in for the SQLite kit's database (outside code): a database file opened through Microsoft.Data.Sqlite.
using Microsoft.Data.Sqlite;
using Community.CsharpSqlite.SQLiteClient;

public class SQLiteDB
{
	internal SqliteConnection connection;

	public void Open(string path)
	{
		connection = SqliteOpener.Open(path);
	}

	public void Close()
	{
		connection.Dispose();
	}
}
