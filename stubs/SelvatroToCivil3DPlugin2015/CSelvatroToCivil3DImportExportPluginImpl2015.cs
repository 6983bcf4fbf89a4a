// Stand-in for the Selvatro Civil 3D plug-in, which runs inside AutoCAD and writes into its drawing.
// It keeps a plain in-memory drawing, shared by all its instances, and echoes each object it makes
// as one line on standard output: that is its screen.
using SelvatroToCivil3DIEPlugin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvatroToCivil3DPlugin2015
{
	public class DrawingObject : Dictionary<string, object>
	{
		public long Handle;
		public string Kind;
		public readonly List<long> Items = new List<long>();
	}

	public class CSelvatroToCivil3DImportExportPluginImpl2015 : ISelvatroToCivil3DImportExportPlugin
	{
		public const Int32 ByLayerFlag = 0x40000000, ByCodeFlag = 0x20000000, ColorMask = 0x00FFFFFF;
		public const int PointSymbolTypes = 4;

		public static readonly Dictionary<long, DrawingObject> Drawing = new Dictionary<long, DrawingObject>();
		public static int Regens;
		static long next_handle = 1;

		static long Add(string kind, object values, long owner = 0)
		{
			DrawingObject o = new DrawingObject { Handle = next_handle++, Kind = kind };
			foreach (var p in values.GetType().GetProperties())
				o[p.Name] = p.GetValue(values);
			Drawing.Add(o.Handle, o);
			if (owner != 0)
				Drawing[owner].Items.Add(o.Handle);
			Console.WriteLine(kind + " " + o.Handle + ": " + string.Join(", ", o.Select(v => v.Key + "=" + v.Value)));
			return o.Handle;
		}

		static DrawingObject Get(long id, string kind)
		{
			DrawingObject o;
			if (!Drawing.TryGetValue(id, out o) || o.Kind != kind)
				throw new ArgumentException("the drawing holds no " + kind + " with handle " + id);
			return o;
		}

		static void Set(long id, string kind, string key, object value)
		{
			Get(id, kind)[key] = value;
			Console.WriteLine(kind + " " + id + ": " + key + "=" + value);
		}

		static DrawingObject Named(string kind, string name)
		{
			return Drawing.Values.FirstOrDefault(d => d.Kind == kind && (string)d["name"] == name);
		}

		static long Find(string kind, string name)
		{
			return (Named(kind, name) ?? throw new InvalidOperationException(kind + " " + name + " is not defined")).Handle;
		}

		static void Define(string kind, string name)
		{
			if (Named(kind, name) == null)
				Add(kind, new { name });
		}

		// A block definition holding the one object given, and a reference to it.
		static long Block(string name, string layer_name, double n, double e, double h, long item)
		{
			long block = Add("BlockDefinition", new { name });
			Drawing[block].Items.Add(item);
			return Add("BlockReference", new { block, name, layer_name, n, e, h });
		}

		public long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h)
		{
			return AeccPoint_Create(hSession, point_name, layer_name, description, n, e, h, ByLayerFlag, 0);
		}

		public long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h, Int32 color, Int32 style)
		{
			int number = Drawing.Values.Count(d => d.Kind == "CogoPoint") + 1;
			return Add("CogoPoint", new { number, point_name, layer_name, description, n, e, h, color, style });
		}

		public void AeccPoint_SetColor(Int32 hSession, long id, Int32 color) { Set(id, "CogoPoint", "color", color); }
		public void AeccPoint_SetStyle(Int32 hSession, long id, Int32 style) { Set(id, "CogoPoint", "style", style); }
		public string AeccPoint_GetPointNumberAsString(Int32 hSession, long id) { return Get(id, "CogoPoint")["number"].ToString(); }

		public long Point_Create(Int32 hSession, string layer_name, double n, double e, double h)
		{
			return Add("Point", new { layer_name, n, e, h });
		}

		public long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, bool use3d, bool closed)
		{
			return Polyline_Create(hSession, name, layer_name, code_name, ByLayerFlag, 0, 0, use3d, closed);
		}

		public long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, Int32 color, Int32 style, Int32 width, bool use3d, bool closed)
		{
			return Add("Polyline", new { name, layer_name, code_name, color, style, width, use3d, closed });
		}

		public long Polyline_AddPoint(Int32 hSession, long id, double n, double e, double h, double bulge)
		{
			Get(id, "Polyline");
			return Add("Vertex", new { n, e, h, bulge }, id);
		}

		public void Polyline_SetColor(Int32 hSession, long id, Int32 color) { Set(id, "Polyline", "color", color); }
		public void Polyline_SetStyle(Int32 hSession, long id, Int32 style) { Set(id, "Polyline", "style", style); }
		public void Polyline_SetWidth(Int32 hSession, long id, Int32 width) { Set(id, "Polyline", "width", width); }

		public long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle)
		{
			return Arc_Create(hSession, name, layer_name, code_name, n, e, h, radius, startAngle, endAngle, ByLayerFlag, 0, 0);
		}

		public long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
		{
			return Add("Arc", new { name, layer_name, code_name, n, e, h, radius, startAngle, endAngle, color, style, width });
		}

		public long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius)
		{
			return Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius, ByLayerFlag, 0, 0);
		}

		public long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, int color, int style, int width)
		{
			return Add("Circle", new { name, layer_name, code_name, n, e, h, radius, color, style, width });
		}

		public long Layer_Create(int hSession, string name)
		{
			return Layer_Create(hSession, name, 7, 0, 0, 0, 0, 0);
		}

		public long Layer_Create(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency)
		{
			return Add("Layer", new { name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency });
		}

		public long Surface_Create(int hSession, string name, string layer_name)
		{
			return Add("Surface", new { name, layer_name });
		}

		public void Surface_AddPoints(int hSession, long id, string pt_first, string pt_last)
		{
			int first = int.Parse(pt_first), last = int.Parse(pt_last);
			List<long> points = Get(id, "Surface").Items;
			points.AddRange(Drawing.Values.Where(d => d.Kind == "CogoPoint" && (int)d["number"] >= first && (int)d["number"] <= last).Select(d => d.Handle).ToList());
			Console.WriteLine("Surface " + id + ": points=" + string.Join(" ", points));
		}

		public long PolyFaceMesh_Create(Int32 hSession, string layer_name)
		{
			return Add("PolyFaceMesh", new { layer_name });
		}

		public long PolyFaceMesh_AddVertex(Int32 hSession, long mesh_id, double n, double e, double h)
		{
			Get(mesh_id, "PolyFaceMesh");
			return Add("MeshVertex", new { n, e, h }, mesh_id);
		}

		public long PolyFaceMesh_AddTriangle(Int32 hSession, long mesh_id, Int16 v0, Int16 v1, Int16 v2, Int16 v3)
		{
			Get(mesh_id, "PolyFaceMesh");
			return Add("Face", new { v0, v1, v2, v3 }, mesh_id);
		}

		public long Alignment_Create(Int32 hSession, string name, string layer_name)
		{
			return Add("Alignment", new { name, layer_name });
		}

		public long Corridor_Create(Int32 hSession, string name, string layer_name)
		{
			return Add("Corridor", new { name, layer_name });
		}

		public long TopsurvPointBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h)
		{
			return Block(name, layer_name, n, e, h, Point_Create(hSession, layer_name, 0, 0, 0));
		}

		public long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, bool use3d, bool closed, ref long hLine)
		{
			return TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, ByLayerFlag, 0, 0, use3d, closed, ref hLine);
		}

		public long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, Int32 color, Int32 style, Int32 width, bool use3d, bool closed, ref long hLine)
		{
			hLine = Polyline_Create(hSession, name, layer_name, "", color, style, width, use3d, closed);
			return Block(name, layer_name, n, e, h, hLine);
		}

		public long TopsurvArcBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, ref long hLine)
		{
			hLine = Arc_Create(hSession, name, layer_name, "", 0, 0, 0, radius, startAngle, endAngle, color, style, width);
			return Block(name, layer_name, n, e, h, hLine);
		}

		public long TopsurvCircleBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, Int32 color, Int32 style, Int32 width, ref long hLine)
		{
			hLine = Circle_Create(hSession, name, layer_name, "", 0, 0, 0, radius, color, style, width);
			return Block(name, layer_name, n, e, h, hLine);
		}

		public long CarlsonPointBlock_Create(Int32 hSession, string name, string layer_name, string code_name, double n, double e, double h, string elevation_string, string code_record)
		{
			long block = Find("BlockDefinition", "CarlsonPoint");
			return Add("BlockReference", new { block, name, layer_name, code_name, n, e, h, elevation_string, code_record });
		}

		public void CarlsonPointBlock_CreateDefinitions(Int32 hSession) { Define("BlockDefinition", "CarlsonPoint"); }

		public long Attributes_CreateAttributeDefinition(Int32 hSession, long hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, Int32 nAttr, bool bVisible)
		{
			Get(hBlock, "BlockDefinition");
			return Add("AttributeDefinition", new { attr_name, tag_name, attr_value, n, e, h, layer_name, nAttr, bVisible }, hBlock);
		}

		public long Attributes_CreateAttribute(Int32 hSession, long hBlockReference, long hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h)
		{
			Get(hBlockReference, "BlockReference");
			Get(hAttributeDefinition, "AttributeDefinition");
			return Add("Attribute", new { hAttributeDefinition, attr_tag, attr_value, n, e, h }, hBlockReference);
		}

		public long PointSymbol_Create(Int32 hSession, string name, string code_name, double n, double e, double h, Int32 symbol_color, Int32 symbol_type)
		{
			long block = Find("BlockDefinition", "PointSymbol" + symbol_type);
			return Add("BlockReference", new { block, name, code_name, n, e, h, symbol_color, symbol_type });
		}

		public void PointSymbol_CreateDefinitions(Int32 hSession)
		{
			for (int symbol_type = 0; symbol_type < PointSymbolTypes; symbol_type++)
				Define("BlockDefinition", "PointSymbol" + symbol_type);
		}

		public void PointStyle_CreateDefinitions(Int32 hSession)
		{
			for (int style = 0; style < PointSymbolTypes; style++)
				Define("PointStyle", "PointStyle" + style);
		}

		public long Text_Write(Int32 hSession, string layer_name, string text, double n, double e, double h, Int32 nPos, Int32 color)
		{
			return Add("Text", new { layer_name, text, n, e, h, nPos, color });
		}

		public void Text_WriteInfoText(Int32 hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
		{
			Add("InfoText", new { name, elevation, codestyle, attributes, n, e, h });
		}

		public long Utility_GetBlockIdFromBlockReference(Int32 hSession, long hBlockReference)
		{
			return (long)Get(hBlockReference, "BlockReference")["block"];
		}

		public void Utility_Regen(Int32 hSession)
		{
			Regens++;
			Console.WriteLine("Regen " + Regens + ": " + Drawing.Count + " objects");
		}

		public Int32 Utility_GetByLayerFlag32() { return ByLayerFlag; }
		public Int32 Utility_GetByCodeFlag32() { return ByCodeFlag; }
		public Int32 Utility_GetByMask32() { return ColorMask; }
	}
}
