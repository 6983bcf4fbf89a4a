/*
 * Builds one survey data set in code and sends it through the wrapper in a fixed order: layers and
 * point styles, survey points, a surface over them, drawn shapes, a mesh, an alignment and a
 * corridor, blocks with attributes, symbols and text, then a regen. Handles returned by the create
 * calls are kept in locals and passed to later setters and adders, all under the same session
 * value 1.
 */
using System;
using System.Diagnostics;
using W = PellaNex.CSelvatroCivil3DExportWrapper;

// Writes a small survey into Civil 3D through the export wrapper and prints what each call gives back.
static class Program
{
	/// <summary>
	/// Prints one line as "=&gt; call = result"; string concatenation turns a null result into an
	/// empty text rather than throwing.
	/// </summary>
	static void Show(string call, object result)
	{
		Console.WriteLine("=> " + call + " = " + result);
	}

	static void Main()
	{
		// Sends System.Diagnostics.Trace output, including lines from Trace.Message, to the
		// console next to the Show lines.
		Trace.Listeners.Add(new ConsoleTraceListener());
		const int hSession = 1;

		Show("Layer_Create", W.Layer_Create(hSession, "Survey"));
		// The extra arguments line up by position with the interface's longer Layer_Create: color
		// 3, line_style 1, line_width 2, and 0 for point symbol, area fill and transparency.
		Show("Layer_Create", W.Layer_Create(hSession, "Fence", 3, 1, 2, 0, 0, 0));
		int byLayer = W.Utility_GetByLayerFlag32(), byCode = W.Utility_GetByCodeFlag32(), mask = W.Utility_GetByMask32();
		Show("colour flags (by layer, by code, mask)", byLayer + ", " + byCode + ", " + mask);
		W.PointStyle_CreateDefinitions(hSession);

		// Each row is n, e, h: the corners of a 10 by 12 rectangle from (1000, 2000) to (1010,
		// 2012), with heights from 50.2 to 51.1.
		double[,] survey = { { 1000, 2000, 50.2 }, { 1010, 2000, 50.8 }, { 1010, 2012, 51.1 }, { 1000, 2012, 50.5 } };
		// The first point uses the short overload, and its handle is kept for the colour and style
		// calls after the loop.
		long hFirst = W.AeccPoint_Create(hSession, "P1", "Survey", "GROUND", survey[0, 0], survey[0, 1], survey[0, 2]);
		Show("AeccPoint_GetPointNumberAsString", W.AeccPoint_GetPointNumberAsString(hSession, hFirst));
		for (int i = 1; i < 4; i++)
		{
			// Rows 1 to 3 become P2 to P4, each with colour byCode and style 1.
			long hPoint = W.AeccPoint_Create(hSession, "P" + (i + 1), "Survey", "GROUND", survey[i, 0], survey[i, 1], survey[i, 2], byCode, 1);
			Show("AeccPoint_GetPointNumberAsString", W.AeccPoint_GetPointNumberAsString(hSession, hPoint));
		}
		// Masks colour 1, so the value passed is 1 when bit 0 of mask is set and 0 otherwise.
		W.AeccPoint_SetColor(hSession, hFirst, 1 & mask);
		W.AeccPoint_SetStyle(hSession, hFirst, 2);
		Show("Point_Create", W.Point_Create(hSession, "Survey", 1005, 2006, 50.7));

		long hSurface = W.Surface_Create(hSession, "Ground", "Survey");
		// The point range is given as two strings, first "1" and last "4".
		W.Surface_AddPoints(hSession, hSurface, "1", "4");

		// Closed is true, so the loop below adds each of the four corners once, without repeating
		// the first.
		long hPolyline = W.Polyline_Create(hSession, "Boundary", "Survey", "BND", true, true);
		for (int i = 0; i < 4; i++)
			Show("Polyline_AddPoint", W.Polyline_AddPoint(hSession, hPolyline, survey[i, 0], survey[i, 1], survey[i, 2], 0));
		W.Polyline_SetColor(hSession, hPolyline, 2);
		W.Polyline_SetStyle(hSession, hPolyline, 1);
		W.Polyline_SetWidth(hSession, hPolyline, 3);
		Show("Polyline_Create", W.Polyline_Create(hSession, "Kerb", "Survey", "KRB", byLayer, 0, 1, false, false));
		// Quarter arc of radius 4 from angle 0 to π/2; the next call repeats it with colour 5,
		// style 0 and width 1.
		Show("Arc_Create", W.Arc_Create(hSession, "Bend", "Survey", "KRB", 1005, 2006, 0, 4, 0, Math.PI / 2));
		Show("Arc_Create", W.Arc_Create(hSession, "Bend", "Survey", "KRB", 1005, 2006, 0, 4, 0, Math.PI / 2, 5, 0, 1));
		Show("Circle_Create", W.Circle_Create(hSession, "Manhole", "Survey", "MH", 1003, 2003, 50.4, 0.6));
		Show("Circle_Create", W.Circle_Create(hSession, "Manhole", "Survey", "MH", 1003, 2003, 50.4, 0.6, 4, 0, 1));

		long hMesh = W.PolyFaceMesh_Create(hSession, "Survey");
		for (int i = 0; i < 4; i++)
			W.PolyFaceMesh_AddVertex(hSession, hMesh, survey[i, 0], survey[i, 1], survey[i, 2]);
		// The two triangles split the rectangle along the diagonal from vertex 1 to vertex 3;
		// using index 4 after adding four vertices shows that counting starts at 1.
		Show("PolyFaceMesh_AddTriangle", W.PolyFaceMesh_AddTriangle(hSession, hMesh, 1, 2, 3, 0));
		Show("PolyFaceMesh_AddTriangle", W.PolyFaceMesh_AddTriangle(hSession, hMesh, 1, 3, 4, 0));

		Show("Alignment_Create", W.Alignment_Create(hSession, "Road", "Survey"));
		Show("Corridor_Create", W.Corridor_Create(hSession, "Road", "Survey"));

		long hLine;
		// The two points added below go to hLine, not to the returned block reference.
		long hBlockReference = W.TopsurvPolylineBlock_Create(hSession, "Fence", "Fence", 1000, 2000, 0, false, false, out hLine);
		W.Polyline_AddPoint(hSession, hLine, 0, 0, 0, 0);
		W.Polyline_AddPoint(hSession, hLine, 10, 0, 0, 0);
		// Overwrites hLine, so the earlier polyline handle is no longer held, while
		// hBlockReference still is.
		Show("TopsurvPolylineBlock_Create", W.TopsurvPolylineBlock_Create(hSession, "Fence", "Fence", 1000, 2000, 0, 3, 0, 1, false, false, out hLine));
		Show("TopsurvArcBlock_Create", W.TopsurvArcBlock_Create(hSession, "Bend", "Survey", 1005, 2006, 0, 4, 0, Math.PI, 5, 0, 1, out hLine));
		Show("TopsurvCircleBlock_Create", W.TopsurvCircleBlock_Create(hSession, "Tree", "Survey", 1002, 2009, 0, 1.5, 3, 0, 1, out hLine));
		long hMark = W.TopsurvPointBlock_Create(hSession, "Mark", "Survey", 1000, 2000, 50.2);
		// The attribute definition goes on the block behind hMark, and the attribute itself then
		// goes on hMark.
		long hBlock = W.Utility_GetBlockIdFromBlockReference(hSession, hMark);
		long hAttributeDefinition = W.Attributes_CreateAttributeDefinition(hSession, hBlock, "Height", "HGT", "", 0, 0, 0, "Survey", 1, true);
		Show("Attributes_CreateAttribute", W.Attributes_CreateAttribute(hSession, hMark, hAttributeDefinition, "HGT", "1.60", 1000, 2000, 50.2));

		// The definitions are created before the matching create call, as with the point styles
		// earlier.
		W.CarlsonPointBlock_CreateDefinitions(hSession);
		Show("CarlsonPointBlock_Create", W.CarlsonPointBlock_Create(hSession, "5", "Survey", "TREE", 1002, 2009, 50.9, "50.90", "TREE OAK"));
		W.PointSymbol_CreateDefinitions(hSession);
		Show("PointSymbol_Create", W.PointSymbol_Create(hSession, "P5", "TREE", 1002, 2009, 50.9, 3, 2));

		Show("Text_Write", W.Text_Write(hSession, "Survey", "Survey of plot 12", 995, 2000, 0, 1, byLayer));
		W.Text_WriteInfoText(hSession, "P5", "50.90", "TREE", "OAK", 1002, 2009, 50.9);
		W.Utility_Regen(hSession);

		// Passes the block reference instead of its polyline hLine and prints what that call
		// returns.
		Show("Polyline_AddPoint on a block reference", W.Polyline_AddPoint(hSession, hBlockReference, 0, 0, 0, 0));
	}
}
