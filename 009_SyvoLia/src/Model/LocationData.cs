using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LocationData
    {
    }

    [Serializable]
    public class MasterLocationData : LocationData
    {
    }

    [Serializable]
    public class SlaveLocationData : LocationData
    {
    }

    [Serializable]
    public class RecipientLocationData : LocationData
    {
    }

    [Serializable]
    public class BackfillPlantLocationData : LocationData
    {
    }

    [Serializable]
    public class BackfillRecipientLocationData : LocationData
    {
    }

    [Serializable]
    public class ConveyorLocationData : LocationData
    {
    }

    [Serializable]
    public class SiloLocationData : LocationData
    {
    }

    [Serializable]
    public class HoistLocationData : LocationData
    {
    }

    [Serializable]
    public class LoadingBayLocationData : LocationData
    {
    }

    [Serializable]
    public class LoadingBay2LocationData : LocationData
    {
    }

    [Serializable]
    public class ProcessLocationData : LocationData
    {
    }

    [Serializable]
    public class ProductionLocationData : LocationData
    {
    }

    [Serializable]
    public class ProductionPlanLocationData : LocationData
    {
    }

    [Serializable]
    public class SpecialPassLocationData : LocationData
    {
    }

    [Serializable]
    public class TentLocationData : LocationData
    {
    }

    [Serializable]
    public class TopTransferPassData : LocationData
    {
    }

    [Serializable]
    public class CementStationData : LocationData
    {
    }
}
