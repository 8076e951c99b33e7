/*
 * An ArrayList limited to ShiftSchedule items on Add, with count-plus-numbered-keys serialization,
 * a deep copy made by a BinaryFormatter round trip, and lookup by ID.
 */
using System;
using Framework.Serialization;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A list which can only hold ShiftSchedule items
	/// </summary>
	[Serializable]
	public class ShiftScheduleList : ArrayList, System.Runtime.Serialization.ISerializable
	{
        public ShiftScheduleList()
        {
        }

        protected ShiftScheduleList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            int count = info.GetInt32("ssCount");

            for (int i = 0; i < count; i++)
            {
                // Items go through base.Add, which skips this class's type check on Add.
                base.Add(info.GetValue(string.Format("ssItem{0}", i), typeof(ShiftSchedule)));
            }
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("ssCount", this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                info.AddValue(string.Format("ssItem{0}", i), this[i]);
            }
        }

        public void Remove(ShiftSchedule shift2Remove)
        {
            base.Remove(shift2Remove);

        }

        /// <summary>
        /// A non-schedule value throws, where ExceptionInfoList.Add returns -1 instead.
        /// </summary>
        public override int Add(object value)
        {
            if (value is ShiftSchedule)
            {
                return base.Add(value);
            }
            else
            {
                throw new Exception("Can only add shift schedule objects to the shift schedule list!");
            }
        }

		/// <summary>
		/// Serializes the whole list into memory and reads it back, so the copy holds new schedule
		/// objects rather than shared ones. Any failure is written to the console and the method
		/// returns null, so callers must check the result.
		/// </summary>
		public ShiftScheduleList Clone()
		{
			ShiftScheduleList s = null;


			System.IO.MemoryStream stream=null;
			BinaryFormatter b1 = new BinaryFormatter();

			try
			{
				stream = new System.IO.MemoryStream();

				b1.Serialize(stream, this);
				stream.Position = 0;

				s = (ShiftScheduleList)b1.Deserialize(stream);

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
			return s;
		}

		/// <summary>
		/// Linear scan that returns the first schedule with the ID, or null.
		/// </summary>
		public ShiftSchedule FindShiftData(int id)
		{
			for (int index = 0; index < Count; index++)
			{
				if (this[index].ID == id)
				{
					return (ShiftSchedule)this[index];
				}
			}
			return null;
		}
        /// <summary>
        /// Hides ArrayList's indexer with a typed, read-only one; writing an item needs the list
        /// treated as an ArrayList.
        /// </summary>
        public new ShiftSchedule this[int index]
        {
            get
            {
                return (ShiftSchedule)base[index];
            }
        }
	}
}
