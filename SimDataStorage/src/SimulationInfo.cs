/*
 * Keeps the bookkeeping for one simulation: its model data, its identifier, flags for how the run
 * is managed and where it runs, and a status record holding settings, vehicles, layout,
 * controllers and current time. It also keeps lookup tables from locations and simulation IDs to
 * sections. The constructor fixes the identifier, and SetTestGuid may later overwrite it, so
 * anything keyed by SimulationID must be built after that call.
 */
using System;
using System.Collections.Generic;
using SyvoLia;
using SyvoLia.Baseclasses;
namespace SimDataStorage
{
    class SimulationInfo
    {
        public ModelDataHolder ModelData;
        public Guid SimulationID { get; private set; }
        public bool OutputDataUnderCopy;
        public SimulationStatus CurrentStatus = new SimulationStatus();

        /// <summary>
        /// Informs if simulation is running locally or on server
        /// </summary>
        public bool SimulationRunningRemotely;

        /// <summary>
        /// Every new simulation starts as NotInitialized until other code moves it on.
        /// </summary>
        public SimulationStateEnum SimulationState = SimulationStateEnum.NotInitialized;

        public bool Managed;

        /// <summary>
        /// If true, NewPeriodicData and SetCurrentSimulationTime shall be called without asking the user.
        /// </summary>
        public bool ManagedAutomatically;

        /// <summary>
        /// Dont start any new operations when a state change is in progress
        /// </summary>
        public bool StateChangeInProgress;
        
        public LookupTable LocationTable = new LookupTable();

        public Dictionary<Guid, SectionData> SimIDTranslationToSegment = new Dictionary<Guid, SectionData>();

        
        /// <summary>
        /// Constructor
        /// </summary>
        public SimulationInfo(ModelDataHolder modelData, Guid simulationID)
        {
            ModelData = modelData;
            // Guid.Empty means no ID was supplied, so a new one is generated. Two instances built
            // with Guid.Empty therefore get different IDs.
            if (simulationID.Equals(Guid.Empty))
            {
                SimulationID = Guid.NewGuid();
            }
            else
            {
                SimulationID = simulationID;
            }

        }
        public void SetTestGuid()
        {
            // DebugSettings is tested for null before its flag is read. In test mode, or when all
            // runs are forced remote, every instance takes the same TestGuid, so their IDs then
            // collide.
            if (SimulationModelManager.TestMode || (SimulationModelManager.DebugSettings != null && SimulationModelManager.DebugSettings.RunAllSimulationsRemote))
            {
                SimulationID = SimulationModelManager.TestGuid;
            }
        }
    }


    class SimulationStatus
    {      
        public DateTime StartDate;
        public DateTime EndDate;
        public SimulationSettings SimulationSettings = new SimulationSettings();
        public bool StartDirectly;
        public VehicleListProcess Vehicles = new VehicleListProcess();
        public SimulationStateData SimulationData;
        public MineLayout Layout;
        public List<IControlObjectProcess> ControllerObjects;
        /// <summary>
        /// Simulation clock as a double. Its unit is set by the code that writes it.
        /// </summary>
        public double CurrentSimulationTime;
    };
}
