using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SyvoLia.Baseclasses {
	/// <summary>
	/// Class containing a list of operator costs.
	/// </summary>
    [Serializable]
    public class OperatorCostList : ArrayList, ISerializable
	{
        /// <summary>
        /// The enabling or disabling of dirty events propergated from individual operator costs.
        /// </summary>
        public static bool EventsEnabled = true;

        /// <summary>
        /// Initializes a new instance of the OperatorCostList class.
        /// </summary>
		public OperatorCostList() : base()
		{}

        #region Serialize/deserialize
        /// <summary>
        /// Deserializes an instance of the OperatorCostList class.
        /// </summary>
        /// <param name="info">Deserialize info.</param>
        /// <param name="context">Deserialize context.</param>
        protected OperatorCostList(SerializationInfo info, StreamingContext context)
        {
            // Items are read back by index under "ocCost{i}" keys, so the key format and the
            // "oclCount" entry must match GetObjectData. No inherited ArrayList state is restored;
            // the list holds only what is re-added here.
            int cnt = info.GetInt32("oclCount");

            for (int i = 0; i < cnt; i++)
            {
                // Each restored item passes through the OperatorCost type check in Add.
                Add(info.GetValue(string.Format("ocCost{0}", i), typeof(OperatorCost)));
            }
        }

        /// <summary>
        /// Serializes an instance of the OperatorCostList class.
        /// </summary>
        /// <param name="info">Serialize info.</param>
        /// <param name="context">Serialize context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Example: three costs are stored as oclCount = 3 plus ocCost0, ocCost1 and ocCost2.
            info.AddValue("oclCount", Count);

            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("ocCost{0}", i), this[i]);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds to the collected list an object that is of the type OperatorCost only.
        /// </summary>
        /// <param name="value">The object to add to the list.</param>
        /// <returns>The index where the object got put into.</returns>
        public override int Add(object value)
        {
            // null also fails the is-test, so null entries are rejected.
            if (!(value is OperatorCost))
            {
                throw new Exception("Only operator cost classes can be added to this collection!");
            }

            return base.Add(value);
        }
        /// <summary>
        /// Removes an object from the collection given an index.
        /// </summary>
        /// <param name="index">The index of the object to remove.</param>
        public override void RemoveAt(int index)
        {
            _ = this[index];
            base.RemoveAt(index);
        }

        public override void Remove(object obj)
        {
            base.Remove(obj);
        }

        /// <summary>
        /// Verifies the content of the list.
        /// </summary>
        /// <param name="Error">An output string containing the error reason.</param>
        /// <returns>True if it's with no error, false otherwise.</returns>
        public bool Verify(out string Error)
        {
            Error = "";
			string subError;
			int i;

            // An empty list verifies as true. Checking stops at the first invalid cost, so Error
            // describes only that one.
            for (i = 0; i < Count; i++)
            {
                subError = "";
                if (!this[i].Verify(out subError))
                {
                    Error = string.Format("Operator cost {0} has error:\n{1}", this[i].Name, subError);
                    return false;
                }
            }

			return true;
        }

		/// <summary>
		/// Finds an operator cost in the list.
		/// </summary>
		/// <param name="id">The ID of the operator cost to find.</param>
		/// <returns>Returns the operator cost with the specific ID if found. Returns null if none is found.</returns>
		public OperatorCost FindOperatorCost(int id) {
			int n=0;
			// Linear scan. The first cost with the ID is returned.
			while ((n<Count) && (this[n].ID!=id))
				n++;

			if (n<Count)
				return this[n];

			return null;
		}

        /// <summary>
        /// Finds an operator cost in the list.
        /// </summary>
        /// <param name="guid">The GUID of the operator cost to find.</param>
        /// <returns>Returns the operator cost with the specific GUID if found. Returns null if none is found.</returns>
        public OperatorCost FindOperatorCost(Guid guid)
        {
            int n = 0;
            // Guid.Equals compares values. The first match is returned.
            while ((n < Count) && !this[n].GUID.Equals(guid))
                n++;

            if (n < Count)
                return this[n];

            return null;
        }

		/// <summary>
		/// This method creates an exact clone of the OperatorCostList and returns it.
		/// </summary>
		/// <returns>A clone of the list.</returns>
		public OperatorCostList Clone() {
			// Deep copy by a binary round trip. The copied costs keep their IDs and GUIDs. Returns
			// null on failure, and the message is only written to the console.
			OperatorCostList newList = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newList = (OperatorCostList)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}

			return newList;
		}
        #endregion

        #region Properties
        /// <summary>
        /// Gets an operator cost element given an index.
        /// </summary>
        public new OperatorCost this[int index] 
        { 
            // The cast assumes every element is an OperatorCost, as Add enforces.
            get { return (OperatorCost)base[index]; }
        }
        #endregion
    }
}
