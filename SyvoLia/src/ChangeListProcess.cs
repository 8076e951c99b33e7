using SimCore;
using System;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The process that precess a change list
    /// </summary>
    public class ChangeListProcess : CProcess
    {
        #region Fields

        /// <summary>
        /// The True start value of this process
        /// Default 100
        /// </summary>
        public object StartValue = (int)100;

        /// <summary>
        /// The type of change to made!
        /// </summary>
        public ChangeTypeEnum ChangeType;

        private ChangeList ChangeListData;
        private ChangeDelegate ChangeCallback;

        private double LastTime;
        private double NextTime;
        private object LastValue;
        private object NextValue;

        /// <summary>
        /// Enable or disable the Change list!
        /// </summary>
        public bool Enable;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cl"></param>
        public ChangeListProcess(ChangeList cl)
            : base(false)
        {
            ChangeListData = cl;
        }

        /// <summary>
        /// Handle the changes!
        /// </summary>
        public override void Body()
        {
            // Throws for InstantChange without a callback; ChangeCallback has no setter here,
            // so it stays null.
            if ((ChangeType == ChangeTypeEnum.InstantChange) && (ChangeCallback == null))
            {
                throw new Exception("A callback must exist when the change mode is set to Instant change");
            }
            if (ChangeListData.ChangeItemList.Count > 0)
            {
                DateTime currentDate = Simulator.Instance.CurrentSimulationDate;
                // Find the next and last time
                int counter = 0;
                LastTime = 0;
                NextTime = double.MaxValue;
                // Jump to the first next change from current time!
                for (counter = 0; (counter < ChangeListData.ChangeItemList.Count) && (ChangeListData.ChangeItemList[counter].DateChange < currentDate); counter++)
                {
                    ;
                }
                // Steps back to the last change dated before the current date, or -1 when none
                // precede it.
                counter--;

                // Store the last value
                if (counter >= 0)
                {
                    // The latest time is the last time!
                    LastTime = (ChangeListData.ChangeItemList[counter].DateChange - Simulator.Instance.SimulationStartDate).TotalSeconds;
                    LastValue = ChangeListData.ChangeItemList[counter].NewValue;
                }
                else
                {
                    // There are still a time to take account to in the special case (one single list change for startup!)
                    LastTime = (currentDate - Simulator.Instance.SimulationStartDate).TotalSeconds;
                    // With no earlier change, StartValue is in effect from the current time.
                    LastValue = StartValue;
                }

                // Take slowly one change at a time!
                counter++;
                for (; counter < ChangeListData.ChangeItemList.Count; counter++)
                {
                    NextTime = (ChangeListData.ChangeItemList[counter].DateChange - Simulator.Instance.SimulationStartDate).TotalSeconds;
                    NextValue = ChangeListData.ChangeItemList[counter].NewValue;
                    // Sleep until the next start time!
                    Hold(NextTime - Simulator.Instance.CurrentSimulationTime);
                    switch (ChangeType)
                    {
                        case ChangeTypeEnum.IntegerChange:
                            if (ChangeCallback != null)
                            {
                                ChangeCallback.Invoke(NextValue);
                            }
                            break;
                        case ChangeTypeEnum.InstantChange:
                            break;
                        default:
                            break;
                    }
                    LastTime = NextTime;
                    LastValue = NextValue;
                }
                // All items are parsed, keep the last!
                NextValue = null;
            }
            // Finished
            Cancel();
        }

        /// <summary>
        /// Calculate current value!
        /// </summary>
        /// <param name="timeNow">The absolutt time now!</param>
        /// <returns></returns>
        public double CurrentValue(double timeNow)
        {
            switch (ChangeType)
            {
                case ChangeTypeEnum.IntegerChange:
                    // Special case, no change at all!
                    if ((LastValue == null) && (NextValue == null))
                    {
                        // Both values null means Body never set them, giving a neutral factor of
                        // 1.
                        return 1;
                    }
                    if (LastValue == null)
                    {
                        // This is the case where we only have had one time when list started that should be mutliplieid!
                        return 100.0 / (int)NextValue;
                    }
                    if (NextValue == null)
                    {
                        // This is the case where we have passed the last change point in the lisiiii

                        return 100.0 / (int)LastValue;
                    }
                    // Calculate where we are!
                    double diff = NextTime - LastTime;
                    // Uses the simulator clock and ignores the timeNow argument.
                    double now = Simulator.Instance.CurrentSimulationTime - LastTime;
                    // Where between i percentage are we!
                    diff = now / diff;
                    // Linear interpolation between the two percentages, then inverted; e.g. 100 to
                    // 50 halfway gives 75 and 100/75 ≈ 1.33. A value of 0 divides by zero.
                    diff = ((int)NextValue - (int)LastValue) * diff + (int)LastValue;
                    return 100.0 / diff;
                case ChangeTypeEnum.InstantChange:
                    return 0;
                default:
                    return 0;
            }
        }

        #region Callbacks

        public delegate void ChangeDelegate(object newValue);

        #endregion

        #region Enums

        /// <summary>
        /// The type of change to made!
        /// </summary>
        public enum ChangeTypeEnum
        {
            IntegerChange,
            InstantChange
        }

        #endregion

        //Properties

        public int Count
        {
            get
            {
                return ChangeListData.ChangeItemList.Count;
            }
        }

    }
}
