// Stand-in for the UnmanagedExports package's attribute, which no registry here serves; it only marks
// the methods and writes no export table.
using System;
using System.Runtime.InteropServices;

namespace RGiesecke.DllExport
{
	[AttributeUsage(AttributeTargets.Method)]
	public class DllExportAttribute : Attribute
	{
		public DllExportAttribute(string exportName)
		{
		}

		public CallingConvention CallingConvention { get; set; }
	}
}
