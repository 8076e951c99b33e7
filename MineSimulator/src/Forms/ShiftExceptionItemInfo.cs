using System;
using SyvoLia.Baseclasses;


namespace MineSimulator.Forms
{
    /// <summary>
    /// Wrapper class for Shift exception list items in order to simplify user interface
    /// </summary>
    public class ShiftExceptionItemInfo
    {
        public static ShiftList DefinedShifts;
        public ShiftExceptionItem Item;
        public ShiftExceptionItemInfo(ShiftExceptionItem item)
        {
            Item = item;
        }
        public override string ToString()
        {
            switch(Item.Type)
            {
                case ShiftExceptionItem.ExceptionTypeEnum.Free:
                    // EndDate is exclusive, so the last day shown is the day before it; an
                    // exception ending at the start of the 8th is labelled as ending on the 7th.
                    return String.Format("Free: {0} - {1}", Item.StartDate.ToShortDateString(), Item.EndDate.AddDays(-1).ToShortDateString());
                case ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule:
                    // DefinedShifts is static and must be set before any OtherSchedule item is labelled;
                    // FindShift's result is used directly for its Name.
                    return String.Format("{0}-{1} Shift schedule {2}",
                                Item.StartDate.ToShortDateString(),
                                Item.EndDate.AddDays(-1).ToShortDateString(), 
                                DefinedShifts.FindShift(Item.ShiftScheduleID).Name);
            }
            // Any exception type without a case above makes labelling throw instead of returning a
            // blank label.
            throw new Exception(String.Format("The shift exception type {0} isn't implemented!", Item.Type));
        }
    }
}
