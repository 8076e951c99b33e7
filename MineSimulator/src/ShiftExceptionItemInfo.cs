using System;
using System.Windows.Forms;

namespace MineSimulator
{
    public class ShiftExceptionItemInfo
    {
        /// <summary>
        /// Shared by every instance; it must be set before an OtherSchedule item is shown, because
        /// ToString looks up the schedule name here.
        /// </summary>
        public static SyvoLia.Baseclasses.ShiftList DefinedShifts;

        public SyvoLia.Baseclasses.ShiftExceptionItem Item;

        public ShiftExceptionItemInfo(SyvoLia.Baseclasses.ShiftExceptionItem item)
        {
            Item = item;
        }

        public override String ToString()
        {
            switch (Item.Type)
            {
                // EndDate is stored as exclusive, so an end on day 10 shows as day 9.
                case SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.Free:
                    // inclusive end date here
                    return String.Format("Free: {0} - {1}", Item.StartDate.ToShortDateString(), 
                                          Item.EndDate.AddDays(-1).ToShortDateString());
                case SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule:
                    // inclusive end date here
                    return String.Format("{0}-{1} Shift schedule {2}", Item.StartDate.ToShortDateString(),
                                         Item.EndDate.AddDays(-1).ToShortDateString(), DefinedShifts.FindShift(Item.ShiftScheduleID).Name);
                // Any type other than Free or OtherSchedule throws.
                default:
                    throw new Exception(String.Format("The shift exception type {0} isn't implemented!", Item.Type));
            }
        }
    }
}
