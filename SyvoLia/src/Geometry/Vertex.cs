using System;
using System.Collections;
using System.Collections.Generic;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{

	/**
	 * The node concept.
	 */
	[Serializable()]
	public class Vertex : 
		Graph, 
		/* 
		 * add clonable interface - it is not a cloned vertex in most cases...
		 */
		ICloneable,
		IOwnedDataSerializableAndRecreatable
	{
		/// <summary>
		/// The vertex uses this array directly, so changing a passed-in array moves the vertex.
		/// </summary>
		public double[] coord;

		public double[] Coord
		{
			get { return coord; }
			set { coord = value; }
		}

		/*********************************
		 * Serialization
		 *********************************/
		public int[] connectionIDs;
		/// <summary>
		/// connectionIDs holds edge ids only between loading and SetReferences, which turns them
		/// into connections and then clears them.
		/// </summary>
		public ArrayList connections = new ArrayList();

		public ArrayList Connections
		{
			get { return connections; }
		}

		/// <summary>
		/// The sections of the edges at this vertex, each once.
		/// </summary>
		public List<Section> Sections
		{
			get
			{
				List<Section> sections = new List<Section>();
				foreach (Edge e in connections)
					if (e.section != null && !sections.Contains(e.section)) sections.Add(e.section);
				return sections;
			}
		}
		public Vertex (double x, double y, double z) {
			coord = new double[3] {x, y, z};
		}

		public Vertex (double[] coordinates) 
		{
			this.coord = coordinates;
		}

		public Vertex (Coordinate coordinate) 
			: this(coordinate.ToArray())
		{
		}

		/******************************************
		 * Deserialization
		 ******************************************/
		public Vertex()
		{
		}

		/**
		 * Returns true if the distance between the given Vertex and this Vertex
		 * is less than the given distance.
		 */
		public bool CloserThan(double distance, Vertex v, bool approx) 
		{
			// Zero or negative distance means exact coordinate equality; approx compares each axis
			// separately, a box rather than a sphere.
			if (distance > 0) 
			{
                double[] coords = v.coord;
				if (approx) 
				{
					return ((math.Diff(this.coord[0], coords[0]) <= distance)
						&& (math.Diff(this.coord[1], coords[1]) <= distance)
						&& (math.Diff(this.coord[2], coords[2]) <= distance));
				}
				double diff = math.Diff(this.coord, coords);
				return (diff <= distance);
			}
			return math.equals(this.coord, v.coord);
		}
		
		/**
		 * Returns true if the distance between the given Vertex and this Vertex
		 * is less than the given distances in both directions.
		 */
		public bool CloserThan(double horisontal_distance, double vertical_distance, Vertex v) 
		{
			double[] coords = v.coord;
			return ((math.Abs(coords[0] - this.coord[0]) <= horisontal_distance)
				&& (math.Abs(coords[1] - this.coord[1]) <= horisontal_distance)
				&& (math.Abs(coords[2] - this.coord[2]) <= vertical_distance));
		}
		
		/**
		 * Returns true if the distance between the given Edge and this Vertex
		 * is less than the given distance.
		 */
		public bool CloserThan(double distance, Edge e) 
		{
			double diff = math.Diff(this.coord, e.begin.coord, e.end.coord);
			return (diff <= distance);
		}
		
		public Edge ConnectionTo (Vertex v) {
			for (int i=connections.Count, j=0; j<i; j++) {
				Edge con = (Edge)connections[j];
				if ((con.begin == this && con.end == v) 
					|| (con.begin == v && con.end == this)) {
					return con;
				}
			}
			return null;
		}
		
		public bool ConnectsTo(Vertex v) {
			for (int i=connections.Count, j=0; j<i; j++) {
				if (((Edge)connections[j]).EndsWith(v))
					return true;
			}
			return false;
		}
		
		public bool ConnectsTo (Edge e) {
			for (int i=connections.Count, j=0; j<i; j++) {
				Edge con = (Edge)connections[j];
				if (con.EndsWith(e.begin) || con.EndsWith(e.end))
					return true;
			}
			return false;
		}
	
		public override bool equals(Graph element) 
		{
			/*************************************************
			 * interface implementations sometimes invoke Vertex.Equal
			 * so one need to compare this pointers too.
			 *************************************************/
			if (element == this)
			{
				return true;
			}
			if (element is Vertex) 
			{
				Vertex v = (Vertex)element;
				// Needs matching handles, or a missing handle on either side, and exactly equal
				// coordinates.
				return (base.equals(element)
					&& this.coord[0] == v.coord[0]
					&& this.coord[1] == v.coord[1]
					&& this.coord[2] == v.coord[2]);
			}
			return false;
		}

		public override bool IsEnabled() 
		{
			// A vertex with connections is enabled if any connected edge is; only an unconnected
			// vertex uses its own section and layer.
			if (connections.Count > 0) 
			{
				for (int i=0; i<connections.Count; i++) 
				{
					if (((Edge)connections[i]).IsEnabled())
						return true;
				}
				return false;
			}
			else
				return base.IsEnabled();
		}
		
		/**
		 * Returns true if this vertex is an endpoint in the model.
		 */
		public bool IsEndpoint() { return (connections.Count == 1); }

		/**
		 * Returns true if this vertex describes an intersection for
		 * three or more edges.
		 */
		public bool IsIntersection() { return (connections.Count > 2); }
		
		/**
		 * Returns true if this vertex's connections is in a number
		 * of different sections.
		 */
		public bool IsSectionBoundary() 
		{
			int size = connections.Count;
			switch (size) 
			{
				case 0:
					return false;
				case 1:
					return false;
				case 2:
					return (((Edge)connections[0]).section != ((Edge)connections[1]).section);
				default:
					Section first = ((Edge)connections[0]).section;
					for (int i=1; i<size; i++) 
					{
						if (((Edge)connections[i]).section != first) 
							return true;
					}
					return false;
			}
		}
		
		public void Replace (Edge current_connection, Edge new_connection) {
			int index = connections.IndexOf(current_connection);
			if (index < 0) {
				Logging.WriteLine("Trying to replace an edge that is not connected.");
			} else {
				connections.RemoveAt(index);
				connections.Insert(index, new_connection);
			}
		}

		public object Clone()
		{
			// Only coordinates, handle and layer id are copied; the copy gets a new id and no
			// connections.
			Vertex copy = new Vertex((double[])this.coord.Clone());
			copy.handle = this.handle;
			copy.layerID = this.layerID;
			return copy;
		}
		/*************************************************************
		 * serialize will be handled on this level
		 ************************************************************/
		protected Vertex (System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// Duplicate connection ids are dropped and the array trimmed; an id of 0 also counts
			// as a duplicate, because the array starts zero-filled.
			int version = info.GetInt32("vrtxVersion");
			switch (version)
			{
				case 1:
				{
					coord = (double[])info.GetValue("coord",typeof(double[]));
					int count = info.GetInt32("connectionCount");
					int connectionid = 0;
					int size = 0;
					connectionIDs = new int[count];
					for (int i=0; i<count; i++)
					{
						connectionid = info.GetInt32(String.Format("connectionID{0}",i));
						// ignore connectionIDs that are already added
						if (System.Array.IndexOf(connectionIDs, connectionid) < 0)
						{
							connectionIDs[size++] = connectionid;
						}
					}
					if (size < count)
					{
						int[] temparray = new int[size];
						Array.Copy(connectionIDs, temparray, size);
						connectionIDs = temparray;
					}
				}
					break;/* release data serialization */
				case 2:
				{
					byte [] bytes = (byte[])info.GetValue("vtxdata",typeof(byte[]));
					SerializationReader reader = new SerializationReader(bytes); 
					Deserialize(reader, null);
					reader.Close();
				}
					break;

				default:
					throw (new Exception("Not supported version for vertex class!"));
			}
			
		}
		/*************************************************************
		 * serialize will be handled on this level
		 ************************************************************/
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{	
			base.GetObjectData(info, context);
			info.AddValue("vrtxVersion", 2);
			// write all data to a buffer stream
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("vtxdata",writer.ToArray());
			writer.Close();
		}

		public override void SetReferences(ArrayList sections, ElementList graphObjects)
		{
			Edge e = null;
			int i;
			// Edges must already be loaded; missing ids are logged and skipped, so the vertex may
			// end up with fewer connections.
			for (i=0; i<connectionIDs.Length; i++)
			{
				e = (Edge)graphObjects.FindElement(this.connectionIDs[i]);
				if(e!=null)
				{
					this.connections.Add(e);
				}
				else 
				{
					string msg = string.Format(
						"Unable to find connecting line with ID {0}" +
						" at point \"{1}\" ({2})."
						, connectionIDs[i]
						, handle
						, ID);
					System.Console.WriteLine(msg);
				}
			}
			connectionIDs = null;
			base.SetReferences(sections, graphObjects);
			//if at least one connection, then set my section to the same as the first connection...
			if (this.section == null && this.connections.Count > 0)
			{
				Section s = ((Edge)this.connections[0]).section;
				if (s!=null)
				{
					System.Console.WriteLine("Replaced a missing link to " + s.description + " at Vertex: " + this.handle);
					this.section = s;
				}
			}
		}

		/*************************************************************
		 * Save and retrieve data to files, the stream is used when
		 * the serialized data is placed in a bytearray as part of
		 * another class
		 ************************************************************/
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			// The base fields are written before the vertex fields, and the reader must follow the
			// same order.
			base.SerializeOwnedData (writer, context);
			Serialize(writer,context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData (reader, context);
			Deserialize(reader,context);
		}

		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1);
			writer.Write(this.coord);
			writer.WriteOptimized(connections.Count);
			for (int i=0; i<connections.Count; i++)
			{
				writer.Write(((Edge)this.connections[i]).Number);
			}
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			try
			{
				// The version number is read but not checked, since only version 1 exists.
				reader.ReadOptimizedInt16();
				this.coord = reader.ReadDoubleArray();
				int number = reader.ReadOptimizedInt32();
				int connectionid = 0;
				int size = 0;
				connectionIDs = new int[number];
				for (int i=0; i<number; i++)
				{
					connectionid = reader.ReadInt32();
					// ignore connectionIDs that are already added
					if (System.Array.IndexOf(connectionIDs, connectionid) < 0)
					{
						connectionIDs[size++] = connectionid;
					}
				}
				if (size < number)
				{
					int[] temparray = new int[size];
					Array.Copy(connectionIDs, temparray, size);
					connectionIDs = temparray;
				}
			}
			catch
			{
				// A read failure is passed on, since coord and connectionIDs may be partly set and
				// the stream position unknown.
				throw;
			}
		}


		/*************************************************************
		 * Return true if position is same
		 ************************************************************/
		public bool IsPositionedAt(double [] pos)
		{
			if (this.coord[0] == pos[0] 
			&& this.coord[1] == pos[1]
			&& this.coord[2] == pos[2])
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/***************************************************
		 * Returns true if this item and it's layer should be invisible.
		 * These functions are not equal to the visible and enabled ones
		 * because objects could exist without layers and layers could
		 * be present in layers not in use by the model database.
		 ***************************************************/
		public override bool IsDisabled() 
		{
			// A connected vertex is disabled only if every connected edge is disabled.
			if (connections.Count > 0) 
			{
				for (int i=0; i<connections.Count; i++) 
				{
					if (!((Edge)connections[i]).IsDisabled())
						return false;
				}
				return true;
			}
			else
				return base.IsDisabled();
		}
	}
}
