using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A section as the model keeps it: road data, meeting rule and the dates it may be worked.
    /// </summary>
    [Serializable]
    public partial class SectionData : DriveDevelopment.DevelopmentSection
    {
        public MeetingModeEnum MeetingModeForVehicles;
        public bool UseStartdate;
        public DateTime StartDate = DateTime.Today;
        public bool UseEnddate;
        public DateTime EndDate = DateTime.Today;
        [NonSerialized]
        public Activity CurrentActivity;
        [NonSerialized]
        public double CurrentActivityStartTime;

        public bool DoubleLanes;
        public bool UseUserGrade;
        public double UserGrade;
        public bool DevelopmentSection;
        public double ProductionDistanceDiff;
        public double MetersDoneAtStart;
        public Guid RockPropertyGUID;
        public Guid FaceProfileGuid;
        /// <summary>
        /// User attribute values by attribute definition guid; null when none is set.
        /// </summary>
        public Dictionary<Guid, string> Attributes;
        /// <summary>
        /// The sections this section depends on; null when none.
        /// </summary>
        public DependentObjectList DependentMasters;
        private double m_RollingResistance;
        private double m_SpeedLimitUp;
        private double m_SpeedLimitDown;
        private const int MAX = 2000000000;

        public SectionData()
            : base((Graphics)null, null)
        {
            RollingResistance = GeneralSettings.DefaultRollingResistance;
            SpeedLimitUp = GeneralSettings.DefaultSpeedLimitUp;
            SpeedLimitDown = GeneralSettings.DefaultSpeedLimitDown;
            DoubleLanes = GeneralSettings.DefaultDoubleLanes;
        }

        public SectionData(GeneralSettings settings)
            : this()
        {
        }

        protected SectionData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MeetingModeForVehicles = (MeetingModeEnum)info.GetValue("sdMM", typeof(MeetingModeEnum));
            UseStartdate = info.GetBoolean("sdUS");
            StartDate = info.GetDateTime("sdSD");
            UseEnddate = info.GetBoolean("sdUE");
            EndDate = info.GetDateTime("sdED");
            DoubleLanes = info.GetBoolean("sdDL");
            m_RollingResistance = info.GetDouble("sdRR");
            m_SpeedLimitUp = info.GetDouble("sdSU");
            m_SpeedLimitDown = info.GetDouble("sdSD2");
            DevelopmentSection = info.GetBoolean("sdDev");
            ProductionDistanceDiff = info.GetDouble("sdPDD");
            MetersDoneAtStart = info.GetDouble("sdMDS");
            RockPropertyGUID = (Guid)info.GetValue("sdRP", typeof(Guid));
            FaceProfileGuid = (Guid)info.GetValue("sdFP", typeof(Guid));
            Attributes = (Dictionary<Guid, string>)info.GetValue("sdAtt", typeof(Dictionary<Guid, string>));
            DependentMasters = (DependentObjectList)info.GetValue("sdDM", typeof(DependentObjectList));
            GUID = (Guid)info.GetValue("sdG", typeof(Guid));
            foreach (SerializationEntry entry in info)
                if (entry.Name == "sdMC")
                    materialCosts = (MaterialList)entry.Value;
                else if (entry.Name == "sdUP")
                    UserPrio = (int)entry.Value;
                else if (entry.Name == "sdAr")
                    Area = (int)entry.Value;
                else if (entry.Name == "sdAC")
                    ActivityCycle = (ActivityCycle)entry.Value;
                else if (entry.Name == "sdLVD")
                    LightVehicleDisturbanceConfiguration = (Guid)entry.Value;
                else if (entry.Name == "sdAPC")
                    ActivityPrecheckConfiguration = (Guid)entry.Value;
                else if (entry.Name == "sdMA")
                    MineralAmounts = (MineralAmountList)entry.Value;
                else if (entry.Name == "sdSI")
                    StartInfo = (StartState)entry.Value;
                else if (entry.Name == "sdCD")
                    CementData = (CementInfo[])entry.Value;
                else if (entry.Name == "sdDel")
                    StartDelay = (DistributionInfoList)entry.Value;
                else if (entry.Name == "sdMDL")
                    MaxDrillLength = (double)entry.Value;
                else if (entry.Name == "sdLTL")
                    LoadingToTruckIsDoneAtLocation = (bool)entry.Value;
                else if (entry.Name == "sdPL")
                    PrioritizedLocationForLTandCleaning = (bool)entry.Value;
                else if (entry.Name == "sdDS")
                    DependentSlaves = (DependentObjectList)entry.Value;
            ReadResults(info);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("sdMM", MeetingModeForVehicles);
            info.AddValue("sdUS", UseStartdate);
            info.AddValue("sdSD", StartDate);
            info.AddValue("sdUE", UseEnddate);
            info.AddValue("sdED", EndDate);
            info.AddValue("sdDL", DoubleLanes);
            info.AddValue("sdRR", m_RollingResistance);
            info.AddValue("sdSU", m_SpeedLimitUp);
            info.AddValue("sdSD2", m_SpeedLimitDown);
            info.AddValue("sdDev", DevelopmentSection);
            info.AddValue("sdPDD", ProductionDistanceDiff);
            info.AddValue("sdMDS", MetersDoneAtStart);
            info.AddValue("sdRP", RockPropertyGUID);
            info.AddValue("sdFP", FaceProfileGuid);
            info.AddValue("sdAtt", Attributes);
            info.AddValue("sdDM", DependentMasters);
            info.AddValue("sdG", GUID);
            info.AddValue("sdMC", materialCosts);
            info.AddValue("sdUP", UserPrio);
            info.AddValue("sdAr", Area);
            info.AddValue("sdAC", ActivityCycle);
            info.AddValue("sdLVD", LightVehicleDisturbanceConfiguration);
            info.AddValue("sdAPC", ActivityPrecheckConfiguration);
            info.AddValue("sdMA", MineralAmounts);
            info.AddValue("sdSI", StartInfo);
            info.AddValue("sdCD", CementData);
            info.AddValue("sdDel", StartDelay);
            info.AddValue("sdMDL", MaxDrillLength);
            info.AddValue("sdLTL", LoadingToTruckIsDoneAtLocation);
            info.AddValue("sdPL", PrioritizedLocationForLTandCleaning);
            info.AddValue("sdDS", DependentSlaves);
            AddResults(info);
        }

        /// <summary>
        /// Makes this section depend on the master section; an earlier link to the same master is replaced.
        /// </summary>
        public void AddDependentMaster(object layout, SectionData master, LinkActionTypeEnum linkAction, TriggerOnEnum triggerOn, DependentObject.LinkTypeEnum linkType, int timeFromEvent, ModifyDependentEnum modify)
        {
            if (DependentMasters == null)
                DependentMasters = new DependentObjectList();
            DependentMasters.RemoveAll(d => d.DependentID == ((SceneElement)master).ID);
            DependentObject dep = new DependentObject(((SceneElement)master).ID, true, TriggerTypeEnum.EnableObject, linkType, timeFromEvent, master);
            dep.LinkAction = linkAction;
            dep.TriggerOn = triggerOn;
            DependentMasters.Add(dep);
        }

        public double RollingResistance
        {
            get { return m_RollingResistance; }
            set
            {
                // Rolling resistance is limited to 0..99.
                if (value < 0 || value > 99)
                {
                    throw new Exception(string.Format("Rolling resistance out of range! Must be between 0 and {0}", 99));
                }
                m_RollingResistance = value;
            }
        }

        public double SpeedLimitUp
        {
            get { return m_SpeedLimitUp; }
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("Speed limit out of range! Must be between 0 and {0}", MAX));
                }
                m_SpeedLimitUp = value;
            }
        }

        public double SpeedLimitDown
        {
            get { return m_SpeedLimitDown; }
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("Speed limit out of range! Must be between 0 and {0}", MAX));
                }
                m_SpeedLimitDown = value;
            }
        }

        /// <summary>
        /// A new instance of the section gets its own GUID.
        /// </summary>
        public override SceneElement CopyTo(SceneElement element)
        {
            base.CopyTo(element);
            ((SectionData)element).GUID = Guid.NewGuid();
            return element;
        }

        /// <summary>
        /// The segments this section is split into; empty when it is not split.
        /// </summary>
        public new List<Section> GetSegments()
        {
            return new List<Section>(System.Linq.Enumerable.Cast<Section>(base.GetSegments() ?? new ArrayList()));
        }

        /// <summary>
        /// Brings the segments in step with the section's graph.
        /// </summary>
        public void UpdateSegments()
        {
            GetSegments(true);
        }

        public void SetAttributeValue(Guid attribute, string value)
        {
            if (Attributes == null)
                Attributes = new Dictionary<Guid, string>();
            Attributes[attribute] = value;
        }

        public double SpeedLimitUpAndFlat
        {
            get { return SpeedLimitUp; }
            set { SpeedLimitUp = value; }
        }
    }
}
