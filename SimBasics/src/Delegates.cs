namespace SimBasics
{
    public enum ReportType
    {
        CompleteOptimization,
        CurrentOptimization,
        /// <summary>
        /// The structure of an object type (Baby) and of one object (Mom), which the older vehicles in SimDataStorage report.
        /// </summary>
        Baby,
        Mom,
        /// <summary>
        /// The structure below an object (Descendant) and a plain list (List), which the older bolt vehicle in SimDataStorage reports.
        /// </summary>
        Descendant,
        List
    }
    public enum DataEnum
    {
        All,
        Vehicle,
        ActivityCycle,
        FaceProfile,
        RockProfile,
        Shift,
        ShiftException,
        Material,
        OperatorCost,
        DrillPattern,
        Minerals,
        LightVehicleDisturbance
    }
    // This delegate may be used to relay information about the current
    // task. Info sent through parameters in this is shown on UI in both
    // side bars and information
    public delegate void StepDelegate(int totalSteps, int currentStep, string text);

    // This is sent in order to show that the storage type has stopped working
    // When the Error is != Empty, something went wrong.
    public delegate void SimulationFinishedDelegate(SimulationStateEnum simState, string Error);


}
