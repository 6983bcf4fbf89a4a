using Autodesk.AutoCAD.Interop;
using System;
using System.Runtime.InteropServices;

namespace SelvatroToCivil3DPlugin
{
	public static class Services
	{
		// The running AutoCAD, or a new one where none runs (a new AutoCAD starts hidden).
		public static AcadApplication GetAcadInstance()
		{
			try
			{
				return (AcadApplication)Marshal.GetActiveObject("AutoCAD.Application");
			}
			catch (Exception)
			{
				return new AcadApplication();
			}
		}
	}
}
