/*
 * Declares the calls a plug-in offers for writing survey data: each create method returns a long
 * id that the matching setters and adders take back. Every member except Utility_GetByCodeFlag32
 * takes an Int32 session value as its first argument. Most kinds of entity come in pairs of
 * overloads, the longer one adding colour, style and width. The Topsurv block creators return a
 * block id and also take a second id through ref hLine.
 */
using System;

namespace SelvatroToCivil3DIEPlugin
{
	public interface ISelvatroToCivil3DImportExportPlugin
	{
		/// <summary>
		/// Coordinates come as n, e, h; the longer overload adds colour and style but no width.
		/// </summary>
		long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h);
		long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h, Int32 color, Int32 style);
		void AeccPoint_SetColor(Int32 hSession, long id, Int32 color);
		void AeccPoint_SetStyle(Int32 hSession, long id, Int32 style);
		/// <summary>
		/// Returns, as text, the point number for a point id from AeccPoint_Create.
		/// </summary>
		string AeccPoint_GetPointNumberAsString(Int32 hSession, long id);

		long Point_Create(Int32 hSession, string layer_name, double n, double e, double h);

		long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, bool use3d, bool closed);
		long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, Int32 color, Int32 style, Int32 width, bool use3d, bool closed);
		/// <summary>
		/// Adds one vertex to a polyline id; bulge is the last value, and even this vertex call
		/// returns a long.
		/// </summary>
		long Polyline_AddPoint(Int32 hSession, long id, double n, double e, double h, double bulge);
		void Polyline_SetColor(Int32 hSession, long id, Int32 color);
		void Polyline_SetStyle(Int32 hSession, long id, Int32 style);
		void Polyline_SetWidth(Int32 hSession, long id, Int32 width);

		/// <summary>
		/// The angles are doubles, and the example passes them in radians, for instance 0 to
		/// Math.PI / 2.
		/// </summary>
		long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle);
		long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width);
		long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius);
		long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, int color, int style, int width);

		long Layer_Create(int hSession, string name);
		/// <summary>
		/// All layer settings are int codes; the short overload takes only the name.
		/// </summary>
		long Layer_Create(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency);

		long Surface_Create(int hSession, string name, string layer_name);
		/// <summary>
		/// The point range is given by its first and last names as strings, not by ids.
		/// </summary>
		void Surface_AddPoints(int hSession, long id, string pt_first, string pt_last);

		long PolyFaceMesh_Create(Int32 hSession, string layer_name);
		long PolyFaceMesh_AddVertex(Int32 hSession, long mesh_id, double n, double e, double h);
		/// <summary>
		/// Vertex indices are Int16 values that refer to vertices added with
		/// PolyFaceMesh_AddVertex; v3 is a fourth index, which the example sets to 0.
		/// </summary>
		long PolyFaceMesh_AddTriangle(Int32 hSession, long mesh_id, Int16 v0, Int16 v1, Int16 v2, Int16 v3);

		long Alignment_Create(Int32 hSession, string name, string layer_name);
		long Corridor_Create(Int32 hSession, string name, string layer_name);

		long TopsurvPointBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h);
		/// <summary>
		/// Because hLine is ref, the caller supplies a variable and can get a second id back
		/// besides the returned one.
		/// </summary>
		long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, bool use3d, bool closed, ref long hLine);
		long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, Int32 color, Int32 style, Int32 width, bool use3d, bool closed, ref long hLine);
		long TopsurvArcBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, ref long hLine);
		long TopsurvCircleBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, Int32 color, Int32 style, Int32 width, ref long hLine);

		/// <summary>
		/// Takes the elevation as a ready-made string next to the numeric h, plus a free
		/// code_record string.
		/// </summary>
		long CarlsonPointBlock_Create(Int32 hSession, string name, string layer_name, string code_name, double n, double e, double h, string elevation_string, string code_record);
		void CarlsonPointBlock_CreateDefinitions(Int32 hSession);

		/// <summary>
		/// hBlock is a block id, such as one returned by Utility_GetBlockIdFromBlockReference.
		/// </summary>
		long Attributes_CreateAttributeDefinition(Int32 hSession, long hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, Int32 nAttr, bool bVisible);
		/// <summary>
		/// Takes both a block reference and a definition id from
		/// Attributes_CreateAttributeDefinition, so the definition is created first.
		/// </summary>
		long Attributes_CreateAttribute(Int32 hSession, long hBlockReference, long hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h);

		long PointSymbol_Create(Int32 hSession, string name, string code_name, double n, double e, double h, Int32 symbol_color, Int32 symbol_type);
		void PointSymbol_CreateDefinitions(Int32 hSession);
		void PointStyle_CreateDefinitions(Int32 hSession);

		long Text_Write(Int32 hSession, string layer_name, string text, double n, double e, double h, Int32 nPos, Int32 color);
		void Text_WriteInfoText(Int32 hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h);

		/// <summary>
		/// Turns a block reference id into the id of its block, the form that
		/// Attributes_CreateAttributeDefinition takes.
		/// </summary>
		long Utility_GetBlockIdFromBlockReference(Int32 hSession, long hBlockReference);
		void Utility_Regen(Int32 hSession);
		/// <summary>
		/// The only member without a session argument; it returns an Int32 flag that the example
		/// uses as a colour value.
		/// </summary>
		Int32 Utility_GetByCodeFlag32();
	}
}
