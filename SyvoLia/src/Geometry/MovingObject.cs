using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PelviNor;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A scene section that carries its own VectorSpace; its position vertex gives the default
	/// level, and an optional face list describes its surface.
	/// </summary>
	[Serializable()]
	public partial class MovingObject : Section, ISerializable
	{
        protected VectorSpace space;
        private bool fixed_position;
        private double level;
        private ArrayList faces;
		/* absolute positions for the moving object */
        private ArrayList position_list;

		/****************************************************************
		 *  only to be used by deserialization child class implementations
		 ****************************************************************/
		protected MovingObject()
		{
			// The space exists before SetObjectData runs, so a stream without the version 1
			// "space" entry still leaves it non-null.
			space = new VectorSpace();
			SaveGraphData = true;
		}

		/// <summary>
		/// Handle prefix of the position vertex of a background image; the image's name follows.
		/// </summary>
		public const string ImagePositionHandle = "ImagePosition:";

		/// <summary>
		/// The 3D models of the object, one per animation; the first is shown.
		/// </summary>
		public List<ItemVisualisationModel> VisualisationModels;

		/// <summary>
		/// The point the object turns about.
		/// </summary>
		public Coordinate RotationCentre;

		/// <summary>
		/// Greatest x of the object as placed, set from LengthProtrusion when vehicles are set.
		/// </summary>
		public double GreatestXCoordinate;

		public MovingObject(string desc)
			: this(null, desc)
		{
		}

		public MovingObject (Graphics graphics, string desc) 
            : base(graphics, desc) 
        {
            space = new VectorSpace();
		}

        public MovingObject(Graphics graphics, string desc,bool multiple_position) 
            : this(graphics, desc) 
		{
			if (multiple_position)
			{
				position_list = new ArrayList();
			}
		}

		/***********************************************
		* constructor for deserialization 
		************************************************/
		protected MovingObject (SerializationInfo info,StreamingContext context) 
            : base(info, context)
		{
			// Version chain: each version first reads everything older versions wrote, so version
			// 3 reads space, then fixed flag and level, then faces.
			int version = info.GetInt32("moVersion");
			SetObjectData(version, info, context);
		}
		
		public void SetObjectData(int version, SerializationInfo info, StreamingContext context)
		{
			// Recursion goes down to version 1 first, so older fields are restored before newer
			// ones; versions above 3 throw from the default case.
			if (version > 1)
				SetObjectData(version - 1, info, context);
			switch (version)
			{
				case 1:
					space = (VectorSpace)info.GetValue("space", typeof(VectorSpace));
					break;
				case 2:
					fixed_position = info.GetBoolean("moFixedPosition");
					level = info.GetDouble("moLevel");
					break;
				case 3:
					faces = (ArrayList)info.GetValue("moFaces", typeof(System.Collections.ArrayList));
					break;
				default:
					throw (new Exception("Not supported version for MovingObject class!"));
			}
		}

		/*********************************************************
		 * ISerializable implementation to allocate
		 * class data specific to MovingObjects: VectorSpace and level
		 * 
		 * called when serializing a MovingObject
		 *********************************************************/
		public override void GetObjectData (SerializationInfo info, 
            StreamingContext context) 
		{	
			base.GetObjectData(info, context);

			// Must match the highest case in SetObjectData; raising it needs a new case there that
			// reads the added fields.
			info.AddValue("moVersion", 3);

			info.AddValue("space", space);
			info.AddValue("moFixedPosition",fixed_position);
			info.AddValue("moLevel",level);
			info.AddValue("moFaces",faces);
		}

		/***********************************************************
		 * need to discard graph lines and graphs that has not been
         * altered since last save
		 ***********************************************************/
		public override void ResetBeforeSave () 
		{
            base.ResetBeforeSave();

			// The position vertex and edges in the graph are flagged unsaved so they are written
			// again with this object.
			if (IsPositioned()) {
				space.GetPosition().DataSaved = false;
			}

			if (graph != null) 
			{
				for (int i=0; i<graph.Count; i++) 
				{
					if (graph[i] is Edge)
					{
						((Edge)graph[i]).DataSaved = false;
					}
				}
			}
		}

		public override void SetReferences(ElementList list) 
		{
			space.SetReferences(list.Clone());

			// Level follows the z coordinate of the resolved position unless it was fixed; this
			// runs after references are resolved because the position vertex is only known then.
			if (GetSpace().GetPosition() != null) 
            {
                level = GetSpace().GetPosition().coord[2];
            }

			// If the first stored face cannot report its vertex count, the face list is dropped
			// and the object is treated as wireframe.
			if (faces != null && faces.Count > 0) 
			{
				try 
				{
					((Face)faces[0]).GetVertexCount();
				}
				catch 
				{
					SetFaces((ArrayList)null);
				}
			}
		}

		public List<Face> GetFaces() { return faces == null ? null : faces.Cast<Face>().ToList(); }

		/// <summary>
		/// The bytes of the station file the object is read from, until it is read.
		/// </summary>
		public byte[] Source
		{
			get { return source; }
			set { source = value; }
		}

		public ItemVisualisationModel VisualisationModel
		{
			get { return VisualisationModels != null && VisualisationModels.Count > 0 ? VisualisationModels[CurrentModel < VisualisationModels.Count ? CurrentModel : 0] : null; }
		}

		public bool Contains3DModel
		{
			get { return VisualisationModel != null && VisualisationModel.DrawingSurface != null && VisualisationModel.DrawingSurface.Count > 0; }
		}

		/// <summary>
		/// How far the object reaches forward of its position: the greatest x of its graph.
		/// </summary>
		public double LengthProtrusion
		{
			get
			{
				double x = 0;
				if (graph != null)
					foreach (Vertex v in graph.OfType<Vertex>()) x = Math.Max(x, v.coord[0]);
				return x;
			}
		}

		/// <summary>
		/// Centre of the box round the object's graph, moved by its position when absolute.
		/// </summary>
		public Coordinate CalcCentre(bool absolute)
		{
			List<Coordinate> c = Coordinate.ExtractCoordinates(graph ?? new GraphList());
			if (c.Count == 0) return null;
			double[] centre = new double[3];
			for (int i = 0; i < 3; i++)
				centre[i] = (c.Min(p => p.ToArray()[i]) + c.Max(p => p.ToArray()[i])) / 2;
			if (absolute && IsPositioned())
				centre = math.Add(centre, space.GetPosition().coord);
			return new Coordinate(centre);
		}
		public double GetLevel() 
		{	
            // A fixed level wins over the position; an object with no position reports level 0.
            if (fixed_position) 
                return level;
            else if (IsPositioned()) 
                return GetSpace().GetPosition().coord[2];
            else
                return 0L;
		}

		public ArrayList GetPosition() { return position_list; }
		public VectorSpace GetSpace() { return space; }
		/// <summary>
		/// Always false, so isPositionedAt only compares against the single position in the space.
		/// </summary>
		public bool IsMultiplePositionObject() { return false; }
		
		public bool IsPositioned() 
        {
            return (!(GetSpace().GetPosition() == null));
        }	
		
		
		public bool IsPositionedAt(Vertex pos) 
		{
			// not a true check
			if (IsMultiplePositionObject()) 
			{
				int len = position_list.Count;
				for (int i=0; i<len; i++) 
				{
					if (position_list[i]==pos) 
						return true;
				}
				return false;
			}
			return (GetSpace().GetPosition()==pos);
		}

		public override void SetDrawingGraphics (Graphics graphics) 
		{
			// Non-null graphics are always wrapped in ObjectGraphics unless they already are one.
			if (graphics == null) 
				this.graphics = null;
			else if (!(graphics is ObjectGraphics))
			{
				base.SetDrawingGraphics(new ObjectGraphics(graphics));
			}
			else
			{
				base.SetDrawingGraphics(graphics);
			}
		}

		/**
		 * Sets a set of faces representing the surface of this object.
		 */
		public void SetFaces(ArrayList faces) { this.faces = faces; }
		public void SetFaces(List<Face> faces) { this.faces = faces == null ? null : new ArrayList(faces); }
		public void SetLevel(double level) 
		{ 
			// Setting an explicit level also fixes it, so later position changes no longer move
			// getLevel.
			fixed_position = true;
			this.level = level; 
		}

		/*
		 * fix the current level of the object (might be called after
		 * the position has been set
		 */
		public void SetLevel(bool fixed_position) 
		{ 
			this.fixed_position = fixed_position;
			// Throws if no position is set, since the z coordinate is read from the position
			// vertex.
			level = GetSpace().GetPosition().coord[2];
		}

		/**
		 *	Illustrates a multiple position object. The list of positions should not
		 *	include the first position.
		 */
		public void SetPosition(IList pos) 
		{
			position_list = new ArrayList();
			// Insertion sort by z, ascending; equal z values keep input order because the loop
			// moves past equal levels. An empty list throws at position_list[0].
			for (int i=pos.Count, j=0; j<i; j++) 
			{
				double level = ((Vertex)pos[j]).coord[2];
				int index = 0;
				while (index < position_list.Count && level >= ((Vertex)position_list[index]).coord[2]) 
                {
                    index++;
                }
                position_list.Insert(index, pos[j]);
			}

			// The lowest vertex becomes the object's position, and the graph holds offsets from
			// it, e.g. z values 2 and 5 give relative z 0 and 3.
			GetSpace().SetPosition((Vertex)position_list[0]);
			SetGraph(toRelative(position_list));
		}

		private ArrayList toRelative(ArrayList absolute) 
		{
			ArrayList rel_pos = new ArrayList();
			double[] orig_pos = GetSpace().GetPosition().coord;
			int len = absolute.Count;
			for (int i=0; i<len; i++) 
			{
				double[] pos = ((Vertex)absolute[i]).coord;
				double[] new_pos = math.Sub(pos, orig_pos);
				rel_pos.Add(new Vertex(new_pos));
			}
			return rel_pos;
		}

		public void Set3DModel(ArrayList graph, ArrayList faces, bool wireframeOnly) 
		{
			SetDrawingGraphics(new SectionGraphics(new Line()));
			SetGraph(graph);			
			if (!wireframeOnly) 
			{
				SetFaces(faces);
			}
		}

		public void Set3DModel(GraphList graph, List<Face> faces) 
		{
			Set3DModel(new ArrayList(graph), faces == null ? null : new ArrayList(faces), false);
		}

		public override SceneElement CopyTo(SceneElement element) 
		{
			base.CopyTo(element);
			MovingObject mo = (MovingObject)element;
			// Graph and faces are deep-copied through binary cloning so the copy does not share
			// vertices with this object.
			mo.SetGraph((GraphList)Cloning.BinaryClone(GetGraph()));
			if (faces != null) 
			{
				mo.SetFaces((List<Face>)Cloning.BinaryClone(GetFaces()));
			}
			return element;
		}

		/*******************************************************
		 * standard implementation of copying for a moving object, might be overidden 
         * would be nice to extend DrawingGraphic to accept dynamic transformations
		 *******************************************************/
		public override SceneElement InstanceOf () 
		{
			if (CopySaveLoad())
				return base.InstanceOf();
			else
				return (MovingObject)CopyTo(new MovingObject());
		}
		
		/*************************************************************
		 * Set the current position where the moving object is located.
		 * The direction characterizes where the moving object is facing
		 **************************************************************/
		public void SetPosition (Vertex base_pos, 
        Vertex direction, double distance) 
		{
			// Resets the space position, then moves base_pos along the line to direction by
			// distance; e.g. base (0,0,0), direction (10,0,0), distance 2 would give (2,0,0) if
			// centrePoint scales from base. A zero-length direction divides by zero.
			VectorSpace space = GetSpace();
			space.SetPosition(base_pos);
			double[] from_to = math.Sub(direction.coord,base_pos.coord);
			double scale_to_distance = distance / math.Abs(from_to);
			double[] edge_1_centre_point =
			math.CentrePoint(base_pos.coord,
				direction.coord,
				scale_to_distance);
			base_pos.coord = new double[3]
				{edge_1_centre_point[0],
					edge_1_centre_point[1],
					edge_1_centre_point[2]};
		}

        
        /// <summary>
        /// Method for determining if underlaying level can be used
        /// Reported bugs for this method should have access to properties
        /// forpossibility to reset the behaviour
        /// </summary>
        public bool IsFixedPosition()
        {
            return fixed_position;
        }

        public void SetFixedPosition(bool fixedPosition)
        {
            fixed_position = fixedPosition;
        }
    }
}
