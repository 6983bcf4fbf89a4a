// Stand-in for AutoCAD's COM automation (Autodesk.AutoCAD.Interop), which only a running AutoCAD
// serves: it creates the plug-in object that a ProgID names, as AutoCAD does, and nothing more.
using System;
using System.Reflection;

namespace Autodesk.AutoCAD.Interop
{
	public class AcadApplication
	{
		public bool Visible { get; set; }

		// "Assembly.Class": the class is created from the assembly named by the part before the last dot.
		public object GetInterfaceObject(string ProgID)
		{
			string assembly_name = ProgID.Substring(0, ProgID.LastIndexOf('.'));
			return Activator.CreateInstance(Assembly.Load(assembly_name).GetType(ProgID, true));
		}
	}
}
