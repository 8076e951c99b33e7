/*
 * Parses DXF text into graph objects: Open walks the file's sections, stores BLOCKS entries in
 * blocks and stops at the start of ENTITIES, and each later ReadGraphicalObject call finds the
 * next entity type name and hands off to a reader for that type. The readers build Vertex and Edge
 * objects, link each edge into both endpoints' Connections, and return them in an ArrayList whose
 * first element, a Vertex, carries the layer ID looked up through layerDictionary. All reading
 * moves forward through one shared TextReader, so calls run in file order. INSERT entities return
 * translated copies of stored blocks.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using log4net;

namespace PelviNor
{
    /// <summary>
    /// Holds parsing state between calls, so one instance follows one file from Open to Close.
    /// </summary>
    public class DXFReader : DXFFormat
    {
        private static ILog logger = LogManager.GetLogger(typeof (DXFReader));

        /// <summary>
        /// The single cursor behind every read helper. Each helper call consumes lines from it, so
        /// the order of calls has to follow the order of the file.
        /// </summary>
        private TextReader reader;
        /// <summary>
        /// Block definitions as MovingObject instances. They are filled while Open passes the
        /// BLOCKS section and searched by name in ReadInsertData.
        /// </summary>
        private ArrayList blocks;
        /// <summary>
        /// Layer name to ID map handed to ImportOption.FindID. Only the filename overload of Open
        /// sets it, and it is null while block definitions load.
        /// </summary>
        private Dictionary<string, Guid> layerDictionary;

        public DXFReader()
        {

        }
        #region Openclosemethods
        /// <summary>
        /// Sets the progress maximum to the file size in bytes, the same unit that
        /// CurrentFilePosition reports. It then opens a StreamReader and continues through the
        /// stream overload.
        /// </summary>
        public bool Open(string filename, ProgressClass progressStatus, Dictionary<string, Guid> layers)
        {
            layerDictionary = layers;
            if (progressStatus != null)
            {
                FileInfo fi = new FileInfo(filename);
                progressStatus.Maximum = fi.Length;
            }

            return Open(new StreamReader(filename), progressStatus);
        }

        /// <summary>
        /// Scans for SECTION tags and, after each one, expects a '2' line followed by the section
        /// name. BLOCKS is loaded into blocks, and any other section is passed over by the next
        /// Seek. Returns false when tag_eof comes before ENTITIES or when any exception is thrown.
        /// </summary>
        public bool Open(TextReader stream, ProgressClass progressStatus)
        {
            reader = stream;
            try
            {
                // Renewed on every Open, so INSERT entities resolve only against blocks of the
                // current file.
                blocks = new ArrayList();
                while (Seek(tag_sec))
                {
                    // A SECTION line not followed by '2' is passed over and the search goes on.
                    if (ReadLine().Equals("2"))
                    {
                        string label = ReadLine();
                        if (label.Equals(tag_blocks))
                        {
                            // Block entities are read with no layer map, so FindID receives null
                            // for them. The saved map is restored before any entity is read.
                            var swap = layerDictionary;
                            layerDictionary = null;
                            LoadBlocks(); // skip block definitions 
                            layerDictionary = swap;
                        }
                        else if (label.Equals(tag_entities))
                        {
                            // The reader now sits just after the ENTITIES name, which is where
                            // ReadGraphicalObject expects to start.
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // Any exception ends up as false, including the NullReferenceException from
                // ReadLine when the stream ends without a tag_eof line.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Requires a prior Open, and closes the underlying reader.
        /// </summary>
        public void Close()
        {
            reader.Close();
        }
        #endregion
        #region Publicreadmethods

        /// <summary>
        /// Returns the entity's Vertex/Edge list, or an empty list for CIRCLE, TEXT, POINT, ARC and
        /// SOLID, whose groups are left in the stream for the next scan to pass over. Returns null
        /// on ENDSEC, ENDBLK, 3DSOLID, at tag_eof, or when the chosen reader reaches end of file
        /// first. colourCode stays -1 unless the reader saw a colour group.
        /// </summary>
        public ArrayList ReadGraphicalObject(out int colourCode)
        {
            colourCode = -1;
            string[] labels = new string[13]
                {
                    tag_polyline,
                    tag_line,
                    tag_circle,
                    tag_text,
                    tag_lwpolyline,
                    tag_point,
                    tag_arc,
                    tag_solid,
                    tag_insert,
                    tag_endsec,
                    tag_endblk,
                    tag_3dline,
                    tag_3dsolid
                };
            // With 13 labels, Accept tests every line, values as well as codes. The index order of
            // labels must match the case numbers below. ENDSEC (9) and ENDBLK (10) have no case,
            // so they fall through to null.
            int next = Accept(labels);
            switch (next)
            {
                case 0:
                    {
                        // POLYLINE
                        return ReadPolyData(out colourCode);
                    }

                case 1:
                    {
                        // LINE
                        return ReadLineData(out colourCode);
                    }

                case 2:
                    {
                        // CIRCLE
                        return ReadCircleData();
                    }

                case 3:
                    {
                        // TEXT
                        return ReadTextData();
                    }

                case 4:
                    {
                        // LWPOLYLINE
                        return ReadLWPolyData(out colourCode);
                    }

                case 5:
                    {
                        // POINT
                        return ReadPointData();
                    }

                case 6:
                    {
                        // ARC
                        return ReadArcData();
                    }

                case 7:
                    {
                        // SOLID
                        return ReadSolidData();
                    }

                case 8:
                    {
                        // INSERT block elements
                        return ReadInsertData(out colourCode);
                    }
                // Read with the LINE reader, so a 3DLINE must carry the same start and end
                // coordinate groups as a LINE.
                case 11:
                    {
                        // 3DLINE
                        return ReadLineData(out colourCode);
                    }
                case 12:
                    {
                        // 3DSOLID
                        // Currently not supported.
                        return null;
                    }
            }
            return null;
        }
        #endregion
        #region Privateloadmethods
        /// <summary>
        /// For each BLOCK up to ENDSEC, finds the name after a '2' line, giving up on that block if
        /// ENDBLK comes first, and then reads one graphical object. Only that first entity becomes
        /// the block's geometry, wrapped in a named MovingObject. Null or empty results add
        /// nothing. The next Seek for BLOCK passes over any further entities in the block.
        /// </summary>
        private void LoadBlocks()
        {
            int colourCode = -1;
            // Seek consumes the ENDSEC line, so the loop ends with the reader just past the end of
            // the BLOCKS section.
            while (Seek(tag_block, tag_endsec))
            {
                if (Seek("2", tag_endblk))
                {
                    var name = ReadLine();
                    var elements = ReadGraphicalObject(out colourCode);
                    if (elements != null && elements.Count > 0)
                    {
                        MovingObject mo = new MovingObject(null);
                        mo.Name = name;
                        GraphList grl = new GraphList();
                        grl.AddRange(elements.Cast<Graph>());
                        mo.SetGraph(grl);
                        // The cast relies on element 0 being a Vertex, which the polyline, line
                        // and insert readers all put first. A polyface mesh leaves its faces on
                        // this vertex's Section. They are moved onto the MovingObject and the
                        // Section is cleared, so the faces then sit only on the block.
                        Vertex v = (Vertex)elements[0];
                        if (v.Section != null)
                        {
                            mo.SetFaces(v.Section.GetGraph().OfType<Face>().ToList());
                            v.Section = null;
                        }
                        blocks.Add(mo);
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates a block by translation only, setting each element's Predecessor to a fresh
        /// copy and returning the copies in the block's element order. Example: block vertex (1, 2,
        /// 0) inserted at (10, 0, 5) becomes (11, 2, 5). Each call overwrites Predecessor on the
        /// shared block elements, so those links point to the latest insertion.
        /// </summary>
        private ArrayList InsertBlock(MovingObject blockDef, double[] insertionPoint)
        {
            VectorTransforms v = VectorSpace.LinearAlgebra();
            int c = blockDef.GetGraph().Count;
            for (int i = 0; i < c; i++)
            {
                Graph elem = blockDef.GetElementAt(i);
                if (elem is Vertex)
                {
                    double[] coord = v.AddVectors(((Vertex)elem).Coord, insertionPoint);
                    elem.Predecessor = new Vertex(coord);
                    elem.Predecessor.Handle = elem.Handle;
                }
            }
            // Runs after the vertex pass because it reaches the endpoint copies through
            // Begin.Predecessor and End.Predecessor.
            for (int i = 0; i < c; i++)
            {
                Graph elem = blockDef.GetElementAt(i);
                if (elem is Edge)
                {
                    Vertex begin = (Vertex)((Edge)elem).Begin.Predecessor;
                    Vertex end = (Vertex)((Edge)elem).End.Predecessor;
                    elem.Predecessor = new Edge(begin, end);
                    elem.Predecessor.Handle = elem.Handle;
                    // Each copied edge is registered on both copied endpoints, the same linking
                    // the readers perform.
                    begin.Connections.Add(elem.Predecessor);
                    end.Connections.Add(elem.Predecessor);
                }
            }
            // Gathered in block order, so entities[0] is the copy of the block's first element.
            ArrayList entities = new ArrayList();
            for (int i = 0; i < c; i++)
            {
                entities.Add(blockDef.GetElementAt(i).Predecessor);
            }
            // Stored faces are translated corner by corner by the same insertion point. They are
            // attached as a new Section on the first copy, the place where ReadPolyData leaves
            // mesh faces.
            Vertex refVertex = (Vertex)entities[0];
            List<Face> faces = blockDef.GetFaces();
            if (faces != null)
            {
                c = faces.Count;
                GraphList fl = new GraphList(c);
                for (int i = 0; i < c; i++)
                {
                    Face f = faces[i];
                    Coordinate[] coords = new Coordinate[f.CornerCount];
                    for (int j = 0; j < coords.Length; j++)
                    {
                        coords[j] = new Coordinate(v.AddVectors(f.GetCorner(j).ToArray(), insertionPoint));
                    }
                    fl.Add(new Face(coords));
                }
                refVertex.Section = new Section(null);
                refVertex.Section.SetGraph(fl);
            }
            return entities;
        }

        #endregion
        #region Privatereadmethods

        /// <summary>
        /// Every read goes through here, so all comparisons use trimmed lines, which also matches
        /// space-padded codes such as those DXFWriter writes. At end of stream ReadLine returns
        /// null and Trim throws.
        /// </summary>
        private string ReadLine()
        {
            return reader.ReadLine().Trim();
        }

        /// <summary>
        /// Reads one group as a code line followed by its value line.
        /// </summary>
        private string[] ReadCodeValuePair()
        {
            return new string[2]
                {
                    ReadLine(), 
                    ReadLine()
                };
        }

        /// <summary>
        /// A blank value line gives 0.0 without calling ParseDouble.
        /// </summary>
        private double ReadDouble()
        {
            string line = ReadLine();
            double val = 0.0;
            if (line.Length > 0)
            {
                val = ParseDouble(line);
            }
            return val;
        }

        /// <summary>
        /// A blank value line gives 0 without calling ParseInt.
        /// </summary>
        private int ReadInt()
        {
            string line = ReadLine();
            int val = 0;
            if (line.Length > 0)
            {
                val = ParseInt(line);
            }
            return val;
        }

        /// <summary>
        /// Reads forward until a line equals label, returning true, or until tag_eof, returning
        /// false. Codes and values are compared alike, so a value equal to label also stops the
        /// scan. The matched line is consumed.
        /// </summary>
        private bool Seek(string label)
        {
            string readLine2;
            for (readLine2 = ReadLine();
                !(readLine2.Equals(tag_eof));
                readLine2 = ReadLine())
            {
                if (readLine2.Equals(label))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works like Seek(label) but also stops with false on the scope line, which is consumed as
        /// well. Callers use this to keep a search inside one record. For example, Seek("70", "0")
        /// gives up at the next '0' line.
        /// </summary>
        private bool Seek(string label, string scope)
        {
            for (string line = ReadLine();
                !(line.Equals(tag_eof)) && !line.Equals(scope);
                line = ReadLine())
            {
                if (line.Equals(label))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for the decimal text of code up to the first blank line, which ends the search
        /// with false. tag_eof is not checked here.
        /// </summary>
        private bool Seek(int code)
        {
            string codeStr = code.ToString();
            for (string line = ReadLine(); line.Length > 0; line = ReadLine())
            {
                if (line.Equals(codeStr)) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first label equal to the current line, or -1 at tag_eof. The
        /// matched line is consumed and its value is still unread. With 7 or 11 labels (the
        /// LWPOLYLINE and POLYLINE sets), a mismatch reads two more lines, so only every other line
        /// is tested. Starting on code line c1 with lines c1, v1, c2, the next line tested is c2.
        /// </summary>
        private int Accept(string[] labels)
        {
            int numLabel = labels.Length;
            string line = ReadLine();
            while (!line.Equals(tag_eof))
            {
                for (int j = 0; j < numLabel; j++)
                {
                    if (line.Equals(labels[j]))
                    {
                        return j;
                    }
                }
                line = ReadLine();
                if (numLabel == 7 ||  numLabel == 11)
                {
                    line = ReadLine();
                }
            }
            return -1;
        }

        private bool Skip(string label)
        {
            string line = ReadLine();
            return line.Equals(label);
        }

        /// <summary>
        /// Reads the next VERTEX record and returns null when SEQEND or tag_eof comes first. It
        /// takes the handle and skips layer and colour until the x group, then reads the
        /// coordinates. A '70' flag group is then looked for before the next '0' line. If the flag
        /// equals '128' and neither tag checked first, Open() is called on the vertex; ReadPolyData
        /// later calls Open() again and uses its result.
        /// </summary>
        private Vertex ReadVertex()
        {
            if (Seek(tag_vertex, tag_seqend))
            {
                string handle = null;
                string[] labels = new string[4]
                    {
                        "5",
                        "8",
                        tag_colour_number,
                        tag_coord_x
                    };
                int next = 0;
                // Accept returns -1 only at tag_eof, which ends the loop and gives null.
                while (next >= 0)
                {
                    next = Accept(labels);
                    switch (next)
                    {
                        case 0:
                            handle = ReadLine();
                            break;
                        case 1:
                            ReadLine(); // skip
                            break;
                        case 2:
                            ReadInt(); // skip
                            break;
                        case 3:
                            {
                                // Accept has consumed the x code, so y and z are found by scanning
                                // forward.
                                double x = ReadDouble();
                                Seek(tag_coord_y);
                                double y = ReadDouble();
                                Seek(tag_coord_z);
                                double z = ReadDouble();
                                Vertex next1 = new Vertex(x, y, z);
                                // Without a '70' group this consumes the next record's '0' line.
                                // The following Seek for tag_vertex still finds the VERTEX name
                                // right after it.
                                if (Seek("70", "0"))
                                {
                                    string kind = ReadLine();
                                    if (!kind.Equals(tag_3D_polyline_vertex) && !kind.Equals(tag_3D_polygon_mesh))
                                    {
                                        if (kind.Equals("128"))
                                        {
                                            next1.Open();
                                        }
                                    }
                                }
                                next1.Handle = handle;
                                return next1;
                            }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a face from a polyface face record whose 1-based indices into mesh come from four
        /// groups, each searched only up to the next '0' line. A negative index hides the edge that
        /// starts at that corner, so no Edge is made for it. Example: indices 1, -2, 3 give edge
        /// 1→2, no edge 2→3, a closing edge 3→1, and a triangle face. Returns null when fewer than
        /// three indices are found.
        /// </summary>
        private Face ReadFace(ArrayList mesh, string handle, ArrayList entity)
        {
            Vertex[] vertices = new Vertex[4];

            if (Seek("71", "0"))
            {
                int index = ReadInt();
                bool hide = (index < 0);
                if (hide) index = -index;
                Vertex first = (Vertex)mesh[index - 1];
                Vertex next = first;
                vertices[0] = next;
                bool hideEdge = hide;

                if (Seek("72", "0"))
                {
                    index = ReadInt();
                    hide = (index < 0);
                    if (hide) index = -index;
                    Vertex nextx = (Vertex)mesh[index - 1];
                    if (!hideEdge)
                    {
                        Edge e = new Edge(next, nextx);
                        e.Handle = handle;
                        next.Connections.Add(e);
                        nextx.Connections.Add(e);
                        // Edges carry the face record's handle and are collected in the polyline's
                        // entity list as well as on both vertices.
                        entity.Add(e);
                    }
                    next = nextx;
                    vertices[1] = next;
                    hideEdge = hide;

                    if (Seek(tag_mesh_vertex_3, "0"))
                    {
                        index = ReadInt();
                        hide = (index < 0);
                        if (hide) index = -index;
                        nextx = (Vertex)mesh[index - 1];
                        if (!hideEdge)
                        {
                            Edge e = new Edge(next, nextx);
                            e.Handle = handle;
                            next.Connections.Add(e);
                            nextx.Connections.Add(e);
                            entity.Add(e);
                        }
                        next = nextx;
                        vertices[2] = next;
                        hideEdge = hide;

                        if (Seek(tag_mesh_vertex_4, "0"))
                        {
                            index = ReadInt();
                            hide = (index < 0);
                            if (hide) index = -index;
                            nextx = (Vertex)mesh[index - 1];
                            if (!hideEdge)
                            {
                                Edge e = new Edge(next, nextx);
                                e.Handle = handle;
                                next.Connections.Add(e);
                                nextx.Connections.Add(e);
                                entity.Add(e);
                            }
                            next = nextx;
                            vertices[3] = next;
                            hideEdge = hide;
                        }

                        // A fourth index equal to the first marks a triangle. No closing edge is
                        // made, because the fourth corner's edge already returned to the first.
                        nextx = first;
                        if (next == nextx) // END OF LOOP - Triangle
                        {
                            return new Face(new Vertex[] { vertices[0], vertices[1], vertices[2] });
                        }
                        if (!hideEdge)
                        {
                            Edge e = new Edge(next, nextx);
                            e.Handle = handle;
                            next.Connections.Add(e);
                            nextx.Connections.Add(e);
                            entity.Add(e);
                        }

                        // With no fourth index, the closing edge above ran from the third corner
                        // back to the first.
                        if (vertices[3] == null) // Triangle
                        {
                            return new Face(new Vertex[] { vertices[0], vertices[1], vertices[2] });
                        }
                        return new Face(vertices);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns {width, height} from the VPORT table, with width taken as aspect ratio times
        /// height. For example, height 10 and ratio 1.6 give {16, 10}. Returns null when VPORT or
        /// the height is not found.
        /// </summary>
        private double[] ReadVPort()
        {
            // Returning: height
            if (Seek(tag_vport))
            {
                // The height search stops at ENDTAB, so it stays inside the table.
                if (Seek(tag_view_height, tag_endtab))
                {
                    double[] e = new double[2];
                    e[1] = ReadDouble(); // viewing height

                    Seek(tag_viewport_aspect_ratio);
                    e[0] = ReadDouble() * e[1]; // viewing width = viewing height * aspect ratio

                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns {minX, minY, width, height} from EXTMIN/EXTMAX. For example, min (2, 3) and max
        /// (12, 8) give {2, 3, 10, 5}. If EXTMAX is not found before the next '9' line, which is
        /// the next header variable, the search goes on from there for LIMMIN/LIMMAX, which carry
        /// only x and y. The z values are read only to move past them.
        /// </summary>
        private double[] ReadExtent()
        {
            if (Seek(tag_extmin))
            {
                Seek(tag_coord_x);
                double minx = ReadDouble();
                Seek(tag_coord_y);
                double miny = ReadDouble();
                Seek(tag_coord_z);
                double minz = ReadDouble();
                if (Seek(tag_extmax, "9"))
                {
                    Seek(tag_coord_x);
                    double deltax = ReadDouble() - minx;
                    Seek(tag_coord_y);
                    double deltay = ReadDouble() - miny;
                    Seek(tag_coord_z);
                    double maxz = ReadDouble();
                    Console.WriteLine("graph extent: {"+ minx +", "+ miny +", "+ deltax +", "+ deltay +"}");

                    return new double[] { minx, miny, deltax, deltay };
                }
            }
            if (Seek(tag_limmin))
            {
                Seek(tag_coord_x);
                double minx = ReadDouble();
                Seek(tag_coord_y);
                double miny = ReadDouble();
                if (Seek(tag_limmax, "9"))
                {
                    Seek(tag_coord_x);
                    double deltax = ReadDouble() - minx;
                    Seek(tag_coord_y);
                    double deltay = ReadDouble() - miny;
                    Console.WriteLine("graph limit: {"+ minx +", "+ miny +", "+ deltax +", "+ deltay +"}");

                    return new double[] { minx, miny, deltax, deltay };
                }
            }
            return null;
        }

        /// <summary>
        /// True only when tag_ortho is found, then a '70' group appears before the next '9' line,
        /// and its integer is non-zero. The &amp;&amp; chain stops reading at the first failed
        /// step.
        /// </summary>
        private bool ReadOrtho()
        {
            return Seek(tag_ortho) && Seek("70", "9") && ReadInt() != 0;
        }
        #endregion
        #region Privatereadgraphs
        /// <summary>
        /// Reads a POLYLINE. Header groups are collected until the '0' code that opens the first
        /// VERTEX, and then the vertex sequence up to SEQEND becomes a chain of edges or, for
        /// meshes, mesh vertices with edges and faces. The 11 labels put Accept in pair mode, so
        /// only code lines are tested. Returns null if the file ends first.
        /// </summary>
        private ArrayList ReadPolyData(out int colourCode)
        {
            colourCode = -1;
            string handle = null;
            string layer = null;
            string subclass = null;
            double thickness = 0;
            Vertex extrusion = null;
            // A polyline with no '70' group is handled as kind '0', an open chain.
            string kind = "0";

            string[] labels = new string[]
                {
                    "5",
                    "8",
                    tag_colour_number,
                    tag_subclass_marker,
                    tag_coord_z,
                    tag_extrusion_x,
                    tag_thickness,
                    "70",
                    "71",
                    "72",
                    "0"
                };
            int next = 0;
            // Each pass consumes one recognized code and its value.
            while (next >= 0)
            {
                next = Accept(labels);
                switch (next)
                {
                    case 0:
                        {
                            handle = ReadLine();
                            break;
                        }

                    case 1:
                        {
                            layer = ReadLine();
                            break;
                        }

                    case 2:
                        {
                            colourCode = ReadInt();
                            break;
                        }

                    case 3:
                        {
                            subclass = ReadLine();
                            break;
                        }

                    case 4:
                        {
                            // The header z value is kept here and later passed as the second
                            // argument of OCSto3D. The group at case 6 is read and dropped.
                            thickness = ReadDouble();
                            break;
                        }

                    case 5:
                        {
                            double x = ReadDouble();
                            Seek(tag_extrusion_y);
                            double y = ReadDouble();
                            Seek(tag_extrusion_z);
                            double z = ReadDouble();
                            // When present, the extrusion sends the '0'/'1' chain through OCSto3D.
                            extrusion = new Vertex(x, y, z);
                            break;
                        }

                    case 6:
                        {
                            ReadDouble(); // skip
                            break;
                        }

                    case 7:
                        {
                            kind = ReadLine();
                            break;
                        }

                    case 8:
                        {
                            int n = ReadInt(); // skip
                            break;
                        }

                    case 9:
                        {
                            int m = ReadInt(); // skip
                            break;
                        }

                    case 10:
                        {
                            // With no subclass marker the vertex sequence is read anyway. Under
                            // any other marker the '0' is passed over and scanning continues.
                            if (subclass == null || subclass.Equals(tag_2D_polyline_subclass)
                                || subclass.Equals(tag_3D_polyline_subclass) || subclass.Equals(tag_polyface_mesh_subclass))
                            {
                                ArrayList entity = new ArrayList();
                                int flags;
                                // Reduces the flag word to a kind string. Bit 64 gives '64'. With
                                // bit 16 clear, only bits 1 and 8 are kept, so 9 stays '9', 129
                                // becomes '1' and 128 becomes '0'. With bit 16 set and bit 64
                                // clear, the text is kept as read.
                                if (int.TryParse(kind, out flags) && !kind.Equals(tag_polygon_mesh) && !kind.Equals(tag_closed_polygon_mesh))
                                {
                                    if ((flags & 64) != 0) kind = "64";
                                    else if ((flags & 16) == 0) kind = (flags & 9).ToString();
                                }
                                // Kinds '1' and '9' get an extra edge from the last vertex back to
                                // the first.
                                bool isClosed = (kind.Equals("1") || kind.Equals("9"));
                                if (kind.Equals("0") || kind.Equals("1"))
                                {
                                    // The entity order is v0, e01, v1, e12, …, vn, then the
                                    // closing edge if there is one. Vertices without their own
                                    // handle take the polyline's handle.
                                    Vertex next1 = ReadVertex();
                                    Vertex first = next1;
                                    if (first.Handle == null)
                                    {
                                        first.Handle = handle;
                                    }
                                    // A single vertex gives a list holding just that vertex, with
                                    // no edges when it is open.
                                    Vertex nextx = ReadVertex();
                                    while (nextx != null)
                                    {
                                        if (nextx.Handle == null)
                                        {
                                            nextx.Handle = handle;
                                        }
                                        Edge e = new Edge(next1, nextx);
                                        e.Handle = handle;
                                        next1.Connections.Add(e);
                                        nextx.Connections.Add(e);
                                        entity.Add(next1);
                                        entity.Add(e);
                                        next1 = nextx;
                                        nextx = ReadVertex();
                                    }
                                    entity.Add(next1);
                                    if (isClosed)
                                    {
                                        nextx = first; // close the pline
                                        Edge e = new Edge(next1, nextx);
                                        e.Handle = handle;
                                        next1.Connections.Add(e);
                                        nextx.Connections.Add(e);
                                        entity.Add(e);
                                    }
                                    // Only this branch converts coordinates with OCSto3D, and it
                                    // receives the first vertex.
                                    if (extrusion != null)
                                    {
                                        OCSto3D(extrusion, thickness, first);
                                    }
                                    // Only the first vertex receives the layer ID, as in the other
                                    // readers.
                                    first.LayerID = ImportOption.FindID(layerDictionary, layer);
                                    return entity;
                                }
                                else if (kind.Equals("8") || kind.Equals("9"))
                                {
                                    // Builds the same chain as above, but coordinates are kept as
                                    // read, even if an extrusion was read.
                                    Vertex next1 = ReadVertex();
                                    Vertex first = next1;
                                    if (first.Handle == null)
                                    {
                                        first.Handle = handle;
                                    }
                                    Vertex nextx = ReadVertex();
                                    while (nextx != null)
                                    {
                                        if (nextx.Handle == null)
                                        {
                                            nextx.Handle = handle;
                                        }
                                        Edge e = new Edge(next1, nextx);
                                        e.Handle = handle;
                                        next1.Connections.Add(e);
                                        nextx.Connections.Add(e);
                                        entity.Add(next1);
                                        entity.Add(e);
                                        next1 = nextx;
                                        nextx = ReadVertex();
                                    }
                                    entity.Add(next1);
                                    if (isClosed)
                                    {
                                        nextx = first; // close the pline
                                        Edge e = new Edge(next1, nextx);
                                        e.Handle = handle;
                                        next1.Connections.Add(e);
                                        nextx.Connections.Add(e);
                                        entity.Add(e);
                                    }
                                    first.LayerID = ImportOption.FindID(layerDictionary, layer);
                                    return entity;
                                }
                                else if (kind.Equals("64") || kind.Equals(tag_polygon_mesh)
                                    || kind.Equals(tag_closed_polygon_mesh)) // 3D polyface mesh
                                {
                                    // Records are sorted by the result of Open(). True adds the
                                    // vertex to mesh and entity. False treats it as a face record
                                    // whose indices refer to mesh, so face records must follow the
                                    // vertices they index. Every record then gets Close() and, if
                                    // it lacks one, the polyline's handle.
                                    ArrayList mesh = new ArrayList();
                                    GraphList faces = new GraphList();
                                    Vertex vert = ReadVertex();
                                    while (vert != null)
                                    {
                                        if (vert.Open())
                                        {
                                            mesh.Add(vert);
                                            entity.Add(vert);
                                        }
                                        else
                                        {
                                            // The handle is passed before the polyline handle is
                                            // filled in below, so edges of a record without group
                                            // 5 get null. The face record itself is not added to
                                            // entity.
                                            Face face = ReadFace(mesh, vert.Handle, entity);
                                            if (face != null)
                                            {
                                                faces.Add(face);
                                            }
                                        }
                                        if (vert.Handle == null)
                                        {
                                            vert.Handle = handle;
                                        }
                                        vert.Close();
                                        vert = ReadVertex();
                                    }
                                    // Faces travel on a new Section of the first mesh vertex,
                                    // where LoadBlocks and InsertBlock read them.
                                    if (mesh.Count > 0)
                                    {
                                        Vertex first = (Vertex)mesh[0];
                                        first.LayerID = ImportOption.FindID(layerDictionary, layer);
                                        first.Section = new Section(null);
                                        first.Section.SetGraph(faces);
                                        return entity;
                                    }
                                    else
                                    {
                                        Console.WriteLine("Corrupt POLYLINE entity data?");
                                        // An empty list results, which LoadBlocks skips just as it
                                        // skips the unhandled entity types.
                                        entity.Clear();
                                        return entity;
                                    }
                                }
                                else
                                {
                                    // An unknown flag skips the vertex sequence and gives an
                                    // empty list.
                                    Console.WriteLine("Unhandled polyline flag: " + kind);
                                    while (ReadVertex() != null) { }
                                    return entity;
                                }
                            }
                            break;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a LINE or 3DLINE. Handle, layer and colour are taken until the first x group, and
        /// then the start and end points are found by Seek. Returns [v1, edge, v2], all with the
        /// entity's handle and the layer ID on v1. Returns null if the file ends before the x
        /// group.
        /// </summary>
        private ArrayList ReadLineData(out int colourCode)
        {
            colourCode = -1;
            string handle = null;
            string layer = null;
            string[] labels = new string[4]
                {
                    "5",
                    "8",
                    tag_colour_number,
                    tag_coord_x
                };
            int next = 0;
            while (next >= 0)
            {
                next = Accept(labels);
                if (next == 0)
                {
                    handle = ReadLine();
                }
                else if (next == 1)
                {
                    layer = ReadLine();
                }
                else if (next == 2)
                {
                    colourCode = ReadInt();
                }
                else if (next == 3)
                {
                    ArrayList entity = new ArrayList();
                    double x = ReadDouble();
                    Seek(tag_coord_y);
                    double y = ReadDouble();
                    Seek(tag_coord_z);
                    double z = ReadDouble();
                    Vertex v1 = new Vertex(x, y, z);
                    v1.Handle = handle;
                    // The end point groups are searched after the start point, so they must follow
                    // it in the record.
                    Seek(tag_end_coord_x);
                    double endx = ReadDouble();
                    Seek(tag_end_coord_y);
                    double endy = ReadDouble();
                    Seek(tag_end_coord_z);
                    double endz = ReadDouble();
                    Vertex v2 = new Vertex(endx, endy, endz);
                    v2.Handle = handle;
                    Edge e = new Edge(v1, v2);
                    e.Handle = handle;
                    v1.Connections.Add(e);
                    v2.Connections.Add(e);
                    entity.Add(v1);
                    entity.Add(e);
                    entity.Add(v2);
                    v1.LayerID = ImportOption.FindID(layerDictionary, layer);
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives an empty list. The CIRCLE's groups stay in the stream and the next
        /// ReadGraphicalObject scan passes over them.
        /// </summary>
        private ArrayList ReadCircleData()
        {
            ArrayList entity = new ArrayList();
            return entity;
        }

        /// <summary>
        /// Gives an empty list and leaves the TEXT groups for the next scan to pass over.
        /// </summary>
        private ArrayList ReadTextData()
        {
            ArrayList entity = new ArrayList();
            return entity;
        }

        /// <summary>
        /// Reads an LWPOLYLINE, whose vertices are x/y pairs inside the entity, with the elevation
        /// as every z. The 7 labels put Accept in pair mode. The vertex count is read and dropped,
        /// and the list ends at the first code after a y value that is not the x code. Example:
        /// elevation 5, flag 1 and points (0,0), (4,0), (4,3) give three vertices at z 5, two edges
        /// and a closing edge.
        /// </summary>
        private ArrayList ReadLWPolyData(out int colourCode)
        {
            colourCode = -1;
            string handle = null;
            string layer = null;
            double elevation = 0;
            bool open = false;
            string[] labels = new string[7]
                {
                    "5",
                    "8",
                    tag_colour_number,
                    tag_polyline_vertices,
                    "70",
                    tag_elevation,
                    tag_coord_x
                };
            int next = 0;
            while (next >= 0)
            {
                next = Accept(labels);
                switch (next)
                {
                    case 0:
                        {
                            handle = ReadLine();
                            break;
                        }

                    case 1:
                        {
                            layer = ReadLine();
                            break;
                        }

                    case 2:
                        {
                            colourCode = ReadInt();
                            break;
                        }

                    case 3:
                        {
                            int n = ReadInt(); // skip
                            break;
                        }

                    case 4:
                        {
                            // open becomes true for '1' or tag_closed_plinegen and false for
                            // '128'. Other values leave it unchanged. When open is true, a closing
                            // edge is added below.
                            string kind = ReadLine();
                            if (!kind.Equals("0"))
                            {
                                if (kind.Equals("1"))
                                {
                                    open = true;
                                }
                                else if (kind.Equals("128") || kind.Equals(tag_closed_plinegen)) // plinegen thing
                                {
                                    open = kind.Equals(tag_closed_plinegen);
                                }
                            }
                            break;
                        }

                    case 5:
                        {
                            // The elevation applies only if its group comes before the first x
                            // group, because the vertices are built as soon as case 6 is reached.
                            elevation = ReadDouble();
                            break;
                        }

                    case 6:
                        {
                            ArrayList entity = new ArrayList();
                            double x = ReadDouble();
                            Seek(tag_coord_y);
                            double y = ReadDouble();
                            double elev = elevation;
                            Vertex first = new Vertex(x, y, elev);
                            first.Handle = handle;
                            Vertex next1 = first;
                            Vertex nextx = null;
                            // The code line after each y value decides whether another vertex
                            // follows.
                            string tag = ReadLine();
                            while (tag.Equals(tag_coord_x))
                            {
                                x = ReadDouble();
                                Seek(tag_coord_y);
                                y = ReadDouble();
                                elev = elevation;
                                nextx = new Vertex(x, y, elev);
                                nextx.Handle = handle;
                                Edge e = new Edge(next1, nextx);
                                e.Handle = handle;
                                next1.Connections.Add(e);
                                nextx.Connections.Add(e);
                                entity.Add(next1);
                                entity.Add(e);
                                next1 = nextx;
                                tag = ReadLine();
                            }
                            entity.Add(next1);
                            if (open)
                            {
                                nextx = first; // close the pline
                                Edge e = new Edge(next1, nextx);
                                e.Handle = handle;
                                next1.Connections.Add(e);
                                nextx.Connections.Add(e);
                                entity.Add(e);
                            }
                            // An extrusion group directly after the vertex list sends the chain
                            // through OCSto3D with the elevation. Any other ending line stays
                            // consumed.
                            if (tag.Equals(tag_extrusion_x))
                            {
                                x = ReadDouble();
                                Seek(tag_extrusion_y);
                                y = ReadDouble();
                                Seek(tag_extrusion_z);
                                elev = ReadDouble();
                                Vertex ext = new Vertex(x, y, elev);
                                OCSto3D(ext, elevation, first);
                            }
                            first.LayerID = ImportOption.FindID(layerDictionary, layer);
                            return entity;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Gives an empty list and leaves the POINT groups for the next scan to pass over.
        /// </summary>
        private ArrayList ReadPointData()
        {
            ArrayList entity = new ArrayList();
            return entity;
        }

        /// <summary>
        /// Gives an empty list and leaves the ARC groups for the next scan to pass over.
        /// </summary>
        private ArrayList ReadArcData()
        {
            ArrayList entity = new ArrayList();
            return entity;
        }

        /// <summary>
        /// Gives an empty list and leaves the SOLID groups for the next scan to pass over.
        /// </summary>
        private ArrayList ReadSolidData()
        {
            ArrayList entity = new ArrayList();
            return entity;
        }

        /// <summary>
        /// Returns null, the same result that ReadGraphicalObject gives for 3DSOLID.
        /// </summary>
        private ArrayList Read3DSolidData()
        {
            return null;
        }

        /// <summary>
        /// Reads an INSERT and returns a translated copy of the named block. The block name must
        /// come before the x group. On x the insertion point is read and blocks is searched in
        /// order, and the first name match wins. With no match, or no name yet since Equals(null)
        /// is false, an empty list is returned. Returns null if the file ends first.
        /// </summary>
        private ArrayList ReadInsertData(out int colourCode)
        {
            colourCode = -1;
            string layer = null;
            string blockName = null;
            string[] labels = new string[]
                {
                    "5", // handle
                    "8", // layer
                    tag_colour_number, // colour number
                    "2", // block name
                    "420", // unknown
                    tag_coord_x // x-coord. of insertion point
                };
            int next = 0;
            while (next >= 0)
            {
                next = Accept(labels);
                // Index 4 has no case, so its value line is left for the next Accept call to test.
                switch (next)
                {
                    case 0:
                        {
                            string h = ReadLine();
                            break;
                        }
                    case 1:
                        {
                            layer = ReadLine();
                            break;
                        }
                    case 2:
                        {
                            colourCode = ReadInt();
                            break;
                        }
                    case 3:
                        {
                            blockName = ReadLine();
                            break;
                        }
                    case 5:
                        {
                            double x = ReadDouble();
                            Seek(tag_coord_y);
                            double y = ReadDouble();
                            Seek(tag_coord_z);
                            double z = ReadDouble();
                            for (int i = 0; i < blocks.Count; i++)
                            {
                                MovingObject blockDef = (MovingObject)blocks[i];
                                if (blockDef.Name.Equals(blockName))
                                {
                                    double[] insertionPoint = new double[] { x, y, z };
                                    ArrayList entity = InsertBlock(blockDef, insertionPoint);
                                    // InsertBlock puts the copy of the block's first element
                                    // first, so the layer ID lands on it as in the other readers.
                                    Vertex insPt = (Vertex)entity[0];
                                    insPt.LayerID = ImportOption.FindID(layerDictionary, layer);
                                    return entity;
                                }
                            }
                            return new ArrayList();
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Byte position of the underlying stream, in the same unit as the progress maximum set by
        /// the filename Open. The cast needs the reader to be a StreamReader. StreamReader reads
        /// ahead in blocks, so the value can run ahead of the line just parsed.
        /// </summary>
        public long CurrentFilePosition
        {
            get { return ((StreamReader)reader).BaseStream.Position; }
        }
        #endregion
    }
}
