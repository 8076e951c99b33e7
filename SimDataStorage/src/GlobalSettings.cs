/*
 * Keeps simulation-wide settings (unit system, currency, dates, simulation type, setup and
 * scheduling modes) and converts values between metric base quantities such as meters, kilos and
 * m/s and the selected display system. Setting Unit refills the unit label strings and, when
 * EnableEvents is on and the value changes, raises static before and after events. Most other
 * setters raise their own static events, so listeners hear changes made on any instance. Each
 * conversion switches on Unit, scaling by fixed factors for Imperial, with rounding that differs
 * per method. State persists through named ISerializable entries, and Clone reuses that path to
 * make a copy.
 */
using System;
using System.IO;
using System.Text;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using static SyvoLia.Baseclasses.Activity;
using static SyvoLia.Baseclasses.MineVehicle;

namespace SimDataStorage
{
    [Serializable]
    public class GlobalSettings : GeneralSettings, ISerializable
    {
        #region Events

        public delegate void ShiftScheduleMode(bool UseEasyShiftScheduling);
        /// <summary>
        /// Raised by the UseEasyShiftScheduling setter with the new value before the field is
        /// stored, so a handler that reads the property still sees the old value. Being static, it
        /// fires for changes on any instance, clones included, and it ignores EnableEvents.
        /// </summary>
        public static event ShiftScheduleMode ShiftScheduleModeEvent;

        public delegate void AvailabilityMode(bool UseEasyAvailability);
        /// <summary>
        /// Raised by the UseEasyAvailability setter under the same rules: only on a real change,
        /// before the field is stored, and regardless of EnableEvents.
        /// </summary>
        public static event AvailabilityMode AvailabilityModeEvent;

        public delegate void UnitSystemDelegate();
        /// <summary>
        /// Raised by the Unit setter only when EnableEvents is true and the unit actually changes;
        /// by then the label strings already show the new system's text.
        /// </summary>
        public static event UnitSystemDelegate BeforeUnitSystemChangedEvent;
        /// <summary>
        /// Raised once m_Unit holds the new value, under the same conditions; TriggerEvents also
        /// raises it without any check.
        /// </summary>
        public static event UnitSystemDelegate AfterUnitSystemChangedEvent;

        public delegate void WorkTimeTypeDelegate(int newIndex);
        /// <summary>
        /// Raised on every accepted assignment to WorkTimeDistributionType, including one that
        /// repeats the current index, but not when a negative index is rejected.
        /// </summary>
        public static event WorkTimeTypeDelegate WorkTimeTypeChangedEvent;

        public delegate void CurrencyDelegate();
        /// <summary>
        /// Raised by the Currency setter after the new text is stored, only when it differs and
        /// EnableEvents is true, and by TriggerEvents without either check.
        /// </summary>
        public static event CurrencyDelegate CurrencyChangedEvent;

        public delegate void SimulationTypeDelegate(ActivityTypeEnum newSimulationType);
        /// <summary>
        /// Raised on every assignment to SimulationType, even when the value is unchanged; the
        /// deserializing constructor sets the field directly and raises nothing.
        /// </summary>
        public static event SimulationTypeDelegate SimulationTypeChangedEvent;

        public delegate void SetupMethodChangedDelegate(bool basicSetup);
        /// <summary>
        /// Raised by BasicSetup only on a real change, after the field is stored and, when
        /// switching to basic, after both easy modes were forced to true.
        /// </summary>
        public static event SetupMethodChangedDelegate SetupMethodChangedEvent;
        #endregion Events

        public enum WorkModeEnum
        {
            HighPrio = 0,
            Closest = 1,
            UserPrio = 2,
            Longest = 3,
            HighPrio2 = 4
        }

        /// <summary>
        /// Gates only the unit and currency events; the shift, availability, work-time,
        /// simulation-type and setup events fire whatever this holds. GetObjectData does not write
        /// it.
        /// </summary>
        [NonSerialized]
        public bool EnableEvents = true;

        /// <summary>
        /// Stored under the key WorkMode; ClearAll leaves it unchanged.
        /// </summary>
        public WorkModeEnum WorkListMode = WorkModeEnum.HighPrio;

        public enum UnitEnum
        { Metric = 0, Imperial = 1 };

        /// <summary>
        /// Backing field for Unit. Only the Unit setter fills the label strings below, and both
        /// constructors call it.
        /// </summary>
        private UnitEnum m_Unit;

        /// <summary>
        /// The setter rejects negatives, but this default and the deserializing constructor write
        /// the field directly.
        /// </summary>
        private int m_WorkTimeDistributionType = 0;

        private string m_SmallDistanceUnitString;

        private string m_BigDistanceUnitString;

        private string m_SpeedUnitString;

        private string m_CubicString;

        private string m_SmallWeightString;

        private string m_SmallDensityUnitString;

        private string m_WeightUnitStringTonne;

        /// <summary>
        /// Overwritten whenever the Unit setter handles Metric or Imperial, which both constructors
        /// trigger.
        /// </summary>
        private string tonString = "tonne";

        /// <summary>
        /// Holds m² under both systems, since the Unit setter assigns the same text in each branch.
        /// </summary>
        private string areaString;

        private string weightSmallUnitString;

        private string accelerationString;

        /// <summary>
        /// Not checked against the end date; only the SimEndDate setter compares the two.
        /// </summary>
        public DateTime SimStartDate = DateTime.Today;
        public ReportLengthEnum ReportPeriod = ReportLengthEnum.Log10min;

        /// <summary>
        /// Initialized from DateTime.Now, so it carries the time of day, while ClearAll resets it
        /// from DateTime.Today. Both bypass the SimEndDate check.
        /// </summary>
        private DateTime m_SimEndDate = DateTime.Now.AddMonths(1);
        /// <summary>
        /// Written as YPIK. The deserializing constructor treats that entry as optional and leaves
        /// 0 when it is missing.
        /// </summary>
        public long YearlyProductionKilos;
        public int DBID;

        /// <summary>
        /// ClearAll sets USD instead of this initial value.
        /// </summary>
        private string m_Currency = "SEK"; //Swedish
        private bool m_BasicSetup = true;
        private bool m_UseEasyShiftScheduling = true;
        private bool m_UseEasyAvailability = true;
        /// <summary>
        /// Fixed to en-GB: nothing here changes it, the Unit setter leaves it alone, and it is not
        /// serialized.
        /// </summary>
        private System.Globalization.CultureInfo m_Culture =
                                    new System.Globalization.CultureInfo("en-GB");
        public bool SimulateUntilFinished = false;

        /// <summary>
        /// Backing field for SimulationType, written as SimType. GetAllowedVehicleType does not
        /// read this field.
        /// </summary>
        private ActivityTypeEnum simulationType = ActivityTypeEnum.StateOre;
        private string smallDistanceUnitStringLongFormat;
        private string mineralWeightUnitForGold;

        /// <summary>
        /// Runs the Unit setter so every label string gets its metric text. Because m_Unit already
        /// defaults to Metric, oldUnit equals the new value and no unit event is raised.
        /// </summary>
        public GlobalSettings() 
        {
            this.Unit = UnitEnum.Metric;
        }

        protected GlobalSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This assigns the field first, so passing the same value through the Unit property
            // fills the label strings without raising unit events while deserializing.
            this.m_Unit = (UnitEnum)info.GetValue("UnitSystem", typeof(UnitEnum));
            this.Unit = this.m_Unit;
            // From here on, values go straight into backing fields, so no setter validation or
            // event runs; an end date earlier than the start date, for example, is accepted. A
            // missing key makes the matching Get call throw a SerializationException, which aborts
            // the deserialization.
            this.m_Currency = info.GetString("Currency");
            this.DBID = info.GetInt32("glDBID");
            this.SimStartDate = info.GetDateTime("SimStartdate");
            this.m_SimEndDate = info.GetDateTime("SimEndDate");
            this.SimulateUntilFinished = info.GetBoolean("SimUntilFinished");
            this.m_UseEasyShiftScheduling = info.GetBoolean("UseEasyShift");
            this.m_UseEasyAvailability = info.GetBoolean("UseEasyAvailability");
            this.m_BasicSetup = info.GetBoolean("BasicSetup");
            this.m_WorkTimeDistributionType = info.GetInt32("WorkDistrType");
            this.WorkListMode = (WorkModeEnum)info.GetValue("WorkMode", typeof(WorkModeEnum));
            this.simulationType = (ActivityTypeEnum)info.GetValue("SimType", typeof(ActivityTypeEnum));

            // YPIK is the only optional entry. When it is absent GetInt64 throws, the empty catch
            // swallows the exception, and YearlyProductionKilos stays 0.
            try
            {
                this.YearlyProductionKilos = info.GetInt64("YPIK");
            }
            catch { }
        }

        /// <summary>
        /// Key names must match those read by the deserializing constructor. Label strings, the
        /// culture and EnableEvents are not written; the label strings are rebuilt from UnitSystem
        /// on load.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("UnitSystem", this.m_Unit);
            info.AddValue("Currency", this.m_Currency);
            info.AddValue("glDBID", this.DBID);
            info.AddValue("SimStartdate", this.SimStartDate);
            info.AddValue("SimEndDate", this.m_SimEndDate);
            info.AddValue("SimUntilFinished", this.SimulateUntilFinished);
            info.AddValue("UseEasyShift", this.m_UseEasyShiftScheduling);
            info.AddValue("UseEasyAvailability", this.m_UseEasyAvailability);
            info.AddValue("BasicSetup", this.m_BasicSetup);
            info.AddValue("WorkDistrType", this.m_WorkTimeDistributionType);
            info.AddValue("WorkMode", this.WorkListMode);
            info.AddValue("SimType", this.simulationType);
            info.AddValue("YPIK", this.YearlyProductionKilos);
        }

        /// <summary>
        /// Copies the object by serializing it into memory and deserializing it back, so the copy
        /// holds exactly what GetObjectData writes and the constructor rebuilds. On any failure it
        /// prints the message to the console and returns null, so callers must check the result.
        /// The events are static, so the copy's setters notify the same listeners as the original.
        /// </summary>
        public GlobalSettings Clone()
        {
            GlobalSettings gsClone = null;
            MemoryStream mstream = null;
            BinaryFormatter bformat = new BinaryFormatter();
            try
            {
                mstream = new MemoryStream();
                bformat.Serialize(mstream, this);

                // Rewinds the stream; without this, Deserialize would start at the end of the data
                // just written and fail.
                mstream.Position = 0;
                gsClone = (GlobalSettings)bformat.Deserialize(mstream);

                mstream.Close();
            }
            catch (Exception ex)
            {
                // Closes the stream if it was created and is still readable; the method then
                // returns null.
                if (mstream != null && mstream.CanRead)
                    mstream.Close();

                System.Console.WriteLine(ex.Message);
            }
            return gsClone;
        }

        /// <summary>
        /// Resets values through the property setters, so the usual events fire for every value
        /// that changes. The reset currency is USD, not the SEK initializer. WorkListMode,
        /// SimulationType, ReportPeriod and YearlyProductionKilos are not touched here.
        /// </summary>
        public override void ClearAll()
        {
            // BasicSetup goes first because turning it on already forces both easy modes to true
            // and raises their events. The easy-mode lines below then only matter when BasicSetup
            // was already true.
            this.BasicSetup = true;
            this.UseEasyShiftScheduling = true;
            this.Unit = UnitEnum.Metric;
            this.Currency = "USD";
            this.DBID = 0;
            this.SimStartDate = DateTime.Today;
            // Written to the field directly, bypassing the SimEndDate check; the start date was
            // reset on the line above.
            this.m_SimEndDate = DateTime.Today.AddMonths(1);
            this.UseEasyAvailability = true;
            this.WorkTimeDistributionType = 0;
            this.SimulateUntilFinished = false;
            // The base reset runs last, after this class's own fields.
            base.ClearAll();
        }

        /// <summary>
        /// Imperial treats the input as feet: 10 ft × 0.3048 = 3.048 m. Both branches round to 5
        /// decimals; any other Unit value returns 0.
        /// </summary>
        public double Convert2MetersFromSmallDistance(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Length from feet to meters
                    valueToReturn = Math.Round((Value2Convert * 0.3048), 5);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 5);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Inverse of the method above, but rounded to 2 decimals: 3.048 m × 3.2808 = 10.00 ft, and
        /// 1.23456 m under Metric becomes 1.23.
        /// </summary>
        public double Convert2SmallDistanceFromMeters(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Length from meters to feet
                    valueToReturn = Math.Round(Value2Convert * 3.280839895, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial gives miles: 1609.344 m × 0.0006213712 = 1.00. Metric divides by 1000 without
        /// rounding, so 1500 m gives 1.5 km.
        /// </summary>
        public double Convert2BigDistanceFromMeters(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Length from meters to miles
                    valueToReturn = Math.Round((Value2Convert * 0.0006213712), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert / 1000;
                    break;
            }
            return valueToReturn;
        }
        /// <summary>
        /// Imperial input is mph and Metric input is km/h. After rounding to 5 decimals, 60 mph
        /// gives 26.8224 m/s and 100 km/h gives 27.77778 m/s. Unknown unit values return 0.
        /// </summary>
        public double Convert2MetersPerSecond(double Value2Convert)
        {
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Speed from mph to meters/second
                    return Math.Round(Value2Convert * 0.44704, 5);
                case UnitEnum.Metric: // Speed from km/h to meters/second
                    return Math.Round(Value2Convert / 3.6, 5);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Rounds to 2 decimals: 10 m/s gives 22.37 mph or 36 km/h.
        /// </summary>
        public double ConvertFromMetersPerSecond(double Value2Convert)
        {
            switch (this.Unit)
            {
                case UnitEnum.Imperial: //Speed from meters/second to mph
                    return Math.Round((Value2Convert * 2.236936), 2);
                case UnitEnum.Metric: // Speed from meters/second to km/h
                    return Math.Round((Value2Convert * 3.6), 2);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Imperial gives pounds rounded to 2 decimals, so 100 kg gives 220.46 lb. Metric returns
        /// the input unrounded.
        /// </summary>
        public double Convert2SmallWeightFromKilos(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Weight from kg to pounds
                    valueToReturn = (Value2Convert * 2.2046244);
                    valueToReturn = Math.Round(valueToReturn, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert;
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial: 220.46 lb × 0.45359237 = 99.999, which rounds to 100.00 kg. Unlike the
        /// opposite method, Metric here rounds to 2 decimals.
        /// </summary>
        public double Convert2KilosFromSmallWeight(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Weight from Pounds to Kilo
                    valueToReturn = Value2Convert * 0.45359237;
                    valueToReturn = Math.Round(valueToReturn, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial converts to short tons and rounds: 1000 kg × 1.1023 / 1000 = 1.10. Metric
        /// divides by 1000 unrounded. FactorKilos2Tonnes carries the same factors without rounding.
        /// </summary>
        public double Convert2TonneFromKilos(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Weight from kg to US tons
                    valueToReturn = Math.Round(Value2Convert * 1.1023 / 1000, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert / 1000;
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial: 1 ton × 907.194 = 907.19 kg, close to 1000 / 1.1023. Metric multiplies by 1000
        /// unrounded.
        /// </summary>
        public double Convert2KilosFromTonnes(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Weight from US tons to kg
                    valueToReturn = Math.Round((Value2Convert * 907.194), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert * 1000;
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// The opposite-direction method below divides by the same 0.4965 factor. Applying one
        /// after the other therefore returns the original value up to rounding.
        /// </summary>
        public double Convert2KilosPerMeterFromSmallWeight(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Weight from pound/foot to Kg per meter
                    // For example, 2 × 0.4965 = 0.993, which rounds to 0.99; Metric only rounds.
                    valueToReturn = Math.Round((Value2Convert * 0.4965), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial divides by 0.4965, so 1 gives 2.0141, rounded to 2.01. Metric only rounds to 2
        /// decimals.
        /// </summary>
        public double Convert2SmallWeightPerSmallDistanceFromKiloPerMeter(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial:
                    valueToReturn = Math.Round((Value2Convert / 0.4965), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Metric gives m³ per meter: 1500 L/m gives 1.5. Imperial first converts litres to m³,
        /// then multiplies by 1.30795 and divides by 3.2808, so 1000 L/m gives 0.39866, rounded to
        /// 0.40.
        /// </summary>
        public double Convert2BigVolumePerSmallDistanceFromLitresPerMeter(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial:
                    Value2Convert = Value2Convert / 1000;
                    valueToReturn = Math.Round((Value2Convert *
                                                 1.30795 / 3.280839895), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert / 1000, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial rounds to 2 decimals before multiplying by 1000, so results come in steps of 10
        /// litres. For example, 0.40 gives 1.00335, which rounds to 1.00 and becomes 1000 L/m.
        /// </summary>
        public double Convert2LitresPerMeterFromBigVolumePerSmallDistance(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial:
                    valueToReturn = Math.Round((Value2Convert *
                                                3.280839895 / 1.30795), 2);
                    valueToReturn *= 1000;
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round((Value2Convert * 1000), 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Switches on DataStorage.Instance.Settings.SimulationType rather than this object's own
        /// field, so the answer follows that shared settings object even when called on another
        /// instance such as a clone. LoggingTep, LoadingTep and StateOre map to Truck;
        /// PlannedMaintenance, SimpleProduction and UnitOperations map to Other; any other type
        /// throws.
        /// </summary>
        public VehicleTypeEnum GetAllowedVehicleType()
        {
            // The vehicle types of these simulation types (TruckTep, MaintenanceVehicle, SimpleProduction,
            // UnitOperations, TruckOre) are in no version of VehicleTypeEnum: each points at the type that carries that work.
            switch (DataStorage.Instance.Settings.SimulationType)
            {
                case ActivityTypeEnum.LoggingTep:
                    return VehicleTypeEnum.Truck;
                case ActivityTypeEnum.PlannedMaintenance:
                    return VehicleTypeEnum.Other;
                case ActivityTypeEnum.SimpleProduction:
                    return VehicleTypeEnum.Other;
                case ActivityTypeEnum.UnitOperations:
                    return VehicleTypeEnum.Other;
                case ActivityTypeEnum.LoadingTep:
                    return VehicleTypeEnum.Truck;
                case ActivityTypeEnum.StateOre:
                    return VehicleTypeEnum.Truck;
                default:
                    throw new Exception(String.Format("Simulation type {0} isn't supported in fleet form!", DataStorage.Instance.Settings.SimulationType));
            }
        }

        /// <summary>
        /// Imperial gives feet per second squared: 1 m/s² × 3.2808 = 3.28. Metric only rounds to 2
        /// decimals.
        /// </summary>
        public double Convert2DistancePerSecond2FromMeterPerSecond2(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial:
                    valueToReturn = Math.Round((Value2Convert *
                                                   3.280839895), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial: 3.28 ft/s² × 0.3048 = 0.99974, rounded to 1.00 m/s².
        /// </summary>
        public double Convert2MeterPerSecond2FromDistancePerSecond2(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial:
                    valueToReturn = Math.Round((Value2Convert *
                                                0.3048), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial applies the ton and mile factors together: 1 tonne-km × 1.1023 × 0.62137 =
        /// 0.68495, rounded to 0.68.
        /// </summary>
        public double Convert2TonneDistanceFromMetricTonneKm(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Tonne Length from mTonneKm to tTonned
                    valueToReturn = Math.Round(Value2Convert * 1.1023 * 0.62137119224, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// A time per meter becomes a time per foot by dividing by 3.2808, so 10 s/m gives 3.05.
        /// </summary>
        public double Convert2TimePerDistanceFromTimePerMeter(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // time/Length from time/m to time/feet
                    valueToReturn = Math.Round((Value2Convert / 3.280839895), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Multiplies back by 3.2808: 3.05 gives 10.00656, rounded to 10.01.
        /// </summary>
        public double Convert2TimePerMeterFromTimePerDistance(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // time/Length from time/feet to time/m
                    valueToReturn = Math.Round((Value2Convert * 3.280839895), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial: 2700 / 35.3147 × 0.0011023 ≈ 0.0843, rounded to 0.08. Metric returns the input
        /// rounded to 2 decimals.
        /// </summary>
        public double Convert2DensityFromKiloPerCubicMeter(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Density from kg/m³ to Us tons/yd³
                    valueToReturn = Math.Round((Value2Convert / 35.314666721 * 0.0011023), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial reverses the factors: 0.08 × 35.3147 / 0.0011023 ≈ 2562.98. With the opposite
        /// method's 2-decimal rounding, 2700 sent through both methods comes back as 2562.98.
        /// </summary>
        public double Convert2KiloPerCubicMeterFromDensity(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Density from Ton/yd³ to kg/m³
                    valueToReturn = Math.Round((Value2Convert * 35.314666721 / 0.0011023), 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Math.Round(Value2Convert, 2);
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Imperial input is troy ounces per short ton. For example, 1 oz/ton gives 31.1 × 1.1023 /
        /// 1000 = 0.0343. Metric input is divided by 1000 and not rounded: 5 gives 0.005.
        /// </summary>
        public double Convert2MineralKilosPerTonFromMineralWeight(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Mineral content from ozt/US ton to kg/ton
                    // The Imperial branch is not rounded either, so the full product is returned,
                    // about 0.034285 for 1 oz/ton.
                    valueToReturn = Value2Convert * 31.1034768 * 1.1023 / 1000;
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert / 1000;
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// This inverts the method above. For example, 0.0343 gives 1.0 oz/ton. Metric multiplies by
        /// 1000 and is not rounded.
        /// </summary>
        public double Convert2MineralWeightFromMineralKilosPerTon(double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Mineral content from kg/ton to ozt/US ton
                    // Imperial rounds to 2 decimals, so a very small grade can come back as zero:
                    // 0.0001 kg/ton gives 0.0029, returned as 0.00.
                    valueToReturn = Math.Round(Value2Convert * 1000 / 31.1034768 / 1.1023, 2);
                    break;
                case UnitEnum.Metric:
                    valueToReturn = Value2Convert * 1000;
                    break;
            }
            return valueToReturn;
        }

        /// <summary>
        /// Converts a mineral grade given in the stated measurement. Percent passes through
        /// unchanged in both systems. WeightPerTon under Imperial multiplies by 31.1034768 / 1000,
        /// without the 1.1023 ton factor used above, so 10 gives 0.31. Under Metric it divides by
        /// 1000 unrounded. Any other measurement returns 0.
        /// </summary>
        public double Convert2MineralKilosFromMineralWeight(MineralInfo.MeasurementTypeEnum measure, double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Mineral content from wanted measurement
                    switch (measure)
                    {
                        case MineralInfo.MeasurementTypeEnum.Percent:
                            valueToReturn = Value2Convert;
                            break;
                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                            valueToReturn = Math.Round(Value2Convert * 31.1034768 / 1000, 2);
                            break;
                    }
                    break;
                case UnitEnum.Metric:
                    switch (measure)
                    {
                        case MineralInfo.MeasurementTypeEnum.Percent:
                            valueToReturn = Value2Convert;
                            break;
                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                            valueToReturn = Value2Convert / 1000;
                            break;
                    }
                    break;
            }
            return valueToReturn;
        }
        /// <summary>
        /// Mirrors the method above. Imperial WeightPerTon gives 0.31 × 1000 / 31.1034768 = 9.97,
        /// Metric multiplies by 1000, Percent passes through, and other measurements return 0.
        /// </summary>
        public double Convert2MineralWeightFromMineralKilos(MineralInfo.MeasurementTypeEnum measure, double Value2Convert)
        {
            double valueToReturn = 0;
            switch (this.Unit)
            {
                case UnitEnum.Imperial: // Mineral content from wanted measurement
                    switch (measure)
                    {
                        case MineralInfo.MeasurementTypeEnum.Percent:
                            valueToReturn = Value2Convert;
                            break;
                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                            valueToReturn = Math.Round(Value2Convert * 1000 / 31.1034768, 2);
                            break;
                    }
                    break;
                case UnitEnum.Metric:
                    switch (measure)
                    {
                        case MineralInfo.MeasurementTypeEnum.Percent:
                            valueToReturn = Value2Convert;
                            break;
                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                            valueToReturn = Value2Convert * 1000;
                            break;
                    }
                    break;
            }
            return valueToReturn;
        }
        /// <summary>
        /// Raises the after-unit and currency events without checking EnableEvents or whether
        /// anything changed, so listeners can refresh from the current values. The before-unit
        /// event is not raised.
        /// </summary>
        public void TriggerEvents()
        {
            if (AfterUnitSystemChangedEvent != null)
                AfterUnitSystemChangedEvent();
            if (CurrencyChangedEvent != null)
                CurrencyChangedEvent();
            
        }

        /// <summary>
        /// The lower-case unit word, ton or tonne, once the Unit setter has run.
        /// </summary>
        public string TonString
        {
            get { return tonString; }
        }
        
        /// <summary>
        /// Gets or sets the distance, weight and volume unit system.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public UnitEnum Unit
        {
            get { return m_Unit; }
            set
            {
                // Label strings are replaced before any event runs, even when the unit is
                // unchanged. A value that is neither Metric nor Imperial leaves them as they were.
                UnitEnum oldUnit = m_Unit;
                switch (value)
                {
                    case UnitEnum.Imperial:
                        m_SpeedUnitString = "mph";
                        m_SmallDistanceUnitString = "ft";
                        smallDistanceUnitStringLongFormat = "feet";
                        m_BigDistanceUnitString = "mile";
                        weightSmallUnitString = "pound";
                        m_WeightUnitStringTonne = "Ton";
                        m_SmallWeightString = "lb";
                        m_CubicString = "yd³";
                        m_SmallDensityUnitString = "ton/ft³";
                        areaString = "m²";
                        accelerationString = "ft/s²";
                        tonString = "ton";
                        mineralWeightUnitForGold = "oz";
                        break;

                    case UnitEnum.Metric:
                        m_SpeedUnitString = "km/h";
                        m_SmallDistanceUnitString = "m";
                        smallDistanceUnitStringLongFormat = "meter";
                        m_BigDistanceUnitString = "km";
                        weightSmallUnitString = "kg";
                        m_WeightUnitStringTonne = "Tonne";
                        m_SmallWeightString = "kg";
                        m_CubicString = "m³";
                        m_SmallDensityUnitString = "kg/m³";
                        areaString = "m²";
                        accelerationString = "m/s²";
                        tonString = "tonne";
                        mineralWeightUnitForGold = "g";
                        break;
                }
                
                // Fires while m_Unit still holds the old system, so Unit and the conversions still
                // answer in old units and handlers can read values out before the switch.
                if (EnableEvents && oldUnit != value && BeforeUnitSystemChangedEvent != null)
                        BeforeUnitSystemChangedEvent();

                m_Unit = value;

                // Compares with oldUnit captured at the top, because m_Unit already holds the new
                // value here.
                if(EnableEvents && oldUnit != m_Unit && AfterUnitSystemChangedEvent != null)
                        AfterUnitSystemChangedEvent();

            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>
        /// The currency.
        /// </value>
        public string Currency
        {
            get { return m_Currency; }
            set 
            {
                // Plain string comparison, so assigning the same text raises nothing. The field is
                // stored before the event so that handlers read the new currency.
                if (m_Currency != value)
                {
                    m_Currency = value;
                    if (EnableEvents && CurrencyChangedEvent != null)
                        CurrencyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the date for the simulation's end. The 
        /// date must be later than the simulation start date.
        /// </summary>
        /// <value>
        /// The sim end date.
        /// </value>
        public DateTime SimEndDate
        {
            get { return m_SimEndDate; }
            set 
            {
                // Only dates before SimStartDate are rejected, so an end date equal to the start
                // is accepted. Changing SimStartDate later does not recheck this.
                if (value < this.SimStartDate)
                    throw new Exception("Simulation end date must be later than the simulation start date!");

                m_SimEndDate = value; 
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use easy shift scheduling].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use easy shift scheduling]; otherwise, <c>false</c>.
        /// </value>
        public bool UseEasyShiftScheduling
        {
            get { return m_UseEasyShiftScheduling; }
            set 
            {
                // The event fires before the store and ignores EnableEvents; a same-value
                // assignment raises nothing.
                if (value != m_UseEasyShiftScheduling && ShiftScheduleModeEvent != null)
                    ShiftScheduleModeEvent(value);

                m_UseEasyShiftScheduling = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [use easy availability].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use easy availability]; otherwise, <c>false</c>.
        /// </value>
        public bool UseEasyAvailability
        {
            get { return m_UseEasyAvailability; }
            set 
            {
                // Same order as UseEasyShiftScheduling: the event with the new value comes first,
                // then the store.
                if (value != m_UseEasyAvailability && AvailabilityModeEvent != null)
                    AvailabilityModeEvent(value);
                
                m_UseEasyAvailability = value; 
            }
        }

        /// <summary>
        /// Gets the small distance unit string.
        /// </summary>
        /// <value>
        /// The small distance unit string.
        /// </value>
        public string SmallDistanceUnitString
        {
            get { return m_SmallDistanceUnitString; }
        }

        /// <summary>
        /// Gets the big distance unit string.
        /// </summary>
        /// <value>
        /// The big distance unit string.
        /// </value>
        public string BigDistanceUnitString
        {
            get { return m_BigDistanceUnitString; }
        }

        /// <summary>
        /// Gets the speed unit string.
        /// </summary>
        /// <value>
        /// The speed unit string.
        /// </value>
        public string SpeedUnitString
        {
            get { return m_SpeedUnitString; }
        }

        /// <summary>
        /// Gets the cubic string.
        /// </summary>
        /// <value>
        /// The cubic string.
        /// </value>
        public string CubicString
        {
            get { return m_CubicString; }
        }

        /// <summary>
        /// Gets the area string.
        /// </summary>
        /// <value>
        /// The area string.
        /// </value>
        public string AreaString
        {
            get { return areaString; }
        }

        /// <summary>
        /// Gets the small weight string.
        /// </summary>
        /// <value>
        /// The small weight string.
        /// </value>
        public string SmallWeightString
        {
            get { return m_SmallWeightString; }
        }

        /// <summary>
        /// Gets the small density unit string.
        /// </summary>
        /// <value>
        /// The small density unit string.
        /// </value>
        public string SmallDensityUnitString
        {
            // Imperial text is ton/ft³, while Metric is kg/m³.
            get { return m_SmallDensityUnitString; }
        }

        /// <summary>
        /// Gets the tonne/Ton unit string.
        /// </summary>
        /// <value>
        /// The weight unit string Tonne.
        /// </value>
        public string WeightUnitStringTonne
        {
            get { return m_WeightUnitStringTonne; }
        }

        /// <summary>
        /// Gets the small weight unit string.
        /// </summary>
        /// <value>
        /// The small weight unit string.
        /// </value>
        public string WeightSmallUnitString
        {
            get { return weightSmallUnitString; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a basic or advanced setup.
        /// </summary>		
        /// <value>
        /// 	<c>true</c> if [basic setup]; otherwise, <c>false</c>.
        /// </value>
        public bool BasicSetup
        {
            get { return m_BasicSetup; }
            set
            {
                // Only a real change does anything. Switching to basic first forces both easy
                // modes to true through their setters, each raising its own event if it changes,
                // and SetupMethodChangedEvent fires last. Switching to advanced leaves the easy
                // modes as they are.
                if (value != m_BasicSetup)
                {
                    m_BasicSetup = value;
                    if (value)
                    {
                        this.UseEasyAvailability = true;
                        this.UseEasyShiftScheduling = true;
                    }
                    if (SetupMethodChangedEvent != null)
                        SetupMethodChangedEvent(m_BasicSetup);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the chosen distributions of work types.
        /// </summary>
        /// <value>
        /// The index of the chosen work time types.
        /// </value>
        public int WorkTimeDistributionType
        {
            get { return m_WorkTimeDistributionType; }
            set
            {
                // Negative indexes throw before anything is stored. Every accepted value, even the
                // current one, raises WorkTimeTypeChangedEvent.
                if (value < 0)
                    throw new Exception("Work time distribution index must be 0 or above!");
                m_WorkTimeDistributionType = value;
                if (WorkTimeTypeChangedEvent != null)
                    WorkTimeTypeChangedEvent(value);
            }
        }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public System.Globalization.CultureInfo Culture
        {
            get { return m_Culture; }
        }

        /// <summary>
        /// Gets or sets the current simulation type. This is used to determine what kind of materialflow to use.
        /// </summary>
        /// <value>The type of the simulation.</value>
        public ActivityTypeEnum SimulationType
        {
            get { return this.simulationType; }
            set
            {
                // There is no change check, so every assignment raises SimulationTypeChangedEvent.
                this.simulationType = value;
                if (SimulationTypeChangedEvent != null)
                    SimulationTypeChangedEvent(value);
            }
        }

        /// <summary>
        /// Gets the factor kilos2 tonnes.
        /// </summary>
        /// <value>The factor kilos2 tonnes.</value>
        public double FactorKilos2Tonnes
        {
            get
            {
                // Multiply kilos by this to get the display tonne: 1000 kg × 0.0011023 = 1.1023
                // short tons, matching Convert2TonneFromKilos before its rounding. Unknown units
                // give 0.
                switch (m_Unit)
                {
                    case UnitEnum.Metric:
                        return 0.001d;
                    case UnitEnum.Imperial:
                        return 0.0011023d;
                }

                return 0;                
            }
        }

        /// <summary>
        /// Gets the factor cost per meter to cost per distance.
        /// </summary>
        /// <value>The factor cost per meter to cost per distance.</value>
        public double FactorCostPerMeterToCostPerDistance
        {
            get 
            {
                // Imperial returns about 0.3048, which turns a cost per meter into a cost per
                // foot: 10 per meter × 0.30479 ≈ 3.05 per foot.
                switch (this.m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return (0.30478512648582745);
                    default:
                        return 0d;
                }
            }
        }

        /// <summary>
        /// Gets the factor cost per distance to cost per meter.
        /// </summary>
        /// <value>The factor cost per distance to cost per meter.</value>
        public double FactorCostPerDistanceToCostPerMeter
        {
            get
            {
                // Imperial returns 3.281, the feet per meter, so 3.05 per foot × 3.281 ≈ 10.01 per
                // meter. Unknown units give 0.
                switch (this.m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return 3.281;
                    default:
                        return 0d;
                }
            }
        }

        /// <summary>
        /// Gets the factor metric tonne to tonne.
        /// </summary>
        /// <value>The factor metric tonne to tonne.</value>
        public double FactorMetricTonneToTonne
        {
            get 
            {
                // Imperial returns 1.1023 short tons per metric tonne, Metric returns 1, and
                // unknown units give 0.
                switch (this.m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return 1.1023;
                    default:
                        return 0;
                }
            
            }
        }

        /// <summary>
        /// Gets the acceleration string.
        /// </summary>
        /// <value>The acceleration string.</value>
        public string AccelerationString
        {
            get { return accelerationString; }
        }

        /// <summary>
        /// Distance unit string in a lengthy version (meter/feet)
        /// </summary>
        /// <value>The small distance unit string long format.</value>
        public string SmallDistanceUnitStringLongFormat
        {
            get { return smallDistanceUnitStringLongFormat; }
        }

        /// <summary>
        /// g under Metric and oz under Imperial, as set by the Unit setter.
        /// </summary>
        public string MineralWeightUnitForGold
        {
            get { return mineralWeightUnitForGold; }
        }
    }
}
