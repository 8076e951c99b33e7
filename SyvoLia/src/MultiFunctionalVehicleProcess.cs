using System;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{

    #region MultiFunctionalVehicleProcess

    /// <summary>
    /// This vehicle can enter several different functions.
    /// </summary>
	public class MultiFunctionalVehicleProcess:MineVehicleProcess,IConcreteVehicle,IShotcreteVehicle
	{
		/// <summary>
		/// One function process per configured function; lookups are by activity type and activity
		/// type ID.
		/// </summary>
		private FunctionProcessList FunctionProcesses;

		private FunctionInfoProcess currentFunction;
		private FunctionInfoProcess CurrentFunction
		{
			get
			{
				return currentFunction;
			}
			// The previous function is reset on replacement; Work assigns the field directly and
			// skips this reset.
			set
			{
				if (currentFunction!=null)
				{
					currentFunction.Reset();
				}
				currentFunction = value;
			}
		}
		/// <summary>
		/// Constructor, gets all functions specified for this vehicle (in the configuration database).
		/// </summary>
		/// <param name="createSimThread"></param>
		/// <param name="veh"></param>
		public MultiFunctionalVehicleProcess(bool createSimThread, MineVehicle veh):base(createSimThread,veh)
		{
			FunctionProcesses = new FunctionProcessList(((MultiFunctionalVehicle)veh).Functions);
            VehicleLocks = new LockedVehicleAndCapacityInfoList();
		}
		/// <summary>
		/// The main method for work
		/// </summary>
		protected override void Work()
		{
			WorkLocation.Loc.BeginActivity(false,ID);
			// Assumes a function exists for this activity; a null result throws on the next line.
			currentFunction = FunctionProcesses.GetFunction(WorkLocation.Activity.TheActivity.Type, WorkLocation.Activity.TheActivity.ActivityTypeID);
			// The pending mobilize event is handed to the function and copied back afterwards, so
			// the function can change it.
			currentFunction.NextMobilizeEvent = NextMobilizeEvent;
			currentFunction.PerformActivity(WorkLocation, this);
            NextMobilizeEvent = currentFunction.NextMobilizeEvent;
		}

		public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
		{
			workPossibility = WorkPossibilityEnum.Ok;
			// find the current action fo this vehicle,if performed by this machine etc

			FunctionInfoProcess func = FunctionProcesses.GetFunction(locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID );
			if (func!=null)
			{
				// Returns 0 when the function can do the work and -1 otherwise; -1 also means no
				// function matches the activity.
				return func.CheckWork(this,locInfo,force)?0:-1;
			}
			else
				return -1;
		}

        ///// <summary>
        ///// Change the object type of the vehicle (actually the current function)
        ///// </summary>
        ///// <param name="master"></param>
		public void SetVehicleObjectType(ObjectTypeEnum master)
		{
            TheVehicle.MasterVehicle = master;
        }
        ///// <summary>
        ///// Get the object type for the current activity
        ///// </summary>
        ///// <param name="actStat"></param>
        ///// <returns></returns>
		public ObjectTypeEnum GetObjectTypeForActivity(ActivityStatus actStat )
		{
			FunctionInfoProcess func = FunctionProcesses.GetFunction(actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID );
			if (func!=null)
			{
				// Any unmatched sub-function or missing function falls through to Cement.
				switch(func.TheFunction.SubFunctions)
				{
					case FunctionInfo.SubTypeEnum.ShotCrete:
						return ObjectTypeEnum.ShotCrete;
					case FunctionInfo.SubTypeEnum.Cement:
						return ObjectTypeEnum.Cement;
					case FunctionInfo.SubTypeEnum.Other:
						return ObjectTypeEnum.Other;
				}
			}

			return ObjectTypeEnum.Cement;
		}
		/// <summary>
		/// Cancel current activity, stop functions etc
		/// </summary>
		public override void terminate()
		{
			FunctionProcesses.Terminate();
			base.terminate ();
		}
        /// <summary>
        /// End the current activity
        /// </summary>
        /// <param name="releaseLocationLock"></param>
        public override void StopActivity(bool releaseLocationLock, StopActivityMethodEnum stopType)
        {
            // Only shotcrete or "Other" roles stop the activity; in any other role the call is
            // ignored.
            if (TheVehicle.MasterVehicle == ObjectTypeEnum.ShotCrete || this.TheVehicle.MasterVehicle == ObjectTypeEnum.Other)
            {
                // A normal stop while blocked is turned into a forced stop.
                if (stopType == StopActivityMethodEnum.Normal && SubState == VehicleSubStateEnum.Blocked)
                {
                    stopType = StopActivityMethodEnum.ForceStop;
                }
                base.StopActivity(releaseLocationLock, stopType);
            }
        }
		/// <summary>
		/// Flow down to the corresponding function to see mobility time needed
		/// </summary>
		/// <param name="mobType"></param>
		/// <param name="actStat"></param>
        /// <returns></returns>
		public override int GetMobilizationTime(MobilizeEnum mobType,ActivityStatus actStat)
		{
			FunctionInfoProcess func = FunctionProcesses.GetFunction(actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID );
			// Indexes by the enum value, so MobilizationTimes must hold an entry for every
			// MobilizeEnum value; a missing function throws.
			return func.TheFunction.MobilizationTimes[(int)mobType];
		}

		protected override bool Init()
		{
            bool ok = base.Init();
            if (ok)
            {
                for (int i = 0; i < FunctionProcesses.Count; i++)
                {
                    // Replacement mobilization time is forced to 0 for every function, so
                    // switching vehicles costs no mobilization time.
                    FunctionProcesses[i].TheFunction.MobilizationTimes[(int)MobilizeEnum.VehicleReplacement] = 0;
                }
            }
            return ok;
		}

		protected override void VehicleSpecificWork()
		{

		}
		protected override void  CurrentActivityDone()
		{
			if (currentFunction!=null)
			{
				currentFunction.CurrentActivityDone();
			}
		}

        protected override double CalculateWorkTime(WorkLocationInfo locInfo,out object extraInfo)
        {
            extraInfo = null;
            FunctionInfoProcess func = FunctionProcesses.GetFunction(locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID);
            if (func != null)
            {
                return func.CalculateWorkTime(this, locInfo, out extraInfo);
            }
            return 0;
        }

		#region IsVehicleSpecificFreeTime
		protected override bool IsVehicleSpecificFreeTime
        {
			get
			{
				// do not expand meal
				return false;
			}

		}
        #endregion

        #region ShallPerformVehicleSpecificWork
        protected override bool ShallPerformVehicleSpecificWork
        {
			get
			{
				return false;
			}
        }
        #endregion

        #region IShotcreteVehicle
        /// <summary>
        /// Gets the value from the Shotcrete function process.
        /// </summary>
        public int CurrentLitres
		{
			get
			{
				// Guid.Empty is passed as the activity type ID for this lookup; without a
				// shotcrete function the capacity is reported as int.MaxValue, effectively
				// unlimited.
				FunctionInfoProcess fip = FunctionProcesses.GetFunction(ActivityTypeEnum.ShotCrecteSpraying, Guid.Empty);
				if (fip != null)
					return ((FunctionInfoShotcreteProcess)fip).CurrentLitres;
				else
					return int.MaxValue;
			}
		}
        #endregion

        #region IConcreteVehicle
        /// <summary>
        /// Specifies whether the vehicle has unlimited capacity (litres) of concrete.
        /// </summary>
        public  bool UnlimitedCapacity
		{
			get
			{
				return ((MultiFunctionalVehicle)TheVehicle).UnlimitedCapacity;
			}
			set
			{
				((MultiFunctionalVehicle)TheVehicle).UnlimitedCapacity = value;
			}
		}
		#endregion
	}

	#endregion
}
