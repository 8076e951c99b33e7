namespace SyvoLia.Baseclasses
{
    public partial class ShiftExceptions
    {
        /// <summary>
        /// Drops the exceptions that switch to the shift.
        /// </summary>
        public void RemoveShift(Shift shift)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                ShiftExceptionItem item = (ShiftExceptionItem)base[i];
                if (item.Shift == shift || (item.ShiftScheduleID != -1 && item.ShiftScheduleID == shift.ID))
                    RemoveAt(i);
            }
        }

        /// <summary>
        /// Every exception must end after it starts; the faults are added to error.
        /// </summary>
        public bool Verify(ref string error)
        {
            bool ok = true;
            foreach (ShiftExceptionItem item in this)
            {
                if (item.EndDate <= item.StartDate)
                {
                    error += string.Format("An exception in {0} ends before it starts ({1:d})!\n", Name, item.StartDate);
                    ok = false;
                }
            }
            return ok;
        }
    }
}
