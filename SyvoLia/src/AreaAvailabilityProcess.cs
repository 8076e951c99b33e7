/*
 * Drives random failures and repairs of mine areas during a run. Body runs once. It works out
 * which layout areas no enabled availability group names, then schedules a first failure for each
 * enabled group after a time drawn from its Mtbf distribution. The global wait process later calls
 * AreaUnavailable, which blocks the group's areas and schedules AreaAvailable after a time drawn
 * from Mttr. AreaAvailable releases the areas and schedules the next failure, so each group
 * alternates between the two callbacks. A group whose Areas list is null acts on the shared
 * NotConfiguredAreas list instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class AreaAvailabilityProcess : CProcess
    {
        private AreaAvailabilityList AreaAvailabilities;
        /// <summary>
        /// Filled in Body; holds the layout areas that no enabled group lists, and stands in for
        /// the area list of any group whose Areas is null.
        /// </summary>
        private List<int> NotConfiguredAreas;

        public AreaAvailabilityProcess(AreaAvailabilityList list)
            : base(false)
        {
            AreaAvailabilities = list;
        }


        public override void Body()
        {
            if ((AreaAvailabilities != null) && AreaAvailabilities.Count > 0)
            {
                // Starts from every layout area and strikes out each one that an enabled group
                // names.
                NotConfiguredAreas = Simulator.Instance.Layout.GetAllAreas();
                int i = 0;
                int s;

                for (; i < AreaAvailabilities.Count; i++)
                {
                    if (AreaAvailabilities[i].Areas != null && AreaAvailabilities[i].Enable == true)
                    {
                        for (s = 0; s < AreaAvailabilities[i].Areas.Count; s++)
                        {
                            if (NotConfiguredAreas.Contains(AreaAvailabilities[i].Areas[s]))
                            {
                                // Removes one occurrence per match; the Contains check first keeps
                                // IndexOf from returning -1 here.
                                NotConfiguredAreas.RemoveAt(NotConfiguredAreas.IndexOf(AreaAvailabilities[i].Areas[s]));
                            }
                        }
                    }
                }
                double time = 0.0;
                

                i = 0;
                for (; i < AreaAvailabilities.Count; i++)
                {
                    if (AreaAvailabilities[i].Enable == true)
                    {
                        // A drawn time of zero or less means this group never fails in the run.
                        time = DistributionStatus.GetNextValue(AreaAvailabilities[i].Mtbf, Guid.Empty);
                        
                        if (time > 0.0)
                        {
                            // The group's Id keys the wait object and the index i is its payload,
                            // which both callbacks cast back to Int32 to find the group.
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(AreaAvailabilities[i].Id, 0u, AreaUnavailable, i, time);
                        }
                    }
                }
            }
            // The process only arms timers, so it cancels itself after this single pass; all later
            // work happens in the callbacks.
            base.Cancel();
        }


        private void AreaUnavailable(Object obj)
        {
            // obj is the group index passed when the timer was armed.
            AreaAvailabilityInfo aai = AreaAvailabilities[(Int32)obj];
            double mttr = DistributionStatus.GetNextValue(aai.Mttr, Guid.Empty);

            // An Mttr draw of zero or less skips the outage and arms nothing more, which ends the
            // failure cycle for this group.
            if (mttr > 0.0)
            {
                List<int> areasToBlock = null;
                if (aai.Areas == null)
                {
                    areasToBlock = NotConfiguredAreas;
                }
                else
                {
                    areasToBlock = aai.Areas;
                }

                for (int s = 0; s < areasToBlock.Count; s++ )
                {
                    Simulator.Instance.Layout.BlockArea(areasToBlock[s], null);
                }

                // The same group Id keys the repair timer, and the index is passed on so
                // AreaAvailable finds the same group.
                Simulator.Instance.GlobalWaitProcess.AddWaitObject(aai.Id, 0u, AreaAvailable, obj, mttr);
            }
        }


        private void AreaAvailable(Object obj)
        {

            AreaAvailabilityInfo aai = AreaAvailabilities[(Int32)obj];
            double time = DistributionStatus.GetNextValue(aai.Mtbf, Guid.Empty);

            // The areas are always released; a next-failure time of zero or less ends the failure
            // cycle for this group.
            {
                List<int> areas2Release = null;
                if (aai.Areas == null)
                {
                    areas2Release = NotConfiguredAreas;
                }
                else
                {
                    areas2Release = aai.Areas;
                }

                for (int s = 0; s < areas2Release.Count; s++)
                {
                    Simulator.Instance.Layout.ReleaseArea(areas2Release[s]);
                }

                if (time > 0.0)
                {
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(aai.Id, 0u, AreaUnavailable, obj, time);
                }
            }
        }
    }
}
