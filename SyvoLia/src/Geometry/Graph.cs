using System;
using System.Runtime.Serialization;
using System.Collections;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Common base of vertices and edges: id, layer and section links, a visited flag for searches,
	/// and predecessor and weight used by route searches.
	/// </summary>
	[Serializable()]
	public partial class Graph : ISerializable, IOwnedDataSerializable
	{
		// Handle that identifies a part of the AutoCAD drawing, eg. a layer ID.
		public string handle;
		public Guid layerID;
		public Graph predecessor;
		public double weight;
		
        // Section corresponding to the current Drawing object.
		public Section section;

		// Indicates if this line is visible in the display.
		private bool unreal = false;
		// Indicates if this line has be visited.
		private bool traversed = false;
		// Layer object -- not necessarily available!
		private Layer layerObj;

		/******************************************************
		 * Optimizing saving data because the number of data
		 * elements are large
		 ******************************************************/
		public bool DataSaved = false;

		/*****************************************************
		 * Serialization need to keep track of the original
		 * ID of serialized objects in order to avoid duplicates
		 ****************************************************/
		private int m_ID;
		private Guid m_Guid = Guid.NewGuid();
		public int loadedSectionID;
		/// <summary>
		/// math is created per instance and is not part of the written data.
		/// </summary>
		protected VectorTransforms math = VectorSpace.LinearAlgebra();
		
		public Graph() 
		{
			// Each new element takes the next id from the shared UniqueID source; loaders raise
			// its minimum so loaded ids are not handed out again.
			m_ID = UniqueID.Instance.GetID();
		}

		/// <summary>
		/// A new number and a new Guid, for a copy that joins the scene beside its original.
		/// </summary>
		public void GenerateNewID2()
		{
			GenerateNewID();
			m_Guid = Guid.NewGuid();
		}

		/**************************************************************
		 * visiting
		 **************************************************************/
		public bool Open() 
		{
			// Returns true only on the first visit; searches must call close afterwards, or the
			// element stays marked and later searches skip it.
			bool is_open = !traversed;
			traversed = true;
			return is_open;
		}

		public void Close() { this.traversed = false; }

		/**
		 * Returns true if this item and it's layer should be visible.
		 */
		public virtual bool IsEnabled() 
		{
			return ((section == null || section.Visible)
				&& (layerObj == null || layerObj.IsVisible()));
		}

		/**
		 * Returns true if this item is visible. True by default.
		 */
		public bool IsVisible() { return !unreal; }

		/**
		 * Sets if this item should be visible.
		 */
		public void SetVisible(bool visible) { this.unreal = !visible; }

		public virtual bool equals(Graph element) 
		{
			// Elements without a handle match any handle; only two non-null handles are compared.
			return (handle == null || element.handle == null || handle.Equals(element.handle));
		}

		public Layer GetLayer() { return layerObj; }

		public void SetLayer(Layer layer) { this.layerObj = layer; }

		/*************************************************************
		 * serialize will be handled on this level
		 ************************************************************/
		protected Graph (SerializationInfo info,StreamingContext context)
		{
			// Versions 2 and 3 read the visible flag and fall into the version 1 fields; version 4
			// stores all fields as one byte block read by Deserialize.
			int version = info.GetInt32("graphVersion");
			switch (version)
			{
				case 1:
					m_ID = info.GetInt32("graphID");
					UniqueID.Instance.SetMinID(m_ID);
					handle = info.GetString("graphHandle");
					weight = info.GetDouble("graphWeight");
					loadedSectionID = info.GetInt32("graphSectionID");
					traversed = info.GetBoolean("graphTraversed");
					break;
				case 2:
				case 3:
					unreal = info.GetBoolean("graphUnreal");
					goto case 1;
				case 4:
				{
					byte [] bytes = (byte[])info.GetValue("grdata",typeof(byte[]));
					SerializationReader reader = new SerializationReader(bytes); 
					Deserialize(reader, null);
					reader.Close();
					break;
				}
					
				default:
					throw (new Exception("Not supported version for graph class!"));
			}
		}

		/*************************************************************
		 * serialize will be handled on this level
		 ************************************************************/
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{	
			// Only the version 4 byte block is written; the older field names are kept for loading
			// old files.
			info.AddValue("graphVersion", 4);
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("grdata",writer.ToArray());
			writer.Close();
		}

		/*************************************************************
		 * Resolve referenses of deserialized objects
		 * (i.e. replace some objects in memory variables set to -1
		 * by object references and remove list of IDs)
		 ************************************************************/
		public virtual void SetReferences(ArrayList sections, ElementList graphObjects)
		{
			// A section id of -1 means none, which the writer uses for a missing section; an id
			// with no matching section leaves section unchanged.
			if (sections != null && loadedSectionID >= 0)
			{
				for (int i=0; i<sections.Count; i++)
				{
					if (((Section)sections[i]).ID == this.loadedSectionID)
					{
						this.section = (Section)sections[i];
						break;
					}
				}
			}
		}

		/*************************************************************
		 * Access to the object ID
		 ************************************************************/
		public Guid ID 
		{
			get { return m_Guid; }
		}

		/// <summary>
		/// The number the saved files and the layers refer to.
		/// </summary>
		public int Number
		{
			get { return m_ID; }
		}

		public string Handle
		{
			get { return handle; }
			set { handle = value; }
		}

		public Guid LayerID
		{
			get { return layerID; }
			set { layerID = value; }
		}

		public Section Section
		{
			get { return section; }
			set { section = value; }
		}

		public Layer Layer
		{
			get { return layerObj; }
			set { layerObj = value; }
		}

		/// <summary>
		/// RGBA colour the element was read with; null leaves it to its section.
		/// </summary>
		public float[] Colour { get; set; }

		public Graph Predecessor
		{
			get { return predecessor; }
			set { predecessor = value; }
		}

		public double Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		/// <summary>
		/// Generate a new ID for graph, only use if we are certain that
		/// there are now pointers to the old one
		/// </summary>
		public void GenerateNewID()
		{
			m_ID = UniqueID.Instance.GetID();
		}
		/*************************************************************
		 * Save and retrieve data to files, the stream is used when
		 * the serialized data is placed in a bytearray as part of
		 * another class
		 ************************************************************/
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer,context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader,context);
		}

		/// <summary>
		/// Field order here must match case 3 of Deserialize exactly, since the reader has no field
		/// names.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context)
		{
				writer.WriteOptimized((short)3);
				writer.Write(this.m_ID);
				writer.Write(this.m_Guid);
				writer.Write(this.handle);
				writer.Write(this.layerID);
				if (this.section == null)
					writer.Write(-1);
				else
					writer.Write(this.section.ID);
				writer.Write(this.traversed);
				writer.Write(this.unreal);
				// Writing also registers this element with its layer object.
				if (this.layerObj != null) this.layerObj.AddElementID(this);
			
		}
		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
			switch (version)
			{
				case 1 :
				{
					m_ID = reader.ReadInt32();
					UniqueID.Instance.SetMinID(m_ID);
					handle = reader.ReadString();
					// Version 1 stored an extra string here that is read and discarded to keep the
					// stream aligned.
					reader.ReadString();
					loadedSectionID = reader.ReadInt32();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
				}
					break;
				case 2:
				case 3:
				{
					m_ID = reader.ReadInt32();
					UniqueID.Instance.SetMinID(m_ID);
					if (version == 3) m_Guid = reader.ReadGuid();
					handle = reader.ReadString();
					// Version 2 kept int layer ids; layers are known by Guid now.
					if (version == 3) layerID = reader.ReadGuid(); else UniqueID.Instance.SetMinID(reader.ReadOptimizedInt32());
					loadedSectionID = reader.ReadInt32();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
				}
					break;
 				}
		}

		/***************************************************
		 * Returns true if this item and it's layer should be invisible.
		 * These functions are not equal to the visible and enabled ones
		 * because objects could exist without layers and layers could
		 * be present in layers not in use by the model database.
		 ***************************************************/
		public virtual bool IsDisabled() 
		{
			// Only the section decides; the layer is ignored here, unlike isEnabled.
			return (section != null && section.Disabled);
		}

		/// <summary>
		/// Set the ID of this object to a specific one. Use with care!
		/// </summary>
		/// <param name="id"></param>
		public void SetID(int id)
		{
			m_ID = id;
			UniqueID.Instance.SetMinID(m_ID);
		}

	}
}
