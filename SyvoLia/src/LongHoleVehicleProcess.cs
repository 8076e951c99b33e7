/*
 * Models a long-hole drilling vehicle's work at a location by splitting the meters still to drill
 * into portions and charging the time each portion takes. Work runs preparation first and only
 * when it fully completes does it drive the drilling or length-expansion step. For drilling it
 * loops over portions whose time and size come from CalculateWorkTime through the precalculated
 * work-time entry for the location. If the location's activity cycle leaves time unused, the last
 * portion is cut down proportionally and the loop stops. Face time and a setup count are then
 * added to the vehicle's statistics.
 */
using System;
using System.Collections.Generic;
using Troschuetz.Random;
using log4net.Config;

using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
         /// <summary>
         /// Verhalten eines Langlochbohrfahrzeugs
         /// </summary>
    public class LongHoleVehicleProcess : MineVehicleProcess
    {
        #region Constructor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="createSimThread">Erzeuge zusätzlich SimTread für Verwendung mit Simulator.Halt()/Continue()?</param>
        /// <param name="veh">Linkeinbindung an das zugehörige Fahrzeug</param>
        public LongHoleVehicleProcess(bool createSimThread, MineVehicle veh)
            : base(createSimThread, veh)
        {
        }

        #endregion

        #region Work

        /// <summary>
        /// Die Routine, die die gesamte Arbeit des Langlochbohrfahrzeugs übernimmt
        /// </summary>
        protected override void Work()
        {
            // Only read inside the branch below, where it is always reassigned before use.
            double t = double.MaxValue;

            WorkPhase = WorkPhaseEnum.AtWorkLoc;
            
            // The location's activity is begun before preparation so PerformPreparation can work
            // against its status and cycle.
            WorkLocation.Loc.BeginActivity(true, ID, null); 

            MobilizeEnum res = PerformPreparation(WorkLocation.Activity, WorkLocation.Loc.ActivityCycleStatus);
            // Work at the face starts only when preparation has finished without being aborted and
            // work remains; otherwise only the preparation is charged.
            if (res != MobilizeEnum.Aborted && HasStillWork() && PreparationTimeLeft == 0.0)
            {
                //Preparatorische Tätigkeiten beendet...
                // Zeitstempel setzen
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;
                WorkInfo infoForLonghole=null;

                t = 0.0;
               
                // Both lengths are in meters; drilledLength is overwritten with the portion size
                // on every loop pass.
                double lengthToDrill = 0,drilledLength=0;

                //First Drilling
                if (WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling)
                {
                    //CALC INFORMATION 2 DO: =Total Meters to be drilled - maters allready drilled
                    lengthToDrill = ((MasterLocation)WorkLocation.Loc).TotalDrilledMetersWithCurrentRound - WorkLocation.Loc.CurrentActivityStatus.LastDoneAtAccumulatedLength;
                    // Rounding to two decimals keeps the repeated subtractions below landing on
                    // exactly zero, which is the loop's stop condition.
                    lengthToDrill = System.Math.Round(lengthToDrill, 2);
                    drilledLength = 100;
                    WorkTimeInfo workTimeForSetting = null;
                    WorkInfo infoForSetting=null;

                    // Schleife in die wieder hineingefallen wird, wenn Meterzahl um 5 überschritten wird und noch
                    // Meterzahl zum Bohren übrig ist und noch ...
                    bool repeatIndicator = true;
                    double workTimeAtFace = 0;
                    // Each pass drills one portion; the loop ends when nothing is left or when a
                    // portion was only partly done.
                    while ((lengthToDrill != 0) && repeatIndicator==true)
                    {
                        // The portion's time and size come from CalculateWorkTime, so a portion is
                        // at most 100 m and never more than the remaining length or the activity's
                        // MaximumInformation.
                        workTimeForSetting = GetPrecalculatedWorkTime(WorkLocation);
                        t = workTimeForSetting.WorkTime;
                        infoForSetting = (WorkInfo)workTimeForSetting.CustomData;
                        drilledLength = infoForSetting.MetersLeftToDo;
                        WorkLocation.Loc.CurrentActivityStatus.Information += drilledLength;

                        // Scales the portion time up to the whole remaining length, e.g. 250 m
                        // left, 100 m portion taking 40 gives 250/100*40 = 100.
                        double information = lengthToDrill / drilledLength * t;
                        // The last argument is true only when this portion covers everything still
                        // to drill.
                        WorkLocation.Loc.PerformActivity(this, t, information, ID, lengthToDrill == drilledLength);
                        workTimeAtFace += t;
                        // The current activity is still the one last done and the cycle has unused
                        // time, so the portion was interrupted and only the completed part counts.
                        if (lastActivityDone.ActivityStatus == WorkLocation.Loc.CurrentActivityStatus && WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity != 0)
                        {
                            //Der Längenausbau wird nur gemacht, wenn die vorhin errechnete Information für die Aktivität auch ausgeführt wurde
                            workTimeAtFace -= WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                            // t now holds the unfinished fraction; with 40 charged and 10 left it
                            // is 0.25.
                            t= WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity / t;
                            WorkLocation.Loc.CurrentActivityStatus.Information -= drilledLength * t;
                            WorkLocation.Loc.CurrentActivityStatus.Information = System.Math.Round(WorkLocation.Loc.CurrentActivityStatus.Information,2);
                            // The stored work info keeps the unfinished meters (25 of 100 in the
                            // example) so a later call resumes with the remainder.
                            infoForSetting.MetersLeftToDo = drilledLength * t;
                            infoForSetting.MetersLeftToDo = System.Math.Round(infoForSetting.MetersLeftToDo,2);
                            // What is left is the completed part, 75 m in the example, which is
                            // added to the drilled meters below.
                            drilledLength -= drilledLength * t;
                            drilledLength = System.Math.Round(drilledLength,2);

                            //Das WorkTime Objekt wieder richtig Stellen...
                            workTimeForSetting.WorkTime = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                            // Ends the loop; the shortened work-time entry stays in place for the
                            // next call.
                            repeatIndicator = false;
                            
                        }
                        else PrecalculatedWorkTimes.Remove(WorkLocation.Loc.ID);
                        WorkLocation.Loc.CurrentDrilledMeters += drilledLength;
                        lengthToDrill -= drilledLength;
                        lengthToDrill = System.Math.Round(lengthToDrill,2);
                        // When meters remain, the accumulated information becomes the new starting
                        // point for the remaining-length calculation.
                        if (lengthToDrill > 0)
                        {
                            //Hier sicherheitshalber "LongholeMeterDrilledForHole" neu setzen auf neuen Ladungszustand
                            WorkLocation.Loc.CurrentActivityStatus.LastDoneAtAccumulatedLength = WorkLocation.Loc.CurrentActivityStatus.Information;
                        }
                    }
                    // Replaces the last portion's time with the sum over all portions, e.g. 40 +
                    // 30 for one full and one interrupted portion.
                    t = workTimeAtFace;
                }
                else if (WorkLocation.Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.LengthExpansion)
                {
                    t = 0;

                    //CALC INFORMATION 2 DO: =Total Meters to be drilled - meters allready drilled
                    lengthToDrill = ((MasterLocation)WorkLocation.Loc).TotalDrilledMetersWithCurrentRound - WorkLocation.Loc.CurrentActivityStatus.LastDoneAtAccumulatedLength;

                    // Length expansion is done in a single step using the precalculated time and
                    // portion size.
                    WorkTimeInfo workTimeForLonghole = GetPrecalculatedWorkTime(WorkLocation);
                    t = workTimeForLonghole.WorkTime;
                    infoForLonghole = (WorkInfo)workTimeForLonghole.CustomData;
                    drilledLength = infoForLonghole.MetersLeftToDo;
                    
                    // Time is passed as both the duration and the information value, and the step
                    // is flagged as finishing the activity.
                    WorkLocation.Loc.PerformActivity(this, t, t, ID, true);
                }
                // For drilling, t holds the work time summed over all portions, counting only
                // the completed part of an interrupted portion.
                TheVehicle.StatisticTotalWorkTimeAtFaces += t;
        
                // Counted once per call, however many portions were drilled.
                ++TheVehicle.StatisticTotalSetups;
       
            }
        }
        #endregion

        #region DrillerSpecial

        /// <summary>
        /// Accepts only what the base class accepts and only for production work, so any
        /// non-production request returns false.
        /// </summary>
        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master, int ActivityPhase, bool production)
        {
            //Bohren kann nur vom Longholer oder LHD (production= true) durchgeführt werden
            //use method of base class
            bool result = base.CanVehiclePerformActivity(area, act, master, ActivityPhase, production);
            if (result && !production)
                result = false;

            return result;
        }

        /// <summary>
        /// Returns the time for one drilling portion and passes the portion size back as a WorkInfo
        /// in extraInfo; other activity types go to the base class.
        /// </summary>
        protected override double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double t=0;
            LongHoleVehicle driller = (LongHoleVehicle)TheVehicle;
            ActivityInfo acts=null;
            // Without an activity info list acts stays null.
            if(TheVehicle.ActivityInfoList!=null)
            {
                //Für den Längenausbau werden die Zeiten der Aktivität Drilling verwendet
                if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.LengthExpansion)
                {
                    acts = TheVehicle.ActivityInfoList.Find(ActivityCategoryEnum.Set, ActivityTypeEnum.Drilling, Guid.Empty);
                }
                else
                {
                    acts = TheVehicle.ActivityInfoList.Find(ActivityCategoryEnum.Set, locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID);
                }
            }
            switch (locInfo.Activity.TheActivity.Type)
            {
                //First Drilling
                case ActivityTypeEnum.Drilling:
                    {
                        // Remaining meters are the master location's total for the current round
                        // minus what was drilled up to the last recorded point.
                        double lengthToDrill = ((MasterLocation)locInfo.Loc).TotalDrilledMetersWithCurrentRound - locInfo.Activity.LastDoneAtAccumulatedLength;
                        
                        // The portion starts at 100 m and is capped by the remaining length and
                        // then by MaximumInformation, e.g. 60 m left and a maximum of 80 gives 60.
                        double drilledLength = 100;
                        if (drilledLength > lengthToDrill)
                            drilledLength = lengthToDrill;
                        if (drilledLength > locInfo.Loc.CurrentActivityStatus.TheActivity.MaximumInformation)
                            drilledLength = locInfo.Loc.CurrentActivityStatus.TheActivity.MaximumInformation;

                        // Only the first entry of the set times is used for the time calculation.
                        t = CalculateWorkTimeAtProduction(locInfo, acts.ActivityTimes[0], drilledLength, false, locInfo.Activity.TheActivity.ActivityTimeBasis ); 
                        WorkInfo w = new WorkInfo(drilledLength);

                        extraInfo = w;

                        return t;

                    }
                //Second Drilling
                case ActivityTypeEnum.LengthExpansion:
                   
                        t = 0;
                        // Same capping as drilling, but the time below is calculated for the whole
                        // remaining length while the WorkInfo records the capped portion, e.g. 150
                        // m left gives a time for 150 m and a portion of 100 m.
                        double lengthToDrill2 = ((MasterLocation)locInfo.Loc).TotalDrilledMetersWithCurrentRound - locInfo.Activity.LastDoneAtAccumulatedLength;

                        double drilledLength2 = 100;
                        if (drilledLength2 > lengthToDrill2)
                            drilledLength2 = lengthToDrill2;
                        if (drilledLength2 > locInfo.Loc.CurrentActivityStatus.TheActivity.MaximumInformation)
                            drilledLength2 = locInfo.Loc.CurrentActivityStatus.TheActivity.MaximumInformation;

                        t = CalculateWorkTimeAtProduction(locInfo, acts.ActivityTimes[0], lengthToDrill2, false, locInfo.Activity.TheActivity.ActivityTimeBasis); 
                        WorkInfo x = new WorkInfo(drilledLength2);

                        extraInfo = x;

                        return t;

                default:
                    // The base class sets extraInfo itself for these activity types.
                    return base.CalculateWorkTime(locInfo, out extraInfo);
            }
        }

        #endregion

    }
}
