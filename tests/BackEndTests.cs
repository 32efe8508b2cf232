/*
 * Tests the console program and the exported struct calls against one shared database file. Most
 * tests delete that file first so they start with no database. The console program runs in-process
 * through its assembly's entry point, and the tests then read the resulting rows directly with
 * SQLite or through GetStruct.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using CSharpDll;
using Xunit;

namespace Tests
{
	public class BackEndTests
	{
		// The path that both parts name; on Linux it is one file name in the working folder.
		const string filename = "C:\\Users\\user\\Documents\\VSProjects\\FortranStructures\\FortranStructures\\Debug\\TestSQLite.db";

		static void RunConsoleProgram()
		{
			// The entry point runs inside the test process with empty arguments, so its
			// Environment.ExitCode and any Console.SetError redirection carry over to the test.
			Assembly.Load("CSharpConsoleApp").EntryPoint.Invoke(null, new object[] { new string[0] });
		}

		static Structures.MyFortranStruct GetStruct(int sourceNode)
		{
			var myStruct = new Structures.MyFortranStruct { SourceNode = sourceNode };
			Structures.GetStruct(ref myStruct);
			return myStruct;
		}

		[Fact]
		public void ConsoleProgramCreatesTheTableOnceAndAppendsThreeRowsEachRun()
		{
			File.Delete(filename);
			RunConsoleProgram();
			RunConsoleProgram();
			var conn = new SQLiteConnection($"Data Source={filename}");
			conn.Open();
			var rdr = new SQLiteCommand("select name, score from highscores", conn).ExecuteReader();
			var rows = "";
			while (rdr.Read())
			{
				rows += $"{rdr.GetString(0)} {rdr.GetInt32(1)};";
			}
			conn.Close();
			// Two runs give the same three rows twice, in insert order, so the second run adds
			// rows to the table the first run created.
			Assert.Equal("Me 888;Myself 123;Alice 321;Me 888;Myself 123;Alice 321;", rows);
		}

		[Fact]
		public void ConsoleProgramReportsAFailureAndSetsExitCode1()
		{
			var error = new StringWriter();
			Console.SetError(error);
			File.Delete(filename);
			// A folder at the database path makes the first run fail; the text file written next
			// makes the second run fail with the message checked at the end.
			Directory.CreateDirectory(filename);
			RunConsoleProgram();
			Directory.Delete(filename);
			Assert.Equal(1, Environment.ExitCode);
			// ExitCode is process-wide, so it is reset here; otherwise the second assert could
			// pass on the first run's failure.
			Environment.ExitCode = 0;
			File.WriteAllText(filename, "not a database");
			RunConsoleProgram();
			File.Delete(filename);
			Assert.Equal(1, Environment.ExitCode);
			Environment.ExitCode = 0;
			Assert.Contains("file is not a database", error.ToString());
		}

		[Fact]
		public void GetIntAnswers123()
		{
			Assert.Equal(123, Structures.GetInt());
		}

		[Fact]
		public void GetStructHandsBackTheNameOfAStoredScoreAndSpacesForOneNotStored()
		{
			File.Delete(filename);
			RunConsoleProgram();
			var stored = GetStruct(888);
			Assert.Equal("Me".PadRight(Structures.LENSTRING), new string(stored.Title));
			Assert.Equal(321, stored.EndNode);
			Assert.Null(stored.Error);
			// Score 999 is not stored, so Title comes back as LENSTRING spaces.
			Assert.Equal(new string(' ', Structures.LENSTRING), new string(GetStruct(999).Title));
		}

		[Fact]
		public void GetStructWithNoTableKeepsTheTitleAndHandsBackTheError()
		{
			File.Delete(filename);
			// With the file deleted there is no highscores table, so the error text fills the
			// 512-character Error array and Title keeps its fixed text.
			var myStruct = GetStruct(888);
			Assert.Equal("This is Title #1".PadRight(Structures.LENSTRING), new string(myStruct.Title));
			Assert.Equal(512, myStruct.Error.Length);
			Assert.Contains("no such table: highscores", new string(myStruct.Error));
		}
	}
}
