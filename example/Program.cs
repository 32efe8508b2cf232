using System;
using CSharpDll;

namespace Example
{
	// Does the native caller's part: calls the exports as the Fortran program would.
	class Program
	{
		static void Main(string[] args)
		{
			Console.WriteLine(Structures.GetInt());
			foreach (var arg in args)
			{
				var myStruct = new Structures.MyFortranStruct { SourceNode = int.Parse(arg) };
				Structures.GetStruct(ref myStruct);
				Console.WriteLine($"{arg}: Title '{new string(myStruct.Title).TrimEnd()}', EndNode {myStruct.EndNode}, Error '{new string(myStruct.Error).Trim()}'");
			}
		}
	}
}
