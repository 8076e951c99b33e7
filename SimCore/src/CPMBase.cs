/*
 * Holds the settings of one preventive-maintenance entry: its type, start day, start hour, period,
 * service time and start week. CPM keeps up to four of these in its slots and reads Type and
 * Time2ServeSeconds when a PM falls due. The property setters check ranges before storing a value,
 * while Type and StartDay are public fields that are assigned without checks. The entry is
 * serialized with a version number, and Clone gives an independent copy for CPM.Clone.
 */
using System;
using System.Runtime.Serialization;

namespace SimCore
{
	[Serializable]
	public class CPMBase : ISerializable
	{
		public enum PMTypeEnum{None,OpHours,Weekly};
		/// <summary>
		/// The shared upper bound for PeriodLength and Time2ServeSeconds; it fits in an int.
		/// </summary>
		private const int MAX = 2000000000;

        public PMTypeEnum Type;
        public DayOfWeek StartDay = DayOfWeek.Monday;
        private int m_PeriodLength = 1;
        private double m_StartTime;
        /// <summary>
        /// The default service time of 100 seconds becomes a to-do item's RepairTime when CPM
        /// reports this PM as due.
        /// </summary>
        private int m_Time2ServeSeconds = 100;
        private int startWeek;

		public CPMBase()
		{
		}

		#region Serialization
		public void GetObjectData( SerializationInfo info, StreamingContext context)
		{
			// Version 1 adds startWeek; version 0 data has no such field.
			info.AddValue("PMVersion",1);
			info.AddValue("Type",Type);
			info.AddValue("StartDay",StartDay);
			info.AddValue("m_PeriodLength", m_PeriodLength);
			info.AddValue("m_StartTime",m_StartTime);
			info.AddValue("m_Time2ServeSeconds", m_Time2ServeSeconds);
			info.AddValue("startWeek", startWeek);
		}

		protected CPMBase(SerializationInfo info, StreamingContext context)
		{
			int version = 0;
			// Data with no version field is read as version 0.
			try{version = info.GetInt32("PMVersion");}catch{};
			// Versions 0 and 1 read the same fields, and any other version number throws.
			switch( version )
			{
                case 0:
			    case 1:
					Type = (PMTypeEnum)info.GetValue("Type", typeof(PMTypeEnum));
					StartDay = (DayOfWeek)info.GetValue("StartDay", typeof(DayOfWeek));
					m_PeriodLength = info.GetInt32("m_PeriodLength");
					m_StartTime = info.GetDouble("m_StartTime");
					m_Time2ServeSeconds = info.GetInt32("m_Time2ServeSeconds");
					// startWeek may be absent in older data, so it stays 0.
					try {startWeek = info.GetInt32("startWeek");}catch {}
					break;
				default:
					throw new Exception("Not supported version for the PM Base class!");
			}
		}
		#endregion //Serialization

     

        #region Public Methods
        public CPMBase Clone()
        {
            // Every field is a value type, so the copy shares no state with the original.
            CPMBase copy = new CPMBase();

            copy.m_PeriodLength=m_PeriodLength ;
            copy.m_StartTime=m_StartTime;
            copy.m_Time2ServeSeconds=m_Time2ServeSeconds;
            copy.StartDay=StartDay;
            copy.Type=Type;
            copy.startWeek=startWeek;

            return copy;

        }
        #endregion //Public Methods

		#region Properties
        public int PeriodLength
        {
            get { return m_PeriodLength; }
            set 
            {
                // Both ends are inclusive, so 0 and MAX pass this check. The zero check below
                // reads Type as it is at the moment of setting.
                if (value < 0 || value > MAX)
                    throw new Exception(String.Format("Period length must be between 0 and {0}", MAX));
                // A period of 0 is allowed only for type None, so with Weekly or OpHours the
                // schedulers never divide by zero or step by zero weeks.
                if (value == 0 && Type!= PMTypeEnum.None)
                    throw new Exception("Period length cannot be 0 when type is other than None");
                m_PeriodLength = value;
            }
        }

        public double StartTime
        {
            get { return m_StartTime; }
            set 
            {
                // StartTime is the hour of the day, from 0 to 24.
                if (value < 0 || value > 24)
                    throw new Exception("Start time must be between 0 and 24");
                m_StartTime = value; 
            }
        }

        public int Time2ServeSeconds
        {
            get { return m_Time2ServeSeconds; }
            set 
            {
                if (value < 0 || value > MAX)
                    throw new Exception(String.Format("Time to serve must be between 0 and {0}", MAX));
                m_Time2ServeSeconds = value; 
            }
        }

        public int StartWeek
        {
            get { return  startWeek; }
            set
            {
                // Weeks 0 to 52 are accepted, which is 53 values.
                if (value < 0 || value > 52)
                    throw new Exception("Start week for PM schedule must be between 0 and 52!");
                startWeek = value;
            }
        }
        #endregion //Properties
    }
}
