/*
 * Runs a simulation process that triggers hour-based preventive maintenance by counting operating
 * seconds. Body loops: GetTimeUntilNextPM finds the nearest period boundary among hour-type PMs,
 * the wait is served through PMResource, the counter advances, and PMCallback reports the PM index
 * with false. PMResource starts taken down, and Halt and Continue take it down and bring it up
 * again. An optional MaxUpperLimitSeconds caps the counter. Reaching that cap reports true instead
 * and parks the process in PMwait.
 */
using System;
using System.Collections.Generic;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
    public class PrenetiveMaintenanceHour : SimCore.CProcess {
        /// <summary>
        /// Capacity-one resource that every wait is served through; the constructor takes it down,
        /// and only Continue brings it up.
        /// </summary>
        private SimCore.Resource PMResource = new SimCore.Resource(1);
        private PreventiveMaintenanceScheduleProcess.PMCallbackDelegate PMCallback;

        private List<PreventiveMaintenanceBase> PMDataList = new List<PreventiveMaintenanceBase>(4);

        private bool RestartFlag;
        /// <summary>
        /// Operating seconds at which each PM position was last picked as due; GetTimeUntilNextPM
        /// uses it to tell 'due now' from 'just done' when the counter sits exactly on a period
        /// boundary.
        /// </summary>
        private double[] LastTimeDone;

        /// <summary>
        /// Wait list the process parks in when no PM is scheduled or the upper limit has been
        /// reached.
        /// </summary>
        private SimCore.COrderList PMwait = new SimCore.COrderList();

        private double currentOpSeconds;
        /// <summary>
        /// A negative value switches the upper limit off; see MaxUpperLimitSeconds.
        /// </summary>
        private double maxUpperLimitSeconds = -1.0;     

        public PrenetiveMaintenanceHour(List<PreventiveMaintenanceBase> PMs, PreventiveMaintenanceScheduleProcess.PMCallbackDelegate callback, double operatingSeconds) {
            PMResource.TakeDown();
            PMDataList = PMs;
            PMCallback = callback;

            currentOpSeconds = operatingSeconds;

            // All slots start at zero, so at counter 0 every PM is a full period away rather than
            // due at once.
            LastTimeDone = new double[PMDataList.Count];
        }

        public override void Body() {

            double timeToWait = 0.0;
            // -1 makes the first search scan from index 0 without wrapping; after a PM it holds
            // that PM's index, so the next search starts just after it.
            int PMIndex = -1;

            while (true) {
                RestartFlag = false;

                timeToWait = GetTimeUntilNextPM(ref PMIndex);

                if (timeToWait != double.MaxValue) {
                    // Check for upper boundary
                    if ((MaxUpperLimitSeconds > 0.0) && (timeToWait + CurrentOpSeconds >= MaxUpperLimitSeconds)) {
                        timeToWait = MaxUpperLimitSeconds - CurrentOpSeconds;
                    }

                    PMResource.Use(this, timeToWait);
                    // A set RestartFlag sends the loop to a fresh search and leaves the counter
                    // where it was.
                    if (RestartFlag) {
                        continue;
                        // Don't update the PM callback and times.  This will be done, when actually doing the PM
                    }                    
                    
                    currentOpSeconds += timeToWait;

                    // At the limit the PM is reported with true and the process parks; PMIndex is
                    // reset so the next search rescans from index 0.
                    if (currentOpSeconds >= MaxUpperLimitSeconds && MaxUpperLimitSeconds >= 0.0) {
                        PMCallback(PMIndex, true);
                        PMwait.Wait(this);
                        PMIndex = -1;
                        continue;
                    }


                    PMCallback(PMIndex, false);

                } else {    // No pm scheduled
                    // With nothing scheduled, the process still runs out the time left to the
                    // limit and reports -1 with true before parking.
                    if (MaxUpperLimitSeconds > 0.0) {
                        timeToWait = MaxUpperLimitSeconds - currentOpSeconds;
                        if (timeToWait < 0.0)
                            throw new Exception("Max upper limit is less than current operating seconds for PM schedule!");

                        PMResource.Use(this, timeToWait);
                        PMCallback(-1, true);
                    }

                    PMwait.Wait(this);  // Wait for new PM Schedule
                    PMIndex = -1;
                    continue;
                }
            }
        }

        public void Halt() {
            PMResource.TakeDown();
        }

        public void Continue() {
            PMResource.BringUp();
        }

        /// <summary>
        /// Scans hour-type PMs starting after CurrentIndex, wraps to 0 and stops back at
        /// CurrentIndex; from -1 it scans once without wrapping. It returns the seconds to the
        /// nearest boundary and sets CurrentIndex to that PM, or returns double.MaxValue with
        /// CurrentIndex -1 when none qualify from -1. Ties go to the first PM met in scan order,
        /// because only a strictly smaller time replaces the best.
        /// </summary>
        private double GetTimeUntilNextPM(ref int CurrentIndex) {
            double shortestTime = double.MaxValue;
            double PMLength = 0.0;

            int FirstIndex = CurrentIndex;
            int retVal = -1;
            CurrentIndex += 1;

            while (true) {
                if (CurrentIndex >= PMDataList.Count) {
                    if (FirstIndex != -1) {
                        CurrentIndex = 0;
                    } else {
                        CurrentIndex = retVal;
                        if (CurrentIndex >= 0)
                            LastTimeDone[CurrentIndex] = CurrentOpSeconds + shortestTime;
                        return shortestTime;
                    }
                }
                if (PMDataList[CurrentIndex] != null && PMDataList[CurrentIndex].Type == PreventiveMaintenanceBase.PMTypeEnum.Hour) {
                    PMLength = PMDataList[CurrentIndex].PeriodLength * 3600;

                    // A negative length is rejected, and the message names Int32.MaxValue / 3600
                    // as the largest period.
                    if (PMLength < 0)
                        throw new Exception(String.Format("Period length is to high for PM. Maximum value is {0}", Int32.MaxValue / 3600));

                    // Time left to the next multiple of the period. Example: a 2 h period is 7200
                    // s; at counter 5000 there are 0 whole periods, 5000 s into the period, 2200 s
                    // left.
                    double rest = (int)(CurrentOpSeconds / PMLength);
                    rest = CurrentOpSeconds - (rest * PMLength);
                    rest = PMLength - rest;

                    // On an exact boundary, rest equals the full period. The PM is due now (0)
                    // unless it was recorded for this very counter value; then it is a full period
                    // away.
                    if (rest == PMLength && LastTimeDone[CurrentIndex] != CurrentOpSeconds)
                        rest = 0;

                    if (rest < shortestTime) {
                        shortestTime = rest;
                        retVal = CurrentIndex;
                    }
                }
                if (FirstIndex == CurrentIndex) {
                    CurrentIndex = retVal;
                    // Records when the chosen PM will be done, so the boundary check above
                    // recognises it next time.
                    LastTimeDone[CurrentIndex] = CurrentOpSeconds + shortestTime;

                    return shortestTime;
                } else {
                    CurrentIndex += 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum operating seconds, if the PM cannot be done continually. Set to -1 to do PM continually
        /// </summary>
        public double MaxUpperLimitSeconds {
            get { return maxUpperLimitSeconds; }
            set {
                // Any non-negative limit must exceed the current counter; negative values pass and
                // switch the limit off.
                if (value >= 0.0 && value <= CurrentOpSeconds) {
                    throw new Exception(String.Format("Maximum Op.Seconds must be above the current op.seconds of value {0}!", CurrentOpSeconds));
                }
                maxUpperLimitSeconds = value;
            }
        }

        /// <summary>
        /// Gets the current operating seconds
        /// </summary>
        public double CurrentOpSeconds {
            get { return currentOpSeconds; }
        }

    }


}
