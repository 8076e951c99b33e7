/*
 * Tests of the scene model: shortest routes, iteration over the graph, movement and excavation
 * along it, projection and picking in a view, DXF and Deswik files, saving a scene, and the
 * command handler's drawing, copying, attaching and cleaning. Network rebuilds the static vertices
 * a to d on each call, so each test that uses them calls it first. Connect adds every edge to the
 * Connections of both its vertices, which routing, iteration and the handler read. Tests that
 * write files use a unique temporary name and delete it in finally.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DriveDevelopment;
using PelviNor;
using SyvoLia.Baseclasses;
using Transport;
using Xunit;

namespace PelviNor.Tests
{
	public class SceneTests
	{
		// a(0,0) b(10,0) c(10,10), and a long detour through d(-50,50).
		private static Vertex a, b, c, d;

		/// <summary>
		/// Four vertices, then edges a-b, b-c, a-d and d-c: eight elements. So a.Connections holds
		/// ab then ad, b.Connections ab then bc, and d.Connections ad then dc; later tests pick
		/// edges by these indices.
		/// </summary>
		private static GraphList Network()
		{
			a = new Vertex(0, 0, 0); b = new Vertex(10, 0, 0); c = new Vertex(10, 10, 0); d = new Vertex(-50, 50, 0);
			a.Handle = "a"; b.Handle = "b"; c.Handle = "c"; d.Handle = "d";
			GraphList graph = new GraphList { a, b, c, d };
			graph.Add(Connect(a, b)); graph.Add(Connect(b, c)); graph.Add(Connect(a, d)); graph.Add(Connect(d, c));
			return graph;
		}

		private static Edge Connect(Vertex from, Vertex to)
		{
			Edge e = new Edge(from, to);
			from.Connections.Add(e);
			to.Connections.Add(e);
			return e;
		}

		[Fact]
		public void ShortestRouteTakesTheShorterBranch()
		{
			Network();
			// a-b-c is 20 long; the detour through d is about 70.7 plus 72.1, so the route must go
			// through b and not d.
			Route route = Route.ShortestPath(a, c);
			Assert.NotNull(route);
			Assert.Same(a, route.Path[0]);
			Assert.Same(c, route.Path[route.Path.Length - 1]);
			Assert.Contains(b, route.Path);
			Assert.DoesNotContain(d, route.Path);
		}

		[Fact]
		public void IteratorFromThePlainConstructorWalksTheWholeNetwork()
		{
			Network();
			// Opened at a, Run returns all eight elements of the network: four vertices and four
			// edges.
			GraphIterator iterator = new GraphIterator();
			Assert.True(iterator.Open(a));
			Assert.Equal(8, iterator.Run().Count);
			iterator.Close();
		}

		[Fact]
		public void VehicleMovesAlongTheRoute()
		{
			Network();
			MovingObject vehicle = new MovingObject("truck");
			vehicle.GetSpace().SetPosition(a);
			Movable movable = new Movable(vehicle);
			// a-b is 10 long, so 15 along the route ends 5 past b, on b-c.
			movable.Travel(a, c, 15);
			// 15 along a-b-c: past b by 5, heading north towards c.
			Assert.Same(b, vehicle.GetSpace().GetPosition());
			Assert.Equal(5, vehicle.GetSpace().GetTransform()[3], 6);
			Assert.Equal(90, vehicle.GetSpace().GetTransform()[1], 6);
		}

		[Fact]
		public void DevelopmentStepAdvancesTheFace()
		{
			Vertex start = new Vertex(0, 0, 0), end = new Vertex(10, 0, 0);
			Section planned = new Section("planned");
			planned.SetGraph(new GraphList { start, Connect(start, end), end });
			Section completed = new Section("completed");
			completed.SetGraph(new GraphList());
			Development dev = new Development(planned, completed);
			// Plan starts the face at start, and Excavate(4) moves it 4 along the planned edge,
			// from x 0 to x 4.
			Assert.True(dev.Plan(start));
			Assert.True(dev.Excavate(4));
			Assert.Equal(4, dev.GetFace().Coord[0], 6);
		}

		[Fact]
		public void ViewPanelZoomPanAndPick()
		{
			// The 200 x 100 top view puts world (0, 0) at the centre pixel (100, 50) at one pixel
			// per unit, so x 10 lands on 110. Zoom 2 doubles the offset to 120, and a pan of -20
			// brings it back to 100.
			ViewPanel view = new ViewPanel(null, Projection.Top);
			view.ClientSize = new System.Drawing.Size(200, 100);
			int[] p = view.Project(10, 0, 0);
			Assert.Equal(new[] { 110, 50 }, p);
			view.ZoomBy(2);
			Assert.Equal(new[] { 120, 50 }, view.Project(10, 0, 0));
			view.TranslateScene(-20, 0);
			Assert.Equal(new[] { 100, 50 }, view.Project(10, 0, 0));
			// Unproject reverses zoom and pan: pixel (100, 50) gives x 10 again.
			double[] back = view.Unproject(100, 50);
			Assert.Equal(10, back[0], 6);
			Section section = new Section("s");
			Network();
			section.SetGraph(new GraphList { a, (Graph)a.Connections[0], b });
			// Pixel (100, 50) is b, the end of section a-b, so one element is hit; (10, 10) is far
			// from the section and hits nothing.
			SceneElement[] hits = view.SelectSceneElements(100, 50, new[] { section });
			Assert.Single(hits);
			Assert.Empty(view.SelectSceneElements(10, 10, new[] { section }));
		}

		[Fact]
		public void DxfWrittenAndReadBack()
		{
			GraphList graph = Network();
			Section drift = new Section("drift");
			foreach (Graph g in graph) g.Section = drift;
			string path = Path.Combine(Path.GetTempPath(), "scene3-" + System.Guid.NewGuid() + ".dxf");
			try
			{
				DXFWriter writer = new DXFWriter();
				Assert.True(writer.Open(path));
				// Every element of the network is set to one section before writing, so the four
				// edges are written together.
				writer.WriteGraphicalObject(new ElementList(graph), true);
				writer.Close();

				DXFReader reader = new DXFReader();
				Assert.True(reader.Open(new StreamReader(path), null));
				int colour, lines = 0;
				System.Collections.ArrayList read;
				bool seenBC = false;
				// ReadGraphicalObject returns null at the end of the file; only edges are counted,
				// and one of the four must run from (10, 0) to y 10, which is b-c.
				while ((read = reader.ReadGraphicalObject(out colour)) != null)
				{
					foreach (object g in read)
					{
						Edge e = g as Edge;
						if (e == null) continue;
						lines++;
						if (e.Begin.Coord[0] == 10 && e.Begin.Coord[1] == 0 && e.End.Coord[1] == 10) seenBC = true;
					}
				}
				reader.Close();
				Assert.Equal(4, lines);
				Assert.True(seenBC);
			}
			finally
			{
				File.Delete(path);
			}
		}

		// A two-vertex POLYLINE with the given flag 70, then a LINE from (0,5) to (10,5).
		private static string PolylineThenLineDxf(string flag)
		{
			// DXF group codes: each code line comes before its value. 0 starts an entity, 8 gives
			// the layer, 10/20/30 a point, 11/21/31 the line's end, 66 says vertices follow, and
			// 70 holds the polyline flags.
			return string.Join("\n", "0", "SECTION", "2", "ENTITIES",
				"0", "POLYLINE", "8", "0", "66", "1", "10", "0", "20", "0", "30", "0", "70", flag,
				"0", "VERTEX", "8", "0", "10", "0", "20", "0", "30", "0",
				"0", "VERTEX", "8", "0", "10", "10", "20", "0", "30", "0",
				"0", "SEQEND",
				"0", "LINE", "8", "0", "10", "0", "20", "5", "30", "0", "11", "10", "21", "5", "31", "0",
				"0", "ENDSEC", "0", "EOF") + "\n";
		}

		[Fact]
		public void PolylineWithLinetypeFlagLeavesTheNextLineAlone()
		{
			DXFReader reader = new DXFReader();
			// With flag 128 the reader still ends the polyline at SEQEND: the polyline gives the
			// edge at y 0 and the line stays a separate edge at y 5.
			Assert.True(reader.Open(new StringReader(PolylineThenLineDxf("128")), null));
			int colour;
			System.Collections.Generic.List<Edge> edges = new System.Collections.Generic.List<Edge>();
			System.Collections.ArrayList read;
			while ((read = reader.ReadGraphicalObject(out colour)) != null)
				foreach (object g in read)
					if (g is Edge) edges.Add((Edge)g);
			reader.Close();
			Assert.Equal(2, edges.Count);
			Assert.Equal(0, edges[0].Begin.Coord[1], 6);
			Assert.Equal(5, edges[1].Begin.Coord[1], 6);
		}

		[Fact]
		public void ImportReadsTheDxfFileAfterAFileOfAnotherFormat()
		{
			SectionData template = new SectionData();
			template.SetDrawingGraphics(new SectionGraphics(new Line()));
			// The template is a static field, so it stays set for later tests in the process;
			// DrawPolyline sets it the same way.
			SceneGraph.SectionUndevelopedDesign = template;
			string path = Path.Combine(Path.GetTempPath(), "import-" + System.Guid.NewGuid() + ".dxf");
			try
			{
				File.WriteAllText(path, PolylineThenLineDxf("0"));
				// "notes.txt" comes first; the import must still read the DXF file after it and
				// make one section named after that file.
				ImportData import = new ImportData(ImportData.Format.AutoCADdxf, true) { FileNames = new[] { "notes.txt", path } };
				System.Collections.Generic.List<SectionData> sections = new AutoCADdxfConnection().OpenData(
					import, new System.Collections.Generic.Dictionary<string, System.Guid>(), new CommandHandler(new SceneGraph()), null);
				Assert.Single(sections);
				Assert.Equal(Path.GetFileNameWithoutExtension(path), sections[0].Name);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void SceneSavedAndLoadedBack()
		{
			SceneGraph scene = new SceneGraph();
			GraphList graph = Network();
			scene.AddGraph(graph.ToArray());
			Section section = new Section("drift");
			section.SetGraph(new GraphList { a, (Graph)a.Connections[0], b });
			scene.AddSection(section);
			long length;
			byte[] data = scene.Save(new SaveInfo(), out length);
			// Save returns the serialized bytes and their length; the scene is read back with
			// BinaryFormatter, and SetReferences is called before anything reads the loaded scene.
			SceneGraph loaded = (SceneGraph)new BinaryFormatter().Deserialize(new MemoryStream(data));
			loaded.SetReferences(false);
			Assert.Equal(1, loaded.SectionCount);
			Assert.Equal("drift", loaded.GetSection(0).Name);
			// The one section is a-b, 10 long, and the loaded graph keeps all eight elements.
			Assert.Equal(10, loaded.GetSection(0).AbsoluteLength, 6);
			Assert.Equal(8, loaded.GetGraph().Count);
		}

		[Fact]
		public void AttachedConnectorIsInTheSceneAndDetachRemovesEveryHiddenEdge()
		{
			SceneGraph scene = new SceneGraph();
			// r lies 0.005 from q, so Attach joins the two ends with a new edge q-r, which must be
			// in the scene.
			Vertex p = new Vertex(0, 0, 0), q = new Vertex(10, 0, 0), r = new Vertex(10.005, 0, 0), s = new Vertex(20, 0, 0), t = new Vertex(10, -30, 0);
			scene.AddGraph(new Graph[] { p, q, r, s, t, Connect(p, q), Connect(r, s) });
			new CommandHandler(scene).Attach();
			Edge attached = q.ConnectionTo(r);
			Assert.True(scene.GetGraph().Contains(attached));

			Edge hidden = Connect(q, t);
			hidden.SetVisible(false);
			scene.AddGraph(hidden);
			scene.GetSelection().AddGraph(q);
			// Detaching q drops the joins added to it, the hidden edge q-t among them: q keeps
			// only p-q, and the hidden edge leaves the scene.
			new CommandHandler(scene).DetachSelected();
			Assert.Equal(1, q.Connections.Count);
			Assert.False(scene.GetGraph().Contains(hidden));
		}

		[Fact]
		public void ClosedLoopSectionAligns()
		{
			GraphList graph = Network();
			Section loop = new Section("loop");
			loop.SetGraph(graph);
			// The four edges form a closed loop a-b-c-d-a; aligning it from a keeps all eight
			// elements.
			Assert.True(loop.Align(a));
			Assert.Equal(8, loop.GetGraph().Count);
		}

		[Fact]
		public void SectionCopyKeepsItsType()
		{
			Section shaft = new Section("shaft");
			shaft.Type = SectionType.Shaft;
			Assert.Equal(SectionType.Shaft, ((Section)shaft.InstanceOf()).Type);
		}

		[Fact]
		public void DeswikFileWithoutPolyfacesGivesNoBlocks()
		{
			string path = Path.Combine(Path.GetTempPath(), "scene3-" + System.Guid.NewGuid() + ".xml");
			try
			{
				// A valid XML document with only an empty root holds no polyfaces, so
				// OpenBlockData returns no blocks.
				File.WriteAllText(path, "<?xml version=\"1.0\"?><Document/>");
				ImportData import = new ImportData(ImportData.Format.DeswikCADxml, true);
				import.FileNames = new[] { path };
				Assert.Empty(new DeswikCADxmlConnection().OpenBlockData(import, null));
			}
			finally
			{
				File.Delete(path);
			}
		}

		// Draws (0,0)-(10,0)-(10,10) on a 200 x 100 plan view through the handler, as the
		// listener does: press, move, click, move, click, click again on the same pixel.
		private static Section DrawPolyline(SceneGraph scene, CommandHandler handler)
		{
			SectionData template = new SectionData();
			template.SetDrawingGraphics(new SectionGraphics(new Line()));
			SceneGraph.SectionUndevelopedDesign = template;
			ViewPanel view = new ViewPanel(scene, Projection.Top);
			view.ClientSize = new System.Drawing.Size(200, 100);
			// In this view pixel (100, 50) is world (0, 0) and each pixel is one unit; FollowLine
			// moves the rubber band and each FollowPolyLine fixes the point it reached.
			handler.BeginPolyLine(false);
			handler.BeginLine(view, new[] { 100, 50 });
			handler.FollowLine(view, new[] { 110, 50 });
			handler.FollowPolyLine();
			handler.FollowLine(view, new[] { 110, 60 });
			handler.FollowPolyLine();
			// EndPolyLine makes the section; the new one is the last in the scene.
			handler.EndPolyLine();
			return scene.GetSection(scene.SectionCount - 1);
		}

		[Fact]
		public void PolylineDrawnIsASectionOfTheScene()
		{
			SceneGraph scene = new SceneGraph();
			Section section = DrawPolyline(scene, new CommandHandler(scene));
			Assert.Equal(1, scene.SectionCount);
			Assert.IsAssignableFrom<SectionData>(section);
			// Two edges of 10 each give 20, and every element of the section must also be in the
			// scene's graph.
			Assert.Equal(20, section.GetAbsoluteLength(), 6);
			foreach (Graph g in section.GetGraph())
				Assert.True(scene.GetGraph().Contains(g));
			// Three vertices and the two edges between them.
			Assert.Equal(5, section.GetGraph().Count);
		}

		[Fact]
		public void SectionCopiedAndPasted()
		{
			SceneGraph scene = new SceneGraph();
			CommandHandler handler = new CommandHandler(scene);
			Section section = DrawPolyline(scene, handler);
			scene.GetSelection().AddSection(section);
			// Copy and paste leave the original and add a second section named with " - copy" and
			// the same length.
			handler.CopySectionsToClipboard();
			handler.RestoreSectionsFromClipboard();
			Assert.Equal(2, scene.SectionCount);
			Section copy = scene.GetSection(1);
			Assert.Equal(section.Name + " - copy", copy.Name);
			Assert.NotSame(section, copy);
			Assert.Equal(20, copy.GetAbsoluteLength(), 6);
		}

		[Fact]
		public void SetAsSectionWithNoVisibleLineSelectedAddsNoSection()
		{
			SceneGraph scene = new SceneGraph();
			Section section = DrawPolyline(scene, new CommandHandler(scene));
			// Both edges are hidden and selected; SetAsSection must add no section and leave no
			// section selected.
			foreach (Graph g in section.GetGraph())
				if (g is Edge)
				{
					((Edge)g).SetVisible(false);
					scene.GetSelection().AddGraph(g);
				}
			new CommandHandler(scene).SetAsSection();
			Assert.Equal(1, scene.SectionCount);
			Assert.Equal(0, scene.GetSelection().SectionCount);
		}

		[Fact]
		public void DriveStartsAtTheEndNearestTheOrigin()
		{
			Network();
			SceneGraph scene = new SceneGraph();
			// The scene gets all four vertices and the edges ab, bc, ad and dc, by the index order
			// Network gives.
			scene.AddGraph(new Graph[] { a, b, c, d, (Graph)a.Connections[0], (Graph)b.Connections[1], (Graph)a.Connections[1], (Graph)d.Connections[1] });
			DevelopmentSection drive = new DevelopmentSection("drive");
			drive.SetGraph(new GraphList { a, (Graph)a.Connections[0], b, (Graph)b.Connections[1], c });
			scene.AddSection(drive);
			scene.GetSelection().AddSection(drive);
			scene.GetSelection().AddGraph(d);
			// With drive a-b-c and vertex d selected, SetStartpoint puts the start at a, the end
			// at the origin.
			new DevHandler(scene).SetStartpoint(true, false);
			Assert.Same(a, drive.GetStartpoint());
		}

		[Fact]
		public void LoadingObjectCopiedKeepsItsLoad()
		{
			LoadingObject bin = new LoadingObject(null, "bin");
			bin.SetGraph(new GraphList { new Vertex(0, 0, 0) });
			// The load of 30 must survive CopyTo onto a fresh object.
			bin.Add(30);
			LoadingObject copy = (LoadingObject)bin.CopyTo(new LoadingObject(null, "copy"));
			Assert.Equal(30, copy.GetLoad());
		}

		// A vertex left with only two hidden joins, to vertices of no section, as Attach makes them.
		[Fact]
		public void CleaningAVertexWithOnlyHiddenJoinsReportsItsRepairs()
		{
			SceneGraph scene = new SceneGraph();
			Vertex p = new Vertex(0, 0, 0), q = new Vertex(10, 0, 0), r = new Vertex(0, 10, 0);
			Edge pq = Connect(p, q), pr = Connect(p, r);
			pq.SetVisible(false);
			pr.SetVisible(false);
			scene.AddGraph(new Graph[] { p, q, r, pq, pr });
			// The count of repairs is positive, and every element, the vertices with the hidden
			// edges, leaves the scene.
			int repairs = new CommandHandler(scene).ValidateConnections(new System.Collections.Generic.List<Vertex> { p, q, r });
			Assert.True(repairs > 0);
			Assert.Empty(scene.GetGraph());
		}

		[Fact]
		public void NextVertexAroundARingOfHiddenLinesComesBackToItsStart()
		{
			Vertex p = new Vertex(0, 0, 0), q = new Vertex(10, 0, 0), r = new Vertex(10, 10, 0);
			Edge pq = Connect(p, q), qr = Connect(q, r), rp = Connect(r, p);
			pq.SetVisible(false); qr.SetVisible(false); rp.SetVisible(false);
			// p, q and r are joined only by hidden edges; going on from p along pq around the ring
			// returns p.
			Assert.Same(p, new GraphIterator().NextVertex(p, pq));
		}
	}
}
