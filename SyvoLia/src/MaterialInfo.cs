using System;
using Framework.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for MaterialInfo.cs.
	/// </summary>
	[Serializable]
	public partial class MaterialInfo : System.Runtime.Serialization.ISerializable, IOwnedDataSerializableAndRecreatable
	{
		//id number
		private int m_ID = -1;

		public enum MaterialType
		{
			Bit, Rod, Bolt, Cement, Other, CementBolt, Tube, BoltWithCement,
			DrillMaterial,
			Consumeable,
			Drill,
			transportMaterial,
			Shotcrete,
			MaterialCost, MaterialCostPerMeter
		}
		private MaterialType type;


		public MaterialInfo()
		{
		}

		/// <summary>
		/// An id of 0 or below draws a new unique ID. A given id instead raises the generator's
		/// minimum so that later IDs do not collide with it.
		/// </summary>
		public MaterialInfo(int id, MaterialType type)
		{

			if (id <= 0)
			{
				m_ID= SimCore.CUniqueID.Instance.GetID();
			}
			else
			{
				m_ID = id;
				SimCore.CUniqueID.Instance.SetMinID(id);
			}
			this.type = type;
		}

		/// <summary>
		/// A missing "miVer" entry means version 0, the plain key layout. Version 1 stores the
		/// fields as one byte blob.
		/// </summary>
		protected MaterialInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int miVer = 0;
			try 
			{
				miVer = info.GetInt32("miVer");
			} 
			catch 
			{
			}

			switch(miVer)
			{
				case 0:
					m_ID = info.GetInt32("miID");
					type = (MaterialType)info.GetValue("miType", typeof(MaterialType));
					// Loading must also advance the ID generator, otherwise new materials could
					// reuse loaded IDs.
					SimCore.CUniqueID.Instance.SetMinID(m_ID);
					break;

				case 1:
				{
					byte[] bytes = (byte[])info.GetValue("matidata", typeof(byte[]));
					SerializationReader r = new SerializationReader(bytes);
                    this.Deserialize(r, null);
					r.Close();
					break;
				}				

				default:
					throw new Exception("Not supported version for material info class!");
			}
		}

		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The version number and the "matidata" blob must stay in step with the version 1
			// branch of the loading constructor.
			info.AddValue("miVer", (int)1);

			SerializationWriter writer = new SerializationWriter();
            this.Serialize(writer, null);
			info.AddValue("matidata", writer.ToArray());
			writer.Close();
		}

		/// <summary>
		/// Deep copy through a binary round trip, so the copy keeps the same ID. On failure it
		/// returns null and only writes the message to the console.
		/// </summary>
		public MaterialInfo Clone()
		{
			MaterialInfo m = null;


			Stream stream = new MemoryStream();
			BinaryFormatter b1 = new BinaryFormatter();

			try
			{
				b1.Serialize(stream, this);
				stream.Position = 0;
				m = (MaterialInfo)b1.Deserialize(stream);
				stream.Close();
			}
			catch(Exception e)
			{
				if (stream != null && stream.CanRead)
				{
					stream.Close();
				}
				Console.WriteLine(e.Message);
			}


			return m;
		}



		public MaterialType Type
		{
			get
			{
				return type;
			}
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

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
            // The leading short is a format marker; Deserialize reads it and discards it.
            writer.WriteOptimized((short)3);

            writer.Write(m_ID);

            writer.WriteOptimized((int)type);
            writer.Write(m_GUID);
            writer.Write(m_Name);
            Cost.SerializeOwnedData(writer, context);
        }

        /// <summary>
        /// Must read fields in exactly the order Serialize writes them.
        /// </summary>
        private void Deserialize(SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();

            m_ID = reader.ReadInt32();

            type = (MaterialType)reader.ReadOptimizedInt32();
            if (ver >= 2)
            {
                m_GUID = reader.ReadGuid();
                m_Name = reader.ReadString();
            }
            if (ver >= 3)
            {
                Cost.DeserializeOwnedData(reader, context);
            }

            SimCore.CUniqueID.Instance.SetMinID(m_ID);
        }
	}

	/// <summary>
	/// Summary description for MaterialInfoDrill.
	/// </summary>
	/// 
	[Serializable]
	public class MaterialDrillInfo : MaterialInfo, System.Runtime.Serialization.ISerializable
	{
		//add default values
		//life length drm must be greater than 0
		private int lifeLengthDRM = 1;
		//must >0
		private int diameter = 56;
		//great than 0
		private int grindingInterval = 1;
		//keep track of the length after sharpening
		public double CurrentDRM = 0;

		//stores the last grinding interval information for calculations
		private double LastGrindingInterval= 0;

		// Used when the material is recreated from owned data.
		private MaterialDrillInfo()
		{
		}

		public MaterialDrillInfo(int id, MaterialInfo.MaterialType type) : base(id, type)
		{
		}

		/// <summary>
		/// The life length is required. Diameter and grinding interval are optional, and if the
		/// diameter is missing the grinding interval is not read either.
		/// </summary>
		protected MaterialDrillInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			lifeLengthDRM = info.GetInt32("mdiLifeLengthDRM");
			// diameter and grinding interval are newly added so must be catched in case we
			// read older files
			try 
			{
				diameter = info.GetInt32("mdiDiameter");
				grindingInterval = info.GetInt32("mdiGrinding");
			} 
			catch 
			{
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("mdiLifeLengthDRM", lifeLengthDRM);
			info.AddValue("mdiDiameter", diameter);
			info.AddValue("mdiGrinding", grindingInterval);
		}

		// The drill values follow the base's owned data, as GetObjectData adds them after the base keys.
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			writer.Write(lifeLengthDRM);
			writer.Write(diameter);
			writer.Write(grindingInterval);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			lifeLengthDRM = reader.ReadInt32();
			diameter = reader.ReadInt32();
			grindingInterval = reader.ReadInt32();
		}

		/// <summary>
		/// Check the bit condition
		/// </summary>
		/// <param name="drillLength"></param>
		/// <returns>0 for ok, 1 for bad condition, 2 for grind interval</returns>
		public int CheckStatus (double drillLength)
		{
			// A CurrentDRM of exactly 0, meaning a fresh bit, is checked like any other value. For
			// example, life 100, current 90 and a drill length of 20 gives 110, which is over 100,
			// so the result is 1.
			if(this.CurrentDRM + drillLength > this.lifeLengthDRM)
			{
				return 1;
			}
			else
			{
				// Meters drilled since the last grind. With current 50, last grind 40 and a drill
				// length of 15, that is 25, so an interval of 20 returns 2.
				if(this.CurrentDRM + drillLength - this.LastGrindingInterval > this.grindingInterval)
				{
					return 2;
				}
				else
				{
					return 0;
				}
			}
		}

		//grind the bit, update necessary data
		public void Grind()
		{
			// Only marks the grind point; CurrentDRM is left unchanged.
			this.LastGrindingInterval = this.CurrentDRM;
		}

		//change the bit, update necessary data

		public void Change()
		{
			this.CurrentDRM = 0;
			this.LastGrindingInterval = 0;
		}


		public int LifeLengthDRM
		{
			get 
			{
				return this.lifeLengthDRM;
			}
			set
			{
				if(value <= 0)
				{
					throw new Exception("The total life length must be above 0 drm!");
				}
				this.lifeLengthDRM = value;
			}
		}

		public int Diameter
		{
			get
			{
				return this.diameter;
			}
			set
			{
				if(value <= 0)
				{
					throw new Exception("Diameter must be above 0!");
				}
				this.diameter = value;
			}
		}

		public int GrindingInterval
		{
			get
			{
				return this.grindingInterval;
			}
			set
			{
				if(value <= 0)
				{
					throw new Exception("The grinding interval must be above 0 drill meters!");
				}
				this.grindingInterval = value;
			}
		}

		
	}
}
