using System;
using System.Collections.Generic;
using System.Linq;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    public partial class ModelDataHolder
    {
        /// <summary>
        /// Fills the simulator from this model: the settings, the resource pools, a MineLayout with one
        /// location per LocationData and one section per SectionData between the locations at its end
        /// vertices (a development section for a drift to be developed), and one process per active vehicle on the vehicle's shift: its easy shift in easy shift mode, else the defined schedule its id names. Without production, production plan locations are left out.
        /// </summary>
        public void SetupSimulator(Simulator sim, bool useProduction)
        {
            sim.Settings = Settings;
            sim.ResourcePools = ResourcePools;
            sim.FaceProfiles = DefinedFaceProfiles;
            sim.RockProfiles = DefinedRockProperties;
            sim.WorkManagerPlugin = WorkManagerPlugin;
            if (sim.SimulationSettings == null)
                sim.SimulationSettings = new SimulationSettings();
            if (sim.Layout == null)
                sim.Layout = new MineLayout();
            else
            {
                // Reset empties the section list that ClearAll keeps, so a second run adds its sections anew;
                // the work list drops the previous run's locations.
                sim.Layout.Reset();
                sim.Layout.ClearAll();
                sim.Works.Reset();
            }

            Dictionary<Guid, MineLocation> locations = new Dictionary<Guid, MineLocation>();
            // The loading points last, as the run starts the locations in this order: a loading point asks at 0 s whether its
            // truck loading location is in the layout, which that location sets at 0 s when it starts.
            foreach (LocationData ld in Layout.Locations.OrderBy(l => l is ProductionLocationData))
            {
                if (!useProduction && ld is ProductionPlanLocationData)
                    continue;
                MineLocation loc = CreateLocation(ld);
                loc.SetID(null, ld.ID);
                loc.Name = ld.Name;
                loc.Area = ld.Area;
                // A junction (HP) takes no rock, as the junctions the engine makes: it is no process location.
                loc.AllowedRockTypeToRecieve = ld.Type != BaseLocation.LocationTypeEnum.HP ? ld.AllowedRockTypeToRecieve : null;
                loc.CanOnlyRecieveSpecificRockID = ld.SpecificAllowedRockTypeToRecieveGuid;
                loc.RockAtStart = ld.RockAtStart;
                loc.ExtraLoadingTimeInSeconds = ld.ExtraLoadingTimeInSeconds;
                loc.SeveralLHDCanBeUsed = ld.SeveralLHDCanBeUsed;
                loc.PrioritizedLocationForLTandCleaning = ld.PrioritizedLocation;
                loc.LoadingToTruckIsDoneAtLocation = ld.LoadingToTruckIsDoneAtLocation;
                loc.CheckForNewWorkWhenDone = ld.CheckForNewWorkWhenDone;
                loc.StartDelay = ld.UseStartDelay ? ld.StartDelay : null;
                loc.AvailableDate = ld.AvailableDate;
                loc.UseDisableDate = ld.UseDisableDate;
                loc.DisableDate = ld.DisableDate;
                locations[ld.GetSpace().GetPosition()?.ID ?? ld.ID] = loc;
                sim.Layout.AddLocation(loc);
            }
            foreach (SectionData sd in Layout.Sections)
            {
                Vertex first = null;
                for (int i = 0; first == null && i < sd.GetElementCount(); i++)
                    first = sd.GetElementAt(i) as Vertex;
                Vertex last = sd.GetLastVertex();
                MineLocation loc1, loc2;
                if (first == null || last == null || !locations.TryGetValue(first.ID, out loc1) || !locations.TryGetValue(last.ID, out loc2))
                    continue;
                // The section's own light vehicle disturbance configuration, else the one the general settings name.
                LightVehicleDisturbanceConfiguration lvd = DefinedLightVehicleDisturbances.Find(c => c.GUID == sd.LightVehicleDisturbanceConfiguration) ?? DefinedLightVehicleDisturbances.Find(c => c.GUID == Settings.LightVehicleDisturbance);
                if (!sd.DevelopmentSection)
                {
                    sim.Layout.CreateSection(sd, loc1, loc2, sd.GetLength(), sd.GUID).LightVehicleDisturbance = lvd;
                    continue;
                }
                // A drift still to be developed: its faces advance by the section's activity cycle, from either end unless directed.
                DevelopmentSectionData dev = sim.Layout.CreateDevSection(sd, loc1, loc2, !sd.IsDirected() ? DirectionEnum.Both : sd.IsReversed() ? DirectionEnum.FromEndLoc : DirectionEnum.FromStartLoc, sd.GetLength(), sd.GUID);
                dev.OriginalName = sd.Name;
                dev.Cycle = sd.ActivityCycle;
                dev.FaceID = sd.FaceProfileGuid;
                dev.RockProfileID = sd.RockPropertyGUID;
                dev.ProductionDistance = sd.ProductionDistance;
                dev.SectionDone = false;
                // The drift's Development page (area, max drill length, start delay) and its segments' rows in the planning
                // list (length done at start, the start activity that Randomize start activities draws).
                dev.Area = sd.Area;
                dev.MaxDrillLength = sd.MaxDrillLength;
                dev.StartDelay = sd.StartDelay;
                // Its Shotcrete page: the cement types, their share of use and litres per metre.
                dev.CementData = sd.CementData;
                foreach (SectionData segment in sd.GetSegmentList().FindAll(s => s.MetersDoneAtStart > 0))
                {
                    dev.ProductionLengthDone += segment.MetersDoneAtStart;
                    dev.StartInfo = segment.StartInfo;
                }
                dev.LightVehicleDisturbance = lvd;
                dev.ActivityPrecheckConfiguration = sd.ActivityPrecheckConfiguration;
            }

            sim.Vehicles = new VehicleListProcess();
            foreach (MineVehicle veh in Vehicles)
            {
                if (!veh.IsActive)
                    continue;
                MineVehicleProcess vp = CreateProcess(veh);
                vp.MTBFEnabled = Vehicles.AvailabilityEnabled;
                // The statistics options of Model options > Statistics.
                veh.CollectSpentTimeStatisticsPerSection = Settings.CollectSpentTimeStatisticsPerSection;
                veh.WorkTimeAtLocationsStatisticEnable = Vehicles.CollectLocationWorkStatistics;
                // The resource pools the vehicle needs (its pools box) go with its process.
                if (veh.ResourcePools != null && veh.ResourcePools.Count > 0)
                {
                    vp.ResourcePoolRequirements = new ResourceRequirementInfoList();
                    foreach (ResourcePoolInformation pool in veh.ResourcePools)
                        vp.ResourcePoolRequirements.Add(new ResourceRequirementInfo(ResourcePools.FindPool(pool.ResourcePoolGuid), pool.Count, pool.Desired));
                }
                if (Settings.UseEasyShiftScheduling)
                    vp.AssignShiftSchedule(veh.ShiftUtilization, Vehicles.HoursPerShift, Vehicles.ShiftsPerWeek);
                else
                    vp.AssignShiftSchedule(DefinedShiftSchedules.FindShift(veh.ShiftScheduleGUID));
                sim.Vehicles.Add(vp);
            }
            // The detailed amount statistics set for the model start their collector with the run.
            LoadingTransportStatCollectorInfo lt = LoadingTransportStatInfo;
            sim.LoadingTransportCollector = lt != null && lt.Enabled ? new LoadingTransportStatCollector(lt.TimeBetweenMeasure, lt.RunAlways, lt.Startdate, lt.Enddate) : null;
            // The model's area availabilities take their areas out of service and back during the run.
            sim.AreaAvailability = new AreaAvailabilityProcess(AreaAvailabilities);
            // Each load amount controller of the model runs as its process (none when a model opened has none).
            sim.ControllerObjects = ControllerObjects?.OfType<LoadAmountControlObject>().Select(c => (IControlObjectProcess)new LoadAmountControlObjectProcess(c)).ToList();
        }

        /// <summary>
        /// The location process a LocationData subclass stands for; a plain LocationData gives a MineLocation of its type.
        /// </summary>
        private MineLocation CreateLocation(LocationData ld)
        {
            switch (ld)
            {
                case RecipientLocationData _: return new RecipientLocation(ld);
                case ProductionLocationData _: return new ProductionLocation(ld);
                case ProductionPlanLocationData pd: return new ProductionPlanLocation(pd);
                case BackfillPlantLocationData bd:
                    // Its automatic paste fill as its box sets it: none, one fill at a time or any number at once.
                    return new BackfillPlantLocation(bd) { AutomaticPasteFillSpeed = bd.AutomaticPasteFillSpeed, AutoFillFeature = bd.AutoFillMode == BackfillPlantLocationData.AutoFillModeEnum.None ? BackfillPlantLocation.AutoFillFeatureEnum.NoAutoFill : BackfillPlantLocation.AutoFillFeatureEnum.AutoFill,
                        ConcurrentlyAutoFills = bd.AutoFillMode == BackfillPlantLocationData.AutoFillModeEnum.Concurrency ? -1 : 1 };
                case BackfillRecipientLocationData brd: return new BackfillRecipientLocation(ld) { BackfillMethods = brd.BackfillMethods, TimeDelayWhenFinished = brd.UseTimeDelayWhenFinished ? brd.TimeDelayWhenFinished : null };
                case ConveyorLocationData cd:
                    if (cd.EndLocationID != Guid.Empty)
                        return new ConveyorStartLocation(ld);
                    // The end carries the rock of each start location that names it, over that start's length.
                    ConveyorEndLocation end = new ConveyorEndLocation(ld);
                    end.ConveyorConfiguration.AddRange(Layout.Locations.OfType<ConveyorLocationData>().Where(c => c.EndLocationID == ld.ID).Select(c => new ConveyorConnectionInfo(c.ID, (int)c.LengthToEndLocationInMeters)));
                    return end;
                case SiloLocationData _: return new SiloLocation(ld);
                case HoistLocationData hd: return hd.HoistTopConfig != null ? (MineLocation)new HoistTop(ld, Layout.Locations.OfType<HoistLocationData>().Where(h => h.HoistLoadConfig != null && h.HoistLoadConfig.HoistTopLocationId == ld.ID).ToList()) : new HoistLoadPoint(ld);
                case LoadingBay2LocationData _: return new LoadingBay2Location(ld);
                case LoadingBayLocationData _: return new LoadingBayLocation(ld);
                case ProcessLocationData _: return new ProcessLocation(ld);
                case SlaveLocationData _: return new SlaveLocation(ld);
                case SpecialPassLocationData _: return new SpecialPassLocation(ld);
                case TentLocationData _: return new TentLocation(ld);
                case CementStationData _: return new CementStation(ld);
                case TopTransferPassData _: return new TopTransferPass(ld);
                case BTPData btd:
                    // Its top transfer passes, the lowest first, as it fills them; a pass of unlimited capacity holds -1.
                    BTP btp = new BTP(ld) { LoadingAndTransportActivity = btd.LoadingAndTransportActivity };
                    foreach (TopTransferPassData ttp in Layout.Locations.OfType<TopTransferPassData>().Where(t => t.EndLocationID == ld.ID).OrderBy(t => t.GetSpace().GetPosition()?.coord[2] ?? 0))
                        btp.TransferPassConfiguration.Add(ttp.ID, new TransferPassInfo(ttp.ID, btp.TransferPassConfiguration.Count, ttp.UnlimitedCapacity ? -1 : ttp.MaximumCapacityKilo));
                    return btp;
            }
            switch (ld.Type)
            {
                case BaseLocation.LocationTypeEnum.WorkShop: return new WorkshopLocation(ld);
                case BaseLocation.LocationTypeEnum.MeetingLocation: return new MeetingLocation(ld);
                default: return new MineLocation(ld.Type, ld, false);
            }
        }

        private static MineVehicleProcess CreateProcess(MineVehicle veh)
        {
            switch (veh.Type)
            {
                case MineVehicle.VehicleTypeEnum.Drillrig: return new DrillrigVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Loader4Blast: return new Load4BlastVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Loader: return new LoaderVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Truck: return new TruckVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Concrete: return new ConcreteVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.ShotCrete: return new ShotcreteVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.BoltDriller: return new BoltVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Scaler: return new ScalerVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.CableBolter: return new CableBoltVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.LongHole: return new LongHoleVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.Train: return new TrainVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.WaterVehicle: return new WaterVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.MultiFunctional: return new MultiFunctionalVehicleProcess(false, veh);
                case MineVehicle.VehicleTypeEnum.ContinuousMiner: return new ContinuousMinerVehicleProcess(false, veh);
                default: return new OtherVehicleProcess(false, veh);
            }
        }
    }
}
