using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A section as the model keeps it: road data, meeting rule and the dates it may be worked.
    /// </summary>
    [Serializable]
    public class SectionData : Section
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

        public SectionData()
            : base(GeneralSettings.DefaultRollingResistance, GeneralSettings.DefaultSpeedLimitUp, GeneralSettings.DefaultSpeedLimitDown, GeneralSettings.DefaultDoubleLanes)
        {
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
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("sdMM", MeetingModeForVehicles);
            info.AddValue("sdUS", UseStartdate);
            info.AddValue("sdSD", StartDate);
            info.AddValue("sdUE", UseEnddate);
            info.AddValue("sdED", EndDate);
        }

        public double SpeedLimitUpAndFlat
        {
            get { return SpeedLimitUp; }
            set { SpeedLimitUp = value; }
        }
    }
}
