using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses {
	/// <summary>
	/// Basic information associated with any shift event
	/// </summary>
	[Serializable]
	public class ShiftEventInfo {
		/// <summary>
		/// When the event is triggered.
		/// </summary>
		public double EventTime;
        /// <summary>
        /// Adjusted time for the event due to shift exceptions
        /// </summary>
        private double AdjustedEventTime;
        /// <summary>
        /// The id of the type of event. Break start etc.
        /// </summary>
        public ShiftTimeTypeEnum EventType;
		/// <summary>
		/// The shift day the event belongs to.
		/// </summary>
		public int DayIndex;
		/// <summary>
		/// The event index of the event.
		/// </summary>
		public int Index;
        /// <summary>
        /// The week number of the event.
        /// </summary>
        public int WeekNr;
		/// <summary>
		/// A reference to the shift object the event belongs to
		/// </summary>
		public Shift TheShift;
        /// <summary>
        /// If an exception is active at the time
        /// </summary>
        public Boolean ShiftException;

        /// <summary>
        /// DesiredEventTime and OriginalEventTime keep -1 until set elsewhere, and WeekNr,
        /// ShiftException and BreakLength start at their defaults.
        /// </summary>
        public ShiftEventInfo(Shift shift,ShiftTimeTypeEnum eventType, double atTime, int atDay, int atIndex)
		{
			EventType = eventType;
			DayIndex = atDay;
			Index = atIndex;
			TheShift = shift;
			// EventTime is stored as given. AdjustTime is separate and stays 0 until assigned.
			EventTime = atTime;
		}

       /// <summary>
        /// The time the shift should start or beagin with all possible exceptions
        /// </summary>
        public double DesiredEventTime = -1;
        /// <summary>
        /// The time the shift startes without any exceptions
        /// </summary>
        public double OriginalEventTime = -1;

        /// <summary>
        /// The event time adjust for shift exceptions
        /// </summary>
        public double AdjustTime
        {
            get { return AdjustedEventTime; }
            // There is no validation. Any value, including a negative one, is stored as is.
            set
            {
                AdjustedEventTime = value;
            }
        }

        /// <summary>
        /// Adjusted length of a break for shift exceptions.
        /// </summary>
        public int BreakLength;



	}

    /// <summary>
    /// Class for holding basic infomation about a SE, local time to SE.
    /// </summary>
    public class ShiftExceptionStatus
    {
        /// <summary>
        /// A reference to the exceptionitem this status object brlongs to
        /// </summary>
        [NonSerialized]
        public ShiftExceptionItem TheException;
        /// <summary>
        /// Local time at next event for this exception
        /// </summary>
        [NonSerialized]
        public ShiftEventInfo NextEventAfterException;
        /// <summary>
        /// Status telling if we have handled the startpoint of the SE
        /// </summary>
        [NonSerialized]
        public Boolean ExceptionStartHandled;

        /// <summary>
        /// Only the exception item is set here. NextEventAfterException stays null and
        /// ExceptionStartHandled stays false until the shift handling fills them.
        /// </summary>
        public ShiftExceptionStatus(ShiftExceptionItem sei)
        {
            TheException = sei;
        }
    }
}
