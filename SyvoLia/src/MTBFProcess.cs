/*
 * Runs the failure and repair cycle of one vehicle as a simulation process. Body loops: it waits
 * for a period to be ordered, draws a time to failure (the distribution's main value in test
 * mode), caps it at the remaining stage limit and spends it using MTBFResource, which Halt and
 * Continue take down and bring up to pause the clock. A draw that reaches the stage limit raises
 * NewAvailabilityData; otherwise it draws a lognormal repair time, marks itself broken, raises
 * Failed and waits on OLRepair until Stop2Repair or RepairNow orders it. Start2Repair holds the
 * repairer for the remaining repair time and keeps whatever is left when that hold is cut short.
 */
using SimCore;
using Troschuetz.Random;
using System;
using log4net;

namespace SyvoLia.Baseclasses
{

    public class MTBFProcess:CProcess
    {
        #region PUBLIC MEMBERS
        /// <summary>
        /// Last drawn time between failures, before capping at the stage limit.
        /// </summary>
        public double CurrentMtbfTime = 0;
		public bool Broken = false;
		public MtbfStatus MtbfStatusData;
        public MineVehicleProcess VehicleOwner;
        #endregion

        #region DELEGATES
		public enum AvailabilityEventStates { None, Failed, Repaired,NewAvailabilityData };

		public delegate void AvailabilityEventDelegate(AvailabilityEventStates eventType);

        private AvailabilityEventDelegate MTBFCallback;
        #endregion
        #region PRIVATE MEMBERS
		/// <summary>
		/// Capacity-one resource whose timed Use is the failure clock.
		/// </summary>
		private Resource MTBFResource = new Resource(1);
		/// <summary>
		/// Set by Init so the interrupted period raises no failure; cleared when the next period
		/// starts.
		/// </summary>
		private bool Restart = false;
		private COrderList OLRepair = new COrderList();
		private COrderList OLNewPeriod = new COrderList();
		/// <summary>
		/// Process held for repair by Start2Repair; cleared by Stop2Repair.
		/// </summary>
		private CProcess RepairProcess = null;
        private double TimeWhenBroken = 0;
		/// <summary>
		/// double.MinValue marks an MTTR of 0, which makes Body set repair time 0 and raise no
		/// failure.
		/// </summary>
		private double MTTRlognormal = 0;
		private double MTTRdevLognormal = 0;
		private double m_Time2Repair = 0;
		/// <summary>
		/// -1 means no stage limit; 0 means the limit is used up and NewMTBFPeriod orders nothing.
		/// </summary>
		private double m_MaximumLimitSeconds = -1;
        private double StartWithTimeToRepair = 0;
        private double repairStartTime = -1;
        #endregion

        #region PUBLIC METHODS
		/// <summary>
		/// The lognormal repair parameters are derived here; a positive timeLeftToRepair makes the
		/// first Body pass skip the wait and draw and go straight to a repair wait with that time.
		/// </summary>
		public MTBFProcess(MineVehicleProcess vehicleOwner, MtbfStatus data, AvailabilityEventDelegate callback, double timeLeftToRepair)
            : base(false)
        {
            VehicleOwner = vehicleOwner;
			MTBFCallback = callback;
			MtbfStatusData = data;
			SetDistributionValues();
            StartWithTimeToRepair = timeLeftToRepair;
		}

        /// <summary>
        /// A positive percentage replaces the failure data before Init restarts the cycle.
        /// </summary>
        public void RestartProcess(int newAvailability)
        {
            if (newAvailability > 0)
			{
				MtbfStatusData.SetNewAvailability(newAvailability);
			}
            Init();
        }

		/// <summary>
		/// Orders a period unless the MTBF main value is 0 or the stage limit is exactly 0, and
		/// only while OLNewPeriod has no back order, so repeated calls do not stack periods.
		/// </summary>
		public void NewMTBFPeriod()
		{
			if (MtbfStatusData.MtbfDistributionData.MainValue == 0)
			{
				return;
			}

            if (m_MaximumLimitSeconds != 0)
            {
                if (OLNewPeriod.BackOrder == 0)
                {
                    OLNewPeriod.Order(true);
                }
            }
		}

		public void Halt()
		{
			MTBFResource.TakeDown();
		}

		/// <summary>
		/// A zero MTBF leaves the clock down.
		/// </summary>
		public void Continue()
		{
			if (MtbfStatusData.MtbfDistributionData.MainValue != 0)
			{
				MTBFResource.BringUp();
			}
		}
		/// <summary>
		/// Holds the repairer for the remaining repair time, then subtracts the time actually
		/// spent, rounded to hundredths: 600 s cut short after 250 s leaves 350 s and stays broken,
		/// while a full hold leaves 0 and ends the failure through Stop2Repair. A negative
		/// remainder throws.
		/// </summary>
		public void Start2Repair(CProcess entityToRepair)
		{
            repairStartTime= Scheduler.scheduler().CurrentTime();

            RepairProcess = entityToRepair;
            RepairProcess.Hold(Time2Repair);

            double currentTime = Scheduler.scheduler().CurrentTime();
            m_Time2Repair -= (currentTime - repairStartTime);
            m_Time2Repair=Math.Round(m_Time2Repair,2);
            if(m_Time2Repair<0)
            {
                throw new Exception("Time to repair is below zero!!");
            }
            repairStartTime = -1;

            if (m_Time2Repair == 0)
            {
                Broken = false;
                Stop2Repair();
            }
		}

		/// <summary>
		/// An outside repairer with time left is reactivated, cutting its hold short; with none
		/// left OLRepair is ordered so Body continues. RepairProcess is cleared in every case.
		/// </summary>
		public void Stop2Repair()
		{
			if (RepairProcess == this)
			{
				OLRepair.Order(true);
			}
            else if (RepairProcess != null)
			{
                if (m_Time2Repair != 0)
				{
                    RepairProcess.ReActivate();
				}
                else
                {
                    OLRepair.Order();
                }
			}

            RepairProcess = null;
		}

        public double Time2Repair
        {
            get
            {
                return m_Time2Repair;
            }
        }

        public double MaximumLimitSeconds
        {
            get
            {
                return m_MaximumLimitSeconds;
            }
            set
            {
                if (value < -int.MaxValue || value > int.MaxValue)
                {
                    throw new Exception(string.Format("Maximum limit for MTBF must be between -{0} and {0}", int.MaxValue));
                }

                m_MaximumLimitSeconds = value;
            }
        }

        /// <summary>
        /// During a hold, repairStartTime is set and the elapsed time is deducted; outside one it
        /// is -1.
        /// </summary>
        public double TimeUntilRepaired
        {
            get
            {
                if (Broken)
                {
                    if (repairStartTime >= 0)
                    {
                        return m_Time2Repair - (Scheduler.scheduler().CurrentTime() - repairStartTime);
                    }
                    else
                    {
                        return m_Time2Repair;
                    }
                }
                return 0;
            }
        }

		/// <summary>
		/// With a leftover repair time the first pass keeps tmpMtbf at 0. A period equal to the
		/// stage limit reached the stage end and raises NewAvailabilityData with no failure.
		/// Otherwise the period is subtracted from a positive limit; a 5000 s limit and a 1200 s
		/// draw leave 3800 s.
		/// </summary>
		public override void Body()
        {
			double tmpMtbf = 0;
			while (!Terminated)
			{
                if (StartWithTimeToRepair == 0)
                {
                    OLNewPeriod.Wait(this);

                    Restart = false;

                    if (MtbfStatusData.TestMode == true)
                    {
                        tmpMtbf = MtbfStatusData.MtbfDistributionData.MainValue;
                    }
                    else
                    {
                        tmpMtbf = DistributionStatus.GetNextValue(MtbfStatusData.MtbfDistributionData);
                    }

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.Regular)
                    {
                        if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.BrokenDetailed) == Simulator.SimulationDebugLevelEnum.BrokenDetailed)
                        {
                            if (Simulator.DebugFilters.ShallDebugVehicle(VehicleOwner) == true)
                            {
                                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1}. Time until failure:{2}", Simulator.Instance.CurrentSimulationTime, VehicleOwner == null ? "no vehicle" : VehicleOwner.Name, tmpMtbf);
                            }
                        }
                    }

                    CurrentMtbfTime = tmpMtbf;

                    if (m_MaximumLimitSeconds > 0 && tmpMtbf > m_MaximumLimitSeconds)
                    {
                        tmpMtbf = m_MaximumLimitSeconds;
                    }

                    if (Broken == false)
                    {
                        MTBFResource.Use(this, tmpMtbf);
                    }
                }

				if (m_MaximumLimitSeconds == tmpMtbf)
				{
					MTBFCallback(AvailabilityEventStates.NewAvailabilityData);
				}
				else
				{
					if (m_MaximumLimitSeconds > 0)
					{
						m_MaximumLimitSeconds -= tmpMtbf;
					}

					if (Restart == false)
					{
                        if (StartWithTimeToRepair != 0)
                        {
                            m_Time2Repair = StartWithTimeToRepair;
                            StartWithTimeToRepair = 0;
                            Broken = true;
                            TimeWhenBroken = Scheduler.scheduler().CurrentTime();
                            OLRepair.Wait(this);

                            if (m_MaximumLimitSeconds == 0)
                            {
                                MTBFCallback(MTBFProcess.AvailabilityEventStates.NewAvailabilityData);
                            }
                        }
                        else
                        {
                            if ((MTTRlognormal != double.MinValue) && (MTTRlognormal != double.NaN))
                            {
                                // Truncated to whole seconds; a draw below 1 s gives 0 and no
                                // failure is raised.
                                m_Time2Repair = (int)Simulator.GlobalDistribution.Lognormal(MTTRlognormal, MTTRdevLognormal);
                            }
                            else
                            {
                                m_Time2Repair = 0;
                            }

                            if (m_Time2Repair != 0)
                            {
                                Broken = true;
                                TimeWhenBroken = Scheduler.scheduler().CurrentTime();
                                MTBFCallback(AvailabilityEventStates.Failed);
                                OLRepair.Wait(this);

                                // A repair that ends with the stage limit used up moves on to the
                                // next stage.
                                if (m_MaximumLimitSeconds == 0)
                                {
                                    MTBFCallback(MTBFProcess.AvailabilityEventStates.NewAvailabilityData);
                                }
                            }
                        }
					}
				}
			}
			Cancel();
		}

        /// <summary>
        /// Shrinks a positive stage limit by the time since the last failure, not below 0.
        /// </summary>
        public void BrokenNow()
        {
            if (m_MaximumLimitSeconds > 0)
            {
                m_MaximumLimitSeconds -= (Scheduler.scheduler().CurrentTime() - TimeWhenBroken);
                if (m_MaximumLimitSeconds < 0)
                    m_MaximumLimitSeconds = 0;
            }
        }

        public void SetCallback( AvailabilityEventDelegate callback )
        {

            MTBFCallback = callback;
        }

        /// <summary>
        /// Releases Body from its repair wait and clears the failure.
        /// </summary>
        public void RepairNow()
        {
            OLRepair.Order();
            Broken = false;
            m_Time2Repair = 0;
        }

		/// <summary>
		/// Only while enabled and not broken; marks the failure and releases the failure clock's
		/// resource.
		/// </summary>
		public void CreateFailure()
		{
			if (Broken == false && MtbfStatusData.Enabled == true)
			{
				Broken = true;
				MTBFResource.ReleaseAll(false);
			}
		}

		public void IncreaseRepairTime(double amount)
		{
            if (m_Time2Repair > 0)
            {
                m_Time2Repair += amount;
            }
		}

		/// <summary>
		/// Clears both waits and releases the resource before the base termination.
		/// </summary>
		public override void terminate()
        {
			OLNewPeriod.Clear();
			OLRepair.Clear();
			MTBFResource.ReleaseAll(true);
			base.terminate();
		}

        public void AddExtraRepairTime(double timeInSeconds)
        {
            if (m_Time2Repair > 0)
            {
                m_Time2Repair += timeInSeconds;
            }
        }
		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Clears any failure and sets Restart so the interrupted period raises none. A process
		/// waiting for repair is released; otherwise the resource is taken down for a zero MTBF or
		/// released, and with a nonzero MTBF a new period is ordered. Repair parameters are
		/// recomputed last.
		/// </summary>
		private void Init()
        {
            m_Time2Repair = 0;
            Broken = false;
            if (MtbfStatusData.MtbfDistributionData.MainValue == 0)
			{
                Restart = true;
                if (OLRepair.Current > 0)
                {
                    OLRepair.Order();
                }
                else
                {
                    MTBFResource.TakeDown();
                }
			}
			else
			{
                Restart = true;
                if (OLRepair.Current > 0)
                {
                    OLRepair.Order();
                }
                else
                {
                    MTBFResource.ReleaseAll(false);
                }
				NewMTBFPeriod();
			}
			SetDistributionValues();
		}

		/// <summary>
		/// Converts MTTR mean m and deviation s into lognormal parameters mu = ln(m²/√(m²+s²)) and
		/// sigma = √ln((m²+s²)/m²); m 1000 and s 100 give mu ≈ 6.903 and sigma ≈ 0.0998.
		/// </summary>
		private void SetDistributionValues()
        {
			if (MtbfStatusData.MttrSeconds == 0)
			{
				MTTRlognormal = double.MinValue;
				MTTRdevLognormal = 0;
			}
			else
			{
				double mean = MtbfStatusData.MttrSeconds;
				double standardDiviation = MtbfStatusData.MttrDeviation;
				MTTRlognormal = System.Math.Log(mean * mean / System.Math.Sqrt(mean * mean + standardDiviation * standardDiviation), System.Math.E);
				MTTRdevLognormal = System.Math.Sqrt(System.Math.Log((mean * mean + standardDiviation * standardDiviation) / (mean * mean), System.Math.E));
			}
		}
		#endregion
    }
}
