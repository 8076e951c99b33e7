/*
 * Models the shotcrete rig, the master vehicle that sprays a face together with a concrete truck
 * as its slave. CheckWork only accepts a face when a truck is already there or can be reserved.
 * Work meets the truck through the face's wait list and records the sprayed length in the activity
 * status, which the truck reads to work out its cement use. When the truck's tank is limited, the
 * sprayed length and work time shrink to what its cement covers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SimCore;
using SimBasics;


namespace SyvoLia.Baseclasses
{
	#region ShotcreteVehicle
	/// <summary>
	/// A class describing the shotcrete vehicle.
	/// </summary>
	[Serializable]
	public class ShotcreteVehicle : MineVehicle, ISerializable, IShotcreteVehicle 
	{
		/// <summary>
		/// The rig only does shotcreting; its master role is left to the base default.
		/// </summary>
		public ShotcreteVehicle( bool CreateSimThread, Guid id )
			: base( CreateSimThread, id )
		{
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
		}
		#region ISerializable Members

		protected ShotcreteVehicle(SerializationInfo info, StreamingContext context)
			: base( info, context )
		{

		}
	
		/// <summary>
		/// Adds no fields of its own to the serialized state.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData( info, context );
		}
		#endregion



		#region public methods

		/// <summary>
		/// Fails if the base check fails or leaves a non-empty error text.
		/// </summary>
		public override bool Verify(out string Error) 
		{
			if (base.Verify(out Error) == false) 
				return false;

			if (Error != "")
				return false;

			return true;
		}

		/// <summary>
		/// Method to check if the vehicle could work at a specifik location.
		/// </summary>
		/// <param name="loc">The location to work at</param>
		/// <param name="actType">What kind of activity that shall be performed</param> 
		/// <param name="force">Set this to true if it is sure that the vehicle can work.</param>
		/// <returns>If the vehicle can work or not.</returns>
		public override bool CheckWork( MineLocation loc, ActivityTypeEnum actType, bool force )
		{
			bool AtLoc = base.CheckWork( loc, actType, force );
			if ( AtLoc )
			{
				// A face where a master already works is refused. A face where a slave is already
				// working is accepted, and otherwise exactly one slave must be reserved now.
				int vehicles = loc.CurrentActivityStatus.MasterVehiclesWorking;
				if ( vehicles == 0 )
				{
					vehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
					if ( vehicles == 0 )
					{
						List<MineVehicle> nextCand = new List<MineVehicle>();
						int ant = Simulator.Instance.Vehicles.ReserveVehicle( ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave, loc, true, 1, false, false, ref force, ref nextCand );
						if ( ant > 0 )
							return true;
					}
					else
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Method to check if the vehicle could work at a specifik location independent of any other vehicle.
		/// </summary>
		/// <param name="loc">The location to work at</param>
		/// <returns>If the vehicle can work or not.</returns>
		public override bool CanWorkIndependent( MineLocation loc )
		{
			return false;
		}
		#endregion

		#region Internal methods

		public override void StopActivity(bool ReleaseLocationLock)
		{
			base.StopActivity( ReleaseLocationLock );
			if (SubState == VehicleSubStateEnum.Waiting)
				WorkLocation.WaitList.Order();
		}

		/// <summary>
		/// The workmethod for the ShotcreteVehicle on a work location.
		/// </summary>
		protected override void Work() 
		{
			if ( !ShallBreak() )
			{
				WorkPhase = WorkPhaseEnum.AtWorkLoc;
				WorkLocation.BeginActivity( true, ID );

				PerformPreparation( WorkLocation.ActivityCycleStatus );
				if ( !WorkLocation.Invalid && HasStillWork() && PreparationTimeLeft == 0 )
				{
					// With no truck waiting the rig queues until one arrives; a waiting concrete
					// truck is instead locked to this rig and released.
					if ( WorkLocation.WaitList.Current == 0 )
					{
						ChangeSubState( VehicleSubStateEnum.Waiting );
						WorkLocation.WaitList.Wait( this );
						ChangeSubState( VehicleSubStateEnum.Idle );
					}
					else if ( ( (MineVehicle)WorkLocation.WaitList.First() ).Type == VehicleTypeEnum.Concrete )
					{
						( (MineVehicle)WorkLocation.WaitList.First() ).LockVehicle( this );
						WorkLocation.WaitList.Order();
					}
					else
						Console.WriteLine( "Typ är inte OK!" );

					if ( !WorkLocation.Invalid && !ShallBreak() )
					{
						ActivityStatus workA = WorkLocation.CurrentActivityStatus;
						double _drillLengthAtFace = ( (DevelopmentLocation)WorkLocation ).DrilledLengthNotWorkedAt;
						double _amountCement2Use = ( (DevelopmentLocation)WorkLocation ).ThisSection.CementAmountPerMeterForCurrentCement * _drillLengthAtFace;
						List<MineVehicle> vList = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ActivityTypeEnum.Shotcreting,
							ObjectTypeEnum.Slave);
						if (vList != null)
						{
							double _time = WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity;
							if ( WorkLocation.CurrentActivityOngoing == false )
							{
								// A fresh activity takes the precalculated time. If the rules'
								// minimum work time before shift end is int.MaxValue and the spray
								// would run past shift end, the face is marked not interruptible.
								_time = GetPrecalculatedWorkTime( WorkLocation ).WorkTime;
								if ( WorkRules != null && WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && _time > TimeUntilShiftEnd )
									WorkLocation.AllowInteruption = false;
							}
							IConcreteVehicle vC = ( (IConcreteVehicle)vList[ 0 ] );
							if ( !vC.UnlimitedCapacity )
							{
								if ( vC.CurrentLitres < _amountCement2Use )
								{
									// Length the truck's cement covers. Example: 450 litres at 150
									// per metre gives 3 m of a 4.2 m face; a fresh activity's time
									// scales by 3 / 4.2, so 1000 s becomes about 714 s.
									double _myLength = (double)vC.CurrentLitres / ( (DevelopmentLocation)WorkLocation ).ThisSection.CementAmountPerMeterForCurrentCement;
									// The length is shortened only when the shortfall is more than
									// MinLengthLimit.
									if ( _myLength + MineLocation.MinLengthLimit < _drillLengthAtFace )
									{
										if ( WorkLocation.CurrentActivityOngoing == false )
											_time *= _myLength / _drillLengthAtFace;
										_drillLengthAtFace = _myLength;
									}
								}
							}
							// The planned length is added before spraying, so the truck can read
							// the increase in Information.
							workA.Information += _drillLengthAtFace;
							if ( _time > 0 )
								WorkLocation.PerformActivity( this, _time, ID, false );
							else
							{
								Hold( 0 );
							}
							if ( WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity > 0 )
							{
								// On interruption, the unsprayed share is taken back. Example: 3 m
								// planned, 1000 s, 250 s left: the length becomes 0.75 m and is
								// subtracted, keeping 2.25 m.
								_drillLengthAtFace -= ( _time - WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity ) / _time * _drillLengthAtFace;
								workA.Information -= _drillLengthAtFace;
							}
							else
							{
								StatisticTotalWorkTimeAtFaces += (_time);
								StatisticTotalSetups++;
							}


							// Both branches release a waiting truck and finish the activity. This
							// one returns early when unworked length remains.
							if ( HasStillWork() && ( (DevelopmentLocation)WorkLocation ).DrilledLengthNotWorkedAt > 0 )
							{
								if ( WorkLocation.WaitList.Current > 0 && ( (MineVehicle)WorkLocation.WaitList.First() ).Type == VehicleTypeEnum.Concrete )
									WorkLocation.WaitList.Order( false );
								else
									Console.WriteLine( "Inget att frisläppa!" );
								WorkLocation.ActivityDone( this, true, ID, LastActivityDone, true );
								UnlockVehicle();
								return;
							}
							else
							{
								if ( WorkLocation.WaitList.Current > 0 && ( (MineVehicle)WorkLocation.WaitList.First() ).Type == VehicleTypeEnum.Concrete )
									WorkLocation.WaitList.Order( false );
								else
									SimCore.Scheduler.PrintMessage( "Inget 2 att frisläppa" );
								WorkLocation.ActivityDone( this, true, ID, LastActivityDone, true );
							}
						}
						else
						{
							WorkLocation.ActivityDone( this, true, ID, LastActivityDone, true );
						}
					}
					else
					{
						// After an interruption, the activity is finished only if it was actually
						// started.
						if ( WorkLocation.CurrentActivityStatus.TimeStarted >= 0 )
							WorkLocation.ActivityDone( this, true, ID, LastActivityDone, true );
					}
				}
				else
					WorkLocation.WaitList.Order( false );
				UnlockVehicle();
			}
		}

		/// <summary>
		/// Work time depends on the cement needed for the unworked length, passed in thousands (630
		/// litres becomes 0.63).
		/// </summary>
		protected override double CalculateWorkTime( MineLocation loc )
		{
			double _drillLengthAtFace = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
			double _amountCement2Use = ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement * _drillLengthAtFace;
			return CalculateWorkTimeAtFace( loc, ActivityTimes, _amountCement2Use / 1000, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance );
		}
		#endregion ************************************************
	}
	#endregion ShotcreteVehicle
}
