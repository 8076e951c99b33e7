/*
 * Holds what every scene element shares: a numeric ID from UniqueID, a description that doubles as
 * Name, an optional Graphics object, an up-to-date flag, visibility, colour and a copy counter.
 * Invalidate marks the element stale, and Validate clears that and invalidates its graphics in
 * turn. Copies come from InstanceOf, which binary-clones the element and then lets CopyTo give it
 * a new ID, a numbered name and its own graphics instance. Persistence has two layers:
 * GetObjectData wraps the compact Serialize stream in an "elmdata" blob under version 4, while the
 * reading constructor still accepts the older named-field versions 1 to 3.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Specialized;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class SceneElement : ISerializable, ICloneable, IOwnedDataSerializable
	{
		//former description but is now obsolete due to ISerializable changes.
		//description propert interacts with this.
		protected string description_old;

		protected Graphics graphics;
		/// <summary>
		/// Copy counter: CopyTo appends it to each copy's name and then raises it; it is saved and
		/// restored with the element.
		/// </summary>
		protected int count;
		protected bool up_to_date;
		private bool visible = true;
		private int m_ID;
		
		/// <summary>
		/// Three consecutive BitVector32 bits, each mask built from the one before, pack the
		/// graphics-present, up-to-date and visible flags in Serialize and Deserialize.
		/// </summary>
		private static readonly int GraphicsExistFlag = BitVector32.CreateMask();
		private static readonly int UpToDateFlag = BitVector32.CreateMask(GraphicsExistFlag);
		private static readonly int VisibleFlag = BitVector32.CreateMask(UpToDateFlag);

		protected VectorTransforms math = VectorSpace.LinearAlgebra();

		/// <summary>
		/// A fresh element starts up to date with counter 0 and takes the next ID from UniqueID.
		/// </summary>
		protected SceneElement()
		{
			count = 0;
			up_to_date = true;
			m_ID = UniqueID.Instance.GetID();
		}

		protected SceneElement(Graphics graphics, string desc):this()
		{
			SetDrawingGraphics(graphics);
			description = desc;
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		/// <summary>
		/// Replaces the ID without the UniqueID.SetMinID call that SetID makes.
		/// </summary>
		public void ResetID(int id)
		{
			m_ID = id;
		}

		/// <summary>
		/// Reads the version stored by GetObjectData. Versions 1 to 3 take named fields through
		/// setObjectData, and version 1 also forces the element up to date. Version 4 decodes the
		/// "elmdata" blob with Deserialize. Any other version throws.
		/// </summary>
		protected SceneElement(SerializationInfo info, StreamingContext context)
		{
			int version = info.GetInt32("elemVersion");

			switch(version)
			{
				case 1:
				case 2:
				case 3:
					
					setObjectData(version, info, context);

					if(version == 1)
					{
						up_to_date = true;
						return;
					}
					break;

				case 4:
					{
						byte[] bytes = (byte[]) info.GetValue("elmdata", typeof(byte[]));

						SerializationReader reader = new SerializationReader(bytes);
						Deserialize(reader, null);
						reader.Close();

						return;
					}

				default:
					throw new Exception("Not supported version for sceneelement class!");
			}
		}

		/// <summary>
		/// Each version first applies the one below it, so version 3 reads ID, description,
		/// graphics and counter, then the up-to-date flag, then visibility. The loaded ID is passed
		/// to UniqueID.SetMinID.
		/// </summary>
		private void setObjectData(int version, SerializationInfo info, StreamingContext context)
		{

			switch(version)
			{
				case 1:
					m_ID = info.GetInt32("seID");
					UniqueID.Instance.SetMinID(m_ID);
					description = info.GetString("elemDescription");
					graphics = (Graphics) info.GetValue("elemGraphics", typeof(Graphics));
					count = info.GetInt32("elemCount");
					break;

				case 2:
					setObjectData(1, info, context);
					up_to_date = info.GetBoolean("elemUpToDate");
					break;

				case 3:
					setObjectData(2, info, context);
					visible = info.GetBoolean("elemVisible");
					break;
			}
		}

		/// <summary>
		/// Required when implementing ISerializable
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// Always writes version 4; subclasses call this first and add their own blob beside
			// it.
			info.AddValue("elemVersion", 4);

			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);

			info.AddValue("elmdata", writer.ToArray());
			writer.Close();
		}

		public void GenerateNewID()
		{
			m_ID = UniqueID.Instance.GetID();
		}

		/// <summary>
		/// The name callers show; the same text as description.
		/// </summary>
		public string Name
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// RGBA colour the element is drawn in; null leaves it to its graphics.
		/// </summary>
		public float[] Colour { get; set; }

		public virtual string description 
		{
			get
			{
				return description_old;
			}
			set
			{
				description_old = value;
			}
		}

		/// <summary>
		/// Shown as the user chose; Visible follows the model.
		/// </summary>
		public bool VisibleByUser { get; set; } = true;

		public bool Selected { get; set; }

		public System.Drawing.Color WinColour
		{
			// A three-component colour gets full alpha. Components are scaled by 255 and
			// truncated, so {1, 0.5, 0, 0.5} gives A 127, R 255, G 127, B 0. The setter always
			// stores four components in RGBA order.
			get { return Colour == null ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb((int)(Colour.Length > 3 ? Colour[3] * 255 : 255), (int)(Colour[0] * 255), (int)(Colour[1] * 255), (int)(Colour[2] * 255)); }
			set { Colour = new float[] { value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f }; }
		}

		/// <summary>
		/// Id of the graphic profile the element is drawn with.
		/// </summary>
		public int ProfileID { get; set; }

		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}

		public Graphics GetDrawingGraphics()
		{
			return graphics;
		}

		public virtual void SetDrawingGraphics(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public virtual bool Validate()
		{
			// Returns true only when the element was stale. Its graphics, if any, are invalidated
			// here.
			bool changed = !up_to_date;
			if(!up_to_date)
			{
				up_to_date = true;
				graphics?.Invalidate();
			}

			return changed;
		}

		/// <summary>
		/// Only marks the element stale; the next Validate returns true and invalidates the
		/// graphics.
		/// </summary>
		public virtual void Invalidate()
		{
			up_to_date = false;
		}

		public virtual SceneElement CopyTo(SceneElement element)
		{
			// Appends the source's counter and then increments it. A source "Drift" with count 3
			// gives a copy named "Drift 3" and leaves the source at 4. The copy gets its own
			// graphics instance, the source's colour and a new ID.
			element.description = description + " " + count++;
			element.SetDrawingGraphics(graphics?.InstanceOf());
			element.Colour = Colour;

			element.m_ID = UniqueID.Instance.GetID();

			return element;
		}

		public virtual void CopyValues(SceneElement element)
		{
			element.description = description;
			element.SetDrawingGraphics(graphics);
		}

		public virtual SceneElement InstanceOf()
		{

			// Binary cloning keeps subclass state; CopyTo then renames the clone and gives it its
			// own graphics and a new ID.
			if(CopySaveLoad())
			{
				SceneElement element = (SceneElement) Cloning.BinaryClone(this);
				return CopyTo(element);
			}

			return CopyTo(new SceneElement());
		}

		public object Clone()
		{
			return Cloning.BinaryClone(this);
		}

		public object MemberwiseClone()
		{
			return base.MemberwiseClone();
		}

		protected bool CopySaveLoad()
		{
			return true;
		}

		/// <summary>
		/// Subclasses override these to append their own data after this base part, so the read
		/// order must follow the write order.
		/// </summary>
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		private void Serialize(SerializationWriter writer, object context)
		{
			// Format version of this stream; Deserialize reads it and ignores the value. After it
			// come the ID, description, flags, graphics when its flag is set, and then the
			// counter.
			writer.WriteOptimized((short)1);

			writer.Write(m_ID);
			writer.Write(description);

			BitVector32 flags = new BitVector32();

			flags[GraphicsExistFlag] = graphics != null;
			flags[UpToDateFlag] = up_to_date;
			flags[VisibleFlag] = visible;

			writer.WriteOptimized(flags);

			if (graphics != null)
				writer.WriteObject(graphics);

			writer.WriteOptimized(count);
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			reader.ReadOptimizedInt16();

			
			m_ID = reader.ReadInt32();
			// Loaded IDs are passed to UniqueID, as in SetID.
			UniqueID.Instance.SetMinID(m_ID);
			description = reader.ReadString();

			BitVector32 flags = reader.ReadOptimizedBitVector32();

			if (flags[GraphicsExistFlag])
				graphics = (Graphics)reader.ReadObject();

			up_to_date = flags[UpToDateFlag];
			visible = flags[VisibleFlag];

			count = reader.ReadOptimizedInt32();
		}

		public void SetID(int id)
		{
			m_ID = id;
			UniqueID.Instance.SetMinID(m_ID);
		}
	}
}
