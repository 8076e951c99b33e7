using System;
using System.Globalization;

using SyvoLia.Baseclasses;

namespace PelviNor
{
  /// <summary>
  /// Base class for reading and writing DXF files.
  /// </summary>
  public abstract class DXFFormat
  {
    /// <summary>
    /// Index for x co-ordinate.
    /// </summary>
    public const int X = 0;
    
    /// <summary>
    /// Index for y co-ordinate.
    /// </summary>
    public const int Y = 1;
    
    /// <summary>
    /// Index for z co-ordinate.
    /// </summary>
    public const int Z = 2;
    
    /// <summary>
    /// Index for group code in a tag.
    /// </summary>
    public const int Code = 0;
    
    /// <summary>
    /// Index for group value in a tag.
    /// </summary>
    public const int Value = 1;

    /// <summary>
    /// Decimal separator for numbers in DXF files.
    /// </summary>
    public const string tag_decimal = ".";

    /// <summary>
    /// End of file string.
    /// </summary>
    public const string tag_eof = "EOF";

    /// <summary>
    /// Vertex tag used in polylines and polygons.
    /// </summary>
    public const string tag_vertex = "VERTEX";

    /// <summary>
    /// The end of a vertex or face sequence.
    /// </summary>
    public const string tag_seqend = "SEQEND";

    /// <summary>
    /// Tag denoting polyline entity.
    /// </summary>
    public const string tag_polyline = "POLYLINE";

    /// <summary>
    /// Tag denoting polyline or vertex x coordinate.
    /// </summary>
    public const string tag_coord_x = "10";

    /// <summary>
    /// Tag denoting polyline or vertex y coordinate.
    /// </summary>
    public const string tag_coord_y = "20";


    /// <summary>
    /// Tag denoting polyline or vertex z coordinate.
    /// </summary>
    public const string tag_coord_z = "30";

    /// <summary>
    /// Tag denoting status of a polyline.
    /// </summary>
    public const string tag_polyline_flag = "70";

    /// <summary>
    /// 2D polyline flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_2D_polyline = "0";


    /// <summary>
    /// Closed 2D polyline flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_closed_2D_polyline = "1";


    /// <summary>
    /// 3D polyline flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_3D_polyline = "8";


    /// <summary>
    /// Closed 3D polyline flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_closed_3D_polyline = "9";


    /// <summary>
    /// Polyface mesh flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_polyface_mesh = "64";


    /// <summary>
    /// Polygon mesh flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_polygon_mesh = "16";


    /// <summary>
    /// Closed polygon mesh flag. Used to denote status of a polyline.
    /// </summary>
    public const string tag_closed_polygon_mesh = "48";

    /// <summary>
    /// Tag denoting number of vertices in polyface mesh.
    /// </summary>
    public const string tag_polyface_vertices = "71";

    /// <summary>
    /// Tag denoting number of face in polyface mesh.
    /// </summary>
    public const string tag_polyface_faces = "72";

    /// <summary>
    /// Tag denoting vertex status.
    /// </summary>
    public const string tag_vertex_flag = "70";

    /// <summary>
    /// 3D Polyline vertex flag. Used to denote the vertex type.
    /// </summary>
    public const string tag_3D_polyline_vertex = "32";


    /// <summary>
    /// Polygon mesh vertex flag. Used to denote the vertex type.
    /// </summary>
    public const string tag_3D_polygon_mesh = "192";


    /// <summary>
    /// Polyface mesh vertex flag. Used to denote the vertex type.
    /// </summary>
    public const string tag_polyface_mesh_vertex = "128";


    /// <summary>
    /// 3D Polygon mesh vertex flag. Used to denote the vertex type.
    /// </summary>
    public const string tag_3D_polygon_mesh_vertex = "64";

    /// <summary>
    /// Tag denoting a new section.
    /// </summary>
    public const string tag_section_start = "0";

    /// <summary>
    /// Tag denoting section name.
    /// </summary>
    public const string tag_section_name = "2";
	
    /// <summary>
    /// Tag denoting VPORT table.
    /// </summary>
    public const string tag_vport = "VPORT";
    
    /// <summary>
    /// Tag denoting viewport height.
    /// </summary>
    public const string tag_view_height = "40";
    
    /// <summary>
    /// Tag denoting end of table.
    /// </summary>
    public const string tag_endtab = "ENDTAB";
    
    /// <summary>
    /// Tag denoting viewport aspect ratio.
    /// </summary>
    public const string tag_viewport_aspect_ratio = "41";
    
    /// <summary>
    /// Tag denoting end of line x coordinate.
    /// </summary>
    public const string tag_end_coord_x = "11";
    
    /// <summary>
    /// Tag denoting endo of line y coordinate..
    /// </summary>
    public const string tag_end_coord_y = "21";
    
    /// <summary>
    /// Index for vertex 1 in mesh face.
    /// </summary>
    public const string tag_mesh_vertex_1 = "71";
    
    /// <summary>
    /// Index for vertex 2 in mesh face.
    /// </summary>
    public const string tag_mesh_vertex_2 = "72";
    
    /// <summary>
    /// Index for vertex 3 in mesh face.
    /// </summary>
    public const string tag_mesh_vertex_3 = "73";
    
    /// <summary>
    /// Index for vertex 4 in mesh face.
    /// </summary>
    public const string tag_mesh_vertex_4 = "74";
    
    /// <summary>
    /// Tag denoting end of line z coordinate.
    /// </summary>
    public const string tag_end_coord_z = "31";

    /// <summary>
    /// Tag denoting model space's lowest x, y, z value.
    /// </summary>
    public const string tag_extmin = "$EXTMIN";

    /// <summary>
    /// Tag denoting model space's highest x, y, z value.
    /// </summary>
    public const string tag_extmax = "$EXTMAX";

    /// <summary>
    /// Tag denoting x,y limits lower left.
    /// </summary>
    public const string tag_limmin = "$LIMMIN";

    /// <summary>
    /// Tag denoting x,y limits upper right.
    /// </summary>
    public const string tag_limmax = "$LIMMAX";

    /// <summary>
    /// Tag denoting ortho mode.
    /// </summary>
    public const string tag_ortho = "$ORTHOMODE";

    /// <summary>
    /// Tag denoting ortho mode.
    /// </summary>
    public const string tag_ortho_mode = "70";

    /// <summary>
    /// Tag denoting generic header variable.
    /// </summary>
    public const string tag_header_variable = "9";

    /// <summary>
    /// Tag denoting entity handle.
    /// </summary>
    public const string tag_entity_handle = "5";

    /// <summary>
    /// Tag denoting entity layer.
    /// </summary>
    public const string tag_entity_layer_name = "8";

    /// <summary>
    /// Tag denoting new section.
    /// </summary>
    public const string tag_sec = "SECTION";

    /// <summary>
    /// Tag denoting end of section.
    /// </summary>
    public const string tag_endsec = "ENDSEC";


    /// <summary>
    /// Tag denoting line entity.
    /// </summary>
    public const string tag_line = "LINE";


    /// <summary>
    /// Tag denoting 3D line entity.
    /// </summary>
    public const string tag_3dline = "3DLINE";


    /// <summary>
    /// Tag denoting 3D solid entity.
    /// </summary>
    public const string tag_3dsolid = "3DSOLID";


    /// <summary>
    /// Tag denoting circle entity.
    /// </summary>
    public const string tag_circle = "CIRCLE";


    /// <summary>
    /// Tag denoting text entity.
    /// </summary>
    public const string tag_text = "TEXT";


    /// <summary>
    /// Tag denoting header section.
    /// </summary>
    public const string tag_header = "HEADER";


    /// <summary>
    /// Tag denoting entities section.
    /// </summary>
    public const string tag_entities = "ENTITIES";


    /// <summary>
    /// Tag denoting lwpolyline entity.
    /// </summary>
    public const string tag_lwpolyline = "LWPOLYLINE";


    /// <summary>
    /// Tag denoting point entity.
    /// </summary>
    public const string tag_point = "POINT";


    /// <summary>
    /// Tag denoting arc entity.
    /// </summary>
    public const string tag_arc = "ARC";


    /// <summary>
    /// Tag denoting solid entity.
    /// </summary>
    public const string tag_solid = "SOLID";


    /// <summary>
    /// Tag denoting number of vertices in lwpolyline.
    /// </summary>
    public const string tag_polyline_vertices = "90";


    /// <summary>
    /// Tag denoting polyline elevation.
    /// </summary>
    public const string tag_elevation = "38";


    /// <summary>
    /// Tag denoting polyline extrusion direction: x.
    /// Example: 210
    /// </summary>
    public const string tag_extrusion_x = "210";


    /// <summary>
    /// Tag denoting polyline extrusion direction: y.
    /// Example: 220
    /// </summary>
    public const string tag_extrusion_y = "220";


    /// <summary>
    /// Tag denoting polyline extrusion direction: z.
    /// Example: 230
    /// </summary>
    public const string tag_extrusion_z = "230";


    /// <summary>
    /// Tag denoting polyline pattern genertion flag.
    /// </summary>
    public const string tag_plinegen = "128";


    /// <summary>
    /// Tag denoting color number.
    /// </summary>
    public const string tag_colour_number = "62";


    /// <summary>
    /// Tag denoting insert entity: effectively draws a block.
    /// </summary>
    public const string tag_insert = "INSERT";


    /// <summary>
    /// Block name.
    /// </summary>
    public const string tag_block_name = "2";


        /// <summary>
        /// Tag denoting blocks section.
        /// </summary>
    public const string tag_blocks = "BLOCKS";


    /// <summary>
    /// Tag denoting block entity: a named group of entities, used to draw a repetitive set of entities lots of times instead 
    /// of storing it lots of times. A block is drawn using the tag_insert entity.
    /// </summary>
    public const string tag_block = "BLOCK";


    /// <summary>
    /// Tag denoting end of block entity.
    /// </summary>
    public const string tag_endblk = "ENDBLK";


    /// <summary>
    /// Tag denoting elevation in z direction.
    /// </summary>
    public const string tag_thickness = "39";


    /// <summary>
    /// Tag denoting subclass marker.
    /// </summary>
    public const string tag_subclass_marker = "100";


    /// <summary>
    /// Tag denoting entity subclass.
    /// </summary>
    public const string tag_entity_subclass = "AcDbEntity";


    /// <summary>
    /// Tag denoting 2D polyline entity subclass.
    /// </summary>
    public const string tag_2D_polyline_subclass = "AcDb2dPolyline";


    /// <summary>
    /// Tag denoting 3D polyline entity subclass.
    /// </summary>
    public const string tag_3D_polyline_subclass = "AcDb3dPolyline";


    /// <summary>
    /// Tag denoting polyface mesh entity subclass.
    /// </summary>
    public const string tag_polyface_mesh_subclass = "AcDbPolyFaceMesh";


    /// <summary>
    /// Tag denoting polygon mesh entity subclass.
    /// </summary>
    public const string tag_polygon_mesh_subclass = "AcDbPolygonMesh";


    /// <summary>
    /// Entity type.
    /// </summary>
    public const string tag_entity_type = "0";


    /// <summary>
    /// Closed Polyline Pattern generation flag.
    /// </summary>
    public const string tag_closed_plinegen = "129";

    /// <summary>
    /// Number formatting rules for parsing doubles.
    /// </summary>
    protected NumberFormatInfo nfi;


    /// <summary>
    /// Sets the rules for parsing doubles.
    /// </summary>
    public DXFFormat()
    {
      // A separate NumberFormatInfo is used so that parsing follows the file format's "."
      // separator and not the decimal separator of the machine's current culture.
      nfi = new NumberFormatInfo();
      // The separator must be set here because ParseDouble relies on nfi and is usable as soon as
      // construction finishes.
      SetDecimalSeparator(tag_decimal);
    }

    /// <summary>
    /// Sets the number formatting rules.
    /// </summary>
    public void SetDecimalSeparator(string separator)
    {
      // Changes how all later ParseDouble calls on this instance read numbers, including calls
      // already under way on other threads.
      nfi.NumberDecimalSeparator = separator;
    }


    /// <summary>
    /// Converts an integer represented in string format.
    /// </summary>
    /// <returns>The value of a attribute converted to integers.</returns>
    protected int ParseInt(string number) 
    {
      // This uses the current culture and throws on empty, null or non-numeric text and on values
      // outside the int range.
      return int.Parse(number);
    }

    /// <summary>
    /// Converts a double represented in string format using a fixed NumberFormatInfo object.
    /// </summary>
    /// <returns>The value of a attribute converted to doubles.</returns>
    protected double ParseDouble(string number) 
    {
      // NumberStyles.Float accepts leading and trailing white space, a sign and an exponent such
      // as "1.5E+03", but rejects thousands separators.
      return double.Parse(number, NumberStyles.Float, nfi);
    }

    /// <summary>
    /// Converts OCS co-ordinates to WCS when elevation is non zero.
    /// </summary>
    protected void OCSto3D(Vertex normal, double elevation, Vertex startpoint)
    {
      // Converts local object coordinates to world coordinates for every vertex of the graph that
      // starts at startpoint, using the extrusion normal and elevation from the file.
      VectorTransforms LA = VectorSpace.LinearAlgebra();
      double[] OCSx, OCSy, WCSz;

      //get elevation unit vector
      WCSz = normal.Coord;

      double[] wy = { 0, 1, 0 };
      double[] wz = { 0, 0, 1 };
			
      // This is the arbitrary axis threshold of 1/64 (0.015625): when the normal lies within it of
      // the world Z axis in both x and y, crossing with world Z would give a near-zero vector, so
      // world Y is used instead.
      double threshold = 1.0/64.0;
			
      // Both x and y must be small; a normal of (0.01, 0.5, 0.86) still takes the world Z branch
      // because its y is large.
      if(LA.Abs(WCSz[0]) < threshold && LA.Abs(WCSz[1]) < threshold) {
        // For a normal of (0, 0, 1) this gives Y x Z = (1, 0, 0), so the local frame equals the
        // world frame.
        OCSx = LA.CrossProduct(wy, WCSz); //take cross product of world y axis and OCSz
      } 
      else {
        // Crossing world Z with the normal gives a vector with zero z, so OCS x always lies in the
        // world XY plane in this branch.
        OCSx = LA.CrossProduct(wz, WCSz); //take cross product of world z axis and OCSz
      }

      // Taking the normal cross OCS x keeps the frame right-handed; reversing the operands would
      // mirror every converted point across the local x axis.
      OCSy = LA.CrossProduct(WCSz, OCSx); //we may not need this vector but we find it anyway

      //normalise all of them
      OCSx = LA.Normalise(OCSx);
      // The cross product of two unit vectors that are perpendicular is already unit length, but
      // the normal passed in may not be unit, so each axis is normalised separately.
      OCSy = LA.Normalise(OCSy);
      // The normal is normalised only after the cross products, which is harmless because scaling
      // the normal changes only the length of OCS x and OCS y, not their direction.
      WCSz = LA.Normalise(WCSz);
			
      //transform all positions
      GraphIterator gi = GraphIterator.DepthFirstSearch();
      // Every vertex reachable from startpoint in the graph is converted, not only the start
      // vertex; nodes that are not vertices are skipped.
      gi.Open(startpoint);

      // Coordinates change in place, so a vertex must be reachable only once or it would be
      // transformed twice.
      while(gi.HasNext())	{
        Graph g = gi.Next();

        if(g is Vertex) {
          Vertex v = (Vertex)g;
          double[] coord = v.Coord;
          // The z held by each vertex is ignored and overwritten, so the elevation argument alone
          // sets the height along the normal.
          double[] temp = { coord[X], coord[Y] };
          // The original x and y were copied into temp first because coord is written in place and
          // the later rows still need the old values.
          coord[X] = (temp[0] * OCSx[0] + temp[1] * OCSy[0] + elevation * WCSz[0]);
          coord[Y] = (temp[0] * OCSx[1] + temp[1] * OCSy[1] + elevation * WCSz[1]);
          coord[Z] = (temp[0] * OCSx[2] + temp[1] * OCSy[2] + elevation * WCSz[2]);
        }
      }
      // The iterator is closed only after the loop finishes; an exception thrown inside the loop
      // leaves it open.
      gi.Close();
    }
	} 
}
