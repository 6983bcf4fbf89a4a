/*
 * Tests that make plug-in objects through the calls under test and read the results back from the
 * plug-in's static Drawing, keyed by the returned handles. The constructor empties that drawing
 * and attaches a listener whose Trace output collects in a StringWriter. Failure tests expect a
 * zero or empty result and search that text for "<call> failed". Dispose detaches the listener
 * again.
 */
using Autodesk.AutoCAD.Interop;
using SelvatroToCivil3DPlugin2015;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using W = PellaNex.CSelvatroCivil3DExportWrapper;
using Plugin = SelvatroToCivil3DPlugin2015.CSelvatroToCivil3DImportExportPluginImpl2015;

// One drawing is shared by every plug-in object, so these tests run one after another, each on an empty drawing.
public class WrapperTests : IDisposable
{
	/// <summary>
	/// The plug-in code never reads the session argument, so any value serves.
	/// </summary>
	const int hSession = 1;
	readonly StringWriter trace = new StringWriter();
	readonly TextWriterTraceListener listener;

	public WrapperTests()
	{
		// Only the objects are cleared: the handle counter keeps rising across tests, so no test
		// assumes absolute handle values. CogoPoint numbers count the CogoPoints already present,
		// so after this the first one is numbered 1.
		Plugin.Drawing.Clear();
		listener = new TextWriterTraceListener(trace);
		Trace.Listeners.Add(listener);
	}

	public void Dispose()
	{
		// Without this, listeners from earlier test instances would pile up and each would keep
		// collecting later trace output.
		Trace.Listeners.Remove(listener);
	}

	/// <summary>
	/// Unlike the plug-in's own lookup, a missing handle throws KeyNotFoundException here, and a
	/// wrong kind fails the assertion.
	/// </summary>
	static DrawingObject Get(long handle, string kind)
	{
		DrawingObject o = Plugin.Drawing[handle];
		Assert.Equal(kind, o.Kind);
		return o;
	}

	[Fact]
	public void Layers()
	{
		Assert.Equal("Survey", Get(W.Layer_Create(hSession, "Survey"), "Layer")["name"]);
		DrawingObject layer = Get(W.Layer_Create(hSession, "Fence", 3, 1, 2, 4, 5, 50), "Layer");
		// The values must come back in the order the plug-in lists its layer properties: name,
		// color, line_style, line_width, point_symbol, area_fill_style, area_transparency.
		Assert.Equal(new object[] { "Fence", 3, 1, 2, 4, 5, 50 }, layer.Values.ToArray());
	}

	[Fact]
	public void CogoPointsAreNumberedInOrderAndTakeColorAndStyle()
	{
		long p1 = W.AeccPoint_Create(hSession, "P1", "Survey", "tree", 100, 200, 5);
		long p2 = W.AeccPoint_Create(hSession, "P2", "Survey", "pole", 110, 210, 6, 1, 2);
		Assert.Equal("1", W.AeccPoint_GetPointNumberAsString(hSession, p1));
		Assert.Equal("2", W.AeccPoint_GetPointNumberAsString(hSession, p2));
		W.AeccPoint_SetColor(hSession, p1, 4);
		W.AeccPoint_SetStyle(hSession, p1, 3);
		DrawingObject point = Get(p1, "CogoPoint");
		// The e coordinate is stored as a double, and boxed values compare by type as well as
		// value, so 200.0 matches where 200 would not.
		Assert.Equal(new object[] { "P1", "tree", 200.0, 4, 3 }, new[] { point["point_name"], point["description"], point["e"], point["color"], point["style"] });
		Assert.Equal(1, Get(p2, "CogoPoint")["color"]);
	}

	[Fact]
	public void DrawingPoints()
	{
		Assert.Equal(7.5, Get(W.Point_Create(hSession, "Survey", 1, 2, 7.5), "Point")["h"]);
	}

	[Fact]
	public void PolylinesTakeVerticesColorStyleAndWidth()
	{
		long line = W.Polyline_Create(hSession, "L1", "Survey", "EP", true, false);
		long v = W.Polyline_AddPoint(hSession, line, 1, 2, 3, 0.5);
		W.Polyline_AddPoint(hSession, line, 4, 5, 6, 0);
		W.Polyline_SetColor(hSession, line, 2);
		W.Polyline_SetStyle(hSession, line, 3);
		W.Polyline_SetWidth(hSession, line, 4);
		DrawingObject polyline = Get(line, "Polyline");
		Assert.Equal(new object[] { 2, 3, 4, true }, new[] { polyline["color"], polyline["style"], polyline["width"], polyline["use3d"] });
		// Handles are handed out one after another, and nothing else is created between the two
		// vertices, so the second vertex gets v + 1.
		Assert.Equal(new[] { v, v + 1 }, polyline.Items);
		Assert.Equal(0.5, Get(v, "Vertex")["bulge"]);
		Assert.Equal(5, Get(W.Polyline_Create(hSession, "L2", "Survey", "EP", 5, 6, 7, false, true), "Polyline")["color"]);
	}

	[Fact]
	public void Arcs()
	{
		DrawingObject arc = Get(W.Arc_Create(hSession, "A1", "Survey", "CL", 1, 2, 3, 10, 0, 1.5), "Arc");
		Assert.Equal(new object[] { 10.0, 1.5 }, new[] { arc["radius"], arc["endAngle"] });
		Assert.Equal(6, Get(W.Arc_Create(hSession, "A2", "Survey", "CL", 1, 2, 3, 10, 0, 1.5, 6, 1, 2), "Arc")["color"]);
	}

	[Fact]
	public void Circles()
	{
		Assert.Equal(2.5, Get(W.Circle_Create(hSession, "C1", "Survey", "MH", 1, 2, 3, 2.5), "Circle")["radius"]);
		Assert.Equal(6, Get(W.Circle_Create(hSession, "C2", "Survey", "MH", 1, 2, 3, 2.5, 6, 1, 2), "Circle")["color"]);
	}

	[Fact]
	public void SurfacesTakeTheCogoPointsOfARange()
	{
		long[] points = Enumerable.Range(1, 4).Select(i => W.AeccPoint_Create(hSession, "P" + i, "Survey", "", i, i, i)).ToArray();
		long surface = W.Surface_Create(hSession, "Ground", "Survey");
		// Points 1 to 4 exist; the range "2" to "3" includes both ends, so it picks the second and
		// third points.
		W.Surface_AddPoints(hSession, surface, "2", "3");
		Assert.Equal(new[] { points[1], points[2] }, Get(surface, "Surface").Items);
	}

	[Fact]
	public void PolyFaceMeshes()
	{
		long mesh = W.PolyFaceMesh_Create(hSession, "Mesh");
		for (int i = 0; i < 3; i++)
			W.PolyFaceMesh_AddVertex(hSession, mesh, i, i * i, 1);
		long face = W.PolyFaceMesh_AddTriangle(hSession, mesh, 1, 2, 3, 0);
		// The three vertices and the face all join the mesh's Items, which gives 4.
		Assert.Equal(4, Get(mesh, "PolyFaceMesh").Items.Count);
		// The vertex indices are stored as Int16, so the expected value must be a short; a boxed
		// int 3 would not be equal.
		Assert.Equal((short)3, Get(face, "Face")["v2"]);
	}

	[Fact]
	public void Alignments()
	{
		Assert.Equal("CL", Get(W.Alignment_Create(hSession, "Road", "CL"), "Alignment")["layer_name"]);
	}

	[Fact]
	public void Corridors()
	{
		Assert.Equal("Road", Get(W.Corridor_Create(hSession, "Road", "CL"), "Corridor")["name"]);
	}

	[Fact]
	public void TopsurvBlocksHoldTheirLineAndGiveItBack()
	{
		long hLine;
		long reference = W.TopsurvPolylineBlock_Create(hSession, "Fence", "Survey", 10, 20, 0, true, false, out hLine);
		W.Polyline_AddPoint(hSession, hLine, 1, 1, 0, 0);
		Assert.Single(Get(hLine, "Polyline").Items);
		// The definition behind the reference holds exactly the polyline handed back through
		// hLine.
		Assert.Equal(new[] { hLine }, Get((long)Get(reference, "BlockReference")["block"], "BlockDefinition").Items);
		Assert.Equal(20.0, Get(reference, "BlockReference")["e"]);
		W.TopsurvPolylineBlock_Create(hSession, "Fence", "Survey", 10, 20, 0, 1, 2, 3, true, false, out hLine);
		Assert.Equal(3, Get(hLine, "Polyline")["width"]);
		W.TopsurvArcBlock_Create(hSession, "Curb", "Survey", 0, 0, 0, 5, 0, 1, 1, 2, 3, out hLine);
		Assert.Equal(5.0, Get(hLine, "Arc")["radius"]);
		W.TopsurvCircleBlock_Create(hSession, "Tree", "Survey", 0, 0, 0, 2, 1, 2, 3, out hLine);
		Assert.Equal(2.0, Get(hLine, "Circle")["radius"]);
		long mark = W.TopsurvPointBlock_Create(hSession, "Mark", "Survey", 1, 2, 3);
		// A point block's definition holds a single Point, created at 0,0,0 on the block's layer.
		long point = Get((long)Get(mark, "BlockReference")["block"], "BlockDefinition").Items.Single();
		Assert.Equal("Survey", Get(point, "Point")["layer_name"]);
	}

	[Fact]
	public void CarlsonPointBlocksNeedTheirDefinition()
	{
		// With no CarlsonPoint definition yet, the plug-in's lookup throws
		// InvalidOperationException. The test expects 0 and a traced failure instead.
		Assert.Equal(0, W.CarlsonPointBlock_Create(hSession, "12", "Survey", "TREE", 1, 2, 3, "3.00", "TREE OAK"));
		Assert.Contains("CarlsonPointBlock_Create failed", trace.ToString());
		W.CarlsonPointBlock_CreateDefinitions(hSession);
		DrawingObject reference = Get(W.CarlsonPointBlock_Create(hSession, "12", "Survey", "TREE", 1, 2, 3, "3.00", "TREE OAK"), "BlockReference");
		Assert.Equal(new object[] { "CarlsonPoint", "3.00", "TREE OAK" }, new[] { Plugin.Drawing[(long)reference["block"]]["name"], reference["elevation_string"], reference["code_record"] });
	}

	[Fact]
	public void BlockAttributes()
	{
		long reference = W.TopsurvPointBlock_Create(hSession, "Mark", "Survey", 1, 2, 3);
		long block = W.Utility_GetBlockIdFromBlockReference(hSession, reference);
		long definition = W.Attributes_CreateAttributeDefinition(hSession, block, "Height", "HGT", "0", 0, 0, 0, "Survey", 1, true);
		long attribute = W.Attributes_CreateAttribute(hSession, reference, definition, "HGT", "3.5", 1, 2, 3);
		// The definition already holds its Point, so the attribute definition is one of two items.
		Assert.Contains(definition, Get(block, "BlockDefinition").Items);
		// The attribute goes into the reference's Items, not the definition's.
		Assert.Equal(new[] { attribute }, Get(reference, "BlockReference").Items);
		Assert.Equal("3.5", Get(attribute, "Attribute")["attr_value"]);
	}

	[Fact]
	public void PointSymbolsAndStyles()
	{
		Assert.Equal(0, W.PointSymbol_Create(hSession, "P1", "TREE", 1, 2, 3, 2, 1));
		W.PointSymbol_CreateDefinitions(hSession);
		W.PointStyle_CreateDefinitions(hSession);
		// A second round adds nothing, because existing names are skipped. That keeps both counts
		// at PointSymbolTypes, and only symbol definitions exist as BlockDefinitions here.
		W.PointSymbol_CreateDefinitions(hSession);
		Assert.Equal(Plugin.PointSymbolTypes, Plugin.Drawing.Values.Count(o => o.Kind == "PointStyle"));
		Assert.Equal(Plugin.PointSymbolTypes, Plugin.Drawing.Values.Count(o => o.Kind == "BlockDefinition"));
		DrawingObject symbol = Get(W.PointSymbol_Create(hSession, "P1", "TREE", 1, 2, 3, 2, 1), "BlockReference");
		Assert.Equal("PointSymbol1", Plugin.Drawing[(long)symbol["block"]]["name"]);
		// Types run 0 to PointSymbolTypes - 1, so "PointSymbol4" has no definition and the call is
		// expected to give 0.
		Assert.Equal(0, W.PointSymbol_Create(hSession, "P1", "TREE", 1, 2, 3, 2, Plugin.PointSymbolTypes));
	}

	[Fact]
	public void Texts()
	{
		Assert.Equal("Gate", Get(W.Text_Write(hSession, "Text", "Gate", 1, 2, 3, 5, 1), "Text")["text"]);
		W.Text_WriteInfoText(hSession, "P7", "3.25", "TREE", "OAK", 1, 2, 3);
		Assert.Equal("3.25", Plugin.Drawing.Values.Single(o => o.Kind == "InfoText")["elevation"]);
	}

	[Fact]
	public void Regen()
	{
		// Regens is static and the constructor does not reset it, so the check is relative to the
		// count before the call.
		int regens = Plugin.Regens;
		W.Utility_Regen(hSession);
		Assert.Equal(regens + 1, Plugin.Regens);
	}

	[Fact]
	public void ColorFlags()
	{
		Assert.Equal(Plugin.ByLayerFlag, W.Utility_GetByLayerFlag32());
		Assert.Equal(Plugin.ByCodeFlag, W.Utility_GetByCodeFlag32());
		Assert.Equal(Plugin.ColorMask, W.Utility_GetByMask32());
		// An AutoCAD without the plug-in: a domain that holds the wrapper and AutoCAD's interop, but not the plug-in.
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		// The test assembly is copied too, since the callback's declaring type must load in the
		// new domain; the plug-in's assembly is left out, so it cannot be found there.
		foreach (Type type in new[] { typeof(W), typeof(AcadApplication), typeof(WrapperTests) })
			File.Copy(type.Assembly.Location, Path.Combine(folder, Path.GetFileName(type.Assembly.Location)));
		AppDomain domain = AppDomain.CreateDomain("WithoutPlugin", null, new AppDomainSetup { ApplicationBase = folder });
		// The callback is static, so no test instance has to cross into the other domain. Its int
		// array is serializable and comes back through GetData.
		domain.DoCallBack(ColorFlagsWithoutThePlugin);
		Assert.Equal(new[] { 0, 0, 0 }, domain.GetData("flags"));
		AppDomain.Unload(domain);
		// The copies stay in use while the domain is loaded, so the folder is deleted only after
		// Unload.
		Directory.Delete(folder, true);
	}

	static void ColorFlagsWithoutThePlugin()
	{
		// Runs inside the other domain; the three flags are expected to be zero there.
		AppDomain.CurrentDomain.SetData("flags", new[] { W.Utility_GetByLayerFlag32(), W.Utility_GetByCodeFlag32(), W.Utility_GetByMask32() });
	}

	[Fact]
	public void AHandleTheDrawingDoesNotHoldGivesZeroAndIsTraced()
	{
		long layer = W.Layer_Create(hSession, "Survey");
		// The handle names a Layer, not a Polyline, so the plug-in's kind check throws
		// ArgumentException; layer + 100 names no object at all.
		Assert.Equal(0, W.Polyline_AddPoint(hSession, layer, 1, 2, 3, 0));
		Assert.Equal(0, W.PolyFaceMesh_AddVertex(hSession, layer + 100, 1, 2, 3));
		Assert.Equal(string.Empty, W.AeccPoint_GetPointNumberAsString(hSession, layer));
		Assert.Contains("Polyline_AddPoint failed", trace.ToString());
		Assert.Contains("PolyFaceMesh_AddVertex failed", trace.ToString());
	}
}
