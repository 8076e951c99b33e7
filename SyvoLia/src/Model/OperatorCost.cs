/*
 * Holds a named operator cost with an ID, a GUID and a 9×3 table of times and values, and it can
 * be checked, cloned, compared and serialized. The table's rows form three groups of three, and
 * Verify walks them in order with one running time value. Both the constructor and deserialization
 * pass the ID to CUniqueID. The Name setter raises a static event that all instances share.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Contains an operator cost instance. The cost is given per 24 hours in 9 lines, grouped three by three,
	/// where each group starts at 00:00 and ends at 00:00 or 24:00.
	/// </summary>
	[Serializable]
	public partial class OperatorCost : ISerializable
	{
		/// <summary>
		/// The cost data, where each line holds a start time and an end time in hours.
		/// </summary>
		public double[,] CostData = new double[9, 3];

		private string m_Name = "New operator cost";
		private int m_ID = -1;
        private Guid guid = Guid.Empty;
	
		/// <summary>
		/// An empty GUID is replaced by a new one. The constructor then sets the end time of the
		/// last row in each group to 24, so a new instance passes Verify.
		/// </summary>
		public OperatorCost(Guid guid, int id) {
            if (guid == Guid.Empty)
                this.guid = Guid.NewGuid();
            else
                this.guid = guid;

			// Zero or a negative ID takes a fresh ID from CUniqueID. A positive ID is kept and
			// passed to SetMinID.
			if (id <= 0)
				m_ID = CUniqueID.Instance.GetID();
			else {
				m_ID = id;
				CUniqueID.Instance.SetMinID(id);
			}

            // Set default values
            CostData[2, 1] = 24;
            CostData[5, 1] = 24;
            CostData[8, 1] = 24;
		}

        #region Serializing/Deserializing
        /// <summary>
        /// The keys read here must match those written by GetObjectData. The loaded ID is passed to
        /// SetMinID, just as the constructor does.
        /// </summary>
        protected OperatorCost(SerializationInfo info, StreamingContext context) {
            CostData = (double[,])info.GetValue("CostData", typeof(object));
            m_Name = info.GetString("ocName");
            m_ID = info.GetInt32("ocID");
            guid = (Guid)info.GetValue("ocGUID", typeof(Guid));
            CUniqueID.Instance.SetMinID(m_ID);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("CostData", CostData);
            info.AddValue("ocName", m_Name);
            info.AddValue("ocID", m_ID);
            info.AddValue("ocGUID", guid);
        }
        #endregion

		#region Verify method
		public bool Verify(out string Error) {
			Error = "";
			double lastTime = CostData[CostData.GetLength(0)-1, 1];
			double time;
			
			for (int i=0; i<CostData.GetLength(0); i++) {
				time = CostData[i, 0];

				if (i%3 == 0) {
					if (time != 0.0)
						Error += string.Format("Start time at line {0} must be at time 00:00!\n", i+1);
				}
				else {
					if (time != lastTime)
						Error += string.Format("Start time at line {0} must be equal to the preceding end time!\n", i+1);
				}

				lastTime = time;
				time = CostData[i, 1];

				// The last row of a group may end only at 0 or 24. Other rows may not end before
				// their own start time.
				if ((i+1)%3==0) {
					if ((time != 0.0) && (time != 24.0))
						Error += string.Format("End time at line {0} must be at time 00:00 or 24:00!\n", i+1);
				}
				else {
                    if (time < lastTime)
						Error += string.Format("End time at line {0} cannot be less than last start time!\n", i+1);
				}
				lastTime = time;
				// The running time is reset to 0 so that the next group is checked on its own.
				if ((i+1)%3==0)
					lastTime = 0.0;
			}

			if (Error != "")
				return false;

			return true;
		}
		#endregion

		/// <summary>
		/// The copy comes from a binary round trip, so it keeps the same ID and GUID. On failure,
		/// the message goes to the console and null is returned.
		/// </summary>
		public OperatorCost Clone() {
			OperatorCost newCost = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newCost = (OperatorCost)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}

			return newCost;
		}

		/// <summary>
		/// This method is for creating a new guid for the graphical operator cost implementation only. Don't
		/// use it if you don't know what you are doing !!!
		/// </summary>
		public void GenerateNewGuid() {
			guid = Guid.NewGuid();
		}

		public string Name {
			get {return m_Name;}
			set {
				if (!(CHelper.Instance.CheckString(value)))
					throw new Exception("Operator cost name is invalid!");

				m_Name = value;
                // Handlers are static, so they hear name changes from every instance.
                if (OperatorCostNameChangedEvent != null)
                    OperatorCostNameChangedEvent(this);
			}
		}

		public int ID {get {return m_ID;}}
		public Guid GUID {get {return guid;}}

		/// <summary>
		/// Only Name and each CostData cell are compared; ID and GUID are ignored. An argument that
		/// is not an OperatorCost throws at the cast.
		/// </summary>
		public bool EqualsTo(object obj) {
			OperatorCost c = (OperatorCost)obj;

			if (Name.Equals(c.Name)) {
				for (int i=0; i<CostData.GetLength(0); i++)
					for (int j=0; j<CostData.GetLength(1); j++) {
						if (CostData[i, j] != c.CostData[i, j])
							return false;
					}
			}
			else return false;

			return true;
		}

        #region Events
        public delegate void OperatorCostNameDelegate(OperatorCost oc);
        public static event OperatorCostNameDelegate OperatorCostNameChangedEvent;
        #endregion
    }
}
