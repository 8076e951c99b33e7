/*
 * Records a planned piece of work (duration, travel time, place, activity, round and phase) and
 * checks whether it still matches an activity's current state.
 */
using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	public class WorkTimeInfo
	{
		public double WorkTime = 0;
        public double TimeToGetToWorkPlace = 0;
		public Guid WorkPlaceID = Guid.Empty;
		public ActivityTypeEnum ActivityType = ActivityTypeEnum.NotDefined;
		public Guid ActivityID = System.Guid.Empty;
		public int RoundIndex;
		public byte CurrentMode;

		public object CustomData;
		
        public double MaxWorkTimeBeforeBreak = -1.0;

		public WorkTimeInfo( double workTime, double timeToGetToWorkPlace, Guid placeID, 
            ActivityTypeEnum actType, System.Guid actID,int roundIndex, byte currentMode)
		{
			WorkTime = workTime;
			TimeToGetToWorkPlace = timeToGetToWorkPlace;
			WorkPlaceID = placeID;
			ActivityType = actType;
			RoundIndex = roundIndex;
			CurrentMode = currentMode;
			ActivityID = actID;
		}

		public bool IsThisValidForActivity(int currentWorkCyclesDone, ActivityStatus actStat)
		{
			// Valid only while round, activity type, activity ID and phase all match. Any change,
			// such as one more completed round, makes the record stale.
			if ((RoundIndex != currentWorkCyclesDone)
                ||(ActivityType != actStat.TheActivity.Type)
                ||(ActivityID != actStat.TheActivity.ActivityTypeID) 
                || (CurrentMode != actStat.CurrentPhase) )
                return false;

			return true;
		}
	}



}
