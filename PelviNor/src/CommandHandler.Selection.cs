using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using DriveDevelopment;
using log4net;

namespace PelviNor
{
  /// <summary>
  /// This class handles all model specific commands.
  /// It also handles all GUI communications with the model.
  /// </summary>
  public partial class CommandHandler
  {
    /// <summary>
    /// Select Graph elements
    /// </summary>
    public void SelectGraphElements(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll, bool inter) {
      // The two false arguments to the view ask for hits under the cursor only; the returned IDs
      // come ordered as the view supplies them, and that order is the cycling order used further
      // down.
      Guid[] selectedGraph = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);

      int selectionCount = selectedGraph.Length;
      Graph[] foundElements = null;

      if ( selectionCount > 0 ) {
        // Scene objects selected
        foundElements = sceneGraph.GetGraph( selectedGraph );
        // With inter set, only vertices with three or more connections (junctions) count as hits.
        // Edges and plain vertices are nulled here and squeezed out below.
        if ( inter ) {
          int count = foundElements.Length;
          int cnt = 0;
          for ( int i = 0; i < foundElements.Length; i++ ) {
            if ( foundElements[i] is Vertex ) {
              Vertex v = (Vertex)foundElements[i];
              if ( v.Connections.Count < 3 ) foundElements[i] = null;
            } else foundElements[i] = null;
            if ( foundElements[i] == null ) count--;
          }
          // This is a two-pass compaction. The first loop nulls rejected entries and lowers count,
          // and the second copies the survivors in order, so els has no null gaps. If nothing
          // survives, the selection is treated as empty, which later clears it in single-select
          // mode.
          Graph[] els = new Graph[count];
          for ( int i = 0; i < foundElements.Length; i++ ) {
            if ( foundElements[i] != null ) els[cnt++] = foundElements[i];
          }
          if ( els.Length > 0 ) foundElements = els;
          else {
            foundElements = null;
            selectionCount = 0;
          }
        }
        // In a box selection with fullyWithin set, hits that only partly lie inside the box are
        // dropped. selectionCount is re-read because the filter can shrink the array.
        if ( selectAll && fullyWithin ) {
          foundElements = this.FilterPartialHits( foundElements );
          selectionCount = foundElements.Length;
        }
      }

      if ( multipleSelect ) {
        // Control down, or manual selection sent
        if ( selectionCount > 0 ) {
          // In select-all mode, elements already in the selection are skipped, so it never holds
          // duplicates. Otherwise only the top hit toggles in or out.
          if ( selectAll ) {
            // Select whole list
            for ( int i = 0; i < selectionCount; i++ ) {
              Graph g = foundElements[i];
              if ( !sceneGraph.GetSelection().GetGraph().ContainsKey( g.ID ) ) sceneGraph.GetSelection().AddGraph( g );
            }
          } else {
            // Select individual associated sections
            Graph g = foundElements[0];
            if ( !sceneGraph.GetSelection().GetGraph().ContainsKey( g.ID ) ) sceneGraph.GetSelection().AddGraph( g );
            else sceneGraph.GetSelection().RemoveGraph( g.ID );
          }
        }
      } else {
        // Single selection
        if ( selectionCount > 0 ) {
          // Clicking the same stack of hits again with more than one hit steps through them. The
          // index wraps to 0 after the last, so three hits cycle 0, 1, 2, 0. A single repeated hit
          // leaves the selection unchanged.
          if ( Equals( foundElements, this.previousSelection ) ) {
            if ( selectionCount > 1 ) {
              // Found is the same as previously selected, so just go to next element in the pecking order
              int next = this.selectionIndex + 1;
              if ( next >= this.previousSelection.Length ) next = 0;
              // Update selection with next element on the stack
              this.SetSelection( next );
            }
          } else {
            this.SetSelection( foundElements );
          }
        } else {
          // A click on empty space in single-select mode drops the whole selection.
          this.ClearSelection();
        }
      }
    }

    /// <summary>
    /// Select a specific element by ID
    /// </summary>
    /// <param name="handle">ID of element to select</param>
    public void SelectByID(string handle) {
      ArrayList results = new ArrayList();
      ElementList elements = sceneGraph.GetGraph();
      int elementCount = elements.Count;
      for ( int i = 0; i < elementCount; i++ ) {
        Graph g = elements[i];
        // Elements with no handle are skipped. Several elements may share a handle, and all of
        // them are selected together.
        if ( g.Handle != null && g.Handle.Equals( handle ) ) {
          results.Add( g );
        }
      }
      elementCount = results.Count;
      if ( elementCount > 0 ) {
        this.SetSelection( ToArray(results) );
      } else {
        this.ClearSelection();
      }
    }

    /// <summary>
    /// Centre screen on coordinate
    /// </summary>
    private void Centre(ViewPanel currentView, int winX, int winY) {
      int winWidth, winHeight, deltaX, deltaY;
      Size size = currentView.ClientSize;
      winWidth = size.Width;
      winHeight = currentView.ClientSize.Height;
      // This is the offset of the point from the client-area centre, using integer halves. In an
      // 800x600 view, a click at (500,200) gives deltas (100,-100), so the scene moves by
      // (-100,100) and that point lands in the middle.
      deltaX = winX - winWidth / 2;
      deltaY = winY - winHeight / 2;
      currentView.TranslateScene( -deltaX, -deltaY );
      // The translation is ended at once, so it is committed as a single step rather than left as
      // an open drag.
      currentView.EndTranslateScene();
    }

    /// <summary>
    /// Item locator
    /// </summary>
    public int IndexOf(object[] list, object obj) {
      int length = list.Length;
      // The comparison is by reference, not Equals, so an equal but distinct object gives -1.
      for ( int i = 0; i < length; i++ ) if ( list[i] == obj ) return i;
      return -1;
    }

    /// <summary>
    /// Create a new active section and add it to the scene.
    /// </summary>
    /// <returns>The new section</returns>
    public SectionData CreateSection() {
      Section sec = SceneGraph.SectionUndevelopedDesign;
      if ( sec is DevelopmentSection ) ((DevelopmentSection)sec).SetDirection( true );
      SectionData newSection = (SectionData)sec.InstanceOf();
      newSection.SetGraph( new GraphList() );
      newSection.Colour = new Colour().RGBa;
      return newSection;
    }

    private static Graph[] ToArray(ArrayList list) {
      return (Graph[])list.ToArray( typeof( Graph ) );
    }

    /// <summary>
    /// Create a new section of the kind of the given one; without one, the default kind.
    /// </summary>
    public SectionData CreateSection(Section template) {
      if ( !( template is SectionData ) ) return CreateSection();
      SectionData newSection = (SectionData)template.InstanceOf();
      newSection.SetGraph( new GraphList() );
      return newSection;
    }

    /// <summary>
    /// Mark destination of active object.
    /// </summary>
    public void MarkDestination() {
      // The colour is computed from the count before it wraps. Its green part rises and its blue
      // part falls with each mark: count 0 gives {1, 0, 1, 0.2}, 1 gives {1, 0.5, 0.5, 0.2}, and 3
      // gives {1, 0.75, 0.25, 0.2}.
      float[] newSetting = { 1F, 1 - 1F / ( DestCount + 1 ), 1F / ( DestCount + 1 ), 0.2F };
      // The object index wraps to 0 once it passes the number of scene objects, so repeated calls
      // cycle through all moving objects.
      if ( DestCount >= this.sceneGraph.GetObjects().Count ) DestCount = 0;
      MovingObject o = sceneGraph.GetObject( DestCount );
      if ( o != null ) sceneGraph.MarkDestination( newSetting, o );
      this.DestCount++;
    }

    /// <summary>
    /// Clear any destination marks.
    /// </summary>
    public void ClearDestinations() {
      this.sceneGraph.ClearDestinations();
    }

    /// <summary>
    /// Extend an existing section by creating a new edge between two points.
    /// After the Edge is created, ensure the section is rebuilt and visible.
    /// </summary>
    /// <param name="sec">The section to extend</param>
    /// <param name="startCoord">The section's starting coordinate</param>
    /// <param name="endCoord">The section's outermost coordinate</param>
    public void ExtendSection(Section sec, double[] startCoord, double[] endCoord) {
      // Existing vertices at the end points are reused, so the new edge joins the network instead
      // of leaving a loose end. A new vertex is made only where none exists.
      Vertex start = sceneGraph.GetVertexAtPoint( startCoord );
      Vertex end = sceneGraph.GetVertexAtPoint( endCoord );
      if ( start == null )
        start = new Vertex( startCoord );
      if ( end == null )
        end = new Vertex( endCoord );
      // CreateSample also records the edge in both vertices' connection lists, which the graph
      // walks depend on.
      Edge e = CreateSample( start, end, null );
      sec.AddGraphElement( e );
      // The cached boundary is dropped before validation, so the section's extent takes in the new
      // edge. All sections are re-validated after the scene gets the edge, because a reused vertex
      // can change another section's boundaries.
      sec.InvalidateBoundary();
      sec.Validate();
      sceneGraph.AddGraphElement( e );
      sceneGraph.ValidateSections();
      Console.WriteLine( "Extended section " + sec.Name + "." );
    }

    /// <summary>
    /// Recentre and resize scene to frame the supplied rectangular region (scaled to screen dimensions)
    ///
    /// Smallest axis of rectangle rules
    /// </summary>
    /// <param name="rec">The rectangular region to use</param>
    private void ZoomToRectangle(ViewPanel currentView, Rectangle rec) {
      Centre( currentView, rec.X + rec.Width / 2, rec.Y + rec.Height / 2 );
      // The rectangle's shape is compared with the view's. A rectangle that is wider fills the
      // width and one that is taller fills the height, so the whole region stays on screen. In an
      // 800-wide view, a 200x100 rectangle wider than the view shape zooms by 800/200 = 4.
      double ratio = (float)rec.Width / (float)rec.Height;
      if ( ratio > currentView.AspectRatio ) {
        currentView.ZoomBy( (double)currentView.ClientSize.Width / (double)rec.Width );
      } else {
        currentView.ZoomBy( (double)currentView.ClientSize.Height / (double)rec.Height );
      }
    }

    /// <summary>
    /// Complete all partially selected layers so that follow on type functions
    /// can reliably find all currently connected objects
    /// </summary>
    private void ExpandLineSelection() {
      // Edges hidden next to visible selected edges are pulled in, but only through degree-2
      // vertices, that is, plain pass-through points. Junctions are never crossed.
      ElementList list = sceneGraph.GetSelection().GetGraph();
      ArrayList newSelection = new ArrayList();
      int initialCount = list.Count;
      for ( int i = 0; i < initialCount; i++ ) {
        if ( list[i] is Edge ) {
          Edge e = (Edge)list[i];
          if ( e.IsVisible() ) {
            newSelection.Add( e );
            // Check if either vertex is a sectionboundary or intersection (should be but just in case)
            int beginCount = e.Begin.Connections.Count;
            if ( beginCount == 2 ) {
              for ( int c = 0; c < beginCount; c++ ) {
                Edge con = (Edge)e.Begin.Connections[c];
                if ( con != e && !con.IsVisible() ) {
                  Vertex v = con.Opposite( e.Begin );
                  // A hidden neighbour is added when its far end is a junction or section
                  // boundary, or when it touches an edge already collected. The test looks only at
                  // the first two connections of that far end.
                  if ( v.IsIntersection() || v.IsSectionBoundary()
                    || ( v.Connections.Count > 0 && newSelection.Contains( v.Connections[0] ) )
                    || ( v.Connections.Count > 1 && newSelection.Contains( v.Connections[1] ) )
                    ) newSelection.Add( con );
                }
              }
            }
            beginCount = e.End.Connections.Count;
            if ( beginCount == 2 ) {
              for ( int c = 0; c < beginCount; c++ ) {
                Edge con = (Edge)e.End.Connections[c];
                if ( con != e && !con.IsVisible() ) {
                  Vertex v = con.Opposite( e.End );
                  if ( v.IsIntersection() || v.IsSectionBoundary()
                  || ( v.Connections.Count > 0 && newSelection.Contains( v.Connections[0] ) )
                  || ( v.Connections.Count > 1 && newSelection.Contains( v.Connections[1] ) )
                    ) newSelection.Add( con );
                }
              }
            }
          }
        }
      }
      // The selection list is replaced only when the count changed. Because newSelection keeps
      // only visible edges and their added neighbours, this also drops selected vertices and
      // hidden edges.
      if ( newSelection.Count != initialCount ) {
        list.Clear();
        list.AddRange( newSelection );
      }
    }

    /// <summary>
    /// Remove overlapping elements from the new list (largely just for debug purposes)
    /// </summary>
    /// <param name="newElements"></param>
    /// <returns></returns>
    private GraphList UniqueElements(GraphList newElements, bool approximate) {
      // Elements lying within ImportTolerance of existing scene elements are merged, and the
      // merged values come back as a new list. The approximate flag is not read.
      GraphList result = new GraphList( this.sceneGraph.MergeGraph( newElements, ImportTolerance ).Select( o => o.Value ).ToList() );
      return result;
    }

    /// <summary>
    /// Attempt to route all open graphs to the nearest (original) section connections, duplicating
    /// vertices if routing is not possible at that vertex.
    /// </summary>
    private void ShowAttachFragments() {
      ArrayList sections = this.sceneGraph.GetSelection().GetSections();
      AlternateRoutes = new ArrayList();
      GraphIterator search = GraphIterator.DepthFirstSearch();
      bool debug = false;
      // With debug off, the depth-first search stays on visible elements only.
      if( !debug ) search.ConfineToVisible();
      GraphList tree = null;
      foreach ( KeyValuePair<Guid, Graph> part in this.sceneGraph.GetGraph() ) {
        Graph furthest = part.Value;
        // Each open element that the search can start from gives one new routed section, which is
        // added to both the selection's sections and AlternateRoutes. An open element the search
        // cannot start from is closed, so it is not tried again.
        if ( furthest.Open() ) {
          if ( search.Open( furthest ) ) {
            SectionData routedSection = new SectionData();
            tree = new GraphList(search.Run().Cast<Graph>());
            routedSection.SetGraph( tree );
            sections.Add( routedSection );
            AlternateRoutes.Add( routedSection );
          } else furthest.Close();
        }
      }
      search.Close();
    }


    /// <summary>
    /// Find all candidates for capillaries using the selected graph as a reference, and
    /// display the results as invisible.
    ///
    /// Only connect graphs to existing nodes or subdivide existing graph.
    /// Don't intersect at null points, as these would need subdivision of drawing anyways.
    /// </summary>
    private void SelectAttachCandidates() {
      // All candidates are added to the current selection's list as invisible edges and also to
      // vertices, so they can be shown or routed later without changing the visible drawing.
      ElementList list = this.sceneGraph.GetSelection().GetGraph();
      VectorTransforms lib = VectorSpace.LinearAlgebra();
      List<Vertex> verts = SortedVertexArray( list );
      List<Edge> lines = list.Select( o => o.Value ).OfType<Edge>().ToList();

      BeginBoundary();

      int vertCount = verts.Count;
      int lineCount = lines.Count;

      // Connect all vertices together
      for ( int i = 0; i < vertCount; i++ ) {
        Vertex v = verts[i];
        // With j starting at i + 1, each vertex pair is tried once. n vertices give at most
        // n(n-1)/2 candidates, and pairs that are already joined are skipped.
        for ( int j = i + 1; j < vertCount; j++ ) {
          Vertex anchor = verts[j];
          if ( !v.ConnectsTo( anchor ) ) {
            Edge e = new Edge( v, anchor );
            e.SetVisible( false );
            list.Add( e.ID, e );
            vertices.Add( e );
          }
        }
      }

      // Connect all free points to existing lines
      for ( int i = 0; i < vertCount; i++ ) {
        Vertex v = verts[i];
        for ( int j = 0; j < lineCount; j++ ) {
          Edge e = lines[j];
          if ( e.IsVisible() && !v.ConnectsTo( e ) ) {
            // Each vertex is projected onto each visible edge it does not touch. A null projection
            // is skipped, and CreateVertex places the foot of the projection on that edge.
            double[] point = lib.Project( v.Coord, e.Begin.Coord, e.End.Coord );
            if ( point != null ) {
              Vertex vert = CreateVertex( point, e );
              Edge candidate = new Edge( vert, v );
              candidate.SetVisible( false );
              list.Add( candidate.ID, candidate );
              vertices.Add( candidate );
            }
          }
        }
      }

      // Connect all internal edges
      for ( int i = 0; i < lineCount; i++ ) {
        Edge l1 = lines[i];
        if ( l1.IsVisible() ) {
          for ( int j = i + 1; j < lineCount; j++ ) {
            Edge l2 = lines[j];
            if ( l2.IsVisible() && !l1.ConnectsTo( l2 ) ) {
              // With a zero tolerance, only closest points lying within both segments are
              // accepted. Parallel pairs return null and are skipped.
              double[][] intercept = LineIntercept( l1, l2, 0.0 );
              if ( intercept != null ) {
                Vertex p1 = CreateVertex( intercept[0], l1 );
                Vertex p2 = CreateVertex( intercept[1], l2 );
                // The candidate joins the two closest points. When the lines truly cross, p1 and
                // p2 share coordinates.
                Edge candidate = new Edge( p2, p1 );
                candidate.SetVisible( false );
                list.Add( candidate.ID, candidate );
                vertices.Add( candidate );
              }
            }
          }
        }
      }

      // Find all candidate routes
      ShowAttachFragments();
    }

    /// <summary>
    /// Intercepts the intersection point of between two line segments with full vector arithmetics
    ///
    /// Return null if no hit, or array of two 3D points that are closest to one another from each line (equal if intersection did occur)
    /// </summary>
    /// <param name="e1">The first Edge to check for intersection</param>
    /// <param name="e2">The second Edge to check for intersection</param>
    /// <param name="distance">The minimum line distance tolerance (how close they must be to one another)</param>
    /// <returns>Either null or array of 3D coordinates closet to each other</returns>
    private double[][] LineIntercept(Edge e1, Edge e2, double distance) {
      VectorTransforms lib = VectorSpace.LinearAlgebra();
      double[] p1 = e1.Begin.Coord;
      double[] p2 = e1.End.Coord;
      double[] p3 = e2.Begin.Coord;
      double[] p4 = e2.End.Coord;
      double[] v1 = lib.Sub( p2, p1 );
      double[] v2 = lib.Sub( p4, p3 );
      double l1 = lib.Abs( v1 );
      double l2 = lib.Abs( v2 );
      // Both segments must be longer than twice the tolerance. This also rejects zero-length edges
      // before they are divided by their length.
      double l3 = distance * 2;
      // If inside 2 * distance there will be minimum distance < distance
      // Save calculations in case of outside boundary
      if ( l1 > l3 && l2 > l3 ) {
        double[] a1 = p1;
        double[] n1 = lib.Div( v1, l1 );
        double[] a2 = p3;
        double[] n2 = lib.Div( v2, l2 );
        double[] nWn = lib.CrossProduct( n1, n2 );
        // Check for zero distance
        double abs = lib.Abs( nWn );
        bool dont = ( abs == 0 );
        if ( !dont ) {
          // The closest points are a1 + lambda1*n1 and a2 + lambda2*n2, where lambda is the
          // determinant over |n1 x n2|^2. For edge (0,0,0)-(10,0,0) against edge (5,-5,1)-(5,5,1),
          // n1 = (1,0,0), n2 = (0,1,0), the cross product is (0,0,1) and Bottom = 1. This gives
          // lambda1 = 5 and lambda2 = 5, so the points are (5,0,0) and (5,0,1).
          double Bottom = lib.Pow( abs );
          double[] A1A2 = lib.Sub( a2, a1 );
          double lambda1 = lib.Determinant( new double[][] { A1A2, n2, nWn } ) / Bottom;
          double lambda2 = lib.Determinant( new double[][] { A1A2, n1, nWn } ) / Bottom;
          // Each lambda must lie between distance and its segment length minus distance, so hits
          // beyond either segment end are rejected.
          if ( !( lambda1 - distance < 0 || lambda1 + distance > l1 || lambda2 - distance < 0 || lambda2 + distance > l2 ) ) {
            // Visible intercept intersection!
            double[] p5 = lib.AddVectors( a1, lib.Mul( n1, lambda1 ) );
            double[] p6 = lib.AddVectors( a2, lib.Mul( n2, lambda2 ) );
            return new double[][] { p5, p6 };
          }
        }
      }
      return null;
    }

    /// <summary>
    /// For a given vertex with 3 or more connections, break the drawing up into two sections, one where all vertices closest to the first selected
    /// intersection belong to it, and the remainder.
    /// </summary>
    /// <param name="breakpoint"></param>
    private void FillDrawingGap(Vertex breakpoint, GraphList gaps, int index) {
      // Find complete graph from first edge
      VectorTransforms lib = VectorSpace.LinearAlgebra();
      Edge first = (Edge)breakpoint.Connections[0];
      // The distance is measured from the Begin of the first connection to the breakpoint. Loose
      // vertices nearer than this go to connection 0 and the rest to connection 1.
      double distance = lib.Diff( first.Begin.Coord, breakpoint.Coord );
      // First, change the breakpoints section assignments
      BreakLineAt( breakpoint );
      // Next, reroute vertices closer to the fork from the second Edge to the first
      int count = gaps.Count;
      for ( int i = index + 1; i < count; i++ ) {
        Edge e = (Edge)gaps[i];
        if ( e.IsVisible() ) {
          Vertex t = e.Begin;
          // Only vertices with no section that still hang off the first edge are rerouted. Their
          // old connection is cleared before the new one is added.
          if ( t.Section == null && t.Connections[0] == first ) {
            t.Connections.Clear();
            if ( lib.Diff( first.Begin.Coord, t.Coord ) < distance ) {
              t.Connections.Add( breakpoint.Connections[0] );
            } else {
              t.Connections.Add( breakpoint.Connections[1] );
            }
          }
          t = e.End;
          if ( t.Section == null && t.Connections[0] == first ) {
            t.Connections.Clear();
            if ( lib.Diff( first.Begin.Coord, t.Coord ) < distance ) {
              t.Connections.Add( breakpoint.Connections[0] );
            } else {
              t.Connections.Add( breakpoint.Connections[1] );
            }
          }
        }
      }
    }

    /// <summary>
    /// Debug print section
    /// </summary>
    private void PrintSection(Section currentSection, string tab) {
      GraphList list = currentSection.GetGraph();
      int count = list.Count;
      Console.WriteLine( tab + tab + "Number of elements: " + count );
      for ( int i = 0; i < count; i++ ) {
        Graph element = list[i];
        if ( element is Edge ) {
          Console.WriteLine( tab + tab + tab + "Edge: " + element.Handle );
          Console.WriteLine( tab + tab + tab + tab + "Connecting: " + ( (Edge)element ).Begin.Handle + ", " + ( (Edge)element ).End.Handle );
          Console.WriteLine( tab + tab + tab + tab + "Length: " + ( (Edge)element ).AbsoluteLength );
        } else {
          Console.WriteLine( tab + tab + tab + "Vertex: " + element.Handle );
          ArrayList edges = ( (Vertex)element ).Connections;
          // Each vertex line names its first connection here and lists any further ones below.
          Console.Write( tab + tab + tab + tab + "Connecting " + edges.Count + " lines: " + ( (Edge)edges[0] ).Handle );
          for ( int j = 1; j < edges.Count; j++ ) {
            Console.Write( ", " + ( (Edge)edges[j] ).Handle );
          }
          Console.WriteLine();
          double[] coords = ( (Vertex)element ).Coord;
          Console.WriteLine( tab + tab + tab + tab + "Coordinates: {" + coords[0] + ", " + coords[1] + ", " + coords[2] + "}" );
        }
        if ( element.Layer == null ) {
          Console.WriteLine( tab + tab + tab + tab + "Layer: Undefined" );
        } else {
          Console.WriteLine( tab + tab + tab + tab + "Layer: " + element.Layer.GetName() );
        }
        if ( element.IsVisible() == false ) {
          Console.WriteLine( tab + tab + tab + tab + "Invisible!" );
        } else {
          // Section is printed only for visible elements.
          Console.WriteLine( tab + tab + tab + tab + "Section: " + element.Section.Name );
        }
      }
    }

    /// <summary>
    /// Specate vertices into segments
    /// </summary>
    /// <param name="layout">Input type</param>
    /// <returns></returns>
    private Vertex[] CreateSample(DrawingModel layout) {
      Vertex[] points = null;
      switch ( layout ) {
        case DrawingModel.StraightSections:
          points = new Vertex[7];
          points[0] = CreateSample( -90F, 0F, 0, "Point 1" );
          points[1] = CreateSample( -30F, 0F, 0, "Point 2" );
          points[2] = CreateSample( 30F, 0F, 0, "Point 3" );
          points[3] = CreateSample( 30F, 60F, 0, "Point 4" );
          points[4] = CreateSample( 90F, 60F, 0, "Point 5" );
          points[5] = CreateSample( 90F, 0F, 0, "Point 6" );
          points[6] = CreateSample( 90F, -60F, 0, "Point 7" );
          CreateSample( points[0], points[1], "Line 1-2" );
          CreateSample( points[1], points[2], "Line 2-3" );
          CreateSample( points[2], points[5], "Line 3-6" );
          CreateSample( points[1], points[3], "Line 2-4" );
          CreateSample( points[3], points[4], "Line 4-5" );
          CreateSample( points[2], points[6], "Line 3-7" );
          break;
        case DrawingModel.Normal:
          points = new Vertex[19];
          points[0] = CreateSample( 0F, -100F, 0, "Point 1" );
          points[1] = CreateSample( -200F, 0F, 0, "Point 2" );
          points[2] = CreateSample( -150F, 0F, 0, "Point 3" );
          points[3] = CreateSample( -100F, 0F, 0, "Point 4" );
          points[4] = CreateSample( -50F, 0F, 0, "Point 5" );
          points[5] = CreateSample( 0F, 0F, 0, "Point 6" );
          points[6] = CreateSample( 50F, 0F, 0, "Point 7" );
          points[7] = CreateSample( 100F, 0F, 0, "Point 8" );
          points[8] = CreateSample( 150F, 0F, 0, "Point 9" );
          points[9] = CreateSample( 200F, 0F, 0, "Point 10" );
          points[10] = CreateSample( -200F, 100F, 0, "Point 11" );
          points[11] = CreateSample( -150F, 100F, 0, "Point 12" );
          points[12] = CreateSample( -100F, 100F, 0, "Point 13" );
          points[13] = CreateSample( -50F, 100F, 0, "Point 14" );
          points[14] = CreateSample( 0F, 100F, 0, "Point 15" );
          points[15] = CreateSample( 50F, 100F, 0, "Point 16" );
          points[16] = CreateSample( 100F, 100F, 0, "Point 17" );
          points[17] = CreateSample( 150F, 100F, 0, "Point 18" );
          points[18] = CreateSample( 200F, 100F, 0, "Point 19" );
          CreateSample( points[0], points[5], "Line 1-6" );
          CreateSample( points[5], points[14], "Line 6-15" );
          CreateSample( points[5], points[4], "Line 6-5" );
          CreateSample( points[4], points[13], "Line 5-14" );
          CreateSample( points[5], points[6], "Line 6-7" );
          CreateSample( points[6], points[15], "Line 7-16" );
          CreateSample( points[4], points[3], "Line 5-4" );
          CreateSample( points[3], points[12], "Line 4-13" );
          CreateSample( points[6], points[7], "Line 7-8" );
          CreateSample( points[7], points[16], "Line 8-17" );
          CreateSample( points[3], points[2], "Line 4-3" );
          CreateSample( points[2], points[11], "Line 3-12" );
          CreateSample( points[7], points[8], "Line 8-9" );
          CreateSample( points[8], points[17], "Line 9-18" );
          CreateSample( points[2], points[1], "Line 3-2" );
          CreateSample( points[1], points[10], "Line 2-11" );
          CreateSample( points[8], points[9], "Line 9-10" );
          CreateSample( points[9], points[18], "Line 10-19" );
          break;
        case DrawingModel.Route:
          // Route is built from three copies of the Normal layout: the centre copy moved up 300,
          // and the left and right copies moved 300 sideways and up 100. A shared stem joins them
          // through Point 1 of each copy. Every copy has the same vertex count, so count from the
          // first copy serves all three loops.
          Vertex[] part1 = this.CreateSample( DrawingModel.Normal );
          int count = part1.Length;
          for ( int i = 0; i < count; i++ ) {
            double[] coords = part1[i].Coord;
            coords[1] += 300;
          }
          Vertex[] part2 = this.CreateSample( DrawingModel.Normal );
          for ( int i = 0; i < count; i++ ) {
            double[] coords = part2[i].Coord;
            coords[0] -= 300;
            coords[1] += 100;
          }
          Vertex[] part3 = this.CreateSample( DrawingModel.Normal );
          for ( int i = 0; i < count; i++ ) {
            double[] coords = part3[i].Coord;
            coords[0] += 300;
            coords[1] += 100;
          }
          points = new Vertex[2];
          points[0] = this.CreateSample( 0, -100, 0, "Point 1" );
          points[1] = this.CreateSample( 0, 0, 0, "Point 2" );
          this.CreateSample( points[0], points[1], "Line 1-2" );
          this.CreateSample( points[1], part1[0], "Line 2-centre" );
          this.CreateSample( points[1], part2[0], "Line 2-left" );
          this.CreateSample( points[1], part3[0], "Line 2-right" );
          break;
        case DrawingModel.Attach:
          points = new Vertex[16];
          // Attach is two branches, 3-4-...-13-14 and 3-2-15-14. They meet at Points 3 and 14,
          // which gives a loop for the attach and route tests.
          points[0] = this.CreateSample( -450, 0, 0, "Point 1" );
          points[1] = this.CreateSample( -250, -100, 0, "Point 2" );
          points[2] = this.CreateSample( -250, 0, 0, "Point 3" );
          points[3] = this.CreateSample( -250, 200, 0, "Point 4" );
          points[4] = this.CreateSample( -150, 200, 0, "Point 5" );
          points[5] = this.CreateSample( -150, 100, 0, "Point 6" );
          points[6] = this.CreateSample( -50, 100, 0, "Point 7" );
          points[7] = this.CreateSample( -50, 0, 0, "Point 8" );
          points[8] = this.CreateSample( 50, 0, 0, "Point 9" );
          points[9] = this.CreateSample( 50, 100, 0, "Point 10" );
          points[10] = this.CreateSample( 150, 100, 0, "Point 11" );
          points[11] = this.CreateSample( 150, 200, 0, "Point 12" );
          points[12] = this.CreateSample( 250, 200, 0, "Point 13" );
          points[13] = this.CreateSample( 250, 0, 0, "Point 14" );
          points[14] = this.CreateSample( 250, -100, 0, "Point 15" );
          points[15] = this.CreateSample( 450, 0, 0, "Point 16" );
          this.CreateSample( points[0], points[2], "Line 1-3" );
          this.CreateSample( points[2], points[3], "Line 3-4" );
          this.CreateSample( points[3], points[4], "Line 4-5" );
          this.CreateSample( points[4], points[5], "Line 5-6" );
          this.CreateSample( points[5], points[6], "Line 6-7" );
          this.CreateSample( points[6], points[7], "Line 7-8" );
          this.CreateSample( points[7], points[8], "Line 8-9" );
          this.CreateSample( points[8], points[9], "Line 9-10" );
          this.CreateSample( points[9], points[10], "Line 10-11" );
          this.CreateSample( points[10], points[11], "Line 11-12" );
          this.CreateSample( points[11], points[12], "Line 12-13" );
          this.CreateSample( points[12], points[13], "Line 13-14" );
          this.CreateSample( points[13], points[15], "Line 14-16" );
          this.CreateSample( points[2], points[1], "Line 3-2" );
          this.CreateSample( points[1], points[14], "Line 2-15" );
          this.CreateSample( points[14], points[13], "Line 15-14" );
          break;
      }
      // An unlisted layout returns null.
      if ( points == null ) return null;
      return points;
    }

    /// <summary>
    /// Create edge
    /// </summary>
    /// <param name="point1">Line from</param>
    /// <param name="point2">Line to</param>
    /// <param name="handle">Optional handle</param>
    /// <returns>Edge with start and finish points</returns>
    private Edge CreateSample(Vertex point1, Vertex point2, string handle) {
      Edge line = new Edge( point1, point2 );
      // The edge is registered on both end vertices, so connection counts and Opposite lookups see
      // it. Without this, junction and degree tests would miss the edge.
      point1.Connections.Add( line );
      point2.Connections.Add( line );
      line.Handle = handle;
      return line;
    }

    /// <summary>
    /// Create vertex
    /// </summary>
    /// <param name="x">X coordinate</param>
    /// <param name="y">Y coordinate</param>
    /// <param name="z">Z coordinate</param>
    /// <param name="handle">Optional handle</param>
    /// <returns>Vertex with coordinates</returns>
    private Vertex CreateSample(double x, double y, double z, string handle) {
      Vertex point1 = new Vertex( x, y, z );
      point1.Handle = handle;
      return point1;
    }
  }
}
