/*
 * Models a concrete mixer truck that works as the slave partner of a shotcrete rig at a face. It
 * can carry a limited tank of one cement type, refill at the nearest working cement station and
 * discard its load once a hardening timer runs out. CheckWork and CanWorkAtLocNow decide whether
 * the truck may take a face and pick a station if it must refill. Work meets the rig through the
 * location's wait list and deducts the cement the rig used. VehicleSpecificWork drives the timed
 * fill. In unlimited mode the tank level is ignored throughout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
	#region ConcreteVehicle
	/// <summary>
	/// A class describing the concrete vehicle.
	/// </summary>
	[Serializable]
	public class ConcreteVehicle : MineVehicle, ISerializable, IConcreteVehicle
	{
		/// <summary>
		/// Per-cement-type fill counts, indexed like the station's CementFillInfo array, or a
		/// single slot when that array is null; allocated on the first fill and cleared by reset.
		/// </summary>
		public int[] TimesFilled;
		/// <summary>
		/// Summed fill durations in simulation seconds, indexed in the same way as TimesFilled.
		/// </summary>
		public double[] TotalTimes4Fill;
		/// <summary>
		/// Number of faces this truck took part in, counted once per finished pass in Work.
		/// </summary>
		public int TotalFaces;

		private enum ProcessTypeEnum
		{
			None,
			FillCement
		}

		/// <summary>
		/// Timer that ends a tank fill. It is created on the first fill and reused afterwards, and
		/// Wait4FillCallback wakes the truck when it fires.
		/// </summary>
		private WaitPauseObject Wait4Fill = null;

		/// <summary>
		/// Set by PerformAfterWork when the truck leaves a face to refill and reserves it.
		/// VehicleSpecificWork clears it and releases the reservation.
		/// </summary>
		private bool HasLockedLocation = false;

		#region Private variables

		/// <summary>
		/// Litres left in the tank, 0 when empty; only checked when capacity is limited.
		/// </summary>
		int currentLitres;
		CementStation ClosestFoundStation;
		/// <summary>
		/// Hardening timer started at each completed fill. When it fires, CleanCement runs.
		/// </summary>
		WaitPauseObject CementMaxTimeProcess;
		/// <summary>
		/// Set when the hardening time ran out while the truck was working, so the load is
		/// discarded at the next check instead.
		/// </summary>
		bool MustCleanCement;
		/// <summary>
		/// Fill time still outstanding; 0 after VehicleSpecificWork means the fill ran to
		/// completion.
		/// </summary>
		double TimeLeft;
		ProcessTypeEnum CurrentProcess;
		Guid CementIDInTruck = Guid.Empty;
		int tankVolumeInLitres = 5000;
		bool unlimitedCapacity = true;
		/// <summary>
		/// 6 * 3600 = 21600 seconds.
		/// </summary>
		int maxTime4Cement = 6 * 3600;

		#endregion Private variables

		/// <summary>
		/// The truck only does shotcreting and always acts as the slave of a master rig.
		/// </summary>
		public ConcreteVehicle( bool CreateSimThread, Guid id )
			: base( CreateSimThread, id )
		{
			PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
			MasterVehicle = ObjectTypeEnum.Slave;
		}
		#region ISerializable Members

		/// <summary>
		/// Streams without "ctVersion" read as version 0 and keep the field defaults. Version 1
		/// restores tank settings and, when SaveOutputData is set, the fill statistics; a failed
		/// statistics read is ignored and leaves those fields null.
		/// </summary>
		protected ConcreteVehicle( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			MasterVehicle = ObjectTypeEnum.Slave;
			int ctVersion = 0;
			try
			{
				ctVersion = info.GetInt32( "ctVersion" );
			}
			catch
			{
			}
			switch ( ctVersion )
			{
				case 1:
					tankVolumeInLitres = info.GetInt32( "ctTankVolume" );
					maxTime4Cement = info.GetInt32( "ctMaxTime4Cement" );
					UnlimitedCapacity = info.GetBoolean( "ctUnlimited" );
					if ( SaveOutputData == true )
					{
						try
						{
							TimesFilled = (int[])info.GetValue( "ctTimesFilled", typeof( int[] ) );
							TotalTimes4Fill = (double[])info.GetValue( "ctTime2Fill", typeof( double[] ) );
							TotalFaces = info.GetInt32( "ctTotalFaces" );
						}
						catch (Exception)
						{
						}
					}
					break;
			}
		}

		/// <summary>
		/// Writes the keys the serialization constructor reads back, under version 1; the
		/// statistics are written only when SaveOutputData is set.
		/// </summary>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "ctVersion", 1 );
			info.AddValue( "ctTankVolume", tankVolumeInLitres );
			info.AddValue( "ctMaxTime4Cement", maxTime4Cement );
			info.AddValue( "ctUnlimited", UnlimitedCapacity );
			if ( SaveOutputData == true )
			{
				info.AddValue( "ctTimesFilled", TimesFilled );
				info.AddValue( "ctTime2Fill", TotalTimes4Fill );
                info.AddValue("ctTotalFaces", TotalFaces );
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// The tank volume in the concrete truck in litres.
		/// </summary>
		public int TankVolumeInLitres
		{
			get
			{
				return tankVolumeInLitres;
			}
			set
			{
				// Zero or negative volumes are rejected with an exception, so the stored volume
				// stays positive.
				if ( value <= 0 )
					throw new Exception( "The tank volume must be above 0 for concrete truck!" );
				tankVolumeInLitres = value;
			}
		}
		/// <summary>
		/// The maximum time in seconds the cement in the concrete truck can harden before it must be cleaned.
		/// </summary>
		public int MaxTime4Cement
		{
			get
			{
				return maxTime4Cement;
			}
			set
			{
				// Zero or negative hardening times are rejected, keeping the hardening timer's
				// period positive.
				if ( value <= 0 )
					throw new Exception( "The max time until tank must be cleaned must be above 0 for cement truck!" );
				maxTime4Cement = value;
			}
		}
		/// <summary>
		/// If the capacity of the tank is unlimited or is limited by the tank volume.
		/// </summary>
		public bool UnlimitedCapacity
		{
			get
			{
				return unlimitedCapacity;
			}
			set
			{
				unlimitedCapacity = value;
			}
		}
		/// <summary>
		/// How many litres of concrete there is available at the moment for activity. This is not considered if unlimited capacity is used.
		/// </summary>
		public int CurrentLitres
		{
			get
			{
				return currentLitres;
			}
		}
		/// <summary>
		/// Cement type the current work location needs, or Guid.Empty without a work location; used
		/// to choose the fill recipe and to stamp the tank after a fill.
		/// </summary>
		public Guid CementID2Fill
		{
			get
			{
				if ( WorkLocation == null )
					return Guid.Empty;
				return WorkLocation.CurrentCementTypeID;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Fails if the base check fails or leaves a non-empty error text.
		/// </summary>
		public override bool Verify( out string Error )
		{
			if ( base.Verify( out Error ) == false )
				return false;

			if ( Error != "" )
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
			// A pending hardening clean-out empties the tank before anything else, so the checks
			// below see an empty tank.
			if ( MustCleanCement == true )
				Clean();
			bool AtLoc = base.CheckWork( loc, actType, force );
			if ( AtLoc )
			{
				ChangeSubState( VehicleSubStateEnum.Idle );
				int vehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
				// Only a face with no slave working yet is taken.
				if ( vehicles == 0 )
				{
					if ( UnlimitedCapacity == false )
					{
						double _drillLengthAtFace = ( (DevelopmentLocation)loc ).DrilledLengthNotWorkedAt;
						// Litres needed = round(unworked drilled length * cement per metre), e.g.
						// 4.2 m * 150 = 630.
						int _amountCement2Use = (int)Math.Round( _drillLengthAtFace * ( (DevelopmentLocation)loc ).ThisSection.CementAmountPerMeterForCurrentCement, 0 );
						// A refill is needed when a clean-out is pending, the cement type differs,
						// or the tank holds too little and is not full. With 500 of 5000 litres
						// and 630 needed a refill is needed; a full tank passes even if it holds
						// less than needed.
						if ( MustCleanCement == true || ( ( CurrentLitres < _amountCement2Use && CurrentLitres != TankVolumeInLitres ) || CementIDInTruck != loc.CurrentCementTypeID ) )
						{
							// If another concrete truck can serve the face now, this truck steps
							// aside instead of refilling.
							AtLoc = Simulator.Instance.Vehicles.CanOtherVehicleWorkAtLocation( ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave, new WorkLocationInfo( loc ), this.Process );
							if ( AtLoc )
								return false;
							// Keeps a load of another cement type while some face still needs it,
							// rather than discarding it.
							if ( CementIDInTruck != Guid.Empty && CementIDInTruck != loc.CurrentCementTypeID && Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded( CementIDInTruck ) == true )
								return false;
							Clean();
							CementStation closestStation = GetClosestWorkingCementStation();
							// Without a working station the truck cannot refill and is marked
							// Broken.
							if ( closestStation == null )
							{
								ChangeSubState( VehicleSubStateEnum.Broken );
								return false;
							}
							ClosestFoundStation = closestStation;
						}
					}
					vehicles = loc.CurrentActivityStatus.MasterVehiclesWorking;
					// A slave only counts as able to work if a master rig is already working here
					// or one can be reserved now.
					if ( vehicles == 0 )
					{
						List<MineVehicle> nextCand = new List<MineVehicle>();
						int ant = Simulator.Instance.Vehicles.ReserveVehicle( ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Master, loc, true, 1, false, false, ref force, ref nextCand );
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
		#region Public overridden methods

		/// <summary>
		/// After the base stop, a truck waiting at the face is released from the wait list, and an
		/// ongoing fill is cut short through StopVehicleSpecificWork.
		/// </summary>
		public override void StopActivity( bool ReleaseLocationLock )
		{
			base.StopActivity( ReleaseLocationLock );
			if ( SubState == VehicleSubStateEnum.Waiting )
				WorkLocation.WaitList.Order();
			if ( CurrentProcess == ProcessTypeEnum.FillCement )
				StopVehicleSpecificWork();
		}
		/// <summary>
		/// Terminates a concrete truck.
		/// </summary>
		public override void terminate()
		{
			// Stops both timers so neither fires after termination.
			base.terminate();
			if ( CementMaxTimeProcess != null )
				CementMaxTimeProcess.terminate();
			CementMaxTimeProcess = null;
			if ( Wait4Fill != null )
				Wait4Fill.terminate();
		}
		/// <summary>
		/// Resets a concrete truck.
		/// </summary>
		public override void reset()
		{
			// Returns the truck to an empty, idle tank and clears the statistics. The hardening
			// timer is left in place for reuse by the next fill.
			base.reset();
			currentLitres = 0;
			ClosestFoundStation = null;
			CurrentProcess = ProcessTypeEnum.None;
			MustCleanCement = false;
			TimeLeft = 0;
			CementIDInTruck = Guid.Empty;
			HasLockedLocation = false;
			if ( Wait4Fill != null )
			{
				Wait4Fill.terminate();
				Wait4Fill = null;
			}
			TotalTimes4Fill = null;
			TimesFilled = null;
			TotalFaces = 0;
		}
		#endregion Public overridden methods
		#region Public methods

		/// <summary>
		/// Empties the tank and forgets its cement type; leaves MustCleanCement as it is.
		/// </summary>
		public void Clean()
		{
			currentLitres = 0;
			CementIDInTruck = Guid.Empty;
		}

		/// <summary>
		/// When directly is true, the tank must already hold enough of the right cement for the
		/// accumulated drill length. Otherwise the check only rejects trucks holding another cement
		/// still needed elsewhere, and makes an empty limited truck find a station, failing if none
		/// works.
		/// </summary>
		public override bool CanWorkAtLocNow(MineLocation loc, bool directly)
		{
			bool AtLoc = base.CanWorkAtLocNow(loc, directly);
			if (AtLoc)
			{
				if (directly)
				{
					// Here the need is based on the accumulated drill length, not the unworked
					// length used in CheckWork and Work.
					double _drillLengthAtFace = loc.CurrentActivityStatus.AccumulatedDrillLength;
					int _amountCement2Use = (int)Math.Round(_drillLengthAtFace * ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
					if (UnlimitedCapacity == false && (MustCleanCement == true || CurrentLitres < _amountCement2Use || CementIDInTruck != loc.CurrentCementTypeID))
						AtLoc = false;
				}
				else
				{
					if (CementIDInTruck != Guid.Empty && CementIDInTruck != loc.CurrentCementTypeID && Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded(CementIDInTruck) == true)
						return false;	// Släpp den här och låt truckn bli upptagen med att tömma cementstationen först.

					if (AtLoc == false && base.State == ObjectStateEnum.CantMove)
						AtLoc = true;
					if (AtLoc && UnlimitedCapacity == false && currentLitres == 0)
					{
						ClosestFoundStation = GetClosestWorkingCementStation();
						if (ClosestFoundStation == null)
							AtLoc = false;
					}
				}
			}
			return AtLoc;
		}
		#endregion
		#region Internal work methods

		/// <summary>
		/// The workmethod for the ConcreteVehicle on a work location.
		/// </summary>
		protected override void Work() 
		{
			bool cont = true;

			double _drillLengthAtFace = ( (DevelopmentLocation)WorkLocation ).DrilledLengthNotWorkedAt;
			int _amountCement2Use = (int)Math.Round( _drillLengthAtFace * ( (DevelopmentLocation)WorkLocation ).ThisSection.CementAmountPerMeterForCurrentCement, 0 );
			// Same refill test as CheckWork.
			if ( UnlimitedCapacity == false && ( MustCleanCement == true || ( ( CurrentLitres < _amountCement2Use && CurrentLitres != TankVolumeInLitres ) || CementIDInTruck != WorkLocation.CurrentCementTypeID ) ) )
			{
				ChangeState( ObjectStateEnum.CantMove, false );
				return;
			}

			if (cont)
			{
				// The activity may be aborted during travel: CanAbortAtThisTime holds the current
				// time while moving and -1 once the truck has arrived.
				WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
				if ( CurrentLocation != WorkLocation )
				{
					Travel( WorkLocation, false );
				}
				WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;

				// Length already recorded before this pass; the master adds to Information while
				// spraying, so the difference is what was sprayed now.
				double workDone = LastActivityDone.Information;
				if ( WorkLocation.Invalid == false && ShallBreak() == false )
				{
					WorkPhase = WorkPhaseEnum.AtWorkLoc;

					WorkLocation.BeginActivity( false, ID );

					PerformPreparation( WorkLocation.ActivityCycleStatus );

					if ( WorkLocation.Invalid == false && HasStillWork() && PreparationTimeLeft == 0 )
					{
						// No master waiting yet: the truck queues and is woken when a master
						// arrives.
						if ( WorkLocation.WaitList.Current == 0 )
						{
							ChangeSubState( VehicleSubStateEnum.Waiting );
							WorkLocation.WaitList.Wait( this );
							ChangeSubState( VehicleSubStateEnum.Idle );
						}
						else if ( ( (MineVehicle)WorkLocation.WaitList.First() ).CanPerformActivityNow( ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Master ) == true )
						{
							// A waiting master that can start now is locked to this truck and
							// released. Hold(0) yields so it can begin before the values below are
							// read.
							LockVehicle( (MineVehicle)WorkLocation.WaitList.First() );
							WorkLocation.WaitList.Order();
							Hold(0);
						}
						else
							Console.WriteLine( "Finns inget fordon!" );

						if ( WorkLocation.Invalid == false && ShallBreak() == false )
						{
							ActivityStatus workA = WorkLocation.CurrentActivityStatus;
							double _time = WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity;
							double _loaded = workA.Information;
							// Waits on the face while the master sprays; the master releases the
							// queue when it finishes.
							WorkLocation.WaitList.Wait( this );
							// If the cycle stopped unfinished while several vehicles were working,
							// the master at this face is stopped too.
							if ( ShallBreak() == false && LastActivityDone.VehiclesWorking > 1 && LastActivityDone.Done == false )
							{
								List<MineVehicle> vList = Simulator.Instance.Works.GetVehicleListWorkAtLocation( WorkLocation, ActivityTypeEnum.Shotcreting,
									ObjectTypeEnum.Master );
								if ( vList != null && vList.Count > 0 )
									vList[ 0 ].StopActivity( true );
							}
							if ( UnlimitedCapacity == false )
							{
								if ( WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity > 0 )
									_loaded -= WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity / _time * ( _loaded - workDone );
								// Litres used = round(sprayed length * cement per metre), e.g. 3 m
								// * 150 = 450.
								currentLitres -= (int)Math.Round( ( _loaded - workDone ) * ( (DevelopmentLocation)WorkLocation ).ThisSection.CementAmountPerMeterForCurrentCement, 0 );
								// Less than 1000 litres left after a finished activity counts as
								// an empty tank.
								if ( currentLitres < 1000 && LastActivityDone.Done == true )
									currentLitres = 0;
								ObjectStateEnum next = GetNextState( false );
								// An empty tank with the face unfinished sends the truck to
								// CantMove.
								if ( currentLitres <= 0 && next == ObjectStateEnum.Loaded && LastActivityDone.Done == false )
									ChangeState( ObjectStateEnum.CantMove, false );
							}
							TotalFaces++;
                        }
					}
					WorkLocation.ActivityDone( this, false, ID, LastActivityDone, true );
				}
				UnlockVehicle();
			}
		}
		#endregion ************************************************

		#region Cement industry methods
		/// <summary>
		/// Walks all cement stations and keeps the working one with the shortest route from the
		/// current location, creating a route if none exists. A station at the truck's own location
		/// wins at once. A station with no route is kept only as a fallback until one with a route
		/// is found. Returns null if the truck has no current location or no station works.
		/// </summary>
		CementStation GetClosestWorkingCementStation()
		{
			MineLayout mine = Simulator.Instance.Layout;
			CementStation station = null;
			CementStation candidate = null;
			double currentCandidateDistance = double.MaxValue;
			MineSection sectionDistance = null;
			station = (CementStation)mine.FindLocation( BaseLocation.LocationTypeEnum.CementStation, null, false );
			while ( station != null )
			{
				if ( station.Working == true )
				{
					if (station == m_CurrentLocation)
					{
						candidate = station;
						break;
					}

					if( m_CurrentLocation == null )
						return null;

					sectionDistance = station.FindSection( m_CurrentLocation, true, false );
					if ( sectionDistance == null )
						sectionDistance = mine.FindWithCreateRouteBetween( station, m_CurrentLocation, true );
					if ( sectionDistance != null )
					{
						double length = sectionDistance.Distance;
						if ( length < currentCandidateDistance )
						{
							currentCandidateDistance = length;
							candidate = station;
						}
					}
					else if ( currentCandidateDistance == double.MaxValue )
					{
						candidate = station;
					}
				}

				station = (CementStation)mine.FindLocation( BaseLocation.LocationTypeEnum.CementStation, station, false );
			}
			return candidate;
		}
		#endregion Cement industry methods
		#region Internal properties

		/// <summary>
		/// Refills a limited, empty truck that has a station chosen: it travels there, starts the
		/// fill, waits the station's fill time and, if the fill ran its full length, fills the tank
		/// and restarts hardening. Then it releases any face reserved by PerformAfterWork.
		/// </summary>
		protected override void VehicleSpecificWork()
		{
			base.VehicleSpecificWork();
			ObjectStateEnum nextState = ObjectStateEnum.Loaded;

			if ( UnlimitedCapacity == false && CurrentLitres == 0 && ClosestFoundStation != null )
			{
				if ( ClosestFoundStation != m_CurrentLocation )
				{
					Travel( ClosestFoundStation, false );
				}
				if ( nextState == ObjectStateEnum.Loaded )
				{
					if (CurrentProcess != ProcessTypeEnum.FillCement)
					{
						CurrentProcess = ProcessTypeEnum.FillCement;
					}
					// If the station refuses, the truck shows as Broken while queued at the
					// station and retries after being released, if its next state still allows it.
					bool ret = ClosestFoundStation.StartToFill( this );
					if (ret == false)
					{
						ChangeSubState( VehicleSubStateEnum.Broken );
						ClosestFoundStation.WaitList.Wait( this );
						ChangeSubState( VehicleSubStateEnum.Idle );
						nextState = GetNextState( false );
						if ( nextState == ObjectStateEnum.Broken || nextState == ObjectStateEnum.CantMove || nextState == ObjectStateEnum.Loaded )
							ret = ClosestFoundStation.StartToFill( this );
					}
					if (ret == true)
					{
						int timeFilled = 0;
						// Statistics arrays are sized on the first fill: one slot per station
						// cement type, or one slot if the station has no fill info.
						if (TotalTimes4Fill == null)
						{
							if (ClosestFoundStation.CementFillInfo != null)
							{
								timeFilled = ClosestFoundStation.CementFillInfo.Length;
								TotalTimes4Fill = new double[ timeFilled ];
								TimesFilled = new int[ timeFilled ];
							}
							else
							{
								TotalTimes4Fill = new double[ 1 ];
								TimesFilled = new int[ 1 ];
							}
						}
						if (ClosestFoundStation.CementFillInfo != null)
						{
							timeFilled = 0;
							// Finds the slot for the needed cement. If it is not listed, the index
							// ends at the array length and no statistics are recorded.
							for (; timeFilled < ClosestFoundStation.CementFillInfo.Length; timeFilled++)
							{
								if (ClosestFoundStation.CementFillInfo[timeFilled].CementGuid == CementID2Fill)
									break;
							}
						}
						TimeLeft = ClosestFoundStation.GetFillTime( CementID2Fill, TankVolumeInLitres );
						double diff = TimeLeft;
						double the_time = Simulator.Instance.CurrentSimulationTime;
						// The fill timer wakes the truck from IdleOL when it runs out;
						// StopVehicleSpecificWork can wake it earlier.
						if ( Wait4Fill == null )
						{
							Wait4Fill = new WaitPauseObject( TimeLeft, 0, new WaitPauseObject.WaitDoneDelegate( Wait4FillCallback ) );
							Wait4Fill.Activate();
						}
						else
						{
							Wait4Fill.Time = TimeLeft;
							Wait4Fill.DoAgain();
						}
						IdleOL.Wait( this );
						Wait4Fill.Stop();

						double currentT = Scheduler.scheduler().CurrentTime();
						// Subtracts the time actually waited. Rounding to 2 decimals keeps
						// floating-point noise from hiding a completed fill.
						TimeLeft -= ( currentT - the_time );
						TimeLeft = Math.Round( TimeLeft, 2 );
						if ( TimeLeft == 0 )
						{
							if ((ClosestFoundStation.CementFillInfo == null || timeFilled < ClosestFoundStation.CementFillInfo.Length) && timeFilled < TotalTimes4Fill.Length)
							{
								TotalTimes4Fill[ timeFilled ] += diff;
								TimesFilled[ timeFilled ]++;
							}
						}
						ClosestFoundStation.EndToFill( this );
						ClosestFoundStation.WaitList.Order();
					}

					if (ret == true && TimeLeft == 0)
					{
						// Only a complete fill loads the tank. The tank is filled to full volume
						// with the needed cement type, and the hardening timer restarts from now.
						currentLitres = TankVolumeInLitres;
						CementIDInTruck = CementID2Fill;
						CurrentProcess = ProcessTypeEnum.None;
						MustCleanCement = false;
						if (CementMaxTimeProcess != null)
							CementMaxTimeProcess.DoAgain();
						else
						{
							CementMaxTimeProcess = new WaitPauseObject((double)maxTime4Cement, 1, new WaitPauseObject.WaitDoneDelegate(CleanCement));
							CementMaxTimeProcess.Activate();
						}
					}
					nextState = GetNextState(false);
				}

				if ( HasLockedLocation == true )
				{
					HasLockedLocation = false;
					// Frees the reservation made in PerformAfterWork, stopping the vehicle work it
					// started if the reservation is still held.
					if ( Reservations.IsReserved( WorkLocation.ID, WorkLocation.CurrentActivityStatus.TheActivity, WorkLocation.CurrentWorkCyclesDone ) )
						WorkLocation.CurrentActivityStatus.StopVehicleWork( MasterVehicle );
					Reservations.Remove( WorkLocation.ID );
				}

				// If the truck did not end up Loaded and no slave works at the face, the face's
				// activity is checked for invalidation.
				if ( nextState != ObjectStateEnum.Loaded && WorkLocation != null && WorkLocation.CurrentActivityStatus != null && WorkLocation.CurrentActivityStatus.SlaveVehiclesWorking == 0 )
					WorkLocation.CheckAndInvalidateActivity(null, ID);
			}
			if (HasLockedLocation)
			{
				HasLockedLocation = false;
				WorkLocation.CurrentActivityStatus.StopVehicleWork( MasterVehicle );
				Reservations.Remove( WorkLocation.ID );
			}
		}

		/// <summary>
		/// Callback of the hardening timer. A working truck only sets a flag so the load is dropped
		/// at the next check; an idle truck empties its tank at once.
		/// </summary>
		void CleanCement(WaitPauseObject wo, object statusCode)
		{
			if (IsCurrentlyWorking == true)
				MustCleanCement = true;
			else
			{
				currentLitres = 0;
				CementIDInTruck = Guid.Empty;
			}
		}

		/// <summary>
		/// The method that stops current work. May be overridden to stop vehicle specific work.
		/// </summary>
		/// <returns>True if processes was stopped, false if no processes was stopped.</returns>
		protected override bool StopVehicleSpecificWork()
		{
			// During a fill, an idle truck (waiting for its fill timer) is reactivated early, and
			// a truck queued at the station is released from that queue. Only in this case does it
			// return true.
			if (CurrentProcess == ProcessTypeEnum.FillCement)
			{
				if (SubState == VehicleSubStateEnum.Idle)
					ReActivate();
				else
					ClosestFoundStation.WaitList.Order(this);
				return true;
			}
			return false;
		}

		protected override void PerformNotAvailable()
		{
			// The hardening timer is paused while the base waits out the unavailable period, so
			// hardening time does not pass during it. The work location is dropped afterwards.
			if (CementMaxTimeProcess != null)
				CementMaxTimeProcess.Pause();
			base.PerformNotAvailable();
			if (CementMaxTimeProcess != null)
				CementMaxTimeProcess.Continue();
			WorkLocation = null;
		}

		protected override void PerformAfterWork()
		{
			// A truck leaving to refill reserves its face so the reservation holds until it
			// returns; VehicleSpecificWork releases it.
			if ( GetNextState( false ) == ObjectStateEnum.CantMove )
			{
				HasLockedLocation = true;
				WorkLocation.CurrentActivityStatus.StartVehicleWork( MasterVehicle );
				Reservations.Add( WorkLocation.ID, WorkLocation.CurrentActivityStatus.TheActivity, WorkLocation.CurrentWorkCyclesDone, true );
			}
		}

		/// <summary>
		/// Fired by the fill timer; releases the truck waiting on IdleOL.
		/// </summary>
		void Wait4FillCallback( WaitPauseObject obj, object val )
		{
			IdleOL.Order();
		}
		protected override bool IsVehicleSpecificFreeTime
		{
			get
			{
				return false;
			}
		}
		#endregion Internal properties
	}
	#endregion ConcreteVehicle
}
