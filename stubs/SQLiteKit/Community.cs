// Stand-in for the SQLite kit (outside code): the namespaces that its callers import, holding the
// helpers that SQLiteDB and SQLiteQuery use.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Community.CsharpSqlite.SQLiteClient
{
	public static class SqliteOpener
	{
		// Not pooled: a closed connection lets go of its file at once, so the file can be replaced.
		public static SqliteConnection Open(string path)
		{
			SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
			connection.Open();
			return connection;
		}
	}
}

namespace Community.CsharpSqlite
{
	// Reads a column of the current row by name, as SQLite converts it: NULL is null as text and 0 as
	// a number, and text such as '1' reads as the number 1.
	public static class SqliteColumn
	{
		public static string GetString(DbDataReader reader, string column)
		{
			int i = reader.GetOrdinal(column);
			return reader.IsDBNull(i) ? null : reader.GetString(i);
		}

		public static int GetInteger(DbDataReader reader, string column)
		{
			int i = reader.GetOrdinal(column);
			return reader.IsDBNull(i) ? 0 : reader.GetInt32(i);
		}
	}
}
