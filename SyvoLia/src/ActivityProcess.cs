/*
 * Runs one vehicle activity as its own simulation process, next to the vehicle's main process.
 * Body records the start time and creates a ParallelProcessInfo that points back to this process.
 * It passes that info and the activity to the vehicle's PerformParallelActivity, then reports
 * Complete to the vehicle and terminates. Abort, SetAbortModeAndReleaseProcess, RunUntilCompleted
 * and Continue change the shared RunMode or call Order on its OnIdleWaitList. ProcessInfo is only
 * created in Body, so these methods need Body to have started first.
 */
using System;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for ActivityProcess.
	/// </summary>
	public class ActivityProcess:CProcess
	{
		public enum ParalellProcessModeEnum
		{
			Start,
			Complete,
			Abort,
			RunUntilCompleted,
		}

		public MineVehicleProcess VehicleProcess;
		public ActivityStatus ActivityToPerform;
		public ParalellProcessModeEnum CurrentState;
		private ParallelProcessInfo ProcessInfo;
        private double ttt = -1;
		public ActivityProcess(MineVehicleProcess veh, ActivityStatus actStat)
		{
			VehicleProcess  = veh;
			ActivityToPerform = actStat;
		}

		public override void Body()
		{
            ttt = Simulator.Instance.CurrentSimulationTime;
            ProcessInfo = new ParallelProcessInfo(this);
			VehicleProcess.PerformParallelActivity(ActivityToPerform,ProcessInfo);
			// Reached only after PerformParallelActivity returns, so Complete is reported once the
			// vehicle has finished with the activity.
			VehicleProcess.ParalellProcessingChangeState(this, ParalellProcessModeEnum.Complete);
			terminate();
		}

		public void Abort()
		{
			// If the run mode is already Abort, the vehicle is not asked to abort the activity a
			// second time.
			if(ProcessInfo.RunMode != ParallelProcessInfo.ModeEnum.Abort)
			{
				VehicleProcess.AbortParallelActivity(ActivityToPerform,true);
			}
		}
		public void SetAbortModeAndReleaseProcess(bool abortAll)
		{
			if(abortAll)
			{
				this.ProcessInfo.RunMode = ParallelProcessInfo.ModeEnum.Abort;
			}
			// Order is called whether or not abortAll is set; only the run mode depends on the
			// flag.
			this.ProcessInfo.OnIdleWaitList.Order();
		}

		public void RunUntilCompleted()
		{

			this.ProcessInfo.RunMode = ParallelProcessInfo.ModeEnum.DoUntilDone;
			this.ProcessInfo.OnIdleWaitList.Order();

			// The activity's own ParallelInfo is a separate object from ProcessInfo, so it is
			// switched to DoUntilDone as well, but only when it exists.
			if(ActivityToPerform.ParallelInfo != null)
			{
				this.ActivityToPerform.ParallelInfo.RunMode = ParallelModeEnum.DoUntilDone;
			}
		}
		public void Continue()
		{
			// Order is only called when the wait list's Current value is above zero.
			if(ProcessInfo.OnIdleWaitList.Current > 0)
			{
				ProcessInfo.OnIdleWaitList.Order();
			}
		}


		#region Properties

		public ActivityTypeEnum ActivityType
		{
			get
			{
				return ActivityToPerform.TheActivity.Type;
			}
		}

		#endregion
	}

	public  class ParallelProcessInfo
	{
		public enum ModeEnum
		{
		  Run,
		  Abort,
		  DoUntilDone,
		}

		public ModeEnum RunMode = ModeEnum.Run;

		public CProcess ParallelProcess;


		public COrderList OnIdleWaitList = new COrderList();

		public ParallelProcessInfo(CProcess parallelProcess)
		{
			ParallelProcess = parallelProcess;
		}
	}
}
