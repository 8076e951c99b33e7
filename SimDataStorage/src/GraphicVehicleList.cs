/*
 * Holds a project's graphic vehicles in an ArrayList and handles them as a group: it creates the
 * right vehicle subtype for a type enum, raises added and removed events, sums per-vehicle output
 * costs, and checks vehicles against the layout's sections and activity cycles. It also answers
 * report tree queries through ISimStat. Serialization writes each item under an indexed key,
 * followed by the shared shift settings and the last cost totals, and Clone reuses that path
 * through BinaryFormatter. The shift settings are shared by the whole list and passed into each
 * vehicle's cost calculation. The Events and MaterialsEvents properties attach handlers to static
 * events that push face profile, material, simulation type and resource pool changes down to every
 * vehicle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;
using SimBasics;
using System.Resources;

namespace SimDataStorage
{
    /// <summary>
    /// Add accepts only GraphicVehicle items and returns -1 for anything else. That lets the typed
    /// indexer and the loops below cast each stored item straight to GraphicVehicle.
    /// </summary>
    [Serializable]
    public class GraphicVehicleList : ArrayList, ISimStat, ISerializable
    {
        /// <summary>
        /// Signature shared by the added and removed events; the handler receives the vehicle that
        /// entered or left the list.
        /// </summary>
        public delegate void VehicleEventDelegate(GraphicVehicle veh);
        /// <summary>
        /// t holds the handlers of VehicleAddedEvent and u those of VehicleRemovedEvent. Add,
        /// Remove and RemoveAt invoke them directly after changing the list, and each stays null
        /// until a handler is attached, which is why every call site tests for null first.
        /// </summary>
        private VehicleEventDelegate t, u;
        // Variables used when the availability should be calculated for the vehicles. NOt used right now
        public bool PMEnabled;                 // if this is true all the vehicles in vehicle list should be PMd (not used right now)
        public bool AvailabilityEnabled = true; // If false, all vehicles should have 100% availability
        /// <summary>
        /// Multiplied with m_ShiftsPerWeek in Verify and passed with it into each vehicle's
        /// CalculateOutputCosts. With the defaults, 8 hours times 20 shifts gives 160 hours a week,
        /// inside the 0 to 168 range that Verify accepts.
        /// </summary>
        private double m_HoursPerShift = 8;    // Used in the easy scheduling.
        /// <summary>
        /// Kept above zero by the ShiftsPerWeek setter; the field initializer and the
        /// deserialization constructor bypass that check.
        /// </summary>
        private int m_ShiftsPerWeek = 20;      // Same as above
        /// <summary>
        /// A percentage that the GeneralAvailability setter keeps between 1 and 100; it is saved
        /// and restored under the GeneralAvailability key.
        /// </summary>
        private int mGeneralAvailability = 100; // Same as above
        /// <summary>
        /// Static, so one setting governs every list. CreateVehicle reads it for drill rigs, bolt
        /// vehicles, cable bolt vehicles and long hole drill rigs, the four types that have an
        /// advanced variant.
        /// </summary>
        public static bool UseAdvancedVehicles; // Used to decide if simple, or advanced drill rigs should be converted
        /// <summary>
        /// Raised by Add after base.Add has stored the vehicle, so handlers already find it in the
        /// list.
        /// </summary>
        public event VehicleEventDelegate VehicleAddedEvent
        {
            // MethodImplOptions.Synchronized on an instance accessor locks the list instance, so
            // adding and removing handlers on either event cannot interleave.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                t += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                t -= value;
            }
        }
        /// <summary>
        /// Raised by Remove only when the object was in the list, and by RemoveAt with the vehicle
        /// read before it was taken out.
        /// </summary>
        public event VehicleEventDelegate VehicleRemovedEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                u += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                u -= value;
            }
        } 
        /// <summary>
        /// Starts empty, with 8 hours per shift, 20 shifts per week and 100% availability from the
        /// field initializers.
        /// </summary>
        public GraphicVehicleList()
            : base()
        { }
        #region Serialization
        /// <summary>
        /// Rebuilds a list written by GetObjectData. Items are re-added through the overridden Add,
        /// so anything that is not a GraphicVehicle is dropped. No added event fires because no
        /// handler can be attached while the constructor runs.
        /// </summary>
        protected GraphicVehicleList(SerializationInfo info, StreamingContext context)
            : base()
        {
            // Stays 0 when the stream has no version key, because GetInt32 throws for a missing
            // name and the empty catch swallows it; version 0 and version 1 streams are read the
            // same way.
            int version = 0;
            try
            {
                version = info.GetInt32("gvlVersion");
            }
            catch { }
            switch (version)
            {
                case 0:
                case 1:
                    {
                        // Items are stored under the keys item0 to item{cnt-1}, matching the order
                        // GetObjectData used, so the list order survives a round trip.
                        int cnt = info.GetInt32("gvlItems");
                        object o = null;
                        for (int i=0;i<cnt;i++)
                        {
                            o = info.GetValue(string.Format("item{0}",i), typeof(object));
                            this.Add(o);
                        }
                        // These keys have no fallback: a stream without any one of them makes the
                        // getter throw and the whole load fails.
                        this.m_HoursPerShift = info.GetDouble("HoursPerShift");
                        this.m_ShiftsPerWeek = info.GetInt32("ShiftsPerWeek");
                        this.mGeneralAvailability = info.GetInt32("GeneralAvailability");
                        this.PMEnabled = info.GetBoolean("PMEnabled");
                        this.AvailabilityEnabled = info.GetBoolean("AvailabilityEnabled");
                        // May restore null when the list was saved before any cost calculation had
                        // run.
                        outputCost = (VehicleOutputCostInfo)info.GetValue("vlOutputCosts", typeof(VehicleOutputCostInfo));
                        break;
                    }
                default:
                    // Any version other than 0 or 1 stops deserialization with this exception.
                    throw new Exception("Not supported version for graphic vehicle list class!");
            }
        }
        /// <summary>
        /// Writes version 1, the item count, every item under its indexed key, then the settings
        /// and cost totals. Key names and the version number must stay in step with the protected
        /// constructor. Virtual so a subclass can append its own values after calling this one.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("gvlVersion", 1);
            info.AddValue("gvlItems", this.Count);

            for (int i = 0; i < this.Count; i++)
            {
                // Each vehicle is added as an object graph, so every vehicle type must itself be
                // serializable for the save to succeed.
                info.AddValue(string.Format("item{0}", i), this[i]);
            }
            info.AddValue("HoursPerShift", this.m_HoursPerShift);
            info.AddValue("ShiftsPerWeek", this.m_ShiftsPerWeek);
            info.AddValue("GeneralAvailability", mGeneralAvailability);
            info.AddValue("PMEnabled", PMEnabled);
            info.AddValue("AvailabilityEnabled", AvailabilityEnabled);
            // Stored even when null, which happens when CalculateOutputCosts has never run on this
            // list.
            info.AddValue("vlOutputCosts", outputCost);
        } 
        #endregion
        /// <summary>
        /// Makes a deep copy by serializing the whole list into memory and reading it back, so the
        /// vehicles and cost totals are copied too. The clone starts with no event handlers and
        /// with Events and MaterialsEvents false, because none of those fields are written by
        /// GetObjectData. On any failure the message goes to the console and null is returned.
        /// </summary>
        public GraphicVehicleList Clone()
        {
            GraphicVehicleList ret = null;

            MemoryStream stream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(stream, this);
                // Rewinds to the start so Deserialize reads what Serialize just wrote.
                stream.Position = 0;

                ret = (GraphicVehicleList)bf.Deserialize(stream);

                stream.Close();
            }
            catch (Exception Ex)
            {
                // an error occured when cloning, close stream and return nothing
                if (stream != null && stream.CanRead)
                    stream.Close();
                // The caller only sees the failure as a null return.
                Console.WriteLine(Ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Read-only typed view that hides ArrayList's object indexer. An index outside 0..Count-1
        /// throws from ArrayList, and assigning an item needs the base indexer.
        /// </summary>
        public GraphicVehicle this[int Index]
        {
            get
            {
                return (GraphicVehicle)base[Index];
            }
        }
        /// <summary>
        /// Maps a vehicle type to a new, unattached vehicle object; the caller must still Add it.
        /// For example, with UseAdvancedVehicles true a BoltVehicle request yields an
        /// AdvancedGraphicBoltVehicle, and with it false a GraphicBoltVehicle.
        /// </summary>
        public static GraphicVehicle CreateVehicle(MineVehicle.VehicleTypeEnum type, string name, int id)
        {
            switch (type)
            {
                case MineVehicle.VehicleTypeEnum.DrillRig:
                    {
                        if (UseAdvancedVehicles)
                            return new AdvancedGraphicDrillRig(name, id);
                        return new GraphicDrillRig(name, id);
                    }
                case MineVehicle.VehicleTypeEnum.Loader4Blast:
                    return new GraphicLoader4Blast(name, id);
                case MineVehicle.VehicleTypeEnum.ShotcreteVehicle:
                    return new GraphicShotcreteVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.ConcreteVehicle:
                    return new GraphicConcreteVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.BoltVehicle:
                    {
                        if (UseAdvancedVehicles)
                            return new AdvancedGraphicBoltVehicle(name, id);
                        return new GraphicBoltVehicle(name, id);
                    }
                case MineVehicle.VehicleTypeEnum.CableBoltVehicle:
                    {
                        if (UseAdvancedVehicles)
                            return new AdvancedGraphicCableBoltVehicle(name, id);
                        return new GraphicCableBoltVehicle(name, id);
                    }
                case MineVehicle.VehicleTypeEnum.ScalerVehicle:
                    return new GraphicScalerVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.LoaderVehicle:
                    return new GraphicLoaderVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.TruckVehicle:
                    return new GraphicTruckVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.TrainVehicle:
                    return new GraphicTrainVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.WaterVehicle:
                    return new GraphicWaterVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.OtherVehicle:
                    return new GraphicOtherVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.LongHoleDrillRig:
                    {
                        if (UseAdvancedVehicles)
                            return new AdvancedGraphicLongHoleVehicle(name, id);
                        return new GraphicLongHoleVehicle(name, id);
                    }
                case MineVehicle.VehicleTypeEnum.MultifunctionalVehicle:
                    return new GraphicMultiFunctionalVehicle(name, id);
                case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                    return new GraphicContinuousMinerVehicle(name, id);
                default:
                    // Reached for ALL and any type not listed above, so the factory never returns
                    // null.
                    throw new Exception("The new vehicle dialog box doesn't support the specified type!");
            }
        }
        /// <summary>
        /// Returns the new index, or -1 for anything that is not a GraphicVehicle, null included
        /// because null fails the type test. The added event fires only for stored vehicles and
        /// only after storing.
        /// </summary>
        public override int Add(object value)
        {
            if (value is GraphicVehicle)
            {
                int retValue;

                retValue = base.Add(value);
                if (t != null)
                    t((GraphicVehicle)value);
                return retValue;
            }
            return -1;
        }
        public override void Remove(object obj)
        {
            // base.Remove quietly ignores a missing item; this check stops the removed event from
            // firing for a vehicle that was never in the list.
            if (base.IndexOf(obj) >= 0) // Make sure the vehicle is present
            {
                base.Remove(obj);
                if (u != null)
                    u((GraphicVehicle)obj);
            }
        }
        public override void RemoveAt(int index)
        {
            // Read before removal, because afterwards the index points to the next vehicle. An
            // index out of range throws here, before anything changes.
            GraphicVehicle v = this[index];
            base.RemoveAt(index);
            if (u != null)
                u(v);
        }
        // Returns the vehicle with the specified ID
        public GraphicVehicle FindVehicle(int id)
        {
            // Linear search that stops at the first match, so with duplicate IDs the earliest
            // vehicle wins; returns null when none matches.
            int i = 0;
            while (i < this.Count && this[i].ID != id)
                i++;
            if (i < this.Count)
                return this[i];
            // No vehicle was found, return null
            return null;
        }
        /// <summary>
        /// Collects matching vehicles in list order, with ALL matching every vehicle, active or
        /// not. It returns null instead of an empty array when nothing matches, so callers such as
        /// Verify test for null.
        /// </summary>
        public GraphicVehicle[] FindVehicles(MineVehicle.VehicleTypeEnum type)
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < this.Count; i++)
            {
                if (type == MineVehicle.VehicleTypeEnum.ALL || this[i].Type == type)
                    list.Add(this[i]);
            }

            // If any vehicle was found, return them
            if (list.Count > 0)
            {
                GraphicVehicle[] ret = new GraphicVehicle[list.Count];
                list.CopyTo(ret);
                return ret;
            }
            // No vehicles was found, return null
            return null;
        }
        /// <summary>
        /// Rebuilds the list totals from scratch. Each vehicle first computes its own OutputCost
        /// using this list's shift settings, then its scalar costs are added and its per-period
        /// arrays summed element by element. For example, periodic totals of [10, 20] and [5, 5]
        /// give [15, 25]. An empty list leaves all zeros and null arrays.
        /// </summary>
        public void CalculateOutputCosts(DateTime start, DateTime end, ReportLengthEnum reportLength)
        {
            // A fresh instance, so totals from an earlier call never carry over.
            outputCost = new VehicleOutputCostInfo();

            for (int i = 0; i < this.Count; i++)
            {
                this[i].CalculateOutputCosts(start, end, reportLength, m_ShiftsPerWeek, m_HoursPerShift);
                // The per-period arrays are sized from the first vehicle that has them. Every later
                // vehicle is summed over that same length, so all vehicles are expected to produce
                // arrays of equal size for the same period and report length.
                if (outputCost.PeriodicTotalCost == null && this[i].OutputCost.PeriodicTotalCost != null)
                {
                    outputCost.PeriodicTotalCost = new double[this[i].OutputCost.PeriodicTotalCost.Length];
                    outputCost.HourCostForWorkHours = new double[this[i].OutputCost.HourCostForWorkHours.Length];
                    outputCost.HourCostForPercussionHours = new double[this[i].OutputCost.HourCostForPercussionHours.Length];
                    outputCost.HourCostForDieselHours = new double[this[i].OutputCost.HourCostForDieselHours.Length];
                }
                // Summed for every vehicle in the list; there is no Active filter here.
                outputCost.InvestmentCost += this[i].OutputCost.InvestmentCost;
                outputCost.OperatorCost += this[i].OutputCost.OperatorCost;
                outputCost.TotalWorkHours += this[i].OutputCost.TotalWorkHours;
                outputCost.MaintenanceLabourCost += this[i].OutputCost.MaintenanceLabourCost;
                // A vehicle without per-period arrays still adds its scalar costs above but
                // contributes nothing to the arrays.
                if(this[i].OutputCost.PeriodicTotalCost != null)
                {
                    for(int c = 0;c<outputCost.PeriodicTotalCost.Length;c++)
                    {
                        outputCost.PeriodicTotalCost[c] += this[i].OutputCost.PeriodicTotalCost[c];
                    }
                    for (int c = 0; c < outputCost.HourCostForWorkHours.Length; c++)
                    {
                        outputCost.HourCostForWorkHours[c] += this[i].OutputCost.HourCostForWorkHours[c];
                    }
                    for (int c = 0; c < outputCost.HourCostForDieselHours.Length; c++)
                    {
                        outputCost.HourCostForDieselHours[c] += this[i].OutputCost.HourCostForDieselHours[c];
                    }
                    for (int c = 0; c < outputCost.HourCostForPercussionHours.Length; c++)
                    {
                        outputCost.HourCostForPercussionHours[c] += this[i].OutputCost.HourCostForPercussionHours[c];
                    }
                }
            }
        }
        /// <summary>
        /// Recalculates each vehicle's costs and adds only the operator cost onto the current
        /// outputCost. The totals are not reset first, so the result builds on whatever an earlier
        /// CalculateOutputCosts or a load left there.
        /// </summary>
        public void CalculateOutputCostsForResources(DateTime start, DateTime end,
            ReportLengthEnum reportLength, GraphicShiftSchedule shift, int resourcePoolGUID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].CalculateOutputCosts(start, end, reportLength, m_ShiftsPerWeek, m_HoursPerShift);
                outputCost.OperatorCost += this[i].OutputCost.OperatorCost;
            }
        }
        #region ISimStat
        /// <summary>
        /// First vehicle whose TypeGUID matches, or null. Several vehicles may share one type GUID,
        /// in which case only the earliest is returned.
        /// </summary>
        public GraphicVehicle FindVehicleWithTypeGuid(Guid guid)
        {
            int i = 0;
            while (i < this.Count && this[i].TypeGUID != guid)
                i++;
            if (i < this.Count)
                return this[i];
            // No vehicle was found, return null
            return null;
        }
        /// <summary>
        /// First vehicle whose UniqueGuid matches, or null.
        /// </summary>
        public GraphicVehicle FindVehicleWithUniqueGuid(Guid guid)
        {
            int i = 0;
            while (i < this.Count && this[i].UniqueGuid != guid)
                i++;
            if (i < this.Count)
                return this[i];
            // No vehicle was found, return null
            return null;
        }
        #endregion
        // This function is called when the translator is loaded, it copies information from
        // other verisons of the vehicle to this list. Which verisons is defined by the typeguid
        public int UpdateVehiclesFromOtherVehicles(GraphicVehicleList list)
        {
            // Every pair with equal TypeGUID counts as one update. So if two vehicles here share a
            // type GUID that appears once in list, both are updated and 2 is returned. If one
            // vehicle matches two entries, it is updated twice and the later entry is applied
            // last.
            int j;
            int count = 0; // Also returns the number of vehicles which was updated
            try
            {
                for (int i = 0; i < this.Count; i++)
                {
                    for (j = 0; j < list.Count; j++)
                    {
                        if (list[j].TypeGUID == this[i].TypeGUID)
                        {
                            this[i].UpdateFromOtherVehicle(list[j]);
                            count++;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // An exception ends both loops; the count of updates made so far is still
                // returned.
                Console.WriteLine(Ex.Message);
            }
            return count;
        }
        /// <summary>
        /// Hands the same material list to every vehicle, inactive ones included.
        /// </summary>
        public void UpdateMaterials(GraphicMaterialList list)
        {
            for (int i = 0; i < this.Count; i++)
                this[i].MaterialListChange(list);
        }
        /// <summary>
        /// Collects every problem into Error and returns true only when Error stays empty. The
        /// stages run in order: weekly shift hours under easy scheduling, then each active
        /// vehicle's own check, then, in advanced mode with a layout, the cement station and
        /// section activity checks. Messages are concatenated in the order found.
        /// </summary>
        public bool Verify(out string Error)
        {
            Error = "";
            string tmpError = "";

            if (DataStorage.Instance.Settings.UseEasyShiftScheduling)
            {
                // For example, 8 hours times 20 shifts is 160 and passes, while 9 times 20 is 180
                // and fails.
                double hoursPerWeek = this.m_HoursPerShift * this.m_ShiftsPerWeek;
                if (hoursPerWeek < 0 || hoursPerWeek > 168)
                {
                    Error = "Shift information for easy setup error: Total number of hours must be between 0 and 168!";
                }
            }

			for (int i = 0; i < this.Count; i++)
            {
                // Ignore non calculated vehicles
                if (!this[i].Active)
                    continue;
				
                // Each vehicle's message is appended as it comes, with no separator added here.
                if (!this[i].Verify(GraphicVehicle.VerifyTypeEnum.General, out tmpError))
                    Error += tmpError;
            }

            // The layout checks run only when nothing has failed so far and a layout exists, so
            // earlier vehicle errors are reported on their own.
            if (!DataStorage.Instance.RunInEasyMode && Error == "" && DataStorage.Instance.Layout != null)
            {
                // Check so that the location for cement supply station exist if concrete machines exist
                GraphicVehicle[] vehArr = this.FindVehicles(MineVehicle.VehicleTypeEnum.ConcreteVehicle);
                if (vehArr != null)
                {
                    for (int i = 0; i < vehArr.Length; i++)
                    {
                        GraphicConcreteVehicle v = ((GraphicConcreteVehicle)vehArr[i]);
                        // Only the first concrete vehicle with limited capacity matters. The loop
                        // breaks after it whether or not the station exists, so this message is
                        // added at most once; vehicles with unlimited capacity need no station.
                        if (!v.UnlimitedCapacity)
                        {
                            // Make sure the location exist
                            if (DataStorage.Instance.Layout.FindLocation(typeof(GraphicCementStation)) == null)
                            {
                                Error += string.Format("At least 1 concrete vehicle exist that require a cement station to be present. No such location exist though!\n");
                            }
                            break;
                        }
                    }
                }
                // The section checks below are skipped when the cement station check has already
                // failed.
                if (Error == "")
                {
                    ArrayList locList = DataStorage.Instance.Layout.GetObjects();
                    ArrayList sectionList = DataStorage.Instance.Layout.GetSections();

                    GraphicSection s = null;
                    ActivityList actCycle = null;
                    BaseGraphicLocation l = null;

                    bool hasLocationToReceiveRock = false;
                    int errorCount = 0;
                    if (locList != null)
                    {
                        // Any one location able to receive rock is enough; the flag is only read
                        // after the section scan.
                        for (int i = 0; errorCount < 10 && i < locList.Count; i++)
                        {
                            l = (BaseGraphicLocation)locList[i];
                            if (l.CanRecieveRock)
                                hasLocationToReceiveRock = true;
                        }
                    }
                    bool hasTransport = false;
                    if (sectionList != null)
                    {
                        try
                        {
                            IActivity a = null;
                            ActivityTypeEnum simType = DataStorage.Instance.Settings.SimulationType;
                            // Go through all sections and make sure no errors exist, 
                            //break when errors found is more then 5
                            for (int i = 0; errorCount < 10 && i < sectionList.Count; i++)
                            {
                                // The loop stops once ten activity or section errors have been
                                // counted, and it skips disabled and non-development sections.
                                s = (GraphicSection)sectionList[i];

                                if (s.Disabled)
                                    continue;
                                if (!s.DevelopmentSection)
                                    continue;
                                // When the run does not go until finished, a section that uses a
                                // start date after the simulation end date is skipped.
                                if (!Simulator.Instance.SimulateUntilFinished)
                                {
                                    if (s.UseStartdate && s.StartDate > Simulator.Instance.SimulationEndDate)
                                        continue;
                                }
                                actCycle = s.ActivityCycle;
                                if (actCycle != null)
                                {
                                    for (int j = 0; j < actCycle.Count; j++)
                                    {
                                        a = actCycle[j];
                                        // Ignore some activities
                                        if (simType != ActivityTypeEnum.FOREPOLING && simType == a.Type)
                                        {
                                            // Skips an activity whose type equals the current
                                            // simulation type, unless that type is FOREPOLING. A
                                            // skipped activity is neither verified nor counted as
                                            // transport.
                                            continue;
                                        }
                                        // Makre sure we have any way of transporting from the face
                                        if (a.Type == ActivityTypeEnum.TRAMMING && a.TransportDestinationMustExist)
                                        {
                                            // Any tramming activity that needs a destination makes
                                            // a rock-receiving location mandatory further down.
                                            hasTransport = true;
                                        }
                                        if (!a.Verify(out tmpError))
                                        {
                                            // Each failing activity adds one line naming the
                                            // section and activity, plus one to errorCount.
                                            Error += string.Format("At {0}: Activity {1} error;{2}\n", s.description, a.ActivityName, tmpError);
                                            errorCount++;
                                        }
                                    }
                                    // Now check that there is any vehicle that can perform all these activitys in the end
                                    if (!CheckActivityCycle4Vehicle(s.Area, actCycle, out tmpError))
                                    {
                                        // One error per section whose cycle has an activity that
                                        // no active vehicle can perform.
                                        Error += string.Format("{0} At section {1}\n", tmpError, s.description);
                                        errorCount++;
                                    }
                                }
                            }
                        }
                        catch (Exception Ex)
                        {
                            // An exception ends the section scan but keeps the messages already
                            // collected; the rock-receiving check still runs.
                            System.Console.WriteLine(Ex.Message);
                        }
                    }
                    if (!hasLocationToReceiveRock)
                    {
                        // With no tramming activity that requires a destination, a layout without
                        // any rock-receiving location still passes.
                        if(hasTransport)
                        {
                            Error += "No location exist in the layout. At least one must be placed in the layout!\n";
                        }
                    }
                }
            }

            // An empty Error is the only success condition, whichever stage added a message.
            if (Error != "")
                return false;
            return true;
        }
        /// <summary>
        /// Each vehicle gets the new face profile list with true as the second argument.
        /// </summary>
        public void UpdateFaceProfiles(GraphicFaceProfileList list)
        {
            for (int i = 0; i < Count; i++)
                this[i].FaceProfileListChange(list, true);
        }
        /// <summary>
        /// Only the vehicles are converted. outputCost keeps its current values until
        /// CalculateOutputCosts runs again.
        /// </summary>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            for (int i = 0; i < Count; i++)
                this[i].ConvertCosts(factor, oldCurrency, newCurrency);
        }
        /// <summary>
        /// A null array changes nothing. Otherwise every value must be at least the one before it,
        /// and the first at least -1 because lastVal starts there. For example, [0, 5, 5, 10]
        /// passes, while [0, 10, 5] throws at 5 before any vehicle is touched. The same array then
        /// goes to every loader and truck and to the static limits.
        /// </summary>
        public void SetSpeedGradeLimits(double[] gradeLimits)
        {
            if (gradeLimits != null)
            {
                double lastVal = -1;
                for (int i = 0; i < gradeLimits.Length; i++)
                {
                    if (gradeLimits[i] < lastVal)
                        throw new Exception("Each grade limit must be greater than the precieding one!");
                    lastVal = gradeLimits[i];
                }

                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Type == MineVehicle.VehicleTypeEnum.LoaderVehicle)
                        ((GraphicLoaderVehicle)this[i]).SetSpeedGradeLimits(gradeLimits);
                    if (this[i].Type == MineVehicle.VehicleTypeEnum.TruckVehicle)
                        ((GraphicTruckVehicle)this[i]).SetSpeedGradeLimits(gradeLimits);
                }

                // Save the grade limits in Vehicle
                LoaderVehicle.GradeLimits = gradeLimits;
                // The static fields hold the same array reference that was passed in, not a copy.
                TruckVehicle.GradeLimits = gradeLimits;
            }
        }
        /// <summary>
        /// Only trucks and loaders compute cycle times; every other type falls through the switch
        /// untouched. All of them get the same list of output-layout locations.
        /// </summary>
        public void CalculateCycleTimes()
        {
            // Locations that calculations should occur to and from
            List<BaseGraphicLocation> locList = DataStorage.Instance.OutputLayout.FindLocations(
                new LocationEnum[] { LocationEnum.BTP, LocationEnum.LoadingBay1, LocationEnum.LoadingBay2,
                LocationEnum.ProductionAdvanced, LocationEnum.ProductionEasy,
                LocationEnum.SpecialPass, LocationEnum.Tent});

            for (int i = 0; i < this.Count; i++)
            {
                switch (this[i].Type)
                {
                    case MineVehicle.VehicleTypeEnum.TruckVehicle:
                        {
                            GraphicTruckVehicle v = (GraphicTruckVehicle)this[i];
                            v.CalculateCycleTimes(locList);
                            break;
                        }
                    case MineVehicle.VehicleTypeEnum.LoaderVehicle:
                        {
                            GraphicLoaderVehicle v = (GraphicLoaderVehicle)this[i];
                            v.CalculateCycleTimes(locList);
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Clears the schedule GUID of any vehicle whose schedule is no longer in list and leaves
        /// vehicles without a schedule alone. For example, an empty list clears every assigned
        /// schedule.
        /// </summary>
        public void UpdateShiftSchedules(GraphicShiftScheduleList list)
        {
            for (int i = 0; i < this.Count; i++)
            {
                Guid scheduleGUID = this[i].ShiftScheduleGUID;
                if (!scheduleGUID.Equals(Guid.Empty))
                {
                    int c = 0;
                    while (c < list.Count && !this[i].ShiftScheduleGUID.Equals(list[c].GUID)) c++;
                    // If not found then clear the schedule guid of this vehicle
                    if(c >= list.Count)
                        this[i].ShiftScheduleGUID = Guid.Empty;
                }
            }
        }
        /// <summary>
        /// Forwards the face's ID, GUID and flag to every vehicle unchanged.
        /// </summary>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);
            }
        }
        /// <summary>
        /// Every vehicle gets a fresh ID, so IDs stored elsewhere no longer find their vehicles
        /// through FindVehicle.
        /// </summary>
        public void RecreateVehicleIDs()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].GenerateNewID();
            }
        }
        /// <summary>
        /// Setting true attaches this list's handlers to static events, and setting false detaches
        /// them. Static events keep the list reachable until it is detached. The value != events
        /// guard stops repeated sets from stacking handlers. Each -= with a fresh delegate removes
        /// one matching subscription, because delegates compare equal by target and method.
        /// </summary>
        public bool Events
        {
            get { return events; }
            set
            {
                if (value != events)
                {
                    if (value)
                    {
                        DataStorage.FaceProfileListChangedEvent += new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        GraphicFaceProfileList.FaceProfileAddedEvent += new GraphicFaceProfileList.FaceProfileDelegate(FaceProfileList_FaceProfileAddedEvent);
                        GraphicFaceProfileList.FaceProfileRemovedEvent += new GraphicFaceProfileList.FaceProfileDelegate(FaceProfileList_FaceProfileRemovedEvent);
                        DataStorage.FaceProfileListChangedEvent += new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        DataStorage.MaterialListChangedEvent += new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
                        GlobalSettings.SimulationTypeChangedEvent += new GlobalSettings.SimulationTypeDelegate(GlobalSettings_SimulationTypeChangedEvent);
                        DataStorage.ResourcePoolListChangedEvent += new DataStorage.ResourcePoolListChangedDelegate(DataStorage_ResourcePoolListChangedEvent);
                    }
                    else
                    {
                        DataStorage.FaceProfileListChangedEvent -= new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        GraphicFaceProfileList.FaceProfileAddedEvent -= new GraphicFaceProfileList.FaceProfileDelegate(FaceProfileList_FaceProfileAddedEvent);
                        GraphicFaceProfileList.FaceProfileRemovedEvent -= new GraphicFaceProfileList.FaceProfileDelegate(FaceProfileList_FaceProfileRemovedEvent);
                        DataStorage.MaterialListChangedEvent -= new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
                        DataStorage.FaceProfileListChangedEvent -= new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        GlobalSettings.SimulationTypeChangedEvent -= new GlobalSettings.SimulationTypeDelegate(GlobalSettings_SimulationTypeChangedEvent);
                        DataStorage.ResourcePoolListChangedEvent -= new DataStorage.ResourcePoolListChangedDelegate(DataStorage_ResourcePoolListChangedEvent);
                    }
                    events = value;
                }
            }
        }
        /// <summary>
        /// Attaches or detaches only the material handler. It does nothing while Events is true,
        /// since Events already handles material changes.
        /// </summary>
        public bool MaterialsEvents
        {
            get { return materialsEvents; }
            set
            {
                if (value != materialsEvents && !events)
                {
                    if (value)
                    {
                        DataStorage.MaterialListChangedEvent += new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
                    }
                    else
                    {
                        DataStorage.MaterialListChangedEvent -= new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
                    }
                    materialsEvents = value;
                }
            }
        }
        #region Events
        /// <summary>
        /// Every vehicle receives the added face object with true.
        /// </summary>
        void FaceProfileList_FaceProfileAddedEvent(GraphicFaceProfile face)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].ChangeFaceProfiles(face, true);
            }
        }
        /// <summary>
        /// Removal passes only the face's ID with false, so vehicles drop it by ID.
        /// </summary>
        void FaceProfileList_FaceProfileRemovedEvent(GraphicFaceProfile face)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].ChangeFaceProfiles(face.ID, false);
            }
        }
        /// <summary>
        /// Pushes the new material list to every vehicle.
        /// </summary>
        void DataStorage_MaterialListChangedEvent(GraphicMaterialList list)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].MaterialListChange(list);
            }
        }
        /// <summary>
        /// Used to trigger hiding/unhiding certain vehicles
        /// depending on what simulation type is selected
        /// </summary>
        /// <param name="newSimulationType"></param>
        void GlobalSettings_SimulationTypeChangedEvent(ActivityTypeEnum newSimulationType)
        {
            // When settings allow a single type, every active vehicle of another type is
            // deactivated. Nothing is switched back on here, and ALL leaves every vehicle as it
            // is.
            MineVehicle.VehicleTypeEnum vType = DataStorage.Instance.Settings.GetAllowedVehicleType();
            if (vType != MineVehicle.VehicleTypeEnum.ALL)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Type != vType && this[i].Active == true)
                    {
                        this[i].Active = false;
                    }
                }
            }
        }
        /// <summary>
        /// Updates all vehicles first, then raises the static visibility event with null as its
        /// argument.
        /// </summary>
        void DataStorage_FaceProfileListChangedEvent(GraphicFaceProfileList list)
        {
            this.UpdateFaceProfiles(list);
            GraphicVehicle.GenerateVisibleChangedEvent(null);
        }
        /// <summary>
        /// Hands the new resource pool list to every vehicle.
        /// </summary>
        void DataStorage_ResourcePoolListChangedEvent(GraphicResourcePoolList list)
        {
            for(int i = 0;i<Count;i++)
            {
                this[i].ResourcePoolListChange(list);
            }
        }
        #endregion

        /// <summary>
        /// For each activity that needs a vehicle, it checks whether some active vehicle can take
        /// the primary (Pr) role in at least one phase, and, when slaves are needed, the secondary
        /// (Vr) role too. For example, if a primary is found at phase 1 but no secondary,
        /// objectFound is 1 against a need of 2, and a missing secondary vehicle is reported.
        /// </summary>
        private bool CheckActivityCycle4Vehicle(int Area, ActivityList cycle, out string Error)
        {
            IActivity a = null;
            Error = "";
            for (int i = 0; i < cycle.Count; i++)
            {
                a = cycle[i];
                int phaseCount = a.Phases;
                if (a.VehicleNeeded)
                {
                    /*
                     * Values:
                     * 0: No master vehcile found
                     * 1: Master found but no slave
                     * 2: Both master and slave found
                     */
                    byte objectFound = (byte)0;
                    // The need level rises to 2 when the activity also needs a slave vehicle.
                    byte objectNeeded = (byte)1; // The primary vehicle is always needed

                    // The need is judged only for phase 0 and RockTypeEnum.ALL.
                    if (a.GetIfSlaveVehiclesAreNeeded(0, RockTypeEnum.ALL)) // Check if both is needed, this method will be etter when new files are added
                        objectNeeded = (byte)2;

                    if (a.GetIfMasterVehiclesAreNeeded(0, RockTypeEnum.ALL))
                    {
                        // Make sure a the activity can be performed at any one of its phases
                        for (int phase = 0; phase < phaseCount; phase++)
                        {
                            // The out value from the capability check is not read here.
                            int someInt = 0;
                            foreach (GraphicVehicle v in this)
                            {
                                if (!v.Active)
                                    continue;

                                if (v.CanVehiclePerformActivityAtSection(Area, a, ObjectTypeEnum.Pr, phase, (RockTypeEnum)(-1), out someInt))
                                {
                                    objectFound = (byte)1; // Set the object to found
                                    break;
                                }
                            }

                            // Stop searching the phases once a vehicle was found
                            if (objectFound == (byte)1)
                                phase = phaseCount;
                        }
                    }
                    // The secondary role is searched only once a primary was found, so a missing
                    // primary is reported without a secondary check.
                    if (objectFound != (byte)0 && objectNeeded == (byte)2)
                    {
                        // Repeat for the slave vehicle
                        for (int phase = 0; phase < phaseCount; phase++)
                        {
                            int someInt = 0;
                            foreach (GraphicVehicle v in this)
                            {
                                if (!v.Active)
                                    continue;

                                if (v.CanVehiclePerformActivityAtSection(Area, a, ObjectTypeEnum.Vr, phase, (RockTypeEnum)(-1), out someInt))
                                {
                                    objectFound = (byte)2;
                                    break;
                                }
                            }
                            // Stop searching the phases once a vehicle was found
                            if (objectFound == (byte)2)
                                phase = phaseCount;
                        }
                    }
                    // Only create errors if one of the requirements is not fullfiled
                    if (objectFound < objectNeeded)
                    {
                        string sActivityName = null;
                        // The name comes from the language resource key built from the enum name,
                        // for example Activity_TRAMMING_Name; splitter activities use their own
                        // ActivityName.
                        if (a.Type != ActivityTypeEnum.SplitterActivity) // Hack used if the activity is described with another text in this class.
                            sActivityName = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", a.Type));
                        else
                            sActivityName = a.ActivityName;
                        // Activities with slaves get a message naming the missing role; the others
                        // get a plain one.
                        if (a.GetIfSlaveVehiclesAreNeeded(0, RockTypeEnum.ALL))
                        {
                            switch (objectFound)
                            {
                                case 0:
                                    Error += string.Format("No vehicle can perform the {0} activity! Primary vehicle is missing!",
                                        sActivityName);
                                    break;
                                case 1:
                                    Error += string.Format("Not all vehicles exist that can perform the {0} activity! Secondary vehicle is missing!",
                                        sActivityName);
                                    break;
                            }
                        }
                        else
                        {
                            Error += string.Format("No vehicle can perform the {0} activity!",
                                sActivityName);
                        }
                    }
                }
            } // for i
            if (Error != "")
                return false;
            return true;
        }
        /// <summary>
        /// Tracks whether the full set of event handlers is attached.
        /// </summary>
        private bool events;
        private bool materialsEvents;
        /// <summary>
        /// Null until CalculateOutputCosts runs or a load restores it.
        /// </summary>
        private VehicleOutputCostInfo outputCost;
        #region Simulation information

        /// <summary>
        /// Rejects zero or less but sets no upper bound here; the weekly product is only checked in
        /// Verify under easy scheduling.
        /// </summary>
        public double HoursPerShift
        {
            get { return m_HoursPerShift; }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Hours per shift must be above 0!");
                }
                m_HoursPerShift = value;
            }
        }
        public int ShiftsPerWeek
        {
            get { return m_ShiftsPerWeek; }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Shifts per week must be above 0!");
                }
                m_ShiftsPerWeek = value;
            }
        }
        /// <summary>
        /// Accepts 1 to 100 inclusive, so 0 and 101 both throw.
        /// </summary>
        public int GeneralAvailability
        {
            get { return mGeneralAvailability; }
            set
            {
                if (value < 1 || value > 100)
                {
                    throw new Exception(string.Format("General availability must be between 1 and 100%!"));
                }
                mGeneralAvailability = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the stored instance itself, not a copy; each CalculateOutputCosts call replaces
        /// it.
        /// </summary>
        public VehicleOutputCostInfo OutputCost
        {
            get { return outputCost; }
        }

        #region ISimStat Members

        /// <summary>
        /// The total work hours key sums WorkTime over every vehicle, inactive ones included, and
        /// divides by 3600. For example, 7200 and 5400 seconds give 3.5 hours. Any other GUID is
        /// looked up first as a TypeGUID and then as a UniqueGuid. The matching vehicle answers
        /// with the same atIndex, and null comes back when neither matches.
        /// </summary>
        public object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            string guidStr = treeInfo[atIndex].GUID.ToString();
            switch (guidStr)
            {
                case "3cea6da1-7e77-42bd-b98a-2d19014e410b": // Total work hours (special case)
                    {
                        double workTime = 0;
                        for (int i = 0; i < this.Count; i++)
                        {
                            workTime += this[i].WorkTime;
                        }
                        return workTime / 3600.0d;
                    }
            }
            
            Guid g = new Guid(guidStr);
            int j = 0;
            while (j < this.Count && this[j].TypeGUID != g)
                j++;
            if (j < this.Count)
                return this[j].GetValue(treeInfo, atIndex);
            GraphicVehicle v = FindVehicleWithUniqueGuid(g);
            if (v == null)
                return null;
            return v.GetValue(treeInfo, atIndex);
        }
        /// <summary>
        /// At the end of the path, it lists one category per active vehicle plus the total work
        /// hours variable. Normal reports key the vehicles by TypeGUID and unique reports by
        /// UniqueGuid. Otherwise one path entry is consumed and the matching vehicle builds the
        /// rest; any other report type gets null.
        /// </summary>
        public CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            if (reportType == ReportType.NormalReport)
            {
                if (treeInfo == null || atIndex >= treeInfo.Count)
                {
                    CommonInfoList l = new CommonInfoList();
                    if (this.Count > 0)
                    {
                        for (int i = 0; i < this.Count; i++)
                        {
                            if (this[i].Active)
                            {
                                CommonInfo s = new CommonInfo(
                                    InfoEnum.Category,
                                    string.Format("{0}", this[i].Name),
                                    this[i].TypeGUID);
                                l.Add(s);
                            }
                        }
                    }
                    // Add the total worktime as a special case
                    CommonInfo si = new CommonInfo(
                        CategoryEnum.Packet,
                        InfoEnum.Variable,
                        "Total work hours",
                        new Guid("3cea6da1-7e77-42bd-b98a-2d19014e410b"),
                        DirectionEnum.Forward,
                        null, null, "Hours");
                    l.Add(si);
                    return l;
                }
                // Post-increment reads the current entry and hands the next index to the vehicle.
                // For example, with path [vehicle, variable] and atIndex 0, the vehicle continues
                // at 1.
                Guid g = treeInfo[atIndex++].GUID;
                string guidString = g.ToString();
                switch (guidString)
                {
                    case "3cea6da1-7e77-42bd-b98a-2d19014e410b":
                        {
                            // Total work hours is a leaf with no structure beneath it.
                            return null;
                        }
                }

                g = new Guid(guidString);
                // Vehicles sharing a type GUID resolve to the first of them, so the normal report
                // shows one structure per type GUID.
                GraphicVehicle v = FindVehicleWithTypeGuid(g);
                return v.GetStructure(treeInfo, atIndex, reportType);
            }
            else if (reportType == ReportType.UniqueReport)
            {
                if (treeInfo == null || atIndex >= treeInfo.Count)
                {
                    CommonInfoList l = new CommonInfoList();
                    if (this.Count > 0)
                    {
                        for (int i = 0; i < this.Count; i++)
                        {
                            if (this[i].Active)
                            {
                                CommonInfo s = new CommonInfo(
                                    InfoEnum.Category,
                                    string.Format("{0}", this[i].Name),
                                    this[i].UniqueGuid);
                                l.Add(s);
                            }
                        }
                    }
                    // Add the total worktime as a special case
                    CommonInfo si = new CommonInfo(
                        CategoryEnum.Packet,
                        InfoEnum.Variable,
                        "Total work hours",
                        new Guid("3cea6da1-7e77-42bd-b98a-2d19014e410b"),
                        DirectionEnum.Forward,
                        null, null, "Hours");
                    l.Add(si);
                    return l;
                }
                Guid g = treeInfo[atIndex++].GUID;
                string guidString = g.ToString();
                switch (guidString)
                {
                    case "3cea6da1-7e77-42bd-b98a-2d19014e410b":
                        {
                            return null;
                        }
                }

                g = new Guid(guidString);
                // Unique reports resolve each entry to exactly the vehicle that carries that GUID.
                GraphicVehicle v = FindVehicleWithUniqueGuid(g);
                return v.GetStructure(treeInfo, atIndex, reportType);
            }
            // The update message should handle no structure differently
            return null;
        }
        public void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            // First find the vehicle that owns the var, by the GUID of its entry as in GetValue
            Guid g = treeInfo[atIndex].GUID;
            // Tries the type GUID first and the unique GUID second, the same order as GetValue,
            // and passes the same atIndex on unchanged.
            GraphicVehicle v = FindVehicleWithTypeGuid(g) ?? FindVehicleWithUniqueGuid(g);
            if (treeInfo.Count == 0)
                throw new Exception("No values can be set in this class!");
            v.SetValue(treeInfo, atIndex, Value);
        }

        /// <summary>
        /// Counts every vehicle, active or not.
        /// </summary>
        public int Values
        {
            get { return this.Count; }
        }

        #endregion

    }
}
