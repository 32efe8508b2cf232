/*
 * Opens the SQLite database file at a fixed path, creating it if missing, adds the highscores
 * table if the schema catalog lacks it, then inserts three fixed rows.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace CSharpConsoleApp
{
	class Program
	{
		static void Main(string[] args)
		{
			AppendHighscores();
		}

		private static void AppendHighscores()
		{
			// Every exception is written to the error output and sets exit code 1.
			try
			{
				var filename = "C:\\Users\\user\\Documents\\VSProjects\\FortranStructures\\FortranStructures\\Debug\\TestSQLite.db";
				if (!File.Exists(filename))
				{
					SQLiteConnection.CreateFile(filename);
				}
				var conn = new SQLiteConnection($"Data Source={filename};Version=3;");
				try
				{
					conn.Open();
					// A matching row in sqlite_master means the table already exists.
					string stm = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'highscores'";
					var cmd = new SQLiteCommand(stm, conn);
					SQLiteDataReader rdr = cmd.ExecuteReader();
					bool tableExists = rdr.HasRows;
					// The reader is closed before the same command is reused with new statement
					// text.
					rdr.Close();
					if (!tableExists)
					{
						cmd.CommandText = "create table highscores (name varchar(20), score int)";
						cmd.ExecuteNonQuery();
					}
					// The table has no key or uniqueness constraint, so each run appends these
					// three rows again.
					cmd.CommandText = "insert into highscores (name, score) values ('Me', 888)";
					cmd.ExecuteNonQuery();
					cmd.CommandText = "insert into highscores (name, score) values ('Myself', 123)";
					cmd.ExecuteNonQuery();
					cmd.CommandText = "insert into highscores (name, score) values ('Alice', 321)";
					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex.Message);
					Environment.ExitCode = 1;
				}
				finally
				{
					conn?.Close();
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				Environment.ExitCode = 1;
			}
		}
	}
}
