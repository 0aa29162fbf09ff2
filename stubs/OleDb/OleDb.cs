// 代替部品（スタブ）：Access データベースエンジン（System.Data.OleDb）の代わりです。
// Mono の System.Data.OleDb は実装されていない（NotImplementedException）ため、Windows 以外でビルドするときだけ
// EspVerCheck に組み込みます。Check.LoadDbInfo・Check.Get_WK_Work が呼ぶメンバーだけを持ち、
// 接続文字列の Data Source が指す .MDB ファイルを SQLite のデータベースとして Mono.Data.Sqlite で開き、SQL はそのまま渡します。
// SQLite にはデータベースパスワードがないため、接続文字列のパスワードは使いません。
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					Sqlite = new SqliteConnection("Data Source=" + part.Substring(eq + 1).Trim().Replace('\\', '/') + ";FailIfMissing=True");
			}
			if (Sqlite == null)
				throw new ArgumentException("接続文字列にData Sourceがありません。");
		}
		public void Open()
		{
			Sqlite.Open();
		}
		public void Close()
		{
			Sqlite.Close();
		}
		public void Dispose()
		{
			Sqlite.Dispose();
		}
	}

	public class OleDbCommand : IDisposable
	{
		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand command = Connection.Sqlite.CreateCommand();
			command.CommandText = CommandText;
			return new OleDbDataReader(command);
		}
		public void Dispose()
		{
		}
	}

	public class OleDbDataReader : IDisposable
	{
		private readonly SqliteCommand command;
		private readonly SqliteDataReader reader;

		internal OleDbDataReader(SqliteCommand command)
		{
			this.command = command;
			reader = command.ExecuteReader();
		}
		public bool Read()
		{
			return reader.Read();
		}
		public object this[int i]
		{
			get { return reader[i]; }
		}
		public void Close()
		{
			reader.Close();
			// Closing the reader also disposes its command in this stub, whereas
			// System.Data.OleDb's OleDbDataReader.Close leaves the command to its owner.
			command.Dispose();
		}
		public void Dispose()
		{
			Close();
		}
	}
}
