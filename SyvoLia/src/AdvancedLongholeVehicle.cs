/*
 * Simulates a long-hole drill rig. It drills each hole of a pattern through a fixed cycle: bit
 * check, alignment, collaring, drilling in rod-length steps, rod coupling and uncoupling, and
 * setting back. Work() runs that cycle as a state machine held in CurrentProcess and CurrentHole.
 * It waits out simulated time for each step and writes hole progress, produced tonnage and
 * per-section work time back to the location. The work span limits how many holes are drilled
 * before the rig must reposition within the drillsite. State set by the properties and restored by
 * the serialization constructor feeds the durations, rod lengths and variation used in Work().
 */
using System;
using System.Runtime.Serialization;

using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class AdvancedLongHoleVehicle : MineVehicle, ISerializable
	{
		/// <summary>
		/// These constants index timeData, not ProcessType; for example, ProcessType.Drilling is 4
		/// but timeData[4] is the rod coupling time.
		/// </summary>
		private const int BITCHANGE=0;
		private const int ALIGNDRILL=1;
		private const int COLLARING=2;
		private const int SETCASING=3;
		private const int RODCOUPLING=4;
		private const int RODUNCOUPLING=5;
		
		/// <summary>
		/// The rig can only do long-hole drilling, and activity times are not required because
		/// durations come from timeData and the penetration rates.
		/// </summary>
		public AdvancedLongHoleVehicle(bool CreateSimThread, Guid id) : base(CreateSimThread, id)
		{
			PossibleActivities = new ActivityTypeEnum[]{ActivityTypeEnum.LongHoleDrilling};
			MustHaveActivityTimes=false;
			ChansToRepairInWorkShop = 0;
		}

		/// <summary>
		/// The key names read here must match those written in GetObjectData.
		/// </summary>
		protected AdvancedLongHoleVehicle(SerializationInfo info, StreamingContext context) : base(info,context)
		{
			ChansToRepairInWorkShop = 0;
			maximumRodLength = info.GetDouble("maximumRodLength");
			timeData = (double[]) info.GetValue("alhTimeData", typeof(double[]));
			// Older saves hold only 5 time entries; the array is widened to 6 entries, the new one
			// zeroed, so every index up to RODUNCOUPLING stays valid.
			if (timeData.Length == 5)
			{
				Array.Resize(ref timeData, 6);
			}
			penetrationRates = (PenetrationRateInfoList) info.GetValue("alhRates", typeof(PenetrationRateInfoList));
			// GetDouble throws when a key is absent, and all three reads share one try. If
			// DrillSlack is missing, the span and variation are skipped too and keep their zero
			// defaults.
			try
			{
				drillSlack = info.GetDouble("DrillSlack");
				workSpanLength = info.GetDouble("alhSpan");
				timeVariationPercent = info.GetDouble("alhTimeVar");
			}
			catch
			{
			}
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("maximumRodLength",maximumRodLength);
			info.AddValue("DrillSlack", drillSlack);
			info.AddValue("alhTimeData",timeData);
			info.AddValue("alhRates", penetrationRates);
			info.AddValue("alhSpan",workSpanLength);
			info.AddValue("alhTimeVar",timeVariationPercent);
		}

		/// <summary>
		/// Runs one visit of the rig at its location. It works out how many holes may be drilled
		/// before repositioning, then loops one process step per pass until holes, work or that
		/// quota run out. Finally it either releases the location or schedules a drillsite move,
		/// and reports to the location through ActivityDone.
		/// </summary>
		protected override void Work()
		{ 
			AdvancedDevelopmentLocation loc;
			AdvancedDevelopmentSection    section;
			AdvancedLongHoleActivity activity;			
			int holesLeftInCurrentPatternOrHaventStartet;
			
			loc = (AdvancedDevelopmentLocation) WorkLocation;
			section = (AdvancedDevelopmentSection) loc.ThisSection;
			
			activity = (AdvancedLongHoleActivity) loc.CurrentActivityStatus.TheActivity;

			// Usable span on this drillsite: the work span, capped at LengthPerDrillsite, minus
			// what is already used once the span would overrun. For example, span 10,
			// LengthPerDrillsite 8 and CurrentDrillsiteLength 3 give wloc 5.
			double wloc=workSpanLength;

			if ((workSpanLength>activity.LengthPerDrillsite) && (activity.LengthPerDrillsite>0))
			{
				wloc=activity.LengthPerDrillsite;
			}

			if ((workSpanLength>0) && (CurrentDrillsiteLength+workSpanLength>activity.LengthPerDrillsite))
			{
				wloc-=CurrentDrillsiteLength;
			}

			// One pattern at the start plus one per full burden of span. With wloc 5 and burden 2
			// this gives 3, capped at the activity's pattern count.
			int numberOfAllowedPatternsOnThisDrillsite = (int) (wloc/activity.Burden) +1;
			if (numberOfAllowedPatternsOnThisDrillsite > activity.NumberOfPatterns)
			{
				numberOfAllowedPatternsOnThisDrillsite=activity.NumberOfPatterns;
			}

			WorkPhase = MineVehicle.WorkPhaseEnum.AtWorkLoc;
			WorkLocation.BeginActivity(true, ID);

			if (PerformPreparation(WorkLocation.ActivityCycleStatus) != MobilizeEnum.None)
			{
				if (workSpanLength == -1)
				{
					// A span of -1 means no hole limit before repositioning.
					MaxHolesUntilRepositioning = -1;
				}
				else
				{
					// The quota is allowed patterns times holes per pattern, minus holes already
					// drilled in the current pattern. Zero holes left is read as a pattern not yet
					// started. For example, 3 patterns of 10 holes with 4 left gives 30 - 6 = 24.
					MaxHolesUntilRepositioning=numberOfAllowedPatternsOnThisDrillsite*activity.HolesInCurrentPattern;
					holesLeftInCurrentPatternOrHaventStartet = activity.HolesLeftInCurrentPattern;
					if (holesLeftInCurrentPatternOrHaventStartet == 0)
					{
						holesLeftInCurrentPatternOrHaventStartet = activity.HolesInCurrentPattern;
					}
					MaxHolesUntilRepositioning -= activity.HolesInCurrentPattern - holesLeftInCurrentPatternOrHaventStartet;
					// The quota never drops below what remains of the current pattern, so a
					// started pattern can always be finished.
					if (MaxHolesUntilRepositioning < holesLeftInCurrentPatternOrHaventStartet)
					{
						MaxHolesUntilRepositioning=holesLeftInCurrentPatternOrHaventStartet;
					}
					CurrentHolesOnCurrentSetup=0;
				}
			}

			double startTime, tid;
			double affection;
			RockProfile rockProfile;
			int rockprofilenr;
			bool noMoreHoles;
			int drillID;
			MaterialDrillInfo drillInfo;
			AdvancedDevelopmentLocation.HoleTypeEnum holeType;
			int backupProcessType;
			int drillbitstatus;

			PenetrationRateInfo drillRate;
			double vol;
			RockTypeEnum rocktype;
			double wlsed; int ffactivityholes;
			
			if (HasStillWork() && (PreparationTimeLeft == 0))
			{
				startTime = Simulator.Instance.CurrentSimulationTime;
				double lengthAtStart = section.ProductionLengthDone;
				tid=-1;
				affection=1;

				// Affection comes from the first rock-profile entry for long-hole drilling and
				// multiplies the penetration rate. It stays 1 when there is no profile or entry.
				rockProfile = Simulator.Instance.RockProfiles.FindProfile(loc.RockProfileID);

				if (rockProfile!=null)
				{					
					for (rockprofilenr=0; rockprofilenr<rockProfile.DrillAffection.Length && rockProfile.DrillAffection[rockprofilenr].ActivityType != ActivityTypeEnum.LongHoleDrilling; rockprofilenr++);
					if (rockprofilenr < rockProfile.DrillAffection.Length)
					{
						affection=rockProfile.DrillAffection[rockprofilenr].AffectionValue;
					}
				}			
				
				
				loc.CurrentActivityStatus.ActivityDoneCallback=CurrentActivityDone;

				noMoreHoles=false;
				backupProcessType=0;
				drillInfo=null;
				do
				{
					// No hole in progress: take the next one from the location, resume at the
					// process type it returns, and reserve it.
					if (this.CurrentHole==-1)
					{
						this.CurrentHole = loc.GetNextHoleNumber(AdvancedDevelopmentLocation.HoleTypeEnum.Normal,null,numberOfAllowedPatternsOnThisDrillsite,out backupProcessType,out holeType);

						if (this.CurrentHole==-1)
						{
							noMoreHoles=true;
						}
						else
						{
							this.CurrentProcess=(ProcessType) backupProcessType;
							loc.ReserveHole(this.CurrentHole, (int) this.CurrentProcess, 0);
						}
					}

					if (!noMoreHoles)
					{
						switch ( this.CurrentProcess )
						{	
							case ProcessType.None:
							case ProcessType.BitChange:							
								this.CurrentDrillLength = loc.GetHoleLength(this.CurrentHole);
								drillID = loc.GetDrillbitToUse( (AdvancedDevelopmentLocation.HoleTypeEnum) AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
								drillInfo = (MaterialDrillInfo) this.GetMaterialInfo(drillID);
								drillbitstatus = drillInfo.CheckStatus(this.CurrentDrillLength);
								// A bit change happens when the pattern needs a different bit or
								// the current one reports a nonzero status. A new bit is charged
								// as material when it has no drilled metres or status is 1; status
								// 2 only grinds it.
								if ((this.CurrentDrillBitID != drillID) || (drillbitstatus != 0))
								{	
									this.CurrentProcess = ProcessType.BitChange;
									tid = timeData[BITCHANGE];
									if ((drillInfo.CurrentDRM == 0) || (drillbitstatus == 1))
									{
										loc.AddMaterialUsed( drillID, 1,  MaterialInfo.MaterialType.Bit);
										drillInfo.Change();
									}
									else if (drillbitstatus == 2) 
									{
										drillInfo.Grind();
									}
								}
								else
								{
									tid = 0;
								}
								this.CurrentDrillBitID = drillID;
								break;

							case ProcessType.AlingDrill:
								tid=timeData[ALIGNDRILL];
								break;
							
							case ProcessType.Collaring:
								tid=timeData[COLLARING];
								break;

							case ProcessType.Drilling:
								this.CurrentDrillLength = loc.GetHoleLength(this.CurrentHole);
								this.CurrentDrillLength -= loc.GetHoleLengthDone(this.CurrentHole);

								// With no joints the first rod is being drilled, so the drill
								// slack is deducted. Each step is capped at one rod length and
								// rounded to centimetres. For example, a 20 m hole with 0.3 slack
								// and 1.8 max rod drills 1.8; at rate 0.9 and affection 1 this
								// takes 2.
								if (this.Joints==0)
								{
									this.CurrentDrillLength-=drillSlack;
								}

								if (this.CurrentDrillLength>maximumRodLength)
								{
									this.CurrentDrillLength=maximumRodLength;
								}

								this.CurrentDrillLength = Math.Round( this.CurrentDrillLength, 2);
								
								drillID=loc.GetDrillbitToUse((AdvancedDevelopmentLocation.HoleTypeEnum) AdvancedDevelopmentLocation.HoleTypeEnum.Normal);
								drillRate = this.penetrationRates.FindPenetrationRate(drillID);
								tid = this.CurrentDrillLength / (drillRate.DrillRate * affection);
								break;

							case ProcessType.RodCoupling:
								tid=this.TimeData[RODCOUPLING];
								break;

							case ProcessType.RodUncoupling:
								if (this.Joints>0)
								{
									tid=this.TimeData[RODUNCOUPLING];
								}
								else
								{
									tid=0;	
								}
								break;

							case ProcessType.SetCasing:
								tid=timeData[SETCASING];
								break;
						}

						// Zero-time steps skip the hold. Otherwise the duration is drawn uniformly
						// within ±timeVariationPercent, used as a fraction: 0.1 on 2 gives 1.8 to
						// 2.2.
						if (tid!=0)
						{
							if (timeVariationPercent != 0.0)
							{
								tid = MineVehicle.Distribution.Uniform(tid*(1-timeVariationPercent),tid*(1+timeVariationPercent));				
							}
							base.Hold(tid);
						}

						// The state only advances when the location reports no time left on the
						// current step. Otherwise the same step is repeated.
						if (loc.ActivityCycleStatus.TimeLeft4CurrentActivity == 0)
						{
								switch ( this.CurrentProcess )
								{
									case ProcessType.None:
									case ProcessType.BitChange:
										this.CurrentProcess=ProcessType.AlingDrill;
										break;
						
									case ProcessType.AlingDrill:
										this.CurrentProcess=ProcessType.Collaring;
										this.WorkTimeAtSections.AddTime(section.ID, WorkAtSectionInfo.WorkTypeEnum.Positioning, tid);
										break;

									case ProcessType.Collaring:
										this.CurrentProcess=ProcessType.Drilling;
										break;

									case ProcessType.RodCoupling:
										this.Joints++;
										this.CurrentProcess=ProcessType.Drilling;
										this.WorkTimeAtSections.AddTime(loc.ThisSection.ID,WorkAtSectionInfo.WorkTypeEnum.RodHandling,tid);
										break;

									// Uncoupling repeats, one rod per pass, until Joints reaches
									// 0. The next pass costs no time and moves on to SetCasing.
									case ProcessType.RodUncoupling:
										if (this.Joints==0)
										{
											this.CurrentProcess=ProcessType.SetCasing; //use SetCasing to setback long hole drill
										}
										else
										{
											this.Joints--;
										}
										this.WorkTimeAtSections.AddTime(loc.ThisSection.ID,WorkAtSectionInfo.WorkTypeEnum.RodHandling,tid);
										break;

									// Drilled metres are added to the location and to the bit's
									// wear. Reaching the hole length starts uncoupling; otherwise
									// another rod is coupled.
									case ProcessType.Drilling:
										loc.CurrentDRM += this.CurrentDrillLength;
										if (drillInfo == null)
										{
											drillInfo = (MaterialDrillInfo) this.GetMaterialInfo(CurrentDrillBitID);
										}
										drillInfo.CurrentDRM += CurrentDrillLength;
										double hl=loc.GetHoleLength(this.CurrentHole);
										double hle = loc.GetHoleLengthDone(this.CurrentHole);

										loc.SetHoleLengthDone( this.CurrentHole, hle + this.CurrentDrillLength); 
										if (hle + this.CurrentDrillLength >= hl)
										{
											this.CurrentProcess=ProcessType.RodUncoupling;
										}
										else
										{
											this.CurrentProcess=ProcessType.RodCoupling;
										}
										this.WorkTimeAtSections.AddTime(section.ID,WorkAtSectionInfo.WorkTypeEnum.Drilling,tid);
										break;
						
									case ProcessType.SetCasing:
										loc.HoleDone( this.CurrentHole);

										// Produced amount is pattern area × burden × density × (1
										// + overburden), or × 2000 without a rock profile. It is
										// truncated to a long.
										vol = loc.GetDrillPattern().Area * ((AdvancedLongHoleActivity) loc.CurrentActivityStatus.TheActivity).Burden;
										rocktype = RockTypeEnum.Ore;
										if (rockProfile!=null)
										{
											vol = vol* rockProfile.Density;
											vol = vol* (1 + rockProfile.OverBurden);
											rocktype=rockProfile.Rocktype;
										}
										else
										{
											vol = vol*2000;
										}
										loc.AddProducedAmount( (long) vol, rocktype);
										this.CurrentProcess=ProcessType.None;
										this.CurrentHole=-1;
										CurrentHolesOnCurrentSetup++;
										break;
								}
						}

						// The current process is written back to the hole so a later visit can
						// resume at the same step.
						if (this.CurrentHole>=0)
						{
							loc.UpdateHole(this.CurrentHole, (int) this.CurrentProcess, 0);
						}
					}
				} while ( !noMoreHoles && HasStillWork() && ((MaxHolesUntilRepositioning == -1) || (CurrentHolesOnCurrentSetup < MaxHolesUntilRepositioning)) );

				// After a completed hole, the location is released unless the loop stopped exactly
				// at a positive quota with holes still left.
				if (!ReleaseLocationLock && (CurrentHole == -1))
				{
					if ((MaxHolesUntilRepositioning <= 0) || (CurrentHolesOnCurrentSetup != MaxHolesUntilRepositioning) || (activity.TotalHolesLeft <= 0))
					{
						ReleaseLocationLock=true;
					}
					CurrentHolesOnCurrentSetup=0;
				}

				startTime = Simulator.Instance.CurrentSimulationTime - startTime;
					
				ElectricalTime += startTime;

				WorkTimeAtSections.AddTime(section.ID, WorkAtSectionInfo.WorkTypeEnum.Percussion, startTime);					
				// Drillsite length grows by the production length the section gained during this
				// visit, and counts toward the next span calculation.
				CurrentDrillsiteLength += section.ProductionLengthDone - lengthAtStart;
			}

			// The pattern count before and after UpdateHoleNumbers gives the patterns finished.
			// The modulo keeps an unfinished hole's index within one pattern after renumbering.
			if (ReleaseLocationLock)
			{
				CurrentDrillsiteLength=0;
				base.Hold(MobilizationTimes[(int) MobilizeEnum.LocationInSameSection]);
				wlsed = activity.NumberOfPatterns;
				activity.UpdateHoleNumbers();

				if (CurrentHole >= 0)
				{
					CurrentHole %= activity.DrillPattern.Holes;
				}
				CurrentHolesOnCurrentSetup=0;
				((AdvancedDevelopmentSection) loc.ThisSection).StatisticTotalPatternsDone += (int) (wlsed-activity.NumberOfPatterns);
			}
			else
			{
				ffactivityholes = activity.NumberOfPatterns;
				activity.UpdateHoleNumbers();
				((AdvancedDevelopmentSection) loc.ThisSection).StatisticTotalPatternsDone += (int) (ffactivityholes-activity.NumberOfPatterns);

			
				if (CurrentHole >= 0)
				{
					CurrentHole %= activity.DrillPattern.Holes;
				}

				// Quota reached with holes left: a quarter of the same-section mobilization time
				// is spent, and the next mobilization is a move to another drillsite.
				if ((MaxHolesUntilRepositioning > 0) && (CurrentHolesOnCurrentSetup == MaxHolesUntilRepositioning) && (activity.TotalHolesLeft>0))
				{
					base.Hold( MobilizationTimes[(int) MobilizeEnum.LocationInSameSection]   *0.25 );
					NextMobilizeEvent = MobilizeEnum.DrillsiteMobilization;
				}
			}
			
			// ReleaseLocationLock is cleared after reporting, so each visit starts without a
			// pending release.
			loc.ActivityDone(this, true, ID, LastActivityDone, ReleaseLocationLock);
			ReleaseLocationLock=false;
		}

		/// <summary>
		/// Base errors return at once. Local errors accumulate in Error, and any text there makes
		/// the result false.
		/// </summary>
		public override bool Verify(out String Error)
		{
			String localerr;

			Error="";
			if (!base.Verify(out Error))
			{
				return false;
			}

			if ((penetrationRates != null) && (!this.penetrationRates.Verify(out localerr)))
			{
				Error += String.Format("Vehicle {0}:{1}", this.Name, localerr);
			}

			if (drillSlack >= this.maximumRodLength)
			{
				Error += String.Format("Maximum rod length ({0}) is less than drill slack ({1})!\n", this.maximumRodLength, this.drillSlack);
			}
			
			if (Error != "")
			{
				return false;
			}
			return true;
		}

		public override bool CheckWork( MineLocation loc, ActivityTypeEnum actType, bool force)
		{
			bool haswork = base.CheckWork(loc, actType,force);

			return haswork;
		}

		/// <summary>
		/// Dropping CurrentMaterials discards the cached bits and their wear.
		/// CurrentDrillsiteLength is cleared after base.reset().
		/// </summary>
		public override void reset()
		{
			this.CurrentProcess=ProcessType.None;
			this.CurrentMaterials=null;
			this.CurrentDrillBitID=-1;
			this.CurrentHole=-1;
			this.Joints=0;
			base.reset ();
			this.CurrentDrillsiteLength=0;
		}

		/// <summary>
		/// Returns this vehicle's cached copy of a material, cloning it from the simulator's list
		/// on first use. Wear recorded on it then carries over between holes. The cache starts with
		/// 5 slots and grows by 5. The search stops at the first empty slot, which is where a new
		/// material goes.
		/// </summary>
		private MaterialInfo GetMaterialInfo(int materialID)
		{
			MaterialInfo info;
			int i;

			if (CurrentMaterials == null)
			{
				CurrentMaterials = new MaterialInfo[5];
				info = Simulator.Instance.MaterialList.FindMaterial(materialID);
				CurrentMaterials[0] = info.Clone();
				return CurrentMaterials[0];
			}

			for (i=0; i<CurrentMaterials.Length && CurrentMaterials[i]!=null; i++)
			{
				if (CurrentMaterials[i].ID == materialID)
				{
					return CurrentMaterials[i];
				}
			}

			if (i >= CurrentMaterials.Length)
			{
				MaterialInfo[] grown = new MaterialInfo[CurrentMaterials.Length + 5];
				Array.Copy(CurrentMaterials, 0, grown, 0, CurrentMaterials.Length);
				CurrentMaterials = grown;
			}

			if (CurrentMaterials[i] == null)
			{
				info = Simulator.Instance.MaterialList.FindMaterial(materialID);
				CurrentMaterials[i] = info.Clone();
			}
			return CurrentMaterials[i];
		}

		/// <summary>
		/// These numeric values are stored on holes through ReserveHole and UpdateHole and read
		/// back from GetNextHoleNumber.
		/// </summary>
		enum ProcessType
		{
			None=0,
			AlingDrill=1,
			Collaring=2,
			SetCasing=3,
			Drilling=4,
			BitChange=5,
			RodCoupling=6,
			RodUncoupling=7
		};
		
		private ProcessType CurrentProcess = ProcessType.None;
		private MaterialInfo[] CurrentMaterials;		
		private int Joints=0; //how many drill rods the driller is currently using;
		private double CurrentDrillLength=0;
		private double CurrentDrillsiteLength=0; //how long we have been working on the current drillsite
		private double workSpanLength;
		private int CurrentDrillBitID=-1;
		private int CurrentHole=-1;
		/// <summary>
		/// -1 means unlimited; it is reset to -1 only by the span of -1 branch in Work().
		/// </summary>
		private int MaxHolesUntilRepositioning = -1;
		private int CurrentHolesOnCurrentSetup=0; //how many holes we have drilled on current setup;
		
		public double MaximumRodLength
		{
			get {return maximumRodLength;}
			set 
			{
				if (value>0) 
				{
					maximumRodLength=value; 
				} 
				else 
				{
					throw new Exception("Maximum rod length for long hole drill rig must be above 0!");
				}
			}
		}

		public double DrillSlack
		{
			get {return drillSlack;}
			set 
			{
				if (value>=0)
				{
					drillSlack = value;
				}
				else
				{
					throw new Exception("Drill slack cannot be below 0!");
				}
			}
		}

		/// <summary>
		/// The getter returns the array itself, so callers set durations through its indices.
		/// </summary>
		public double[] TimeData
		{
			get {return timeData;}
		}

		public PenetrationRateInfoList PenetrationRates
		{
			get {return penetrationRates;}
			set {penetrationRates = value;}
		}

		/// <summary>
		/// Moving to a different location starts a new drillsite, so the used drillsite length is
		/// cleared.
		/// </summary>
		public override MineLocation WorkLocation
		{
			get {return base.WorkLocation;}
			
			set 
			{
				if (value!= WorkLocation)
				{
					CurrentDrillsiteLength=0;
				}
				base.WorkLocation = value;
			}
		}

		/// <summary>
		/// Besides zero and positive values, only -1 is accepted, meaning holes are drilled without
		/// repositioning.
		/// </summary>
		public double WorkSpanLength
		{
			get
			{
				return workSpanLength;
			}
			set
			{
				if ((value>=0) || (value==-1))
				{
					workSpanLength = value;
				}
				else
				{
					throw new Exception("Span length must be -1 or above 0!");
				}
			}
		}

		/// <summary>
		/// Work() applies this value as a fraction of each step's duration, not as a percentage.
		/// </summary>
		public double TimeVariationPercent
		{
			get { return timeVariationPercent;}
			set
			{
				if (value>=0)
				{
					timeVariationPercent=value;
				}
				else
				{
					throw new Exception("Time variatuion must be 0 or above!");
				}
			}
		}

		private double drillSlack;
		/// <summary>
		/// The default rod length is 1.8, and all six step durations start at zero.
		/// </summary>
		private double maximumRodLength=(double)1.8;
		private double[] timeData=new double[6];
		private PenetrationRateInfoList penetrationRates = new PenetrationRateInfoList();
		private double timeVariationPercent;
	}
}
