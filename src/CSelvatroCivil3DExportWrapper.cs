/*
 * Forwards drawing-creation requests (points, polylines, arcs, circles, layers, surfaces, meshes,
 * alignments, corridors, blocks, attributes and text) to a COM plugin running inside AutoCAD. Each
 * method gets the AutoCAD application from Services.GetAcadInstance, asks it for the plugin object
 * by ProgID, casts it to ISelvatroToCivil3DImportExportPlugin and passes its arguments through
 * unchanged. No plugin reference is kept between calls, so every call looks the plugin up again.
 * When AutoCAD or the plugin is missing, or the call throws, the method returns its starting value
 * (0, an empty string or null); most failures are logged through Trace.Message and a few are
 * silent. Create methods return long handles, and follow-up methods such as Polyline_AddPoint, the
 * SetColor/SetStyle calls and PolyFaceMesh_AddVertex take a long id.
 */
using Autodesk.AutoCAD;
using SelvatroToCivil3DPlugin;
using Autodesk.AutoCAD.Interop;
using SelvatroCivil3DUtils;
using SelvatroToCivil3DIEPlugin;
using System;
using System.Windows.Forms;


namespace PellaNex
{
	/// <summary>
	/// Stateless static facade. Its only member besides the methods is the ProgID constant, so
	/// callers carry the hSession and handle values from one call to the next themselves.
	/// </summary>
	public static class CSelvatroCivil3DExportWrapper
	{
		/// <summary>
		/// COM programmatic identifier passed to AcadApplication.GetInterfaceObject. Every method
		/// here resolves the plugin through this one string, so changing it redirects all calls at
		/// once.
		/// </summary>
		public const String ProgID = "SelvatroToCivil3DPlugin2015.CSelvatroToCivil3DImportExportPluginImpl2015";

		/// <summary>
		/// Creates a named point with a description at northing n, easting e and height h. It
		/// returns the plugin's handle, or 0 when AutoCAD is not available, the plugin object is
		/// null, or any step throws.
		/// </summary>
		public static long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h)
		{
			// Starts at 0 so that every early exit below returns 0 without extra code.
			long hPoint = 0;

			try
			{
				// A null application skips the plugin call and returns 0 with no log entry, so a 0
				// result is not always traced.
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					// GetInterfaceObject is the AutoCAD ActiveX call that creates or gets the COM
					// object registered under ProgID inside AutoCAD's process. It runs on every
					// call because nothing is cached.
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						// A direct cast, so an object that does not implement the interface throws
						// InvalidCastException. The catch below logs it and the method returns 0.
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPoint = transactions.AeccPoint_Create(hSession, point_name, layer_name, description, n, e, h);
					}
				}
			}
			catch (Exception exception)
			{
				// Adds the point name to the message so a failed point can be found in the trace
				// when points are created in bulk.
				Trace.Message("AeccPoint_Create failed: " + exception.Message + " Point name=" + point_name);
			}

			return hPoint;
		}

		/// <summary>
		/// Same flow as the overload above, but also passes color and style as raw integers. Their
		/// meaning is settled by the plugin, not here.
		/// </summary>
		public static long AeccPoint_Create(Int32 hSession, string point_name, string layer_name, string description, double n, double e, double h, Int32 color, Int32 style)
		{
			long hPoint = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPoint = transactions.AeccPoint_Create(hSession, point_name, layer_name, description, n, e, h, color, style);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("AeccPoint_Create failed: " + exception.Message + " Point name=" + point_name);
			}

			return hPoint;
		}
		/// <summary>
		/// Changes the color of an existing point by its long handle. There is no return value, so
		/// a failure only appears in the trace.
		/// </summary>
		public static void AeccPoint_SetColor(Int32 hSession, long id, Int32 color)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.AeccPoint_SetColor(hSession, id, color);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("AeccPoint_SetColor failed: " + exception.Message);
			}
		}
		/// <summary>
		/// Style counterpart of AeccPoint_SetColor with the same flow. A failure is logged without
		/// the id.
		/// </summary>
		public static void AeccPoint_SetStyle(Int32 hSession, long id, Int32 style)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.AeccPoint_SetStyle(hSession, id, style);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("AeccPoint_SetStyle failed: " + exception.Message);
			}
		}

		/// <summary>
		/// Returns the plugin's point number for handle id as text. On any failure the result stays
		/// String.Empty, so a caller cannot tell a failed lookup from an empty number returned by
		/// the plugin.
		/// </summary>
		public static string AeccPoint_GetPointNumberAsString(Int32 hSession, long id)
		{
			string pt_number = String.Empty;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						pt_number = transactions.AeccPoint_GetPointNumberAsString(hSession, id);
					}
				}
			}
			catch (Exception exception)
			{
				// Logs the numeric id, because no point name is available here.
				Trace.Message("AeccPoint_GetPointNumberAsString failed: " + exception.Message + " Point id = " + id);
			}

			return pt_number;
		}


		/// <summary>
		/// Creates an unnamed point from only a layer and n/e/h coordinates. It returns the
		/// plugin's handle, or 0 on failure, and the log entry records the layer name.
		/// </summary>
		public static long Point_Create(Int32 hSession, string layer_name, double n, double e, double h)
		{
			long hPoint = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPoint = transactions.Point_Create(hSession, layer_name, n, e, h);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Point_Create failed: " + exception.Message + "; layer_name = " + layer_name);
			}

			return hPoint;
		}

		/// <summary>
		/// Creates an empty polyline and returns its handle, or 0 on failure. The flags use3d and
		/// closed pass through unchanged. Vertices are added by passing the handle to
		/// Polyline_AddPoint.
		/// </summary>
		public static long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, bool use3d, bool closed)
		{
			long hPolyline = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPolyline = transactions.Polyline_Create(hSession, name, layer_name, code_name, use3d, closed);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Polyline_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hPolyline;
		}
		/// <summary>
		/// Overload that also passes color, style and width as integers. Its flow and its 0 result
		/// on failure match the shorter form.
		/// </summary>
		public static long Polyline_Create(Int32 hSession, string name, string layer_name, string code_name, Int32 color, Int32 style, Int32 width, bool use3d, bool closed)
		{
			long hPolyline = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPolyline = transactions.Polyline_Create(hSession, name, layer_name, code_name, color, style, width, use3d, closed);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Polyline_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hPolyline;
		}

		/// <summary>
		/// Appends one vertex (n, e, h, bulge) to the polyline with handle id and returns the
		/// plugin's handle for it, or 0. Nothing here checks that id came from Polyline_Create; the
		/// plugin gets it as is.
		/// </summary>
		public static long Polyline_AddPoint(Int32 hSession, long id, double n, double e, double h, double bulge)
		{
			long hPoint = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hPoint = transactions.Polyline_AddPoint(hSession, id, n, e, h, bulge);
					}
				}
			}
			catch (Exception exception)
			{
				// The id is logged as line_id, so search the trace for that label.
				Trace.Message("Polyline_AddPoint failed: " + exception.Message + "; line_id = " + id);
			}

			return hPoint;
		}

		/// <summary>
		/// Sets the color of the polyline with handle id. The empty catch swallows every exception
		/// with no trace, unlike the point setters.
		/// </summary>
		public static void Polyline_SetColor(Int32 hSession, long id, Int32 color)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Polyline_SetColor(hSession, id, color);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets the style of the polyline with handle id, with silent failure as in
		/// Polyline_SetColor.
		/// </summary>
		public static void Polyline_SetStyle(Int32 hSession, long id, Int32 style)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					// This method, Polyline_SetWidth, both Layer_Create overloads, Surface_Create,
					// Surface_AddPoints, the PolyFaceMesh methods, Alignment_Create and
					// Corridor_Create set Visible = true before the plugin lookup. If this
					// assignment throws, the plugin call is skipped and, here, nothing is logged.
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Polyline_SetStyle(hSession, id, style);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets the width of the polyline with handle id as an Int32. Failures are silent, and the
		/// AutoCAD window is made visible first.
		/// </summary>
		public static void Polyline_SetWidth(Int32 hSession, long id, Int32 width)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Polyline_SetWidth(hSession, id, width);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates an arc centred at n/e/h with the given radius and start and end angles. It
		/// returns the plugin's handle, or 0. No unit conversion is done here, so the angles reach
		/// the plugin exactly as the caller passes them.
		/// </summary>
		public static long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle)
		{
			long hArc = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hArc = transactions.Arc_Create(hSession, name, layer_name, code_name, n, e, h, radius, startAngle, endAngle);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Arc_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hArc;
		}
		/// <summary>
		/// Arc overload that adds color, style and width. The rest of its flow, and its 0 result on
		/// failure, match the shorter form.
		/// </summary>
		public static long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
		{
			long hArc = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hArc = transactions.Arc_Create(hSession, name, layer_name, code_name, n, e, h, radius, startAngle, endAngle, color, style, width);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Arc_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hArc;
		}

		/// <summary>
		/// Creates a circle centred at n/e/h with the given radius and returns the plugin's handle,
		/// or 0. The log entry records the name and layer.
		/// </summary>
		public static long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius)
		{
			long hCircle = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hCircle = transactions.Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Circle_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hCircle;
		}
		/// <summary>
		/// Circle overload with the extra color, style and width integers. These pass through
		/// unchanged.
		/// </summary>
		public static long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, int color, int style, int width)
		{
			long hCircle = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hCircle = transactions.Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius, color, style, width);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Circle_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hCircle;
		}

		/// <summary>
		/// Creates a layer by name and returns the plugin's handle, or 0. Any exception is
		/// swallowed without a trace, so a 0 result here leaves no record of the cause.
		/// </summary>
		public static long Layer_Create(int hSession, string name)
		{
			long hLayer = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hLayer = transactions.Layer_Create(hSession, name);
					}
				}
			}
			catch
			{
			}

			return hLayer;
		}
		/// <summary>
		/// Layer overload passing six styling integers in this fixed order: color, line_style,
		/// line_width, point_symbol, area_fill_style, area_transparency. Swapping arguments at a
		/// call site compiles, because all six are int. Failures are silent, as in the shorter
		/// form.
		/// </summary>
		public static long Layer_Create(int hSession, string name,
						 int color,
						 int line_style,
						 int line_width,
						 int point_symbol,
						 int area_fill_style,
						 int area_transparency)
		{
			long hLayer = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hLayer = transactions.Layer_Create(hSession, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency);
					}
				}
			}
			catch
			{
			}

			return hLayer;
		}

		/// <summary>
		/// Creates a surface with a name on a layer and returns the plugin's handle, or 0. The log
		/// entry names the surface.
		/// </summary>
		public static long Surface_Create(int hSession, string name, string layer_name)
		{
			long hSurface = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hSurface = transactions.Surface_Create(hSession, name, layer_name);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Surface_Create failed: " + exception.Message + "; name = " + name);
			}

			return hSurface;
		}

		/// <summary>
		/// Adds points to the surface with handle id. The range is given as two strings, pt_first
		/// and pt_last. They are not parsed or checked here, so ordering and format rules belong to
		/// the plugin.
		/// </summary>
		public static void Surface_AddPoints(int hSession, long id, string pt_first, string pt_last)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Surface_AddPoints(hSession, id, pt_first, pt_last);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Surface_AddPoints failed: " + exception.Message);
			}
		}


        /// <summary>
        /// Creates an empty polyface mesh on a layer and returns its handle, or 0. This handle is
        /// the mesh_id expected by PolyFaceMesh_AddVertex and PolyFaceMesh_AddTriangle.
        /// </summary>
        public static long PolyFaceMesh_Create(Int32 hSession, string layer_name) 
        {
            long hPolyFaceMesh = 0;

            try
            {
                AcadApplication app = Services.GetAcadInstance();
                if (app != null) 
                {
					app.Visible = true;

                    // Uses the class-qualified name of the same ProgID constant, so this resolves
                    // to the same plugin as the other methods.
                    Object comObject = app.GetInterfaceObject(CSelvatroCivil3DExportWrapper.ProgID);
                    if (comObject != null) 
                    {
                        ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

                        hPolyFaceMesh = transactions.PolyFaceMesh_Create(hSession, layer_name);
                    }
                }
            }
            catch (Exception exception) 
            {
                Trace.Message("PolyFaceMesh_Create failed: " + exception.Message);
            }

            return hPolyFaceMesh;
        }

        /// <summary>
        /// Adds one vertex at n/e/h to mesh mesh_id and returns the plugin's vertex handle, or 0.
        /// The log entry has no ids, so failed vertices cannot be told apart in the trace.
        /// </summary>
        public static long PolyFaceMesh_AddVertex(Int32 hSession, long mesh_id, double n, double e, double h) 
        {
            long hVertex = 0;

            try
            {
                AcadApplication app = Services.GetAcadInstance();
                if (app != null) 
                {
					app.Visible = true;

                    Object comObject = app.GetInterfaceObject(CSelvatroCivil3DExportWrapper.ProgID);
                    if (comObject != null) 
                    {
                        ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

                        hVertex = transactions.PolyFaceMesh_AddVertex(hSession, mesh_id, n, e, h);
                    }
                }
            }
            catch (Exception exception) 
            {
                Trace.Message("PolyFaceMesh_AddVertex failed: " + exception.Message);
            }

            return hVertex;
        }

        /// <summary>
        /// Adds a face built from four Int16 vertex values v0 to v3 to mesh mesh_id. Callers must
        /// fit each value into -32768..32767 before calling, because the parameter type allows
        /// nothing larger. The result is the plugin's handle, or 0.
        /// </summary>
        public static long PolyFaceMesh_AddTriangle(Int32 hSession, long mesh_id, Int16 v0, Int16 v1, Int16 v2, Int16 v3) 
        {
            long hTriangle = 0;

            try
            {
                AcadApplication app = Services.GetAcadInstance();
                if (app != null) 
                {
					app.Visible = true;

                    Object comObject = app.GetInterfaceObject(CSelvatroCivil3DExportWrapper.ProgID);
                    if (comObject != null) 
                    {
                        ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

                        hTriangle = transactions.PolyFaceMesh_AddTriangle(hSession, mesh_id, v0, v1, v2, v3);
                    }
                }
            }
            catch (Exception exception) 
            {
                Trace.Message("PolyFaceMesh_AddTriangle failed: " + exception.Message);
            }

            return hTriangle;
        }

		/// <summary>
		/// Creates an alignment with a name on a layer and returns the plugin's handle, or 0. The
		/// log entry records the name.
		/// </summary>
		public static long Alignment_Create(Int32 hSession, string name, string layer_name)
		{
			long hAlignment = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hAlignment = transactions.Alignment_Create(hSession, name, layer_name);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Alignment_Create failed: " + exception.Message + "; name = " + name);
			}

			return hAlignment;
		}

		/// <summary>
		/// Creates a corridor with a name on a layer, with the same flow and 0 result on failure as
		/// Alignment_Create.
		/// </summary>
		public static long Corridor_Create(Int32 hSession, string name, string layer_name)
		{
			long hCorridor = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					app.Visible = true;

					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hCorridor = transactions.Corridor_Create(hSession, name, layer_name);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Corridor_Create failed: " + exception.Message + "; name = " + name);
			}

			return hCorridor;
		}

		/// <summary>
		/// Places a point block reference with a name on a layer at n/e/h. It returns the block
		/// reference handle, or 0. The log entry records only the layer name.
		/// </summary>
		public static long TopsurvPointBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h)
		{
			long hBlockReference = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.TopsurvPointBlock_Create(hSession, name, layer_name, n, e, h);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("TopsurvPointBlock_Create failed: " + exception.Message + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Places a point block reference that also carries a code name, an elevation string and a
		/// code record. All are passed through as strings without parsing. It returns the block
		/// reference handle, or 0.
		/// </summary>
		public static long CarlsonPointBlock_Create(Int32 hSession, string name, string layer_name, string code_name, double n, double e, double h, string elevation_string, string code_record)
		{
			long hBlockReference = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.CarlsonPointBlock_Create(hSession, name, layer_name, code_name, n, e, h, elevation_string, code_record);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("CarlsonPointBlock_Create failed: " + exception.Message + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Asks the plugin to set up its block definitions for the session. It takes no other
		/// arguments and returns nothing, so success can only be seen through later calls.
		/// </summary>
		public static void CarlsonPointBlock_CreateDefinitions(Int32 hSession)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.CarlsonPointBlock_CreateDefinitions(hSession);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("CarlsonPointBlock_CreateAttributeDefinitions failed: " + exception.Message);
			}
		}


		/// <summary>
		/// Creates an attribute definition in the block with handle hBlock and returns its handle,
		/// or 0. Utility_GetBlockIdFromBlockReference turns a block reference handle into the block
		/// handle of this long kind. nAttr and bVisible pass through unchanged.
		/// </summary>
		public static long Attributes_CreateAttributeDefinition(Int32 hSession, long hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, Int32 nAttr, bool bVisible)
		{
			long hAttributeDefinition = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hAttributeDefinition = transactions.Attributes_CreateAttributeDefinition(hSession, hBlock, attr_name, tag_name, attr_value, n, e, h, layer_name, nAttr, bVisible);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Attributes_CreateAttributeDefinition failed: " + exception.Message);
			}

			return hAttributeDefinition;
		}

		/// <summary>
		/// Attaches an attribute value to a block reference using a block reference handle and an
		/// attribute definition handle. Both longs are forwarded without checks, and the result is
		/// the plugin's handle, or 0.
		/// </summary>
		public static long Attributes_CreateAttribute(Int32 hSession, long hBlockReference, long hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h)
		{
			long hAttributeReference = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hAttributeReference = transactions.Attributes_CreateAttribute(hSession, hBlockReference, hAttributeDefinition, attr_tag, attr_value, n, e, h);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Attributes_CreateAttribute failed: " + exception.Message);
			}

			return hAttributeReference;
		}


		/// <summary>
		/// Places a symbol at n/e/h with integer color and type. Unlike most create methods it
		/// takes no layer name. It returns the block reference handle, or 0.
		/// </summary>
		public static long PointSymbol_Create(Int32 hSession, string name, string code_name, double n, double e, double h, Int32 symbol_color, Int32 symbol_type)
		{
			long hBlockReference = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.PointSymbol_Create(hSession, name, code_name, n, e, h,  symbol_color, symbol_type);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("PointSymbol_Create failed: " + exception.Message);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Sets up symbol definitions in the plugin for the session. Failures are logged and
		/// otherwise ignored.
		/// </summary>
		public static void PointSymbol_CreateDefinitions(Int32 hSession)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.PointSymbol_CreateDefinitions(hSession);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("PointSymbol_CreateDefinitions failed: " + exception.Message);
			}
		}

		/// <summary>
		/// Sets up point style definitions in the plugin for the session, with the same
		/// log-and-continue handling on failure.
		/// </summary>
		public static void PointStyle_CreateDefinitions(Int32 hSession)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.PointStyle_CreateDefinitions(hSession);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("PointStyle_CreateDefinitions failed: " + exception.Message);
			}
		}

		/// <summary>
		/// Creates a polyline block at n/e/h and returns the block reference handle. It also
		/// returns, through hLine, the second handle that the plugin writes back.
		/// </summary>
		public static long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, bool use3d, bool closed, out long hLine)
		{
			long hBlockReference = 0;
	        // An out parameter must be assigned before return and before it can be passed by ref.
	        // Setting it to 0 first also means that every exit that skips the plugin call leaves
	        // hLine at 0.
	        hLine = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						// The out parameter is passed as ref so the plugin can write hLine
						// directly. If the plugin throws, hLine keeps whatever it held at that
						// moment.
						hBlockReference = transactions.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, use3d, closed, ref hLine);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("TopsurvPolylineBlock_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}
		/// <summary>
		/// Overload that adds color, style and width. hLine is handled the same way: it is set to 0
		/// first and then passed by ref to the plugin.
		/// </summary>
		public static long TopsurvPolylineBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, Int32 color, Int32 style, Int32 width, bool use3d, bool closed, out long hLine)
		{
			long hBlockReference = 0;
			hLine = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, color, style, width, use3d, closed, ref hLine);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("TopsurvPolylineBlock_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Arc variant of the block creators. It passes centre, radius, start and end angles and
		/// styling integers, and returns the block reference handle plus hLine.
		/// </summary>
		public static long TopsurvArcBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out long hLine)
		{
			long hBlockReference = 0;
			hLine = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.TopsurvArcBlock_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle, color, style, width, ref hLine);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("TopsurvArcBlock_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Circle variant of the block creators. It passes centre, radius and styling integers, and
		/// returns the block reference handle plus hLine, both starting at 0.
		/// </summary>
		public static long TopsurvCircleBlock_Create(Int32 hSession, string name, string layer_name, double n, double e, double h, double radius, Int32 color, Int32 style, Int32 width, out long hLine)
		{
			long hBlockReference = 0;
			hLine = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlockReference = transactions.TopsurvCircleBlock_Create(hSession, name, layer_name, n, e, h, radius, color, style, width, ref hLine);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("TopsurvCircleBlock_Create failed: " + exception.Message + "; name = " + name + "; layer_name = " + layer_name);
			}

			return hBlockReference;
		}

		/// <summary>
		/// Writes text on a layer at n/e/h. The nPos and color integers are forwarded without
		/// interpretation. It returns the text handle, or 0.
		/// </summary>
		public static long Text_Write(Int32 hSession, string layer_name, string text, double n, double e, double h, Int32 nPos, Int32 color)
		{
			long hText = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hText = transactions.Text_Write(hSession, layer_name, text, n, e, h, nPos, color);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Text_Write failed: " + exception.Message);
			}

			return hText;
		}

		/// <summary>
		/// Sends name, elevation, code style and attributes as ready-made strings together with a
		/// position. Nothing is returned, and failures are only logged.
		/// </summary>
		public static void Text_WriteInfoText(Int32 hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Text_WriteInfoText(hSession, name, elevation, codestyle, attributes, n, e, h);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Text_WriteInfoText failed: " + exception.Message);
			}
		}


		/// <summary>
		/// Turns a block reference handle into the handle of its block definition, returning 0 on
		/// failure. Its result is the kind of value that Attributes_CreateAttributeDefinition takes
		/// as hBlock.
		/// </summary>
		public static long Utility_GetBlockIdFromBlockReference(Int32 hSession, long hBlockReference)
		{
			long hBlock = 0;

			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						hBlock = transactions.Utility_GetBlockIdFromBlockReference(hSession, hBlockReference);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Utility_GetBlockIdFromBlockReference failed: " + exception.Message);
			}

			return hBlock;
		}
		
		/// <summary>
		/// Asks the plugin to regenerate the drawing for the session. This has no result, and a
		/// failure is only logged.
		/// </summary>
		public static void Utility_Regen(Int32 hSession)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null) 
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						transactions.Utility_Regen(hSession);
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Utility_Regen failed: " + exception.Message);
			}
		}

		/// <summary>
		/// Makes a late-bound call through WrapperMethodCall instead of a typed interface call. A
		/// null result becomes 0. The (int) cast unboxes, so it only succeeds when the plugin
		/// returns a boxed Int32.
		/// </summary>
		public static Int32 Utility_GetByLayerFlag32()
		{
			return (int)(WrapperMethodCall("Utility_GetByLayerFlag32", new object[] { }) ?? 0);
		}

		/// <summary>
		/// Gets the same kind of flag as Utility_GetByLayerFlag32, but through the typed interface.
		/// The value is returned from inside the try, and 0 is the fallback after a failure or a
		/// missing application.
		/// </summary>
		public static Int32 Utility_GetByCodeFlag32()
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null)
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null)
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						return transactions.Utility_GetByCodeFlag32();
					}
				}
			}
			catch (Exception exception)
			{
				Trace.Message("Utility_GetByCodeFlag32 failed: " + exception.Message);
			}
			return 0;
		}

		/// <summary>
		/// Late-bound like Utility_GetByLayerFlag32. A null result from WrapperMethodCall is
		/// coalesced to 0 before the unboxing cast.
		/// </summary>
		public static Int32 Utility_GetByMask32()
		{
			return (int)(WrapperMethodCall("Utility_GetByMask32", new object[] { }) ?? 0);
		}

		/// <summary>
		/// Calls any plugin method by name with an argument array and returns its result as an
		/// object. It returns null when AutoCAD or the plugin is missing, or when the call throws,
		/// so the Utility_Get... callers map that null to 0.
		/// </summary>
		public static object WrapperMethodCall(string method_name, object[] args)
		{
			try
			{
				AcadApplication app = Services.GetAcadInstance();
				if (app != null)
				{
					Object comObject = app.GetInterfaceObject(ProgID);
					if (comObject != null) 
					{
						ISelvatroToCivil3DImportExportPlugin transactions = (ISelvatroToCivil3DImportExportPlugin)comObject;

						// Type.InvokeMember with BindingFlags.InvokeMethod and no binder matches
						// the method by name and by the runtime types of args. An unknown name or
						// a mismatched argument list throws, the catch logs it, and the method
						// returns null.
						return transactions.GetType().InvokeMember(method_name, System.Reflection.BindingFlags.InvokeMethod, null,
							transactions, args);
					}
				}
			}
			catch (Exception exception)
			{
				// The failing method name comes first in the message, so reflection-based failures
				// appear in the trace under the same names as the typed wrappers.
				Trace.Message(method_name + " failed: " + exception.Message);
			}
			return null;
		}
	}
}
