using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ShiftExceptionItem
    {
        public enum ExceptionTypeEnum {Free, OtherSchedule, Holiday, Alternation, NoShift };

        public int ShiftScheduleID = -1;
        public ExceptionTypeEnum Type;
        public ShiftSchedule ShiftSchedule;

        [NonSerialized]
        public Shift Shift; //disponent actual usado por el turno en un momento dado
        
        private DateTime m_StartDate =DateTime.Now.Date;
        private DateTime m_EndDate = DateTime.Now.Date.AddDays(1);

        public ShiftExceptionItem()
        {
        }

        /// <summary>
        /// Returns the time that has to pass until this exception occurs!
        /// </summary>
        /// <returns></returns>
        public double TimeUntilException(DateTime currentDate)
        {
            // A start already in the past yields 0, so an exception that has begun counts as
            // occurring now rather than giving a negative wait.
            if (m_StartDate < currentDate)
                return 0.0;
            else return (m_StartDate - currentDate).TotalSeconds ;
        }

        /// <summary>
        /// Returns the time that has to pass until this exception ends!
        /// </summary>
        /// <returns></returns>
        public double TimeUntilExceptionFinish(DateTime currentDate)
        {
            // Not clamped: once the end date has passed this returns a negative number of seconds.
            return (m_EndDate - currentDate).TotalSeconds ;
        }

        public void SetDates(DateTime start, DateTime end)
        {
            // Equal dates are rejected too, so every exception spans a positive interval.
            if (end <= start)
                throw new Exception("Start date must be before the end date for the shift exception!");

            m_EndDate = end;
            m_StartDate = start;
        }

        public DateTime StartDate
        {
            get { return m_StartDate; }
        }

        public DateTime EndDate
        {
            get { return m_EndDate; }
        }

        /// <summary>
        /// Seconds from date to the start of this exception.
        /// </summary>
        public double GetStartTimeFromDate(DateTime date)
        {
            return (m_StartDate - date).TotalSeconds;
        }

        public double StartTime
        {
            // Seconds from the simulation start; negative when the exception starts before the
            // simulation does.
            get { return (this.StartDate - Simulator.Instance.SimulationStartDate).TotalSeconds; }
        }
    }
}
