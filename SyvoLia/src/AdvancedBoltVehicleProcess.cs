/*
 * Simulates a rock bolting rig at a development location as a chain of timed holds, with each call
 * to Work taking the rig through holes, one step at a time: bit change, aligning, drilling,
 * extracting, carousel refill and bolt setting. The current hole, process, bolt step, carousel
 * count and cement mix are kept in fields between calls, so a hole that was not finished can
 * continue on the next call. StartRefillCement sets when a cement mix will be ready, and bolt
 * setting waits for that time. GetMaterialInfo keeps a lazily built per-bit wear cache that drives
 * bit changes and grinding. After the hole loop, Work either releases the location with full
 * mobilization time or makes a short move to a new setup, flags cleaning once no bolts are left,
 * and reports to the location through ActivityDone; PerformAfterWork and VehicleSpecificWork then
 * spend the cleaning time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SimCore;
using SyvoLia.Baseclasses;
using SyvoLia;
using log4net;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class that handles a bolt vehicle process.
    /// </summary>
    [Serializable]
    public class AdvancedBoltVehicleProcess : MineVehicleProcess, ISerializable
    {
        #region Constructor
        /// <summary>
        /// Default construictor
        /// </summary>
        /// <param name="CreateSimThread">If <i>true</i> then create a simulation thread.</param>
        public AdvancedBoltVehicleProcess ( bool CreateSimThread, MineVehicle veh)
            :base(CreateSimThread, veh)
        {
            // Writes to the vehicle object handed to the base constructor, so
            // ChansToRepairInWorkShop is zero on that vehicle for as long as this process exists.
            TheVehicle.ChansToRepairInWorkShop = 0;
        }

        #endregion
        #region Method

        /// <summary>
        /// Runs one work session at the current location: preparation, then the hole loop while
        /// holes, work and the setup quota last, then time booking, the release or reposition
        /// decision and the ActivityDone report. The casts require the location, its current
        /// activity and the vehicle to be the advanced bolting types, or an InvalidCastException is
        /// thrown.
        /// </summary>
        protected override void Work()
        {
            AdvancedDevelopmentLocation Adloc = (AdvancedDevelopmentLocation)WorkLocation.Loc;
            AdvancedBoltActivity Act = (AdvancedBoltActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity;
            AdvancedBoltVehicle Veh = (AdvancedBoltVehicle)TheVehicle;

            double NowTime = Simulator.Instance.CurrentSimulationTime;

            // A carousel count of -1 means the carousel was never loaded, so the first session
            // starts with a full carousel.
            if ( this.CurrentBoltsInCarousel < 0 )
            {
                this.CurrentBoltsInCarousel = Veh.MaxBoltsInCarousel;
            }

            this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
            // The activity is begun at the location before preparation, so the preparation time
            // counts as part of this activity.
            WorkLocation.Loc.BeginActivity( true, ID, false, null );
            // A negative CementID means the activity uses no cement, so CementLitresInEachHole
            // keeps its earlier value. Example: a 2.0 m bolt at 1.5 litres per metre needs 3.0
            // litres per hole.
            if ( Act.CementID >= 0 )
            {
                this.CementLitresInEachHole = Act.BoltLength * Act.CementAmountPerMeter;
            }

            // Number of rounds reachable from one position, counting the round in front. Example:
            // a span of 10 m over 4 m rounds gives (int)2.5 + 1 = 3.
            int BoltsToSetOnSinglePosition = (int)(Veh.WorkSpanLength / Act.RoundLength) + 1;

            object State = PerformPreparation( WorkLocation.Loc.ActivityCycleStatus );

            // A preparation result of -1 leaves the setup quota and the cement state as they were
            // from the previous session.
            if ( (int)State != -1 )
            {
                // A span of -1 means the rig never repositions, and -1 is used as "no quota" in
                // every later comparison.
                if ( Veh.WorkSpanLength == -1.0 )
                {
                    this.MaxBoltsUntilRepositioning = -1;
                }
                else
                {
                    // Worked example: span 10 m, round 4 m and 5 bolts per round give 3 * 5 = 15.
                    // With 12 bolts left, 12 % 5 = 2 bolts remain in the partial round, so 5 - 2 =
                    // 3 is taken off, giving 12. The quota is never allowed to fall below the
                    // bolts left in the partial round.
                    this.MaxBoltsUntilRepositioning = ((int)(Veh.WorkSpanLength / Act.RoundLength) + 1)
                                                    * Act.BoltsPerRound;
                    int BoltsLeftInPattern = Act.TotalBoltsLeft % Act.BoltsPerRound;
                    if ( BoltsLeftInPattern == 0 )
                    {
                        BoltsLeftInPattern = Act.BoltsPerRound;
                    }
                    this.MaxBoltsUntilRepositioning -= Act.BoltsPerRound - BoltsLeftInPattern;
                    if ( this.MaxBoltsUntilRepositioning < BoltsLeftInPattern )
                    {
                        this.MaxBoltsUntilRepositioning = BoltsLeftInPattern;
                    }
                    this.CurrentHolesOnCurrentSetup = 0;
                }
                // The first mix is started only if the activity uses cement, no mix is pending
                // (-1.0) and the mix is used up.
                if ( Act.CementID >= 0 && this.TimeWhenCementIsDone == -1.0 && this.CurrentCementLitres <= 0.0 )
                {
                    this.StartRefillCement( Act, MaxBoltsUntilRepositioning );
                    // NowTime was taken before preparation, so the ready time is moved earlier by
                    // the preparation time, as if the mix had been made while preparing. If that
                    // puts it at or before now, -1.0 marks it ready so that bolting does not wait.
                    this.TimeWhenCementIsDone -= Simulator.Instance.CurrentSimulationTime - NowTime;  
                    if ( this.TimeWhenCementIsDone <= Simulator.Instance.CurrentSimulationTime )
                    {
                        this.TimeWhenCementIsDone = -1.0;
                    }
                }
            }

            // Drilling starts only if preparation finished completely in this session; otherwise
            // the method goes straight to the release or reposition handling below.
            if ( HasStillWork() && PreparationTimeLeft == 0 )
            {
                NowTime = Simulator.Instance.CurrentSimulationTime;

                double TimeTaken = -1.0;

                int NextProcess = (int)ProcessType.None;

                double RockHardnessAffection = 1.0;

                // Uses the AffectionValue of the first DrillAffection entry whose type is Drilling
                // as a multiplier on the penetration rate. With no rock property or no such entry,
                // the factor stays 1.0.
                if ( Adloc.RockProperty != null )
                {
                    int i;
                    for ( i = 0; ((i < Adloc.RockProperty.DrillAffection.Count) &&
                                  (Adloc.RockProperty.DrillAffection[i].ActivityType != (ActivityTypeEnum)ActivityTypeEnum.Drilling)); i++ ) ;
                    if ( i < Adloc.RockProperty.DrillAffection.Count )
                    {
                        RockHardnessAffection = Adloc.RockProperty.DrillAffection[i].AffectionValue;
                    }
                }
                Act = (AdvancedBoltActivity)WorkLocation.Loc.CurrentActivityStatus.TheActivity;

                // Registers this process to be called back when the location's current activity
                // completes.
                Adloc.CurrentActivityStatus.ActivityDoneCallback = this.CurrentActivityDone;
                AdvancedDevelopmentSection ADSect = (AdvancedDevelopmentSection)Adloc.ThisSection;

                bool NoMoreHoles = false;
                bool ContinueRoundUntilBitChanging = true;

                BoltTimeData BTD = null;
                MaterialDrillStatus MatDrillStatus = null;
                double CurrentHoleLength = 0.0;
                // Each pass either picks a hole or runs one timed step of the current hole.
                // ContinueRoundUntilBitChanging is always true here, so the loop goes on only
                // while holes remain, HasStillWork is true and the setup quota is not met (-1
                // means no quota).
                do
                {
                    // CurrentHole is -1 when no hole is reserved, either after a bolt is set or at
                    // the very start. GetNextHoleNumber also supplies the process to start that
                    // hole with.
                    if ( this.CurrentHole == -1 )
                    {
                        //Find holes
                        AdvancedDevelopmentLocation.HoleTypeEnum HoleType;
                        this.CurrentHole = Adloc.GetNextHoleNumber( AdvancedDevelopmentLocation.HoleTypeEnum.Normal, null,
                                                                BoltsToSetOnSinglePosition, out NextProcess, out HoleType );
                        if ( this.CurrentHole == -1 )
                        {
                            NoMoreHoles = true;
                        }
                        else
                        {
                            this.CurrentProcess = (ProcessType)NextProcess;
                            // The hole is reserved at once, so other processes at the location do
                            // not pick the same hole.
                            Adloc.ReserveHole( this.CurrentHole, (int)this.CurrentProcess, 0.0 );

                            // A new mix is sized for the holes still to be done on this setup, or
                            // for all remaining bolts when there is no quota.
                            if ( Act.CementID >= 0 && this.TimeWhenCementIsDone < 0.0 && CurrentCementLitres <= 0.0 )
                            {
                                this.StartRefillCement( Act, this.MaxBoltsUntilRepositioning < 0 ? Act.TotalBoltsLeft : 
                                    this.MaxBoltsUntilRepositioning - this.CurrentHolesOnCurrentSetup);
                            }
                        }
                    }
                    if ( !NoMoreHoles )
                    {
                        switch ( this.CurrentProcess )
                        {
                            case ProcessType.None:
                            case ProcessType.BitChange:
                                // A bit change is timed when the planned bit differs from the
                                // mounted one, or when the bit's status for this hole length is
                                // not 0. Otherwise the step takes no time and only records the bit
                                // ID.
                                this.CurrentDrillLength = Adloc.GetHoleLength(this.CurrentHole);
                                int BitID = Adloc.GetDrillbitToUse( AdvancedDevelopmentLocation.HoleTypeEnum.Normal );
                                MatDrillStatus = (MaterialDrillStatus)this.GetMaterialInfo( BitID );
                                int BitState = MatDrillStatus.CheckStatus( this.CurrentDrillLength );
                                if ( this.CurrentDrillBitID != BitID || BitState != 0 )
                                {
                                    this.CurrentProcess = ProcessType.BitChange;
                                    TimeTaken = Veh.TimeData[BITCHANGE];
                                    // A bit with no recorded drill metres, or with status 1, is
                                    // replaced and charged as one unit of drill material. Status 2
                                    // regrinds the bit, and no material is charged.
                                    if ( MatDrillStatus.CurrentDRM == 0.0 || BitState == 1 )
                                    {
                                        Adloc.AddMaterialUsed( BitID, 1.0, MaterialInfo.MaterialType.Drill );
                                        MatDrillStatus.Change();
                                    }
                                    else if ( BitState == 2 )
                                    {
                                        MatDrillStatus.Grind();
                                    }
                                }
                                else
                                {
                                    TimeTaken = 0.0;
                                }
                                CurrentDrillBitID = BitID;
                                break;
                            case ProcessType.AlingDrill:
                                // The enum value 1 is used directly as the index into the
                                // vehicle's TimeData, matching the ALIGNDRILL slot.
                                TimeTaken = Veh.TimeData[(int)ProcessType.AlingDrill];
                                break;
                            case ProcessType.Drilling:
                                CurrentHoleLength = Adloc.GetHoleLength(this.CurrentHole);
                                // Only the part not yet drilled is timed, less the vehicle's
                                // DrillSlack, so a hole that was partly drilled resumes from where
                                // it stopped.
                                this.CurrentDrillLength = CurrentHoleLength - (double)Adloc.GetHoleLengthDone(this.CurrentHole);
                                //Remove slack
                                this.CurrentDrillLength -= Veh.DrillSlack;

                                BitID = Adloc.GetDrillbitToUse(AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
                                PenetrationRateInfo PRI = Veh.PenetrationRates.FindPenetrationRate( BitID );

                                // Example: 3.0 m hole, none done, slack 0.2 m gives 2.8 m; a rate
                                // of 2.0 with hardness factor 0.8 gives 2.8 / 1.6 = 1.75 time
                                // units.
                                TimeTaken = this.CurrentDrillLength / ( PRI.DrillRate * RockHardnessAffection );
                                break;
                            case ProcessType.ExtractDrill:
                                TimeTaken = Veh.TimeData[(int)ProcessType.ExtractDrill];
                                break;
                            case ProcessType.RefillCarousel:
                                TimeTaken = Veh.TimeData[REFILLCAROUSEL];
                                break;
                            case ProcessType.SetBolt:
                                // The bolt data is looked up once per session and reused for every
                                // bolt, since the activity's BoltID is the same throughout.
                                if ( BTD == null )
                                {
                                    BTD = Veh.BoltData.FindBolt( Act.BoltID );
                                }
                                if ( CurrentHoleLength == 0 )
                                {
                                    CurrentHoleLength = Adloc.GetHoleLength(this.CurrentHole);
                                }
                                // Walks forward through the bolt steps, skipping any step whose
                                // time is zero, so that no zero Hold is made. Steps 5, 8 and 9 are
                                // per-metre times multiplied by the hole length; the others are
                                // fixed times.
                                do
                                {
                                    switch ( this.BoltStep )
                                    {
                                        case 0:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 1:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 2:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 3:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 4:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 5:
                                            TimeTaken = BTD.TimeData[BoltStep] * CurrentHoleLength;
                                            break;
                                        case 6:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 7:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 8:
                                            TimeTaken = BTD.TimeData[BoltStep] * CurrentHoleLength;
                                            break;
                                        case 9:
                                            TimeTaken = BTD.TimeData[BoltStep] * CurrentHoleLength;
                                            break;
                                        case 10:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 11:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        case 12:
                                            TimeTaken = BTD.TimeData[BoltStep];
                                            break;
                                        default:
                                            // Thrown for a BoltStep outside 0 to 12.
                                            throw new Exception("Bolt step " + BoltStep + " isn't supported!");
                                    }
                                    if ( TimeTaken == 0.0 )
                                    {
                                        BoltStep++;
                                    }
                                } while ( TimeTaken == 0.0 && BoltStep < 13 );
                                // Before a bolt step is timed, the rig waits until any pending
                                // cement mix is ready, then clears the pending time so that later
                                // steps do not wait again.
                                if ( Act.CementID >= 0 && this.TimeWhenCementIsDone >= 0.0 )
                                {
                                    if ( TimeWhenCementIsDone > Simulator.Instance.CurrentSimulationTime )
                                    {
                                        Hold( TimeWhenCementIsDone - Simulator.Instance.CurrentSimulationTime );
                                    }
                                    TimeWhenCementIsDone = -1.0;
                                }
                                break;
                        }
                        if ( TimeTaken != 0.0 )
                        {
                            // TimeVariationPercent is used as a fraction: 0.1 turns a 100
                            // time-unit step into a uniform draw between 90 and 110.
                            if ( Veh.TimeVariationPercent != 0 )
                            {
                                TimeTaken = MineVehicleProcess.Distribution.Uniform( TimeTaken * (1 - Veh.TimeVariationPercent),
                                    TimeTaken * (1 + Veh.TimeVariationPercent));

                            }

                            Hold( TimeTaken );
                        }
                        // The process moves to its next step only when the location reports no
                        // time left for the current activity; otherwise the same step runs again
                        // on the next pass.
                        if ( WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity == 0.0 )
                        {
                            switch ( this.CurrentProcess )
                            {
                                case ProcessType.None:
                                case ProcessType.BitChange:
                                    this.CurrentProcess = ProcessType.AlingDrill;
                                    break;
                                case ProcessType.AlingDrill:
                                    this.CurrentProcess = ProcessType.Drilling;
                                    CurrentWorkTimeAtSections.AddTime( ADSect.ID, ADSect.Area,
                                        WorkAtSectionInfo.WorkTypeEnum.LoadAndHaulUnloadTime, TimeTaken );
                                    break;
                                case ProcessType.Drilling:
                                    // Drilled metres are added both to the location total and to
                                    // the wear of the mounted bit. The bit status is fetched here
                                    // if this session started mid-hole without going through the
                                    // bit check.
                                    Adloc.CurrentDRM += this.CurrentDrillLength;
                                    if ( MatDrillStatus == null )
                                    {
                                        MatDrillStatus = (MaterialDrillStatus)this.GetMaterialInfo( CurrentDrillBitID );
                                    }
                                    MatDrillStatus.CurrentDRM += this.CurrentDrillLength;
                    
                                    this.CurrentProcess = ProcessType.ExtractDrill;
                                    CurrentWorkTimeAtSections.AddTime( ADSect.ID, ADSect.Area,
                                        WorkAtSectionInfo.WorkTypeEnum.RockDrill, TimeTaken );
                                    break;
                                case ProcessType.ExtractDrill:
                                    // An empty carousel forces a refill before the bolt is set,
                                    // and each bolt starts at step 0.
                                    if ( this.CurrentBoltsInCarousel == 0 )
                                    {
                                        this.CurrentProcess = ProcessType.RefillCarousel;
                                    }
                                    else
                                    {
                                        this.CurrentProcess = ProcessType.SetBolt;
                                    }
                                    this.BoltStep = 0;

                                    break;
                                case ProcessType.RefillCarousel:
                                    this.CurrentProcess = ProcessType.SetBolt;
                                    // The refill always restores the full carousel, however many
                                    // bolts were left.
                                    this.CurrentBoltsInCarousel = Veh.MaxBoltsInCarousel;
                                    break;
                                case ProcessType.SetBolt:
                                    // A bolt is finished when the step index passes the last entry
                                    // of the bolt's TimeData. Until then, each pass only advances
                                    // to the next step.
                                    if ( ( this.BoltStep += 1 ) >= BTD.TimeData.Length )
                                    {
                                        this.CurrentBoltsInCarousel--;
                                        this.CurrentCementLitres -= CementLitresInEachHole;

                                        // The remaining mix is set to zero when it cannot cover
                                        // another hole, so the next hole starts a new refill.
                                        if ( CurrentCementLitres - CementLitresInEachHole < 0.0 )
                                        {
                                            CurrentCementLitres = 0.0;
                                        }

                                        CementMaterialInfo CMI = (CementMaterialInfo)Simulator.Instance.MaterialList.FindMaterial( Act.CementID );
                                        if ( CMI != null )
                                        {
                                            // The litres in a hole are mix volume, so dividing by
                                            // 1 + WaterCement gives the cement part. Example: 3.0
                                            // litres at a ratio of 0.5 gives 2.0.
                                            double CementUsed = CementLitresInEachHole / ( 1.0 + CMI.WaterCement );

                                            Adloc.AddMaterialUsed( Act.CementID, CementUsed, MaterialInfo.MaterialType.Cement );
                                        }


                                        // The finished hole is charged one bolt, marked done at
                                        // the location and dropped, so the next pass picks a new
                                        // hole and counts it against the setup quota.
                                        this.CurrentProcess = ProcessType.None;
                                        Adloc.AddMaterialUsed( Act.BoltID, 1, MaterialInfo.MaterialType.Bolt );
                                        Adloc.HoleDone( this.CurrentHole );
                                        this.CurrentHole = -1;
                                        this.CurrentHolesOnCurrentSetup++;
                                    }
                                    CurrentWorkTimeAtSections.AddTime( ADSect.ID, ADSect.Area,
                                        WorkAtSectionInfo.WorkTypeEnum.Dump, TimeTaken );
                                    break;
                            }
                        }
                        if ( this.CurrentHole >= 0 )
                        {
                            // Saves the hole's current process at the location, so a later session
                            // or another process can see how far the hole has progressed.
                            Adloc.UpdateHole( this.CurrentHole, (int)CurrentProcess, 0.0 );
                        }
                    }
                } while ( ( !ContinueRoundUntilBitChanging || !NoMoreHoles && (HasStillWork() &&
                          ( this.MaxBoltsUntilRepositioning == -1 || this.CurrentHolesOnCurrentSetup < this.MaxBoltsUntilRepositioning )) ));
                // NowTime becomes the time spent in the hole loop, and this time is added to the
                // vehicle's electrical time and to the section's other work time.
                NowTime = Simulator.Instance.CurrentSimulationTime - NowTime;
                this.TheVehicle.ElectricalTime += NowTime;
                CurrentWorkTimeAtSections.AddTime(ADSect.ID, ADSect.Area, WorkAtSectionInfo.WorkTypeEnum.OtherWorkTime, NowTime);
                // If no release was requested and no hole is in progress, the location is released
                // unless the session ended exactly at a positive setup quota with bolts still
                // left.
                if ( !this.ReleaseLocationLock && this.CurrentHole == -1)
                {
                    if ( this.MaxBoltsUntilRepositioning <= 0 || this.CurrentHolesOnCurrentSetup != this.MaxBoltsUntilRepositioning ||
                        Act.TotalBoltsLeft <= 0 )
                    {
                        this.ReleaseLocationLock = true;
                    }
                }
            }


            // On release, any hole still reserved is freed, full between-bolts mobilization time
            // is spent, and the cement, carousel and setup counters return to their start values.
            if ( this.ReleaseLocationLock )
            {
                if ( this.CurrentHole >= 0 )
                {
                    Adloc.ReleaseHole( this.CurrentHole );
                }
                Hold( GetMobilizationTime( MobilizeEnum.BetweenBolts, WorkLocation.Loc.CurrentActivityStatus ) );
                this.TimeWhenCementIsDone = -1.0;
                this.CurrentCementLitres = 0.0;
                this.CurrentBoltsInCarousel = Veh.MaxBoltsInCarousel;
                this.CurrentHolesOnCurrentSetup = 0;
            }
            else
            {
                // When the setup quota was met and bolts remain, the rig holds a quarter of the
                // between-bolts mobilization time, and the next mobilization is between setups.
                if ( this.MaxBoltsUntilRepositioning > 0 && this.CurrentHolesOnCurrentSetup == this.MaxBoltsUntilRepositioning &&
                    Act.TotalBoltsLeft > 0 )
                {
                    Hold( GetMobilizationTime( MobilizeEnum.BetweenBolts, WorkLocation.Loc.CurrentActivityStatus ) * 0.25 );
                    this.NextMobilizeEvent = MobilizeEnum.BetweenSetups;
                }
                this.CurrentHolesOnCurrentSetup = 0;
            }
            // With no bolts left, the rig is flagged for cleaning, which PerformAfterWork acts on
            // after it leaves.
            if ( Act.TotalBoltsLeft == 0 )
            {
                ShallClean = true;
            }
            // The flag is passed to the location first and then cleared, so the next session
            // starts without a pending release.
            WorkLocation.Loc.ActivityDone( this, true, this.ID, LastActivityDone, this.ReleaseLocationLock );
            this.ReleaseLocationLock = false;
        }

        /// <summary>
        /// Calculate how much work can be done (DRM or times of an activity status)
        /// </summary>
        /// <param name="locInfo">The location and activity to do the work at</param>
        /// <param name="actType">Thyep of activity the vehicle is to do</param>
        /// <param name="force">If <i>true</i> then force the work even if there is none at the activity status</param>
        /// <param name="checkIfVehicleCanWorkAlreadyDone">If <i>true</i> then check if the vehicle already can do work then don't do anything</param>
        /// <returns>Amount of work to do</returns>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            // Adds nothing to the base check: the work amount and the possibility come straight
            // from MineVehicleProcess.
            double WorkToDo = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            return WorkToDo;
        }


        /// <summary>
        /// Resets the vehicle process to the start
        /// </summary>
        public override void Reset()
        {
            // Clearing CurrentMaterials drops all bit wear, so bits start fresh from their
            // material definitions on the next lookup.
            base.Reset();
            this.CurrentMaterials = null;
            MaxBoltsUntilRepositioning = -1;
            this.CurrentHolesOnCurrentSetup = 0;
            CurrentDrillBitID = -1;
            CurrentHole = -1;
            ShallClean = false;
        }

        /// <summary>
        /// Stops the current activity but let the current pass
        /// </summary>
        /// <param name="ReleaseLocationLock">If <i>true</i> then release the location lock</param>
        /// <param name="stopType">How to stop, e.g. forced even if the vehicle ain't at the work place</param>
        public override void StopActivity(bool ReleaseLocationLock, StopActivityMethodEnum stopType)
        {
            // The flag is stored before the base call, so that Work reads it at the end of the
            // current pass.
            this.ReleaseLocationLock = ReleaseLocationLock;
            base.StopActivity(ReleaseLocationLock, stopType);
        }

        /// <summary>
        /// Returns the cached wear status for a material, creating it from the simulator's material
        /// list and adding it to the list on first use. The search is linear by material ID.
        /// </summary>
        private MaterialStatus GetMaterialInfo( int materialID )
        {
            MaterialInfo MaterialI;
            MaterialStatus MatStatus;
            if ( CurrentMaterials == null )
            {
                CurrentMaterials = new List<MaterialStatus>();
                MaterialI = Simulator.Instance.MaterialList.FindMaterial( materialID );
                MatStatus = MaterialStatus.CreateStatusFromMaterial( MaterialI );
                CurrentMaterials.Add( MatStatus );
                return MatStatus;
            }
            int i;
            for ( i = 0; i < CurrentMaterials.Count; i++ )
            {
                if ( CurrentMaterials[i].TheMaterial.ID == materialID )
                {
                    return CurrentMaterials[i];
                }
            }
            if ( i >= CurrentMaterials.Count )
            {
                MaterialI = Simulator.Instance.MaterialList.FindMaterial( materialID );
                MatStatus = MaterialStatus.CreateStatusFromMaterial( MaterialI);

                CurrentMaterials.Add( MatStatus );
            }
            // When no entry matched, i equals the old count, which is the index of the status just
            // added.
            return CurrentMaterials[i];
        }

        /// <summary>
        /// Starts a cement mix for the given number of holes, capped by the bolts left in the
        /// activity (a negative count means all of them), and sets CurrentCementLitres and the time
        /// the mix is ready.
        /// </summary>
        private void StartRefillCement( AdvancedBoltActivity act, int holesLeft )
        {
            AdvancedBoltVehicle Veh = (AdvancedBoltVehicle)this.TheVehicle;
            // A zero at CementData[1] gives an endless supply: the litres never drop to zero, and
            // no ready time is set, so bolting never waits for cement.
            if ( Veh.CementData[1] == 0.0 )
            {
                this.CurrentCementLitres = double.MaxValue;
                return;
            }
            if ( holesLeft < 0 )
            {
                holesLeft = act.TotalBoltsLeft;
            }
            else if ( act.TotalBoltsLeft < holesLeft)
            {
                holesLeft = act.TotalBoltsLeft;
            }
            // Example: 3 litres per hole for 10 holes is 30 litres; with CementData[1] at 60 the
            // fraction is 0.5, giving 30 litres, and with CementData[0] at 600 the mix is ready
            // 300 time units from now. The fraction is capped at 1, so one mix never exceeds
            // CementData[1].
            double CementNeeded = this.CementLitresInEachHole * holesLeft;

            CementNeeded = CementNeeded / Veh.CementData[1];

            if ( CementNeeded > 1.0 )
            {
                CementNeeded = 1.0;
            }
            this.CurrentCementLitres = CementNeeded * Veh.CementData[1];

            this.TimeWhenCementIsDone = CementNeeded * Veh.CementData[0] + Simulator.Instance.CurrentSimulationTime;
        }

        /// <summary>
        /// A callback function that is called after all work has been done at a work place and the vehicle has left the work place
        /// </summary>
        protected override void PerformAfterWork()
        {
            // Enters the Cleaning state only after the last bolt and only if the cleaning time in
            // CementData[2] is positive. The flag is cleared either way.
            if ( this.ShallClean )
            {
                AdvancedBoltVehicle Veh = (AdvancedBoltVehicle)this.TheVehicle;
                if (Veh.CementData[2] > 0.0)
                {
                    ChangeState( ObjectStateEnum.Cleaning, false );
                }
                ShallClean = false;
            }
        }
        /// <summary>
        /// The callback function the back a vehicle to it's garage.
        /// 
        /// This function should be overridden by vehicle popecific process classes.
        /// </summary>
        protected override void VehicleSpecificWork()
        {
            // Spends the cleaning time held in CementData[2].
            Hold( ((AdvancedBoltVehicle)TheVehicle).CementData[2] );
        }

        /// <summary>
        /// Is the time eaten by the process during the vehicle specific work free time.
        /// </summary>
        protected override bool IsVehicleSpecificFreeTime
        {
            // The time spent in VehicleSpecificWork is not free time for this process.
            get { return false; }
        }

        #endregion
        #region Field

        /// <summary>
        /// Indices into the vehicle's TimeData for the fixed-time steps.
        /// </summary>
        private const int BITCHANGE = 0;
        private const int ALIGNDRILL = 1;
        private const int EXTRACTDRILL = 2;
        private const int REFILLCAROUSEL = 3;


        /// <summary>
        /// Hole reserved at the location; -1 means none, so the next pass picks a new one.
        /// </summary>
        private int CurrentHole = -1;
        /// <summary>
        /// Bit mounted on the rig; -1 means none, so the first check always times a bit change.
        /// </summary>
        private int CurrentDrillBitID = -1;
        private ProcessType CurrentProcess;
        List<MaterialStatus> CurrentMaterials;
        /// <summary>
        /// Holes allowed before the rig must reposition; -1 means no limit.
        /// </summary>
        int MaxBoltsUntilRepositioning;
        int CurrentHolesOnCurrentSetup;
        /// <summary>
        /// Index into the current bolt's TimeData; it runs from 0 upward while the bolt is being
        /// set.
        /// </summary>
        int BoltStep;
        double CurrentDrillLength;
        /// <summary>
        /// Litres of mix still available. It is set to double.MaxValue when the vehicle has no tank
        /// limit.
        /// </summary>
        double CurrentCementLitres;

        /// <summary>
        /// Simulation time when the pending mix is ready; -1.0 means none is pending.
        /// </summary>
        double TimeWhenCementIsDone = -1.0;
        double CementLitresInEachHole;
        bool ShallClean;

        /// <summary>
        /// Bolts left in the carousel; -1 means not yet loaded.
        /// </summary>
        int CurrentBoltsInCarousel = -1;

        /// <summary>
        /// Steps of a hole. AlingDrill and ExtractDrill are also used directly as TimeData indices,
        /// so their values must stay 1 and 2.
        /// </summary>
        enum ProcessType
        {
            None = 0,
            AlingDrill = 1,
            ExtractDrill = 2,
            Drilling = 3,
            BitChange = 4,
            SetBolt = 5,
            RefillCarousel = 6
        }
 
        #endregion
    }
}
