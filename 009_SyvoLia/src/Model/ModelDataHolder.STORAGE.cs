using System;
using System.Collections.Generic;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    public partial class ModelDataHolder
    {
        /// <summary>
        /// Fills the simulator from this model: the settings, the resource pools, a MineLayout with one
        /// location per LocationData and one section per SectionData between the locations at its end
        /// vertices, and one process per vehicle. Without production, production plan locations are left out.
        /// </summary>
        public void SetupSimulator(Simulator sim, bool useProduction)
        {
            sim.Settings = Settings;
            sim.ResourcePools = ResourcePools;
            if (sim.SimulationSettings == null)
                sim.SimulationSettings = new SimulationSettings();
            if (sim.Layout == null)
                sim.Layout = new MineLayout();
            else
                sim.Layout.ClearAll();

            Dictionary<Guid, MineLocation> locations = new Dictionary<Guid, MineLocation>();
            foreach (LocationData ld in Layout.Locations)
            {
                if (!useProduction && ld is ProductionPlanLocationData)
                    continue;
                MineLocation loc = new MineLocation(ld.Type, ld, false);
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
                if (first != null && last != null && locations.TryGetValue(first.ID, out loc1) && locations.TryGetValue(last.ID, out loc2))
                    sim.Layout.CreateSection(sd, loc1, loc2, sd.GetLength(), sd.GUID);
            }

            sim.Vehicles = new VehicleListProcess();
            foreach (MineVehicle veh in Vehicles)
                sim.Vehicles.Add(CreateProcess(veh));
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
