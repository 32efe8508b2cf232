/*
 * Exposes two cdecl entry points to unmanaged callers. GetStruct fills a struct passed by
 * reference: it sets Title and EndNode, then queries a SQLite highscores table for the name whose
 * score equals SourceNode and writes it into Title. Exception messages go into the fixed-size
 * Error field instead of crossing the boundary.
 */
using System;
using RGiesecke.DllExport;
using System.Runtime.InteropServices;

namespace CSharpDll
{
	public class Structures
	{
		/// <summary>
		/// Char arrays are marshalled as fixed-length inline buffers, so the layout must match the
		/// caller's record.
		/// </summary>
		public struct MyFortranStruct
		{
			public int SourceNode;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = LENSTRING)]
			public char[] Title;

			public int EndNode;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] // in structs the marshalling must be of type char[], [Out] is not valid there
			public char[] Error;
		}
		public const int LENSTRING = 200;

		[DllExport("GetInt", CallingConvention = CallingConvention.Cdecl)]
		public static int GetInt()
		{
			return 123;
		}
		[DllExport("GetStruct", CallingConvention = CallingConvention.Cdecl)]
		public static void GetStruct(ref MyFortranStruct myStruct)
		{
			try
			{
				// Default title, replaced if the query succeeds.
				myStruct.Title = "This is Title #1".PadRight(LENSTRING).ToCharArray();

				myStruct.EndNode = 321;

				System.Data.SQLite.SQLiteConnection conn;

				// Database file is in Debug directory
				conn = new System.Data.SQLite.SQLiteConnection("Data Source=C:\\Users\\user\\Documents\\VSProjects\\FortranStructures\\FortranStructures\\Debug\\TestSQLite.db;Version=3;");

				try { 
       
					conn.Open();

					string sql_query;
					sql_query = "SELECT name FROM highscores WHERE score = @score";
				
				System.Data.SQLite.SQLiteCommand sql_cmd;
					sql_cmd = new System.Data.SQLite.SQLiteCommand(sql_query, conn);
					sql_cmd.Parameters.AddWithValue("@score", myStruct.SourceNode);

					// No matching row yields null, which Convert.ToString turns into an empty
					// string, leaving Title all spaces.
					string name = Convert.ToString(sql_cmd.ExecuteScalar());
					myStruct.Title = name.PadRight(LENSTRING).ToCharArray();
				}
				catch (Exception ex) {
					// Padding then cutting gives exactly 512 chars, e.g. a 30-char message plus
					// 482 spaces.
					myStruct.Error = ex.Message.PadRight(512).Substring(0, 512).ToCharArray();
				}
				finally { if (conn != null) { conn.Close(); } }
			}
			catch (Exception ex)
			{
				// Send the Error back to Fortran
				myStruct.Error = ex.Message.PadRight(512).Substring(0, 512).ToCharArray();
			}
		}
	}
}
