using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1FlexGrid;

using DriveDevelopment;
using SimCore;
using SyvoLia.Baseclasses;
using Framework.Serialization;
using Framework;

namespace SimDataStorage
{
	[Serializable()]
	public abstract class BaseGraphicSection  : DevelopmentSection,ISerializable 
	{
		/// <summary>
		/// Backing value for Events. GetObjectData writes it as "gsecEvents", but the
		/// deserialization constructor does not read it back, so deserialized sections start with
		/// events off.
		/// </summary>
		bool events = false;
		public bool Dirty;

		public abstract System.Windows.Forms.Form GetPropertyWindow(DirtyDelegate dirtyCallback, GraphicSection[] list);

		public BaseGraphicSection() : base() { }

		//Deserialization Constructor.
		protected BaseGraphicSection (SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			// Goes through the virtual property, so a derived class's Events override runs here
			// before that class's own constructor body.
			Events = false;
		}
		
		//Serialization method.
		public override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("gsecEvents", this.events);
		}

		//Serialization and deserialization method to clone a object (a section)
		public BaseGraphicSection Clone()
		{
			// Stays null when the round trip throws, so callers get null rather than an exception
			// on a failed clone.
			BaseGraphicSection clonedObj = null;

			// Construct a BinaryFormatter and use it 
			// to serialize the data to the stream.
			MemoryStream ms = new MemoryStream();
			BinaryFormatter serializer = new BinaryFormatter();
			try
			{
				serializer.Serialize(ms, this);
				// Rewinds the stream so that Deserialize reads from the start of the bytes just
				// written.
				ms.Position = 0;

				clonedObj = (BaseGraphicSection)serializer.Deserialize(ms);
				ms.Close();
			}
				catch (Exception exp)
			{
				// Closes the stream on the failure path too, since the Close in the try block is
				// skipped when an exception is thrown.
				if ((ms != null) && (ms.CanRead))
				{
					ms.Close();
				}
				System.Console.WriteLine("BGS:"+exp.Message);
			}
			return  clonedObj;
		}

        public virtual MineSection CreateSimSection(BaseLocation loc1, BaseLocation loc2)
        {
			MineLayout minelayout = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
			// The cast throws if the current layout is not a MineLayout. The "as" passes null when
			// this section is not SectionData.
			return minelayout.CreateSection(this as SectionData, loc1, loc2, length, Guid.Empty);
        }

		public virtual void Initialize() { }
		public virtual void CleanUp() {}

        /// <summary>
        /// The default check always passes and returns an empty error message.
        /// </summary>
        public virtual bool Verify(ref ActivityCycleList checkedActivities, out string error) { error = ""; return true; }

        #region Events
        // Property
        public virtual bool Events
        {
            get{
                return events;
            }
            set
            {
                if (value != events) {
                    events = value;
                }
            }
        }
		#endregion
        public virtual void UpdateTransportDestinations(int fromID, int toID) { }

		public override bool Equals( object obj )
		{
			return base.Equals( obj );
		}

		public override int GetHashCode()
		{
			return this.ID;
		}

		/// <summary>
		/// The base data is written first and this class's data after it. DeserializeOwnedData must
		/// read in this same order.
		/// </summary>
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			this.Serialize(writer, context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			this.Deserialize(reader, context);
		}

		private void Serialize(SerializationWriter writer, object context)
		{
			// Writes the version marker 1. Deserialize reads it back, which keeps the reader in
			// step with the writer.
			writer.WriteOptimized((short)1);
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
		}
	}
}
