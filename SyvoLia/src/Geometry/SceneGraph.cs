/*
 * Keeps one drawing as a graph of vertices and edges, plus the sections, stations, images, layers,
 * block models and vehicles placed on it. Adding or removing a section or station goes through
 * log, which sets the modified flag and hands a SceneEvent to manager, which is this graph itself,
 * so Notify raises the matching event. Loading runs the serialization constructor, which reads
 * versions 1 to 9 and sends version 9 through the owned-data Deserialize. The loaded elements are
 * then relinked by SetReferences. InitCollections gives a graph its nested defaults and selection
 * graphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using Framework.Serialization;
using SyvoLia.Baseclasses;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PelviNor 
{
   /// <summary>
   /// Implements both ISerializable, through the protected constructor and GetObjectData, and
   /// IOwnedDataSerializable, through SerializeOwnedData and DeserializeOwnedData over a
   /// SerializationWriter and SerializationReader.
   /// </summary>
   [System.Serializable()]
	public class SceneGraph : SceneManager, ISerializable, IOwnedDataSerializable
	{

		/// <summary>
		/// The vertices and edges of the drawing. The code reads them by position (scene[i]) and by
		/// ID (ContainsKey, TryGetValue). It also looks them up by coordinate with
		/// IndexOfCoordinate and enumerates them as key/value pairs.
		/// </summary>
		protected ElementList scene = new ElementList();
		/// <summary>
		/// Written by the owned-data Serialize only when not null, and read back only by
		/// Deserialize version 2. Clear sets it to null.
		/// </summary>
		public System.Collections.Generic.List<LayerInfo> LayerInfoFromFileList;
               
        /// <summary>
        /// Used by GetThoroughfare to step from an intersection along an edge. InitCollections
        /// replaces it, and Iterator returns it.
        /// </summary>
        private GraphIterator iter    = new GraphIterator();

		/// <summary>
		/// Entries are cast to Section by every reader here. Add, RemoveSection and the SetSections
		/// overloads replace or change the list.
		/// </summary>
		protected ArrayList sections;
		/// <summary>
		/// Entries are cast to MovingObject in GetObject and to Section in SetReferences and
		/// ResetBeforeSave, so each entry has to satisfy both casts.
		/// </summary>
		protected ArrayList stations;
		/// <summary>
		/// Stays null until GetVehicles creates it or a load sets it, so every direct use here
		/// checks for null first.
		/// </summary>
		protected List<MovingObject> vehicles = null;
		/// <summary>
		/// Public lock exposed also through Threadlock. Nothing in this class acquires it.
		/// </summary>
		public ReaderWriterLock threadlock = new ReaderWriterLock();
        /// <summary>
        /// Filled by InitCollections. Initialised tests it for null, and Clear empties it together
        /// with this graph.
        /// </summary>
        private SceneGraph selection  = null;
        /// <summary>
        /// The surroundings. Entries are cast to MovingObject in GetImageAt and to Section in
        /// ResetBeforeSave.
        /// </summary>
        private ArrayList  image_objects;
        /// <summary>
        /// Layer objects. After a load it may hold whatever the stream held, including null, which
        /// GetLayerCount reports as -1.
        /// </summary>
        public ArrayList layers;
		//our approach was to make the objects defaults inside sceneGraph,
		//and not to access the drawing defaults which we might have
		//wanted to enfoce afterwards (to keep the drawing error free)
        //drawing defaults would then have to be moved to this class.
		private SceneGraph defaults  = null;
        //distance from you at which to draw buildings when on ground level

        public double near_field = 0;
        /// <summary>
        /// Set to true by every logged change. It is read and written through the ContentChanged
        /// overloads and saved with the graph.
        /// </summary>
        private bool modified;

        /// <summary>
        /// Creates empty collections and points manager at this object, so log's notifications come
        /// back to this graph's Notify. Only the public constructor passes true. The nested graphs
        /// made in InitCollections pass false, which stops the nesting after one level.
        /// </summary>
        private SceneGraph(bool initialise) {
            scene       = new ElementList();
            sections    = new ArrayList();
            stations    = new ArrayList();
            image_objects     = new ArrayList();
            layers      = new ArrayList();
            manager     = this;

			if(initialise)
				InitCollections();
        }

		/// <summary>
		/// Same value as SectionCount.
		/// </summary>
		public int sectionCount {
			get { return GetSectionCount(); }
		}

		/// <summary>
		/// Templates new sections are made from: design and animation, undeveloped and developed.
		/// </summary>
		public static Section SectionUndevelopedDesign, SectionDevelopedDesign, SectionUndevelopedAnimation, SectionDevelopedAnimation;

		/// <summary>
		/// Set when the look of the scene changed and the views must redraw.
		/// </summary>
		public bool VisualChange;
		/// <summary>
		/// Kept apart from stations. Clear does not empty it, and neither serialization path writes
		/// it.
		/// </summary>
		private List<MovingObject> blockModels = new List<MovingObject>();
		/// <summary>
		/// Maps each marked object to the colour it had before its first MarkDestination, so
		/// ClearDestinations can give it back.
		/// </summary>
		private Dictionary<MovingObject, float[]> destinations = new Dictionary<MovingObject, float[]>();

		public int SectionCount {
			get { return sections.Count; }
		}

		public int LayerCount {
			get { return layers.Count; }
		}

		public int BlockModelCount {
			get { return blockModels.Count; }
		}

		public bool ContainsSections {
			get { return sections.Count > 0; }
		}

		public bool ContainsInstallations {
			get { return stations.Count > 0; }
		}

		public bool ContainsSurroundings {
			get { return image_objects.Count > 0; }
		}

		public bool ContainsBlockModels {
			get { return blockModels.Count > 0; }
		}

		public bool ContainsVehicles {
			get { return vehicles != null && vehicles.Count > 0; }
		}

		public bool ContainsSection(Section section) {
			return sections.Contains(section);
		}

		public bool ContainsSection(string name) {
			foreach (Section section in sections)
				if (section.Name == name) return true;
			return false;
		}

		public bool ContainsBlockModel(MovingObject blockModel) {
			return blockModels.Contains(blockModel);
		}

		public void AddBlockModel(MovingObject blockModel) {
			blockModels.Add(blockModel);
		}

		public void RemoveBlockModel(MovingObject blockModel) {
			blockModels.Remove(blockModel);
		}

		public MovingObject GetBlockModelAt(int index) {
			return blockModels[index];
		}

		public void ClearBlockModels() {
			blockModels.Clear();
		}

		public void AddVehicle(MovingObject vehicle) {
			GetVehicles().Add(vehicle);
		}

		public void RemoveVehicle(MovingObject vehicle) {
			GetVehicles().Remove(vehicle);
		}

		public MovingObject GetVehicleAt(int index) {
			return GetVehicles()[index];
		}

		/// <summary>
		/// Draws an object in a destination colour until ClearDestinations gives back its own.
		/// </summary>
		public void MarkDestination(float[] colour, MovingObject destination) {
			// Only the first mark stores a colour. If an object starts red and is marked blue and
			// then green, red stays stored, and ClearDestinations turns it red again.
			if (!destinations.ContainsKey(destination)) destinations[destination] = destination.Colour;
			destination.Colour = colour;
			VisualChange = true;
		}

		/// <summary>
		/// Restores every stored colour before emptying the map, so a later mark stores the
		/// object's current colour again.
		/// </summary>
		public void ClearDestinations() {
			foreach (KeyValuePair<MovingObject, float[]> d in destinations)
				d.Key.Colour = d.Value;
			destinations.Clear();
			VisualChange = true;
		}

		/// <summary>
		/// Counts stations, the same list GetObjects returns, not all scene elements.
		/// </summary>
		public int ObjectCount {
			get { return stations.Count; }
		}

		/// <summary>
		/// The public constructor always builds the nested defaults and selection graphs.
		/// </summary>
		public SceneGraph() : this(true) {
			
		}

		/// <summary>
		/// The defaults graph gets its own defaults and selection, so it reports Initialised as
		/// true. The selection graph gets neither, so its selection stays null.
		/// </summary>
		public void InitCollections() {
			iter = new GraphIterator();
			defaults  = new SceneGraph(false);
			selection = new SceneGraph(false);
			defaults.defaults  = new SceneGraph(false);
			defaults.selection = new SceneGraph(false);
		}

		/// <summary>
		/// A graph built by the serialization constructor has selection null, so this returns false
		/// until InitCollections is called.
		/// </summary>
		public bool Initialised() {
			return selection != null;
		}

		//section(s) handling

		public virtual void AddSection(SceneElement section) {
			// The SectionAdd event also sets the modified flag through log.
			sections.Add(section);
			log(new SceneEvent(SectionAdd, section));
		}

		public bool ContainsSection() {
			return sections.Count > 0;
		}

		public Section GetSection(int index) {
			return (Section)sections[index];
		}

		//finds the section of an edge in a graph
		public Section GetSectionAt(Graph[] elements) {
			// Only edges are checked. The first edge that carries a section decides the result,
			// and vertices are skipped even when they have a section.
			for(int i=0, count = elements.Length; i<count; i++)
				if(elements[i] is Edge && elements[i].section != null)
					return elements[i].section;
			return null;
		}

		//returns a section that has the segment contained,
		//null if not found
		public Section GetSectionAt(Section segment) {
			 // Searches only top-level sections for a SegmentedSection holding the segment.
			 // Segment uses this to find a segment's parent before splitting it.
			 for(int i=0, count = GetSectionCount(); i<count; i++) {
				 Section section = GetSection(i);
				if(section is SegmentedSection && ((SegmentedSection)section).Contains(segment))
					return section;
			 }
			 return null;
		}

		public int GetSectionCount() {
			return sections.Count;
		}

		public ArrayList GetSections() {
			return sections;
		}

		/// <summary>
		/// Replaces the section list with a new ArrayList built from the argument. No event is
		/// logged and the modified flag is not set.
		/// </summary>
		public void SetSections(List<Section> sections) {
			SetSections(new ArrayList(sections));
		}

		/// <summary>The section that is a SectionData with the given Guid, or null.</summary>
		public Section FindSection(Guid id) {
			// Sections that are not SectionData are skipped. The first Guid match wins.
			foreach (Section s in sections)
				if (s is SectionData && ((SectionData)s).GUID == id) return s;
			return null;
		}

		/// <summary>The object or surrounding that is a SectionData with the given Guid, or null.</summary>
		public SceneElement FindItem(Guid id) {
			// Searches stations first and then images, and returns the first SectionData match.
			// Sections are not searched.
			foreach (ArrayList list in new ArrayList[] { stations, image_objects })
				foreach (SceneElement e in list)
					if (e is SectionData && ((SectionData)e).GUID == id) return e;
			return null;
		}

		/// <summary>The section with the given ID, or null.</summary>
		public Section GetSectionBy(int id) {
			// Compares the integer ID. The first match wins.
			foreach (Section s in sections)
				if (s.ID == id) return s;
			return null;
		}

		public ReaderWriterLock Threadlock {
			get { return threadlock; }
		}

		public bool ContainsDrawingElements {
			get { return scene.Count > 0; }
		}

		public bool ContainsGraphElement(Graph element) {
			// Tests by the element's ID, not by reference, so another element with the same ID
			// also counts as present.
			return scene.ContainsKey(element.ID);
		}

		/// <summary>Whether some graph element, section or layer is hidden.</summary>
		public bool HasInvisibleParts {
			get {
				// A scene element that is either invisible or disabled counts as hidden. Sections
				// count only through their Visible flag, and layers are not examined.
				for (int i = 0; i < scene.Count; i++)
					if (!scene[i].IsVisible() || !scene[i].IsEnabled()) return true;
				foreach (Section s in sections)
					if (!s.Visible) return true;
				return false;
			}
		}


		/// <summary>
		/// Returns one entry per connected edge that has a section. For a SegmentedSection it
		/// returns the segment holding that edge, otherwise the section itself. A section touched
		/// by two edges therefore appears twice.
		/// </summary>
		public ArrayList GetSegmentsAt(Vertex intersection) {
			ArrayList result = new ArrayList();
			// Each connection is cast to Edge, so a vertex's connections must be edges.
			for(int i=0, count = intersection.connections.Count; i<count; i++) {
				Edge   segment = (Edge)intersection.connections[i];
				Section section = segment.section;
				if(section != null) {
					if(section is SegmentedSection)
						result.Add(((SegmentedSection)section).GetSegmentAt(segment));
					else result.Add(section);
				}
			}
			return result;
		}


		/// <summary>
		/// Returns pairs of sections that run straight through the intersection. Two segments form
		/// one pair, and zero or one segments give an empty list. With three or more, the
		/// directions of the edges are compared. The pair whose angle is smallest wins, ties are
		/// all kept, and a strictly smaller angle discards the earlier pairs.
		/// </summary>
		public ArrayList GetThoroughfare(Vertex intersection, ArrayList connected_Segments) {
			ArrayList result = new ArrayList();
			int size = connected_Segments.Count;
			switch(size) {
				case 2:{
					result.Add(
						new Section[] {
							(Section)connected_Segments[0],
							(Section)connected_Segments[1]
						}
					);
				}
				break;
				// A dead end or a lone segment has no way through.
				case 1: break;
				case 0:break;
				default: {
					// Indexed like connected_Segments. An entry holds the far coordinate of that
					// segment's edge once it has been seen, so each pair of edges is compared
					// once, when the later of the two is processed.
					double[][] points = new double[size][];
					VectorTransforms space = VectorSpace.LinearAlgebra();
					// A value of -1 means no angle has been recorded yet.
					double smallest    = -1;
					Logging.WriteLine("intersection: " + intersection.handle);
					for(int i=0, count = intersection.connections.Count; i<count; i++) {
						Graph  connection	= (Graph)intersection.connections[i];
						Logging.WriteLine("    evaluating: " + connection.handle);
						int foundID = -1;
						// Finds which of the given segments contains this edge. The first match is
						// taken.
						for(int j=0; j < size && foundID < 0; j++) {
							if(((Section)connected_Segments[j]).Contains(connection))
								foundID = j;
						}
						// Edges whose segment is not among connected_Segments take no part in the
						// comparison.
						if(foundID < 0) {
							Logging.WriteLine("        no comparison");
							continue;
						} else Logging.WriteLine("        comparing angles");
						// The coordinate of the vertex that iter.NextVertex yields from the
						// intersection along this edge.
						double[] other     = iter.NextVertex(intersection, (Edge)connection).coord;
						points[foundID]	   = other;
						// axis points from the far vertex towards the intersection. A small angle
						// to another segment's outward direction means that segment carries
						// straight on. At a T junction where A and B are opposite, processing B
						// gives an angle of 0 to A, while C gives 90 degrees to both, so the only
						// pair returned is {A, B}.
						double[]   axis	   = space.Sub(intersection.coord, other);
						Logging.WriteLine("        length: " + space.Abs(axis));
						for(int j=0; j<size; j++) {
							if(j==foundID) continue;
							if(points[j] == null) continue;
							double[]   line = space.Sub(points[j], intersection.coord);
							double    angle = space.Angle(axis, line);
							Logging.WriteLine("        angle: " + space.Degree(angle) + " degrees");
							// Covers both the first angle and any angle no larger than the best so
							// far. Only a strictly smaller angle clears the earlier pairs.
							if(smallest < 0.0 || angle <= smallest) {
								if(smallest < 0.0 || angle <  smallest) {
									Logging.WriteLine("            smallest angle found");
									if(angle < smallest) {
										Logging.WriteLine("            clearing previous thoroughfare");
										result.Clear();
									}
									smallest = angle;
								}
								Section[] thoroughfare =
									new Section[] {
											(Section)connected_Segments[j],
											(Section)connected_Segments[foundID]
									};
								// Stored as {earlier segment, current segment}. Equal angles add
								// further pairs to the list.
								result.Add(thoroughfare);
								Logging.WriteLine("            new thoroughfare: " + thoroughfare[0].description + ", " + thoroughfare[1].description);
							}
						}
					}
					break;
				}
			}
			return result;
		}

		public void InvalidateSectionAt(Vertex v) {
			// Acts only on a vertex that joins exactly two edges of the same section, the case
			// where the vertex lies inside one section.
			if(v.connections.Count == 2) {
				Edge a = ((Edge)v.connections[0]);
				Edge b = ((Edge)v.connections[1]);
				if(a.section == b.section)
					a.section.Invalidate();
			}
		}

		/// <summary>
		/// Calls Invalidate on every section.
		/// </summary>
		public void InvalidateSections() {
			for(int i=0, count = GetSectionCount(); i<count; i++)
				GetSection(i).Invalidate();
		}

		/// <summary>
		/// Logs the removed element, which is read from the list before RemoveAt.
		/// </summary>
		public virtual void RemoveSection(int section) {
			SceneElement removed = (SceneElement)sections[section];
			sections.RemoveAt(section);
			log(new SceneEvent(SectionRemove, removed));
		}

		/// <summary>
		/// ArrayList.Remove does nothing when the section is absent. The SectionRemove event is
		/// logged in either case.
		/// </summary>
		public virtual void RemoveSection(SceneElement section) {
			sections.Remove(section);
			log(new SceneEvent(SectionRemove, section));
		}
                
		public void Reset() {
		}

        #region copied
        /// <summary>
        /// With all_new_segments, the section list is rebuilt from each SegmentedSection's
        /// ResetSegments, and the method returns before the colour step. Otherwise, if subdivide is
        /// set, the segments are split at the positions of stations. In that second path every
        /// segmented section then hands its colour and Type to its segments.
        /// </summary>
        public void Segment(bool subdivide, bool all_new_segments) {
			//if all_new_segments are true the old
			//segments are ignored and new segments
			//are created with higher resolution
			if(all_new_segments) {
				if(subdivide) {
					//ensure marker vertices are not part
					//of any segment.
					for(int i=0, count=GetObjects().Count; i<count; i++) {
						// Each station must have a space. Positions that are not endpoints,
						// intersections or section boundaries are opened.
						Vertex v = GetObject(i).GetSpace().GetPosition();
						if(v != null && !v.IsEndpoint() && !v.IsIntersection() && !v.IsSectionBoundary())
							v.Open();
						}
				}
				// Sections that are not SegmentedSection are copied over unchanged.
				ArrayList updates = new ArrayList();
				for(int i=0, count=GetSectionCount(); i<count; i++) {
					Section section = GetSection(i);
					if(section is SegmentedSection) {
						ArrayList segmented = ((SegmentedSection)section).ResetSegments();
						updates.AddRange(segmented);
					} else updates.Add(section);
				}
				// Replaces the section list without logging events.
				SetSections(updates);
				return;
			} else
			//the algorithms uses the marker vertices to subdivide
			//the sections in the layout. markers not in any section
			//are ignored
			if(subdivide) {
				ArrayList updates  = new ArrayList();
				// Kept parallel to updates. vertices[i] holds the station positions that lie in
				// updates[i]. For example, stations P1 and P2 on segment S and P3 on T give
				// updates [S, T] and vertices [[P1, P2], [P3]].
				ArrayList vertices = new ArrayList();
				for(int i=0, count=GetObjects().Count; i<count; i++) {
					Vertex position = GetObject(i).GetSpace().GetPosition();
					if(position != null) {
						// Needs a non-null section that is a SegmentedSection at every station
						// position. The cast or the SegmentOf call throws otherwise.
						SegmentedSection  section = (SegmentedSection)position.section;
						Section           segment = section.SegmentOf(position);
						if(segment != null) {
							ArrayList positions;
							int index = updates.IndexOf(segment);
							if(index < 0) {
								updates.Add(segment);
								positions = new ArrayList();
								vertices.Add(positions);
							} else positions = (ArrayList)vertices[index];
							positions.Add(position);
						}
					}
				}
				for(int i=0, count=updates.Count; i<count; i++) {
					Section section     = (Section)updates[i];
					ArrayList positions = (ArrayList)vertices[i];
					// The segment's parent is looked up among the top-level sections with
					// GetSectionAt.
					SegmentedSection parent = (SegmentedSection)GetSectionAt(section);
					ArrayList replaced  = parent.SegmentAt(section, positions);
					// Each piece created by the split records the ID of the segment it came from.
					for(int j=0; j<replaced.Count; j++)
						((Section)replaced[j]).CreatedFromID = section.ID;
				}
			}
			//now reinforce the coloring!
			for(int i=0, count=GetSectionCount(); i<count; i++) {
				Section section = GetSection(i);
				// Sections that are not yet segmented keep their own colour, and no copy is made.
				if(section is SegmentedSection && ((SegmentedSection) section).IsSegmented()) {
					float[]   colour = ((SectionGraphics)section.GetDrawingGraphics()).GetColour();
					ArrayList segment = ((SegmentedSection)section).GetSegments();
					for(int j=0, size=segment.Count; j<size; j++) {
						((SectionGraphics)((Section)segment[j]).GetDrawingGraphics()).SetColour(colour);
						((Section)segment[j]).Type   = section.Type;
					}
				}
			}
		}

		/// <summary>
		/// Replaces an entry without logging events.
		/// </summary>
		public void SetSection(int index, SceneElement section) {
			this.sections[index] = section;
		}

		/// <summary>
		/// Takes the given list as is, so later changes by the caller show up in this graph. No
		/// event is logged.
		/// </summary>
		public void SetSections(ArrayList sections) {
			this.sections = sections;
		}

		public void ValidateSectionContent() {
			int count = GetSectionCount();
			// Each section is validated against its own copy of the scene list.
			for(int i=0; i<count; i++)
				GetSection(i).ValidateSectionContent(GetGraph().Clone());

			//we remove scene elements that are not contained in a section
			ArrayList remove = (ArrayList)GetGraph().Clone();
			count = remove.Count;
			for(int i=0; i<count; i++) {
				Graph element = (Graph)remove[i];
				// RemoveGraph acts only on edges. A vertex without a section therefore stays
				// unless removing one of its edges drops it.
				if(element.section == null)
					RemoveGraph(element);
			}
			// Runs last so that sections emptied by the steps above are removed.
			ValidateSections();
		}

		public void ValidateSections() {
			// Walks backwards so that RemoveSection(i) does not shift the sections still to be
			// visited.
			for(int i= GetSectionCount() - 1; i>= 0; i--) {
				Section section = GetSection(i);
				// Each empty section is removed through RemoveSection, which raises SectionRemove.
				if(section.IsEmpty()) {
					Console.WriteLine("    " + section.description + " is removed.");
					int elements = section.GetElementCount();
					if(elements > 0)
						Console.WriteLine("        With " + elements + " vertices still there!");
					RemoveSection(i);
					continue;
				} else if(section.Validate()) {
					log(new SceneEvent(SectionUpdate, section));
				}
			}
		}
    #endregion

        #region mining operation specific

		//station(s) handling

		public virtual void AddObject(SceneElement station) {
			// Logs ObjectAdd, which sets the modified flag and raises objectAdded.
			stations.Add(station);
			log(new SceneEvent(ObjectAdd, station));
		}

		public bool ContainsObject() {
			return stations.Count > 0;
		}

		/// <summary>
		/// The cast throws if the entry is not a MovingObject.
		/// </summary>
		public MovingObject GetObject(int index) {
			return (MovingObject)stations[index];
		}

		/// <summary>
		/// Returns the first station for which IsPositionedAt(v) holds, or null.
		/// </summary>
		public MovingObject GetObjectAt(Vertex v) {
			for(int i=0, count = stations.Count; i<count; i++)
				if(GetObject(i).IsPositionedAt(v))
					return GetObject(i);
			return null;
		}

		public ArrayList GetObjects() {
			return stations;
		}

		/// <summary>
		/// Every station must have a space, because each station's position is read.
		/// </summary>
		public System.Collections.Generic.List<MovingObject> GetObjectsAt(Section section) {
			System.Collections.Generic.List<MovingObject> objects = new System.Collections.Generic.List<MovingObject>();
			for(int i=0, count = stations.Count; i<count; i++)
				if(section.Contains(GetObject(i).GetSpace().GetPosition()))
					objects.Add(GetObject(i));
			return objects;
		}

		/// <summary>
		/// Logs the element read before RemoveAt.
		/// </summary>
		public virtual void RemoveObject(int station) {
			SceneElement removed = (SceneElement)stations[station];
			stations.RemoveAt(station);
			log(new SceneEvent(ObjectRemove, removed));
		}

		public virtual void RemoveObject(SceneElement station) {
			// Unlike RemoveSection(SceneElement), this logs only when the station was found.
			int index = stations.IndexOf(station);
			if(index >= 0) {
				stations.RemoveAt(index);
				log(new SceneEvent(ObjectRemove, station));
			}
		}

		/// <summary>
		/// Replaces the list without logging events.
		/// </summary>
		public void SetObjects(ArrayList stations) {
			this.stations = stations;
		}

		/// <summary>
		/// Walks backwards because RemoveObject(i) shifts later indices. Each removal logs
		/// ObjectRemove.
		/// </summary>
		public void ValidateObjects() {
			for(int i=stations.Count - 1; i >= 0; i--) {
				MovingObject station = GetObject(i);
				// The test is Contains by element, so a vertex with the same coordinates that is
				// not in the scene still counts as absent.
				if(!scene.Contains(station.GetSpace().GetPosition()))
					RemoveObject(i);
			}
		}

		/// <summary>
		/// Creates the list on first use, so AddVehicle, RemoveVehicle and GetVehicleAt never see
		/// null.
		/// </summary>
		public List<MovingObject> GetVehicles() {
			if(vehicles == null)
				vehicles = new List<MovingObject>();
			return vehicles;
		}

		//image(s) handling
        public void AddImage(SceneElement floating_object) {
            // Image changes are not logged, so no event fires and the modified flag is left
            // unchanged.
            image_objects.Add(floating_object);
        }

        public void ClearImages() {
            image_objects.Clear();
        }

        public bool ContainsImage() {
            return image_objects.Count > 0;
        }

        public MovingObject GetImageAt(int index) {
            return (MovingObject)image_objects[index];
        }

        public ArrayList GetImages() {
            return image_objects;
        }

        public void RemoveImage(SceneElement floating_object) {
            image_objects.Remove(floating_object);
        }

        /// <summary>
        /// Reads the entry before removing it, so the caller receives the removed object.
        /// </summary>
        public MovingObject RemoveImageAt(int index) {
            MovingObject result = GetImageAt(index);
            image_objects.RemoveAt(index);
            return result;
        }
                
        //Layer(s) handling
        public void AddLayer(Layer layer)
        {
            // Layer changes are not logged.
            layers.Add(layer);
        }

        public Layer GetLayerAt(int index)
        {
            return (Layer)layers[index];
        }

        public int GetLayerCount()
        {
            // Returns -1 rather than throwing when layers is null, unlike LayerCount, which reads
            // layers.Count directly.
            if (layers == null)
                return -1;
            return layers.Count;
        }

        public ArrayList GetLayers()
        {
            return layers;
        }

        public void RemoveLayer(Layer layer)
        {
            layers.Remove(layer);
        }

        //graph handling
        public void AddGraph(IList graph)
        {
            // Two passes. Vertices come first, so that every edge in the second pass finds
            // predecessor copies on its end vertices. Entries that are neither Vertex nor Edge are
            // ignored.
            int count = graph.Count;
			for (int i = 0; i < count; i++) {
                if (graph[i] is Vertex) {
                    Vertex v = (Vertex)graph[i];
                    // Builds a separate copy of the vertex with the same coordinates, handle and
                    // layerID. The copy is not added to scene.
                    v.predecessor = new Vertex(v.coord[0], v.coord[1], v.coord[2]);
                    v.predecessor.handle = v.handle;
                    v.predecessor.layerID = v.layerID;
                    scene.Add(v);
                }
            }

            for (int i = 0; i < count; i++)
            {
                if (graph[i] is Edge)
                {
                    Edge e = (Edge)graph[i];
                    Vertex v1 = e.begin;
                    Vertex v2 = e.end;
                    // Joins the predecessor copies of the two end vertices. An end vertex that was
                    // not in this list keeps whatever predecessor it already had.
                    e.predecessor = new Edge((Vertex)v1.predecessor, (Vertex)v2.predecessor);
                    e.predecessor.handle = e.handle;
                    e.predecessor.layerID = e.layerID;
                    ((Vertex)v1.predecessor).connections.Add(e.predecessor);
                    ((Vertex)v2.predecessor).connections.Add(e.predecessor);
                    scene.Add(e);
                } 
            }
        }    

		/// <summary>
		/// Adds the elements as they are, without predecessor copies.
		/// </summary>
		public void AddGraph(Graph[] graph) {
			for(int i=0, count = graph.Length; i<count; i++)
				scene.Add(graph[i]);
		}

        public void AddGraph(Graph graph)
        {
            scene.Add(graph);
        }

		public void AddGraphElement(Edge e) {
			// Endpoints are added only when absent. In scene the order becomes begin, then the
			// edge, then end.
			if(!scene.Contains(e.begin))
				scene.Add(e.begin);
			scene.Add(e);
			if(!scene.Contains(e.end))
				scene.Add(e.end);
		}

		/// <summary>
		/// Compares element by element by reference, so equal lengths and the same order are both
		/// needed.
		/// </summary>
		private bool equals(Graph[] section1, Graph[] section2) {
			if(section1.Length != section2.Length) return false;
			for(int i=0, count = section1.Length; i<count; i++)
				if(section1[i] != section2[i]) return false;
			return true;
		}

		/// <summary>
		/// A vertex with zero or one connections is a boundary. A vertex with more connections is
		/// one when any of its edges lies outside the vertex's own section, and it is added at most
		/// once.
		/// </summary>
		public ArrayList GetBoundary() {
			ArrayList all = GetGraph().Clone();
			ArrayList boundary = new ArrayList();

			for(int i=0, count = all.Count; i<count; i++) {
				Graph o = (Graph)all[i];
				if(o is Vertex) {
					Vertex v = (Vertex)o;
					int connections = v.connections.Count;
					if(connections > 1) {
						bool add = true;
						for(int j=0; j<connections && add != false; j++) {
							// For vertices with more than one connection, v.section must not be
							// null.
							if(!v.section.Contains((Edge)v.connections[j])) {
								add = false;
								boundary.Add(v);
							}
						}
					} else boundary.Add(v);
					
				}
			}
			return boundary;
		}

        public ElementList GetGraph()
        {
            return scene;
        }
        
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public Graph GetGraph(Guid id) {
            Graph g;
            return scene.TryGetValue(id, out g) ? g : null;
        }

        public Graph[] GetGraph(Guid[] ids) {
            // Unknown IDs produce null entries in the result.
            return Array.ConvertAll(ids, GetGraph);
        }

        /// <summary>
        /// Acts only when the ID is known. Like RemoveGraph(Graph), it removes only edges.
        /// </summary>
        public void RemoveGraph(Guid id) {
            Graph g = GetGraph(id);
            if (g != null) RemoveGraph(g);
        }

        public Graph GetGraph(int index) {
            return scene[index];
        }
        
        /// <summary>
        /// Reads by position, so an index outside the list throws.
        /// </summary>
        public Graph[] GetGraph(int[] index) {
			int count = index.Length;
            Graph[] graph = new Graph[count];
            for (int i = 0; i < count; i++)
                graph[i] = scene[index[i]];
            return graph;
        }

        /// <summary>
        /// Collects the elements of the given sections in order. Open() decides whether an element
        /// is taken.
        /// </summary>
        public Graph[] GetGraphElements(ArrayList sections) {
            List<Graph> graph = new List<Graph>();
            int count = sections.Count;
            for (int i =0; i < count; i++) {
                Section section = (Section)sections[i];
                int elements = section.GetElementCount();
                for (int j = 0; j < elements; j++) {
                    Graph   element = section.GetElementAt(j);
                    if(element.Open()) 
                        graph.Add(element);
                }
            }
            // Every collected element is closed again before it is returned, undoing the Open
            // state set during collection.
            int position = graph.Count;
            Graph[] result = new Graph[position];
            for (int i = 0; i < position; i++) {
                Graph element = graph[i];
                element.Close();
                result[i]    = element;
            }
            return result;
        }

        /// <summary>
        /// A null id collects elements whose handle is null. Any other id is matched with string
        /// Equals against each handle.
        /// </summary>
        public ArrayList GetHandle(string id) {
           int count = GetGraph().Count;
            ArrayList handles = new ArrayList();
            if (id == null) {
                for (int i = 0; i < count; i++) {
                    if (GetGraph(i).handle == null)
                        handles.Add(GetGraph(i));
                }
            } else { 
                for (int i = 0; i < count; i++) {
                    if (id.Equals(((Graph)GetGraph(i)).handle))
                        handles.Add(GetGraph(i));
                }
            }
            return handles;
        }

        /// <summary>
        /// Only vertices for which IsIntersection holds are collected.
        /// </summary>
        public ArrayList GetIntersections() {
            ArrayList intersections = new ArrayList();
            for(int i=0, size = GetGraph().Count; i<size; i++) {
                Graph v = GetGraph(i);
                if(v is Vertex && ((Vertex)v).IsIntersection())
					intersections.Add(v);
            }
            return intersections;
        }

		public ArrayList GetIntersections(Section section) {
			return section.GetIntersections();
		}

		/// <summary>
		/// MergeGraph with elements closer than tolerance taken as one.
		/// </summary>
		public ElementList MergeGraph(IList graph, double tolerance) {
			// Coordinate.Tolerance is static, so every user of it sees the new value until the
			// finally block restores it, even if the merge throws.
			double saved = Coordinate.Tolerance;
			Coordinate.Tolerance = tolerance;
			try {
				return new ElementList(MergeGraph(new ArrayList(graph)));
			} finally {
				Coordinate.Tolerance = saved;
			}
		}

		/// <summary>
		/// Merges only edges. An edge already present at the same coordinates is dropped and
		/// unhooked from its vertices. Otherwise its ends are added, or replaced by scene vertices
		/// at the same coordinates. For an incoming edge A-B where scene already holds a vertex at
		/// B, A and the edge are added and the edge is rewired to the existing vertex, giving the
		/// result [A, edge].
		/// </summary>
		public ArrayList MergeGraph(ArrayList graph) {
              ElementList mergedGraph = new ElementList();
              for (int i = 0; i < graph.Count; i++) {
                if (graph[i] is Edge)
                {
                    Edge e = (Edge)graph[i];
                    int index = scene.IndexOfCoordinate(e);
                    if (index < 0) {
                        index = scene.IndexOfCoordinate(e.begin);
                        if (index < 0)
                        {
                            scene.Add(e.begin);
                            mergedGraph.Add(e.begin);
                        }
                        else if (e.begin != scene[index])
                            e.Replace(e.begin, (Vertex)scene[index]);

                        scene.Add(e);
                        mergedGraph.Add(e);

                        index = scene.IndexOfCoordinate(e.end);
                        if (index < 0)
                        {
                            scene.Add(e.end);
                            mergedGraph.Add(e.end);
                        }
                        else if (e.end != scene[index])
                            e.Replace(e.end, (Vertex)scene[index]);
                    } else {
                        // The dropped edge is taken out of both endpoints' connection lists so
                        // that they no longer refer to it.
                        e.begin.connections.Remove(e);
                        e.end.connections.Remove(e);
                    }
                } 
            }
            // Returns a copy holding only the elements this call added to scene.
            return mergedGraph.Clone();
        }
        
        /// <summary>
        /// Scales every scene vertex's coordinates in place. With unit_length 0.5, the point (2, 3,
        /// 0) becomes (1, 1.5, 0). Predecessor copies and station positions that are not in scene
        /// keep their values.
        /// </summary>
        public void NormaliseGraph(float unit_length)
        {
            for (int i = 0; i < scene.Count; i++)
            {
                if (scene[i] is Vertex)
                {
                    double[] p = ((Vertex) scene[i]).coord;
                    p[0] = p[0] * unit_length;
                    p[1] = p[1] * unit_length;
                    p[2] = p[2] * unit_length;
                }
            }
        }
        
        private Vertex originalMatch(Vertex v) {
        	return null;
        }
        
        public void RemoveGraph(IList graph) {
            int count = graph.Count;
            for (int i = 0; i < count; i++)
                RemoveGraph((Graph)graph[i]);
        }
        
        public void RemoveGraph(Graph[] graph) {
            int count = graph.Length;
            for (int i = 0; i < count; i++) 
                RemoveGraph(graph[i]);
        }
        
        /// <summary>
        /// Removes by position without touching any connection lists.
        /// </summary>
        public void RemoveGraph(int graph) {
            scene.RemoveAt(graph);
        }

        /// <summary>
        /// Only edges are acted on, so passing a vertex does nothing.
        /// </summary>
        public void RemoveGraph(Graph u) {
            if (u is Edge)
            {
                scene.Remove(u);
                Edge e = (Edge) u;
                Vertex v1 = e.begin;
                if (v1 != null)
                {
                    // A vertex still used by other edges keeps its place and only loses this edge.
                    // A vertex with this as its last edge is removed from scene, but its
                    // connection list still names the edge.
                    if (v1.connections.Count > 1)
                        v1.connections.Remove(e);
                    else
                        scene.Remove(v1);
                }
                Vertex v2 = e.end;
                if (v2 != null)
                {
                    if (v2.connections.Count > 1)
                        v2.connections.Remove(e);
                    else
                        scene.Remove(v2);
                }
            }
        }

        /// <summary>
        /// Clear empties sections, stations, vehicles, images and the selection as well, and logs
        /// DrawingReset, so this resets more than the graph.
        /// </summary>
        public void SetGraph(IList graph)
        {
            Clear();
            AddGraph(graph);
        }
        
        /// <summary>
        /// Three passes. The first removes repeated references, the second removes bad edges, and
        /// the third repairs each vertex's connections. Every removal is printed to the console.
        /// </summary>
        private void validateDrawingContent()
        {
            int count = scene.Count;
            for (int i = 0; i < count; i++)
            {
                Graph g = scene[i];
                // Compares each element with every later one by reference, so the cost grows with
                // the square of the scene size.
                for (int j = i + 1; j < count; j++)
                {
                    if (scene[j] == g)
                    {
                    	Graph e = g;
                    	string section = null;
                    	if(e.section == null)
                    		section = "unknown Section";
                    	else
                    		section = "Section " + e.section.description;
                        if (g is Vertex)
                            Console.WriteLine("Removed multiple occurrences of the Vertex \"" + e.handle + "\" at " + section + ".");
                        else
                            Console.WriteLine("Removed multiple occurrences of the Edge \"" + e.handle + "\" at " + section + ".");
                        scene.RemoveAt(j);
                        // Both counters step back so that the element shifted into slot j is
                        // checked, and the loop bound follows the shorter list.
                        j--;
                        count--;
                    }
                }
            }
            
            // The later passes iterate over this snapshot because RemoveGraph changes scene.
            ArrayList graph = (ArrayList) scene.Clone();
            count = graph.Count;
            for (int i = 0; i < count; i++)
            {
                if (graph[i] is Edge) {
                    Edge e = (Edge) graph[i];
                    Section section = e.section;
                    string sectionName = null;
                    if(section == null)
                    	sectionName = "unknown Section";
                    else
                    	sectionName = "Section " + section.description;
                    bool   remove  = false;
                    if(e.begin == null || e.end == null) {
                        Console.WriteLine("Removed the invalid Edge \"" + e.handle + "\" at " + sectionName + ".");
                        remove = true;
                    }
                    else if(e.begin == e.end) {
					    Console.WriteLine("Removed the circular Edge \"" + e.handle + "\" at " + sectionName + ".");
						remove = true;
                    } else
					if(!e.IsVisible() && (e.begin.IsEndpoint() || e.end.IsEndpoint())) {
                        Console.WriteLine("Removed the Edge \"" + e.handle + "\" at " + sectionName + ".");
                        remove = true;
                    } else
					if(section == null) {
						Console.WriteLine("Removed the Edge \"" + e.handle + "\" with a missing link to Section");
						remove = true;
					}
                    if(remove) {
                        if(section != null)
                            section.RemoveGraphElement(e);
                        RemoveGraph(e);
                    }
                } 
            }
			
            // Vertices already dropped by the edge pass are skipped by the Contains test.
            for (int i = 0; i < count; i++) {
                if (graph[i] is Vertex && scene.Contains(graph[i])) {
                    Vertex v = (Vertex)graph[i];
                    Section section = v.section;
                    string sectionName = null;
                    if(section == null)
                    	sectionName = "unknown Section";
                    else
                    	sectionName = "Section " + section.description;
                    // Walks the connections backwards so that removals at or after j do not
                    // disturb indices still to come.
                    for (int j = v.connections.Count - 1; j >= 0; j--) {
                        Edge e = (Edge) v.connections[j];
                        if (e == null) {
                            Console.WriteLine("Removed an invalid edge pointer at the Vertex \"" + v.handle + "\" at " + sectionName + ".");
                            v.connections.RemoveAt(j);
                            continue;
                        } else if (e.begin == null || e.end == null) {
                            if(e.section == null)
                                Console.WriteLine("Removed the invalid Edge \"" + e.handle + "\" at unknown Section.");
                            else {
                                Console.WriteLine("Removed the invalid Edge \"" + e.handle + "\" at Section " + e.section.description + ".");
                                e.section.RemoveGraphElement(e);
                            }
                            RemoveGraph(e);
                            // RemoveGraph can shorten v.connections, so j is clamped before the
                            // loop steps it down.
                            if(j > v.connections.Count)
                                j = v.connections.Count;
                            continue;
                        } else if (e.begin == e.end) {
                            if(e.section == null)
                                Console.WriteLine("Removed the circular Edge \"" + e.handle + "\" at unknown Section.");
                            else {
                                Console.WriteLine("Removed the circular Edge \"" + e.handle + "\" at Section " + e.section.description + ".");
                                if(e.section.GetGraph() != null)
                                    e.section.RemoveGraphElement(e);
                            }
                            RemoveGraph(e);
                            if(j > v.connections.Count)
                                j = v.connections.Count;
                            continue;
                        }
						
                        // v2 is the far end of e. Any earlier connection that also ends at v2 is a
                        // parallel duplicate.
                        Vertex v2 = e.Opposite(v);
                        for (int k = j - 1; k >= 0; k--) {
                        	Edge v1 = (Edge)v.connections[k];
                            if (v1.EndsWith(v2)) {
                                Edge tobeRemoved = null;
                                // A visible edge is kept over an invisible one. When both have the
                                // same visibility, the later edge, e, is removed.
                                if (!e.IsVisible() || v1.IsVisible()) {
                                    tobeRemoved = e;
                                    // Setting k to 0 ends the inner loop after this pass, because
                                    // e is gone.
                                    k = 0;
                                } else {
                                    tobeRemoved = v1;
                                    // Removing v1, which sits before index j, shifts e down one
                                    // place, so j follows it.
                                    j--;
                                }
                                if(tobeRemoved.section == null)
                                    Console.WriteLine("Removed the duplicate Edge \"" + tobeRemoved.handle + "\" at unknown Section.");
                                else {
                                    Console.WriteLine("Removed the duplicate Edge \"" + tobeRemoved.handle + "\" at Section " + tobeRemoved.section.description + ".");
                                    tobeRemoved.section.RemoveGraphElement(tobeRemoved);
                                }
                                RemoveGraph(tobeRemoved);
                            }
                        }
                    }

                    // A vertex left with no edges is removed.
                    if (v.connections.Count == 0) {
                        Console.WriteLine("Removed the Vertex \"" + v.handle + "\" at " + sectionName + ".");
                        scene.Remove(v);
                    } else {
                        Edge connection = (Edge)v.connections[0];
                        // An endpoint whose only edge is invisible is removed together with that
                        // edge.
                        if (v.IsEndpoint() && !connection.IsVisible()) {
                            Console.WriteLine("Removed the Vertex \"" + v.handle + "\" at " + sectionName + ".");
                            if(connection.section == null)
                                Console.WriteLine("Removed the Edge \"" + connection.handle + "\" at unknown Section.");
                            else {
                                Console.WriteLine("Removed the Edge \"" + connection.handle + "\" at Section " + connection.section.description + ".");
                                connection.section.RemoveGraphElement(connection);
                            }
                            RemoveGraph(connection);
                        } else
						if(section == null) {
							if(connection.section == null) 
                                Console.WriteLine("Found a missing link to Section at Vertex: \"" + v.handle + "\"");
							else {
								// A vertex without a section takes the section of its first edge.
								v.section = connection.section;
                                Console.WriteLine("Replaced a missing link to Section " + connection.section.description + " at Vertex: \"" + v.handle + "\" (" + v.ID + ").");
							}
						}
                    }
                } 
            }
        }

		/// <summary>
		/// Returns the shared iterator, which InitCollections replaces.
		/// </summary>
		public GraphIterator Iterator() { 
			return iter;
		}
		
        /// <summary>
        /// Returns null until InitCollections has run.
        /// </summary>
        public SceneGraph GetSelection() {
            return selection;
        }

        /// <summary>
        /// Returns null until InitCollections has run or a load has set it.
        /// </summary>
        public SceneGraph GetDefaults() {
            return defaults;
        }

        /// <summary>
        /// Replaces the reference without copying the given graph.
        /// </summary>
        public void SetDefaults(SceneGraph defaults) {
            this.defaults = defaults;
        }
        /// <summary>
        /// Layers, block models, destinations and defaults are left as they are.
        /// </summary>
        public void Clear()
        {
			scene.Clear();
            sections.Clear();
            stations.Clear();
			if(vehicles != null)
				vehicles.Clear();
            image_objects.Clear();
            // The selection is cleared along with this graph, and its own DrawingReset is logged.
            if (selection != null)
                selection.Clear();
            LayerInfoFromFileList = null;
            // Logging sets the modified flag, so a cleared graph counts as changed.
            log(new SceneEvent(DrawingReset, null));
        }

        public bool ContentChanged()
        {
            return modified;
        }

        public void ContentChanged(bool changed)
        {
            modified = changed;
        }

        /// <summary>
        /// Builds a temporary Section over a copy of the graph and returns the bounds that Section
        /// computes.
        /// </summary>
        public double[][] GetBounds()
        {
			Section section = new Section(null, null);
			section.SetGraph(scene.Clone());
			return section.GetBounds();
        }

        /// <summary>
        /// Adds the counts of four collections. Layers, block models and vehicles are not counted.
        /// </summary>
        public int GetTotalCount()
        {
			return scene.Count + sections.Count + stations.Count + image_objects.Count; 
        }

        /// <summary>
        /// Only sections and stations count, so a graph that has elements but no sections still
        /// counts as empty.
        /// </summary>
        public bool IsEmpty() {
            return sections.Count == 0 && stations.Count == 0;
        }
        
        /// <summary>
        /// Returns null when there are no stations. Every station must have a position.
        /// </summary>
        public SceneElement NearObject(Vertex position) {
            MovingObject sensor = null;
            VectorTransforms space = VectorSpace.LinearAlgebra();
            int count = stations.Count;
            if (count > 0) {
                sensor      = (MovingObject)stations[0];
                Vertex p    = sensor.GetSpace().GetPosition();
                double diff = space.Diff(position.coord, p.coord);
                for (int i = 1; i < count; i++) {
                    MovingObject o = (MovingObject)stations[i];
                    p   = o.GetSpace().GetPosition();
                    double d    = space.Diff(position.coord, p.coord);
                    // The comparison is strict, so the earlier of two equally near stations is
                    // kept.
                    if (d < diff) {
                        sensor  = o;
                        diff    = d;
                    }
                }
            }
            return sensor;
        }

        /// <summary>
        /// Returns the section of the nearest scene vertex. The result is null when there are no
        /// vertices or when that vertex has no section.
        /// </summary>
        public SceneElement NearSection(Vertex position) {
            Section section = null;
            VectorTransforms space = VectorSpace.LinearAlgebra();
            // A value of -1 means no vertex has been measured yet.
            double diff = -1.0;
            int count = scene.Count;
            for (int i = 0; i < count; i++)
            {
                if (scene[i] is Vertex)
                {
                    Vertex vertex = (Vertex)scene[i];
                    double d = space.Diff(position.coord, vertex.coord);
                    if (d < diff || diff < 0)
                    {
                        section = vertex.section;
                        diff = d;
                    }
                }
            }
            return section;
        }

        /// <summary>
        /// Returns the length of line × (p1 - p0) divided by the length of line, which is the
        /// distance from p0 to the whole line through p1 and p2. For p0 = (0, 1, 0), p1 = (0, 0, 0)
        /// and p2 = (2, 0, 0), the cross product has length 2, and 2 / 2 gives 1.
        /// </summary>
        private double DistanceBetweenPointAndLine(double[] p0, double[] p1, double[] p2) {
            VectorTransforms space = VectorSpace.LinearAlgebra();
            double distance = 0;
            double[] line = space.Sub(p2, p1);
            double[] offset = space.Sub(p1, p0);
            double lineLength = space.Abs(line);
            double pointDistance = space.Abs(offset);
            offset = space.CrossProduct(line, offset);
            // When p1 equals p2 there is no line, so the distance to p1 is used instead.
            if (lineLength == 0)
                distance = pointDistance;
            else
                distance = space.Abs(offset) / lineLength;
            return distance;
        }

        private double DistanceBetweenPointAndPoint(double[] p1, double[] p2) {
            VectorTransforms space = VectorSpace.LinearAlgebra();
            double[] difference = space.Sub(p2, p1);
            return space.Abs(difference);
        }

        /// <summary>
        /// Stations within radius take priority. Only when none is found are section edges
        /// measured.
        /// </summary>
        public SceneElement GetNearestSceneElement(double[] coord, double radius) {
            SceneElement nearest = null;
            ArrayList sectionList = GetSections();
            double distance = 0;
            double smallest = radius;
            ArrayList objects = GetObjects();
            for (int i = 0; i < objects.Count; i++) {
                MovingObject o = (MovingObject)objects[i];
                Vertex position = o.GetSpace().GetPosition();
                distance = DistanceBetweenPointAndPoint(coord, position.coord);
                // The test uses <=, so a station exactly at radius still matches, and among equal
                // distances the later one wins.
                if (distance <= smallest) {
                    smallest = distance;
                    nearest = o;
                }
            }
            if (nearest != null)
                return nearest;

            for (int i = 0; i < sectionList.Count; i++) {
                // Entries of the section list that are bare vertices or edges are skipped.
                if (!(sectionList[i] is Vertex) && !(sectionList[i] is Edge)) {
                    Section section = (Section)sectionList[i];
                    IList elements = section.GetGraph();
                    for (int j = 0; j < elements.Count; j++) {
                        if (elements[j] is Edge) {
                            Edge e = (Edge)elements[j];
                            // The distance is taken to the edge's whole line, not to the segment
                            // between its ends.
                            distance = DistanceBetweenPointAndLine(coord, e.begin.coord, e.end.coord);
                            if (distance <= smallest) {
                                smallest = distance;
                                nearest = section;
                            }
                        }
                    }
                }
            }
            return nearest;
        }
        #endregion
        

		// logging updates in the statement
		private const int SectionAdd = 0;
		/// <summary>
		/// These codes are shared by log, Backlog and Notify. Notify maps each code to one event.
		/// </summary>
		private const int SectionRemove = 1;
		private const int SectionUpdate = 2;
		private const int ObjectAdd = 3;
		private const int ObjectRemove = 4;
		private const int ObjectUpdate = 5;
		private const int DrawingReset = 6;
       
		/// <summary>
		/// Every logged change sets the modified flag before listeners are told.
		/// </summary>
		private void log (SceneEvent action) {
			ContentChanged(true);
			action.SetSender(this);
			((SceneManager)manager).Notify(action);
		}

		/// <summary>
		/// Replays an event through the normal methods, so each replay is logged and raises its
		/// event again. Update codes are ignored.
		/// </summary>
		public void Backlog(SceneEvent action) {
			switch(action.Code) {
			case SectionAdd:
				AddSection(action.GetObject()); break;
			case SectionRemove:
				RemoveSection(action.GetObject()); break;
			case ObjectAdd:
				AddObject(action.GetObject()); break;
			case ObjectRemove:
				RemoveObject(action.GetObject()); break;
			case DrawingReset:
				Clear(); break;
			}
		}

		//SceneManager
		public delegate void modifiedDelegate(SceneEvent action);

		/// <summary>
		/// Each event below wraps a private delegate field through explicit add and remove
		/// accessors. Notify calls the field only when it is not null.
		/// </summary>
		private modifiedDelegate sectionAddedDelegate;
		public event modifiedDelegate sectionAdded {
			add {
				sectionAddedDelegate += value;
				
			}
			remove {
				sectionAddedDelegate -= value;
				
			}
		
		}
		private modifiedDelegate sectionRemovedDelegate;
		public event modifiedDelegate sectionRemoved {
			add {
				sectionRemovedDelegate += value;
				
			}
			remove {
				sectionRemovedDelegate -= value;
				
			}
		}
		
		
		private modifiedDelegate sectionModifiedDelegate ;
		public event modifiedDelegate sectionModified
		{
			add
			{
				sectionModifiedDelegate += value;
			}
			remove
			{
				sectionModifiedDelegate -= value;
			}
		}

		private modifiedDelegate objectAddedDelegate;
		public event modifiedDelegate objectAdded {
			add {
				objectAddedDelegate += value;
				
			}
			remove {
				objectAddedDelegate -= value;
				
			}
		}

		private modifiedDelegate objectRemovedDelegate;
		public event modifiedDelegate objectRemoved {
			add {
				objectRemovedDelegate += value;
				
			}
			remove {
				objectRemovedDelegate -= value;
				
			}
		}

		private modifiedDelegate objectModifiedDelegate;
		public event modifiedDelegate objectModified {
			add {
				objectModifiedDelegate += value;
				
			}
			remove {
				objectModifiedDelegate -= value;
				
			}
		}

		private modifiedDelegate clearedDelegate;
		public event modifiedDelegate cleared {
			add {
				clearedDelegate += value;
				
			}
			remove {
				clearedDelegate -= value;
				
			}
		}

		/// <summary>
		/// Dispatches on the event code. Codes that do not appear in the switch are ignored.
		/// </summary>
		public override void Notify(SceneEvent action)
		{
                    switch (action.Code)
                    {
                        case SectionAdd:
                            if (sectionAddedDelegate != null)
                                sectionAddedDelegate(action);
                            break;
                        case SectionRemove:
                            if (sectionRemovedDelegate != null)
                                sectionRemovedDelegate(action);
                            break;
                        case SectionUpdate:
                            if (sectionModifiedDelegate != null)
                                sectionModifiedDelegate(action);
                            break;
                        case ObjectAdd:
                            if (objectAddedDelegate != null)
                                objectAddedDelegate(action);
                            break;
                        case ObjectRemove:
                            if (objectRemovedDelegate != null)
                                objectRemovedDelegate(action);
                            break;
                        case ObjectUpdate:
                            if (objectModifiedDelegate != null)
                                objectModifiedDelegate(action);
                            break;
                        case DrawingReset:
                            if (clearedDelegate != null)
                                clearedDelegate(action);
                            break;
                    }
		}

       #region deserialization


		/// <summary>
		/// Field initialisers have already created an empty scene, but sections and stations stay
		/// null unless ReadLayout reads them. Versions below 4 copied an older list into scene.
		/// After SetObjectData, the switch creates the collections that older versions did not
		/// store.
		/// </summary>
		protected SceneGraph(SerializationInfo info, StreamingContext context) {
            int version = info.GetInt32("sgVersion");

            if(version < 4) {
                ArrayList oldlyDrawn = (ArrayList)info.GetValue("scene", typeof(ArrayList));
                scene.SortAtOnce = true;
                for(int i=0; i<oldlyDrawn.Count; i++)
                    scene.Add(oldlyDrawn[i]);
                // The older "drawing" entry is read from the stream but not used.
                ArrayList drawing   = (ArrayList)info.GetValue("drawing", typeof(ArrayList));
            }

			SetObjectData(version, info, context);
            //version 5 of the scene broke up the LOAD/SAVE
            switch (version)
            {
                // Each older version falls through to case 7 once its empty collections have been
                // created.
                case 1:
				{
                    modified = false;
                    image_objects = new ArrayList();
                    layers = new ArrayList();
                    goto case 7;
                }
                case 2:
                {
                    modified = false;
                    image_objects = new ArrayList();
                    layers = new ArrayList();
                    goto case 7;
                }
                case 3:
                {
                    image_objects = new ArrayList();
                    layers = new ArrayList();
                    goto case 7;
                }
                case 4:
				{
                    image_objects = new ArrayList();
                    layers = new ArrayList();
                    goto case 7;
                }
                case 5:
                {
                    layers = new ArrayList();
                    goto case 7;
                }
                case 6:
                {
                    layers = new ArrayList();
                    goto case 7;
                }
                    
                case 7:
                case 8:
                case 9:
                {
                    manager = this;
                    break;
                }
                // Any version other than 1 to 9 stops the load.
                default:
                    throw new Exception("Not supported version for scenegraph class!");
            }
        }

        /// <summary>
        /// Decides whether Serialize and GetObjectData write sections and stations. ReadLayout does
        /// not set this field.
        /// </summary>
        public SaveInfo.SaveTypeEnum SaveType = SaveInfo.SaveTypeEnum.All;

        /// <summary>
        /// Reads the save type and, for All, the sections and stations. Defaults are always read.
        /// </summary>
        private void ReadLayout(SerializationInfo info, StreamingContext context)
        {
            // A local variable, so the SaveType field keeps its earlier value.
            SaveInfo.SaveTypeEnum SaveType = SaveInfo.SaveTypeEnum.All;

            try
            {
                // If "SI" cannot be read, the static SerializeInfo's type is used, or All when
                // that is null.
                SaveType = (SaveInfo.SaveTypeEnum)info.GetValue("SI", typeof(SaveInfo.SaveTypeEnum));
            }
            catch
            {
                //for backwards compatibility
                if (SerializeInfo != null)
                    SaveType = SerializeInfo.SaveType;
                else
                    SaveType = SaveInfo.SaveTypeEnum.All;
            }
            
            // For any other save type, sections and stations stay null.
            if (SaveType == SaveInfo.SaveTypeEnum.All)
            {
                sections = (ArrayList)info.GetValue("sections", typeof(ArrayList));
                stations = (ArrayList)info.GetValue("stations", typeof(ArrayList));
            }
            defaults = (SceneGraph)info.GetValue("defaults", typeof(SceneGraph));
        }
	    
        private void SetObjectData(int version, SerializationInfo info, StreamingContext context)
        {
            switch (version)
            {
                case 1:
                case 2:
				{
                    ReadLayout(info, context);
                    break;
                }
                case 3:
				{
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    break;
                }
                case 4:
				{
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    break;
                }
                case 5:
				{
                    ReadLayout(info, context);
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    modified = info.GetBoolean("modified");
                    image_objects = (ArrayList)info.GetValue("images", typeof(ArrayList));
                    break;
                }
                case 6:
                {
                    ReadLayout(info, context);
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    modified = info.GetBoolean("modified");
                    image_objects = (ArrayList)info.GetValue("images", typeof(ArrayList));
                    break;
                }
                    
                case 7:
                {
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    image_objects = (ArrayList)info.GetValue("images", typeof(ArrayList));
                    layers = (ArrayList)info.GetValue("layers", typeof(ArrayList));
                    break;
                }

                case 8:
                {
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    image_objects = (ArrayList)info.GetValue("images", typeof(ArrayList));
                    layers = (ArrayList)info.GetValue("layers", typeof(ArrayList));
                    vehicles = (List<MovingObject>)info.GetValue("vehicles", typeof(List<MovingObject>));
                    break;
                }

                // Reads the images, layers and vehicles entries first. Deserialize then replaces
                // them, and modified as well, with the values from the data blob.
                case 9:
                {
                    modified = info.GetBoolean("modified");
                    image_objects = (ArrayList)info.GetValue("images", typeof(ArrayList));
                    layers = (ArrayList)info.GetValue("layers", typeof(ArrayList));
                    vehicles = (List<MovingObject>)info.GetValue("vehicles", typeof(List<MovingObject>));
                    byte[] data = (byte[]) info.GetValue("data", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                }  

            }
                
        }
       #endregion

       #region serialization
       /// <summary>
       /// Always writes version 8. When the static SerializeContents is false, only sgVersion, SI
       /// and modified are written.
       /// </summary>
       public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("sgVersion", 8);

			if(SerializeContents) {
		        info.AddValue("scene", scene);
			}
			
            info.AddValue("SI", SaveType);
			if(SerializeContents) {
		        if (SaveType == SaveInfo.SaveTypeEnum.All)
				{
		            info.AddValue("sections", sections);
		            info.AddValue("stations", stations);
		        }
		        // The nested defaults graph is always saved in full, whatever this graph's own
		        // SaveType is.
		        if (defaults != null) 
				{
		            //set this immediately to make sure the defaults are saved
		            defaults.SaveType = SaveInfo.SaveTypeEnum.All;
		        }
	        
		        info.AddValue("defaults", defaults);
			}
	        
            info.AddValue("modified", modified);

			if(SerializeContents) {
	            info.AddValue("images", image_objects);
                info.AddValue("layers", layers);
                info.AddValue("vehicles", vehicles);
			}
        }

		/// <summary>
		/// Joins sections and elements that came in apart from the scene, eg. from the clipboard;
		/// without them, the scene's own.
		/// </summary>
		public void SetReferences(bool validateContent, IList sectionList, ElementList elements)
		{
			// A null element list means the graph's own content, with or without validation.
			if (elements == null) {
				SetReferences(validateContent);
				return;
			}
			// Works on a copy of the given section list.
			ArrayList secs = new ArrayList(sectionList);
			// The elements are relinked first and the sections afterwards. Validation comes last.
			for (int i = 0; i < elements.Count; i++)
				elements[i].SetReferences(secs, elements);
			foreach (Section s in secs)
				s.SetReferences(elements);
			if (validateContent)
				foreach (Section s in secs)
					s.Validate();
		}

		/// <summary>The edges of the graph.</summary>
		public List<Edge> Lines
		{
			// Builds a new list on each call, so changes to it do not reach scene.
			get { return scene.Select(p => p.Value).OfType<Edge>().ToList(); }
		}

		/// <summary>The vertices of the graph.</summary>
		public List<Vertex> Points
		{
			get { return scene.Select(p => p.Value).OfType<Vertex>().ToList(); }
		}

       /// <summary>
       /// Relinks every scene element to the sections and to scene, then optionally validates.
       /// After that it relinks the sections, stations, vehicles, defaults and layers, in that
       /// order.
       /// </summary>
       public virtual void SetReferences(bool validateContent)
        {
            scene.SortAtOnce = true;
            // Any element that is not a Vertex is cast to Edge, so scene may hold only vertices
            // and edges here.
            for (int i = 0; i < scene.Count; i++) {
				 if(scene[i] is Vertex)
                 	((Vertex)scene[i]).SetReferences(sections, scene);
				else 
                 	((Edge)scene[i]).SetReferences(sections, scene);
			}

            //we used to require getting rid of elements defined in two sections.
            //we now instead use the last definition. This enables manual connection
            //of sections in the analytical workshop.
            if (validateContent)
                validateDrawingContent();
            
            // A failure in one section is printed and skipped, so the remaining sections are still
            // linked.
            for (int i = 0; i < sections.Count; i++) {
				try {
	    		    ((Section)sections[i]).SetReferences(scene);
				}catch(Exception e) {
                    Console.WriteLine("Section references error at \"" + ((Section)sections[i]).description + "\": " + e.Message);
				}
			}

            // Unlike sections, stations are relinked without a catch, so a failure stops the call.
            for (int i = 0; i < stations.Count; i++)
                ((Section)stations[i]).SetReferences(scene);

			if(vehicles != null)
				for(int i=0, count = vehicles.Count; i<count; i++) 
					vehicles[i].SetReferences(scene);
            
            // Calls SetReferences on the nested defaults graph with the same validateContent
            // value.
            if (defaults != null)
                defaults.SetReferences(validateContent);
            

           if (layers != null)
               for (int i = 0; i < layers.Count; i++)
                   ((Layer)layers[i]).SetReferences(scene);

        }

		/// <summary>
		/// Prepares every owned part for saving. Each edge is marked with DataSaved = true.
		/// </summary>
		public void ResetBeforeSave() {
			for(int i=0; i<scene.Count; i++) {
				if(scene[i] is Edge) { //only one save of both sides of each edge
					((Edge)scene[i]).DataSaved = true;
				}
			}
			
			// Sections, stations, vehicles, images and defaults are each reset through their own
			// ResetBeforeSave.
			for(int i=0; i<sections.Count; i++)
				((Section)sections[i]).ResetBeforeSave();
			
			for(int i=0; i<stations.Count; i++)
				((Section)stations[i]).ResetBeforeSave();
			
			if(vehicles != null)
				for(int i=0; i<vehicles.Count; i++)
					vehicles[i].ResetBeforeSave();
			
			if(image_objects != null)
				for(int i = 0; i < image_objects.Count; i++)
					((Section)image_objects[i]).ResetBeforeSave();
			
			if(defaults != null)
				defaults.ResetBeforeSave();
		}
		
		/// <summary>
		/// The first element with this Number is returned as a Vertex, so a matching edge makes the
		/// cast throw.
		/// </summary>
		public Vertex FindVector(int id) {
			for(int i = 0; i < scene.Count; i++) {
            	if(scene[i].Number == id)
					return (Vertex)scene[i];
			}
			return null;
		}
        /// <summary>
        /// Serializes with BinaryFormatter into memory and returns the bytes, with dataLength set
        /// to their count.
        /// </summary>
        public byte[] Save(SaveInfo saveInfo, out long dataLength)
        {
            dataLength = 0;

            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            byte[] data = null;
            try
            {
                // A save type that no case handles produces an empty array.
                switch (saveInfo.SaveType)
                {
                    case SaveInfo.SaveTypeEnum.All:
                        {
                            formatter.Serialize(stream, this);
                            break;
                        }
                    case SaveInfo.SaveTypeEnum.Locations:
                        {
                            // Both bounds are inclusive. Each station in the range is written as
                            // its own object, one after another.
                            for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            {
                                formatter.Serialize(stream, stations[i]);
                            }
                            break;
                        }
                    case SaveInfo.SaveTypeEnum.Sections:
                        {
                            for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            {
                                formatter.Serialize(stream, sections[i]);
                            }
                            break;
                        }
                    case SaveInfo.SaveTypeEnum.Settings:
                        {
                            // The static SerializeInfo is set only for the length of this call.
                            SerializeInfo = saveInfo;
                            formatter.Serialize(stream, this);
                            SerializeInfo = null;
                            break;
                        }
                }

                dataLength = stream.Length;
                data = stream.ToArray();
                stream.Close();
                stream.Dispose();
                stream = null;
            }
            catch (Exception)
            {
                // The stream is closed and the exception is passed on, so the caller gets no data.
                if (stream != null && stream.CanRead)
                {
                    stream.Close();
                }
                throw;

            }
            return data;
        }
	    
		/// <summary>
		/// Static, so turning it off affects every SceneGraph that GetObjectData writes.
		/// </summary>
		public static bool SerializeContents = true;
        /// <summary>
        /// Static. Save sets it for a Settings save, and ReadLayout falls back to it.
        /// </summary>
        public static SaveInfo SerializeInfo = null;
	    
        /// <summary>
        /// Passes straight to the private Serialize, format version 2.
        /// </summary>
        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }
        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        /// <summary>
        /// Deserialize reads the fields back in this same order: version, scene, save type,
        /// sections and stations, defaults, modified, images, layers, vehicles and the layer info
        /// list. Version 1 data ends before the layer info.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context)
        {
            //version 2
            writer.WriteOptimized((short)2);
            // A flag written before each optional part tells the reader whether to read it.
            writer.Write(scene != null);
            writer.Write((IOwnedDataSerializable)scene, null);

            writer.WriteOptimized((int)SaveType);
            if (SaveType == SaveInfo.SaveTypeEnum.All)
            {
                writer.Write(sections);
                writer.Write(stations);
            }
            // The reader reads the defaults graph only when this flag is true.
            writer.Write(defaults != null);
            if (defaults != null)
            {
                //set this immediately to make sure the defaults are saved
                defaults.SaveType = SaveInfo.SaveTypeEnum.All;
                writer.Write((IOwnedDataSerializable)defaults, null);
            }

            writer.Write(modified);
            writer.Write(image_objects);
            writer.Write(layers);
            writer.Write<MovingObject>(vehicles);
            // This flag and the list after it are what version 2 adds to version 1.
            writer.Write(LayerInfoFromFileList != null);
            if (LayerInfoFromFileList != null)
            {
                writer.Write<LayerInfo>(LayerInfoFromFileList);
            }
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            // An unknown version reads nothing more and leaves the fields unchanged.
            int version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                {
                    bool temp = reader.ReadBoolean();
                    if (temp)
                        scene = (ElementList)reader.ReadObject();

                    SaveType = (SaveInfo.SaveTypeEnum)reader.ReadOptimizedInt32();
                    if (SaveType == SaveInfo.SaveTypeEnum.All)
                    {
                        sections = reader.ReadArrayList();
                        stations = reader.ReadArrayList();
                    }
                    temp = reader.ReadBoolean();
                    if (temp)
                    {
                        defaults = (SceneGraph)reader.ReadObject();
                    }

                    modified = reader.ReadBoolean();
                    image_objects = reader.ReadArrayList();
                    layers = reader.ReadArrayList();
                    vehicles = reader.ReadList<MovingObject>();
                    break;
                }
                // Same as version 1 apart from the trailing layer info list.
                case 2:
					{
                    bool temp = reader.ReadBoolean();
                    if (temp)
                        scene = (ElementList)reader.ReadObject();

                    SaveType = (SaveInfo.SaveTypeEnum)reader.ReadOptimizedInt32();
                    if (SaveType == SaveInfo.SaveTypeEnum.All)
                    {
                        sections = reader.ReadArrayList();
                        stations = reader.ReadArrayList();
                    }
                    temp = reader.ReadBoolean();
                    if (temp)
                    {
                        defaults = (SceneGraph) reader.ReadObject();
                    }

                        
                    modified = reader.ReadBoolean();
                    image_objects = reader.ReadArrayList();
                    layers = reader.ReadArrayList();
                    vehicles = reader.ReadList<MovingObject>();
						
                    temp = reader.ReadBoolean();
                    if (temp)
                    {
                        LayerInfoFromFileList = reader.ReadList<LayerInfo>();
                    }
                    break;
                }
            }
        }
        #endregion

        public Vertex GetVertexAtPoint(double[] point)
        {
            return scene.GetVertexAtPoint(point);
        }

		/// <summary>
		/// Automatically create keypoints at even intervals along the provided section.
		/// </summary>
		public void CreateStationsAtEvenIntervals(SegmentedSection sec, Vertex startPoint,double scale, MovingObject loc, double meterInterval) {
			// vstack is used as a queue, removing from the front, so the walk is breadth-first.
			// visited collects every vertex opened here so that all of them can be closed at the
			// end.
			System.Collections.Generic.List<Vertex> vstack = new System.Collections.Generic.List<Vertex>();
			System.Collections.Generic.List<Vertex> visited = new System.Collections.Generic.List<Vertex>();
			//First create keypoints around the section in even increments

			Vertex u = startPoint;
			// The interval is converted to drawing units.
			meterInterval = meterInterval * scale;

			// The start vertex carries no distance and has no predecessor.
			u.Open();
			u.weight = 0.0;
			u.predecessor = null;
			vstack.Add(u);
			IList graph = sec.GetGraph();
			string prefix = "AutoLoc";
			int locationNumber = 1;

			while (vstack.Count > 0) {
				u = vstack[0];
				vstack.RemoveAt(0);
				visited.Add(u);

				int size = u.connections.Count;
				// At a junction with more than two edges the distance count restarts, so spacing
				// begins again on each branch.
				if (size > 2) {
					u.weight = 0.0;
				}

				for (int j = 0; j < size; j++) {
					Edge uConnected = (Edge)(u.connections[j]);
					// Only edges of the given section are walked. When Route.invisible_blocked is
					// set, disabled edges are skipped as well.
					if (!graph.Contains(uConnected))
						continue;
					if (Route.invisible_blocked && !uConnected.IsEnabled())
						continue;

					Vertex v = uConnected.Opposite(u);
					// If Open returns false, v is skipped.
					if (!v.Open())
						continue;
					if (v == u.predecessor)
						continue;

					// Create station at "meterInterval" meter interval from start
					double remaining = u.weight + uConnected.Length;
					// remaining is the distance from the last station to the far end of this edge.
					// With an interval of 10, a carried weight of 4 and an edge length of 25,
					// remaining is 29. Stations go 6 and then 10 further along, and 9 is carried
					// to v.
					Vertex curr = u;
					while (remaining > meterInterval) {
						/* Make sure any existing positions are detached here or pairs will get added to locations.
						 * If this happens in a group, the changes will not be visible since they will be part of 
						 * the elements shared between the many of these locations
						 */
						loc.ResetBeforeSave();

						//Create a post-processing location
						loc = (MovingObject)loc.InstanceOf();
						// Names follow the pattern section description, "_AutoLoc", number, with
						// numbering starting at 1.
						loc.description = string.Format("{0}_{1}{2}", sec.description, prefix, locationNumber++);

						//Add to the scene graph and set up links
						curr = new Vertex(curr.coord);
						// The first station on an edge makes up the distance carried in from
						// earlier edges. Later ones use the full interval because the weight is
						// then 0.
						loc.SetPosition(curr, v, meterInterval - u.weight);
						u.weight = 0.0;

						// Continues from the station's own position vertex, which PositionStation
						// then splits into the graph.
						curr = loc.GetSpace().GetPosition();
						curr.Open();
						visited.Add(curr);
						curr.connections.Add(uConnected);
						PositionStation(loc);
						// AddObject logs ObjectAdd for each new station.
						AddObject(loc);

						//Switch edge counter to next edge using length of new station
						remaining = remaining - meterInterval;

						// Moves on to the first connection of the new station vertex that is not
						// uConnected. If there is no such connection, the index lookup throws.
						int counter = 0;
						while (counter < curr.connections.Count && ((Edge)curr.connections[counter]) == uConnected)
							counter++;

						uConnected = (Edge)(curr.connections[counter]);
					}

					// The leftover distance travels to v as its weight, and u becomes v's
					// predecessor, so the walk does not turn back.
					v.weight = remaining;
					v.predecessor = u;
					visited.Add(v);
					vstack.Add(v);
				}
			}

			// A vertex may appear in visited more than once, so Close can run on it repeatedly.
			for (int i = 0; i < visited.Count; i++)
				((Vertex)visited[i]).Close();

			//regenerate control points where necessary
			ValidateSections();
		}//End CreateStationsAtEvenIntervals

	    /// <summary>
	    /// Positions the specified station at the specified coordinates.
	    /// Also handles the issue of adding position to a vertex in the scenegraph that's mid-section.
	    /// </summary>
	    /// <param name="station">Station.</param>
	    public bool PositionStation(MovingObject station)
	    {
	        // The station's position vertex must already have a connection, because breakLineAt
	        // splits that connection.
	        Vertex stationPos = station.GetSpace().GetPosition();
	        
	        //Try and improve the visual appearance of the vertex, to do so we split the mid-section path and add them to graph/section
                breakLineAt(stationPos);

	        //Fire event that analysis data has changed
	        ContentChanged(true);
	        
	        // Always returns true. The modified flag is set, but no SceneEvent is sent.
	        return true;
	    }

		/**
	     * Splits the first edge connected to the vertex at the vertex and
	     * adds the vertex and the new edge to the graph and to the section
	     * of the split edge.
	     */
        private void breakLineAt(Vertex v)
        {
            // The split edge must have a section, because the new vertex and edge are inserted
            // into it.
            Edge firstE = (Edge)v.connections[0];
            Edge secondE = firstE.SplitAt(v);
            ElementList elements = GetGraph();
            // The vertex and the second half join scene. The first half was already there.
            elements.Add(v);
            elements.Add(secondE);

            //Add the vertices to the ss
            Section ss = firstE.section;
            int position = ss.GetGraph().IndexOf(firstE);
            // Inserted directly after the first half, so the section lists edge, vertex, edge in
            // walking order.
            ss.InsertElementAt(position + 1, v);
            ss.InsertElementAt(position + 2, secondE);
            // The new vertex takes the split edge's handle and layerID.
            v.handle = firstE.handle;
            v.layerID = firstE.layerID;
        }
    }

}
