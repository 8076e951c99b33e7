/*
 * Turns an editable mine layout into the input for a simulation, and reads simulation results back
 * into it. The layout is a scene graph of sections, which can be split into segments, and of
 * locations placed on vertices. CreateSimLayout first calls createLayout to clone the layout and
 * split it into segments. It then builds one simulation location per enabled vertex and one
 * simulation section per segment, and wires start delays and master/slave dependencies between
 * them. Other methods aggregate mineral amounts and utilization, shorten sections at crossings
 * (production distances), and draw activity bars for a chart. The layout is stored through three
 * paths: a standard formatter, an optimized writer/reader and a database. The static
 * SaveOutputData flag decides on every path whether result data are written or expected. The
 * static CompareID value and the printing fields are shared state that callers must set before
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using Framework.Serialization;
using DriveDevelopment;

using PelviNor;
using SyvoLia.Baseclasses;
using SimCore;
using SimBasics;

namespace SimDataStorage
{
	/// <summary>
	/// Serializable in two ways: through the standard ISerializable pair (GetObjectData and the
	/// protected constructor), and through the optimized owned-data writer/reader
	/// (SerializeOwnedData/DeserializeOwnedData). Both paths store only the layout-specific flags
	/// and outputs; the base class stores the graph, sections and objects.
	/// </summary>
	[Serializable]
	public class GraphicLayout : SceneGraph, ISerializable, IOwnedDataSerializable, IDatabaseStorage
    {
        /// <summary>
        /// Selects which section property UpdateObjects replaces. Each member is handled by exactly
        /// one case of the switch there, and any other value throws.
        /// </summary>
        public enum UpdateEnum
        {
            /// <summary>
            /// Maps to GraphicSection.SpeedLimitUpAndFlat in UpdateObjects.
            /// </summary>
            SpeedUp,
            /// <summary>
            /// Maps to GraphicSection.SpeedLimitDown in UpdateObjects.
            /// </summary>
            SpeedDown,
            /// <summary>
            /// Maps to GraphicSection.RollingResistance in UpdateObjects.
            /// </summary>
            RollingResistance,
            /// <summary>
            /// Maps to GraphicSection.DoubleLanes in UpdateObjects.
            /// </summary>
            DoubleLanes,
            /// <summary>
            /// Maps to GraphicSection.AllowMeetingsBetweenVehicles in UpdateObjects.
            /// </summary>
            AllowToMeet
        }
        /// <summary>
        /// Takes no arguments, so listeners must read the static UniqueConsumablesUsed table
        /// themselves after being called.
        /// </summary>
        public delegate void UniqueConsumablesChangedDelegate();
        /// <summary>
        /// Static, so one subscription covers all layouts. RecalculateUniqueConsumables raises it
        /// after every rebuild. UpdateUniqueConsumables raises it only when an ID enters or leaves
        /// the table, not when a count merely changes.
        /// </summary>
        public static event UniqueConsumablesChangedDelegate UniqueConsumablesEvent;

        /// <summary>
        /// Bar height and gap in pixels for the activity chart. One row takes ActivityHeight +
        /// SpaceBetweenBars, 12 pixels by default. PrintSequence, PrintActivityChart and HitInfo
        /// all use this pitch, so changing one value via SetTotalActivityHeight shifts drawing and
        /// hit-testing together.
        /// </summary>
        private int ActivityHeight=10, SpaceBetweenBars=2;
        /// <summary>
        /// Pixels per hour of the chart's time axis, recomputed in each PrintSequence as bounds
        /// width divided by window hours. For example, 720 pixels over a 24-hour window gives 30.
        /// </summary>
        private double hourSpace = 1;
        /// <summary>
        /// Location IDs read from the "glPD" entry during standard deserialization. The locations
        /// cannot be looked up yet at that point, so SetReferences later turns each ID into an
        /// entry of PossibleDestinations.
        /// </summary>
        int[] IDs;
        /// <summary>
        /// Vertical scroll offset in pixels from the last PrintSequence. HitInfo adds it back to
        /// the mouse y to find the row under the cursor.
        /// </summary>
        private int ScrolledYPos;
        
        // For printing purpose
        ActivityTypeFilterInfo[] Filter;
        /// <summary>
        /// Vehicle ID filter for the chart: -1 disables it. Any value of zero or more hides every
        /// sequence whose PerformedBy list does not contain that ID, and then the vehicle type
        /// filter is ignored.
        /// </summary>
        private int FilterVehicleID = -1;
        /// <summary>
        /// Vehicle type filter, consulted only when FilterVehicleID is negative. NONE disables it.
        /// </summary>
        private SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum FilterVehicleType;
        /// <summary>
        /// Visible time window of the last PrintSequence. HitInfo maps an x coordinate linearly
        /// between these two dates.
        /// </summary>
        System.DateTime StartDate, EndDate;
        /// <summary>
        /// Drawing rectangle of the last PrintSequence. It stays Empty until the first print, and
        /// HitInfo measures x and y against it.
        /// </summary>
        private System.Drawing.Rectangle PrintingBounds = Rectangle.Empty;
        /// <summary>
        /// Rows of the last chart. Row i is drawn from Items[i], and HitInfo indexes the same list,
        /// so both must refer to the same list between calls.
        /// </summary>
        private List<ISequenceStatistics> Items;


        /// <summary>
        /// Locations that can receive material in the simulation result. They are filled by
        /// CopyStatistics, SetReferences, Deserialize or LoadFromDatabase. Every persistence path
        /// stores only their IDs and resolves them with FindLocation, so an ID that no longer
        /// exists becomes a null entry.
        /// </summary>
        public BaseGraphicLocation[] PossibleDestinations;
        /// <summary>
        /// Layout-level result statistics. They are written and read only while SaveOutputData is
        /// true.
        /// </summary>
        public SyvoLia.Baseclasses.StatisticsList StatisticDateStatistics;
        /// <summary>
        /// Distinct activity types seen in the simulation result. CopyStatistics rebuilds it as
        /// fresh objects, and LoadFromDatabase always replaces it when output exists.
        /// </summary>
        public List<ActivityTypeInfo> UniqueActivityTypesPerformed;
        /// <summary>
        /// Shared by all instances and by every persistence path. When true, result data are
        /// written. On reading, the optimized stream and the standard constructor expect result
        /// data only if the flag is also true, because the optimized stream records no marker of
        /// its own for this choice. createLayout sets it to false before cloning so the clone
        /// carries no results.
        /// </summary>
        public static bool SaveOutputData;
        /// <summary>
        /// Locations removed from the destination set in the simulation result. Only version 3 of
        /// the optimized stream stores them, and neither the standard formatter path nor the
        /// database path does.
        /// </summary>
        public BaseGraphicLocation[] RemovedPossibleDestinations;
        /// <summary>
        /// Maps a consumable ID to the number of sections using it. It stays null until
        /// RecalculateUniqueConsumables has run, and UpdateUniqueConsumables adjusts it in place.
        /// </summary>
        public static Hashtable UniqueConsumablesUsed = null;
        /// <summary>
        /// Backing field of Events. Only the property setter subscribes to or unsubscribes from
        /// global events. Deserialize and LoadFromDatabase assign this field directly, so loading
        /// through those paths leaves the handlers unattached even when the stored value is true.
        /// </summary>
        private bool events=false;
        /// <summary>
        /// Holds the section list of the clone that createLayout prepares for the simulation.
        /// </summary>
        private ArrayList SavedSectionList = null;
        /// <summary>
        /// Shared by every instance. Callers set it immediately before each
        /// Preds.Find(PredInfoCompare), because the predicate receives only the list item and reads
        /// the ID to match from here.
        /// </summary>
        internal static int CompareID;
        /// <summary>
        /// True once CalculateProductionDistances has completed. While true, AddSection and Notify
        /// recompute distances for the affected section. ResetProductionLength clears it for the
        /// whole layout.
        /// </summary>
        private bool ProdLengthesCalculated;
        public static bool CopyResultsBackToInputData;

        #region - Construction -
        /// <summary>
        /// Creates an empty layout with Events false, so no global change handlers are attached
        /// until Events is set.
        /// </summary>
        public GraphicLayout()
        {
        }

        /// <summary>
        /// Standard-formatter constructor. The base class restores the scene graph first, so the
        /// layout's own entries are read on top of existing sections and objects. The stored
        /// version number selects one of three formats.
        /// </summary>
        protected GraphicLayout(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetObjectData always writes 2 here. Version 1 comes from streams that stored no
            // layout flags, and version 3 carries an optimized byte payload instead of separate
            // entries.
            int vers = info.GetInt32("glVersion");
            switch (vers)
            {
                // Version 1 stored no event flag, so event handling is switched on by default.
                // This goes through the property and therefore subscribes to the global events.
                case 1:
                {
                    Events = true;
                } break;
                case 2:
                {
                    // Assigning the property rather than the field means a stored true immediately
                    // subscribes this layout to the global change events.
                    Events = info.GetBoolean("glEvents");
                    // GetBoolean throws when an entry is absent. The empty catch lets streams
                    // without these entries load anyway. If the first entry is missing,
                    // SaveOutputData is not read either and keeps whatever value the static flag
                    // already had.
                    try
                    {
                        ProdLengthesCalculated = info.GetBoolean("glProdLength");
                        // SaveOutputData is static, so loading one layout changes the output
                        // setting for every layout in the process.
                        SaveOutputData = info.GetBoolean("glSOD");
                    }
                    catch {}
                    try
                    {
                        // Cleared first so that a failed read leaves no destination IDs for
                        // SetReferences to resolve.
                        IDs = null;
                        if (SaveOutputData == true)
                        {
                            StatisticDateStatistics = (SyvoLia.Baseclasses.StatisticsList)info.GetValue("glSDS",typeof(SyvoLia.Baseclasses.StatisticsList));
                            UniqueActivityTypesPerformed = (List<ActivityTypeInfo>)info.GetValue("glUAT", typeof(List<ActivityTypeInfo>));
                            // glPD is written only when destinations existed. If it is absent, the
                            // exception is swallowed after the statistics and activity types have
                            // already been assigned, and IDs stays null.
                            IDs = (int[])info.GetValue("glPD", typeof(int[]));
                        }
                    }
                    catch {}
                } break;
                // Version 3 wraps the optimized format in one byte array. It is decoded by the
                // same Deserialize used by DeserializeOwnedData, so both paths share one reader.
                case 3:
                {
                    byte[] data;

                    // The using block disposes the reader once Deserialize returns or throws.
                    data = (byte[])info.GetValue("glData",typeof(byte[]));
                    using (SerializationReader reader = new SerializationReader(data))
                        Deserialize(reader, null);
                } break;
                // Any other stored version aborts deserialization of the whole object.
                default: throw new Exception("Not supported version for graphic layout class!");
            }
        }
        #endregion

        #region - Save -
        /// <summary>
        /// Base data go first. The version written is always 2, which the protected constructor
        /// reads key by key.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Version 2 records the event and distance flags together with the static output flag,
            // so the reading constructor can decide whether to look for output entries.
            info.AddValue("glVersion", 2);
            info.AddValue("glEvents", events);
            info.AddValue("glProdLength", ProdLengthesCalculated);
            info.AddValue("glSOD", SaveOutputData);
            // Outputs are added only while the static flag is set, so a layout cloned after
            // createLayout cleared the flag carries no result data.
            if (SaveOutputData==true)
            {
                info.AddValue("glSDS", this.StatisticDateStatistics);
                if (PossibleDestinations == null)
                {
                    // A zero count is written when there are no destinations, and in that case no
                    // "glPD" array follows.
                    info.AddValue("glPDL", 0);
                }
                else
                {
                    info.AddValue("glPDL", PossibleDestinations.Length);
                    // Only IDs are stored, not the location objects. The reader resolves them
                    // again through SetReferences after the graph is rebuilt. This local array
                    // hides the IDs field.
                    int[] IDs = new int[PossibleDestinations.Length];
                    for (int i = 0; i < PossibleDestinations.Length; i++)
                    {
                        IDs[i] = PossibleDestinations[i].ID;
                    }
                    info.AddValue("glPD", IDs);
                }
                info.AddValue("glUAT", this.UniqueActivityTypesPerformed);
            }
        }
        #endregion

        #region - Section info -

        #region - Section -
        /// 
        /// This method returns a section with the given name. Null is 
        /// returned if no section with that name exist.
        /// 
        /// The name of the section to find.
        /// A section with the given name. Null is returned if no 
        /// section with that name exist.
        public BaseGraphicSection FindSection(string name)
        {
            // Scans only top-level sections in list order and returns the first whose description
            // equals the name. The comparison is the ordinal, case-sensitive string equality, so
            // with duplicate names the earliest section wins.
            ArrayList sects = GetSections();
            BaseGraphicSection bgs = null;

            for (int i = 0; i < sects.Count; i++)
            {
                bgs = (BaseGraphicSection)sects[i];
                if (bgs.description == name)
                {
                    return bgs;
                }
            }

            return null;
        }
        #endregion

        #region - SubSections -
        /// 
        /// This method returns a sub-section with the given ID. Null is 
        /// returned if no section with that ID exist.
        /// 
        /// The ID of the section to find.
        /// A sectionwith the given ID. Null is returned if no 
        /// section with that ID exist.
        public BaseGraphicSection FindSubSection(int ID)
        {
            // Looks only at segments: each top-level section is asked for its segments and those
            // are compared, so a top-level section whose own ID matches is not returned. Sections
            // are visited in list order, then segments in segment order.
            ArrayList sects = GetSections();
            ArrayList segs = null;
            BaseGraphicSection bgs = null;

            for (int i = 0; i < sects.Count; i++)
            {
                bgs = (BaseGraphicSection)sects[i];
                segs = bgs.GetSegments();
                for (int j = 0; j < segs.Count;j++)
                {
                    bgs = (BaseGraphicSection)segs[j];
                    if (bgs.ID == ID)
                    {
                        return bgs;
                    }
                }
            }

            return null;
        }
        
        /// 
        /// This method returns a sub-section with the given name. Null is 
        /// returned if no section with that name exist.
        /// 
        /// The name of the section to find.
        /// A section with the given name. Null is returned if no 
        /// section with that name exist.
        public BaseGraphicSection FindSubSection(string name)
        {
            // Same walk as the ID overload, but matches a segment's description by ordinal
            // equality. The first segment found in section order wins.
            ArrayList sects = GetSections();
            ArrayList segs = null;
            BaseGraphicSection bgs = null;

            for (int i = 0; i < sects.Count; i++)
            {
                bgs = (BaseGraphicSection)sects[i];
                segs = bgs.GetSegments();
                for (int j = 0; j < segs.Count;j++)
                {
                    bgs = (BaseGraphicSection)segs[j];
                    if (bgs.description == name)
                    {
                        return bgs;
                    }
                }
            }

            return null;
        }

        
        #endregion

        #endregion

        #region - Minerals -
        /// <summary>
        /// Builds one entry per (period, location or segment ID), each holding summed amounts per
        /// mineral. There are two sources. The first is material hauled from locations, through
        /// PopulateMineralsHauled. The second is material moved out of developed segments, taken
        /// from their statistics. mineArea -1 includes all areas and period -1 covers the whole
        /// run. mineAreas returns each contributing area once, in the order first seen.
        /// </summary>
        public List<MineralInfoForLocation> GetMineralAmounts(int mineArea, int period, out List<int> mineAreas)
        {
            // Every location is a candidate. The area and the presence of data decide below which
            // ones contribute.
            List<BaseGraphicLocation> locs = GetLocations();
            List<MineralInfoForLocation> mineralAmountInfo = new List<MineralInfoForLocation>();
            MineralAmountList mineralList;
            MineralInfo miner = null;
            MineralInfoForLocation ma = null;
            MineralStatInfo msi = null;
            MineralInfoForLocation maFind = new MineralInfoForLocation(-1,-1,-1,null);
            double aggregate, periodLength;
            DateTime[] periodDates;

            // Always a new list, so areas from earlier calls never leak into the result.
            mineAreas = new List<int>();

            // start with mineral in hauled dirt
            for (int i = 0; i < locs.Count; i++)
            {
                // Area is compared as an int, so -1 acts as a wildcard only because no real area
                // is expected to be -1.
                if (mineArea == -1 || (int)locs[i].Area == mineArea)
                {
                    // A location contributes only when it has both periodic hauled amounts and a
                    // mineral grade list. Otherwise it is skipped and its area is not reported.
                    if (locs[i].StatisticPeriodicHauledKilos != null && locs[i].MineralAmounts != null)
                    {
                        if (!mineAreas.Contains(locs[i].Area))
                        {
                            mineAreas.Add(locs[i].Area);
                        }
                        // Adds the hauled material of this location into the shared result list.
                        // Entries for the same period and location merge there.
                        PopulateMineralsHauled(locs[i], locs[i].MineralAmounts, locs[i].StatisticPeriodicHauledKilos, mineralAmountInfo, period);
                    }
                }
            }

            // Add mineral in rock
            List<GraphicSection> secList = FindDevelopmentSections();

            // Builds a time window in seconds after the output start. With period -1 it runs from
            // 0 to the full run length. Otherwise it runs from the period start offset to the
            // period end offset. For example, a period starting 2 days and ending 3 days after
            // output start gives 172800 and 259200. The second value is an end offset, not a
            // duration.
            if (period == -1)
            {
                aggregate = 0;
                periodLength = (DataStorage.Instance.OutputSimulationEndDate - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
            }
            else
            {
                // Only the first two entries of the returned dates are used, as the start and end
                // of the period.
                periodDates = DataStorage.Instance.GetPeriodDates(period);
                aggregate = (periodDates[0]-DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
                periodLength = (periodDates[1]-DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
            }
            MineralAmountList mineralList2 = null;
            List<double> amounts = null;
            double amount = 0;

            // FindDevelopmentSections returns null when no segment has been developed, so the loop
            // condition also guards against null.
            for (int i = 0; secList != null && i < secList.Count; i++)
            {
                if (mineArea == -1 || secList[i].Area == mineArea)
                {
                    // Statistics come from the segment itself, but mineral grades come from the
                    // top-level section it belongs to, through Parent. All segments of one section
                    // therefore share the same grades.
                    if (secList[i].StatisticDateStatistics != null && ((GraphicSection)((SegmentedSection)secList[i]).Parent).MineralAmounts != null)
                    {
                        // Asks the segment statistics for the summed transport measurement over
                        // the window, split by the output report length. Position j of the
                        // returned list is used below as the period number of the result entry.
                        amounts = secList[i].StatisticDateStatistics.GetAggregate(aggregate, periodLength, StatisticInfo.StatTypeEnum.HaulSectionMeasurementTransport, 0, GraphicStatisticsList.AggregateTypeEnum.Sum, DataStorage.Instance.OutputReportLength);
                        if (amounts != null)
                        {
                            // An area is reported as soon as aggregates exist, even if all of them
                            // turn out to be zero.
                            if (!mineAreas.Contains(secList[i].Area))
                            {
                                mineAreas.Add(secList[i].Area);
                            }
                            for (int j = 0; j < amounts.Count; j++)
                            {
                                // Report intervals with nothing moved add no entry.
                                if (amounts[j] != 0)
                                {
                                    // Grades of the parent section, re-read for each interval.
                                    mineralList2 = ((GraphicSection)((SegmentedSection)secList[i]).Parent).MineralAmounts;
                                    for (int k = 0; k < mineralList2.Count; k++)
                                    {
                                        amount = mineralList2[k].Amount;

                                        // Minerals with zero or negative grade are ignored and
                                        // create neither a location entry nor a mineral entry.
                                        if (amount > 0)
                                        {
                                            //Find period and loc in the end result.
                                            ma = mineralAmountInfo.Find(delegate(MineralInfoForLocation ma2)
                                                {
                                                    return ma2.Period == j && ma2.LocID == secList[i].ID;
                                                });
                                            if (ma == null)
                                            {
                                                ma = new MineralInfoForLocation(j, secList[i].ID, (int)secList[i].Area, secList[i].description);
                                                mineralAmountInfo.Add(ma);
                                            }

                                            //Find mineral type and add amount
                                            msi = ma.Minerals.Find(delegate(MineralStatInfo m)
                                                {
                                                    return m.MineralID == mineralList2[k].MineralID;
                                                });
                                            if (msi == null)
                                            {
                                                msi = new MineralStatInfo(mineralList2[k].MineralID);
                                                ma.Minerals.Add(msi);
                                            }

                                            // Add amount
                                            miner = DataStorage.Instance.DefinedMinerals.Find(msi.MineralID);
                                            if (miner != null)
                                            {
                                                // The measurement type decides the scale of the
                                                // grade.
                                                switch (miner.MeasurementType)
                                                {
                                                    case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                                        // Weight-per-ton grades multiply the moved amount
                                                        // directly. For example, 1000 moved at grade 3 adds
                                                        // 3000.
                                                        msi.TotalAmountInGrams += amounts[j] * mineralList2[k].Amount;
                                                        break;
                                                    case MineralInfo.MeasurementTypeEnum.Percent:
                                                        // Percent grades are divided by 10 after
                                                        // multiplying. For example, 1000 moved at 2 adds
                                                        // 200.
                                                        msi.TotalAmountInGrams += amounts[j] * mineralList2[k].Amount / 10;
                                                        break;
                                                    // An unknown measurement type throws and aborts the
                                                    // whole call; no partial result is returned.
                                                    default: throw new Exception(string.Format("Invalid measurement type for minerals:{0}", miner.MeasurementType));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The returned list may be empty but is never null.
            return mineralAmountInfo;
        }

        /// <summary>
        /// Adds the hauled material of one location into mineralAmountInfo. Each entry of
        /// amountList is matched against period through ai.Period, but the result entry is keyed by
        /// the entry's position i in the list. Only the first value of each entry's Amount array is
        /// used. A null loc collects into an entry with location ID -1 and no name.
        /// </summary>
        private void PopulateMineralsHauled(BaseGraphicLocation loc, MineralAmountList mineralList, List<AmountInfo> amountList, List<MineralInfoForLocation> mineralAmountInfo, int period)
        {
            AmountInfo ai;
            MineralInfoForLocation ma = null;
            MineralInfo miner = null;
            MineralStatInfo msi = null;
            double amount=0;

            // One pass per recorded amount entry. The grade list is applied to each entry in turn.
            for (int i = 0; i < amountList.Count; i++)
            {
                ai = amountList[i];
                // With period -1 every entry is included. Otherwise only entries whose Period
                // matches are added.
                if (period == -1 || ai.Period == period)
                {
                    for (int j = 0; j < mineralList.Count; j++)
                    {
                        // Grade of the current mineral at this location.
                        amount = mineralList[j].Amount;

                        if (amount > 0)
                        {
                            //Find period and loc in the end result.
                            if (loc == null)
                            {
                                ma = mineralAmountInfo.Find(delegate(MineralInfoForLocation ma2)
                                {
                                    return ma2.Period == i && ma2.LocID == -1;
                                });
                            }
                            else
                            {
                                ma = mineralAmountInfo.Find(delegate(MineralInfoForLocation ma2)
                                {
                                    return ma2.Period == i && ma2.LocID == loc.ID;
                                });
                            }
                            // A missing entry is created with the location's ID, area and
                            // description, or as the anonymous bucket when loc is null.
                            if (ma == null)
                            {
                                if (loc == null)
                                {
                                    ma = new MineralInfoForLocation(i, -1, -1, null);
                                }
                                else
                                {
                                    ma = new MineralInfoForLocation(i, loc.ID, (int)loc.Area, loc.description);
                                }
                                mineralAmountInfo.Add(ma);
                            }

                            //Find mineral type and add amount
                            msi = ma.Minerals.Find(delegate(MineralStatInfo m)
                                {
                                    return m.MineralID == mineralList[j].MineralID;
                                });
                            if (msi == null)
                            {
                                msi = new MineralStatInfo(mineralList[j].MineralID);
                                ma.Minerals.Add(msi);
                            }

                            // Add amount
                            miner = DataStorage.Instance.DefinedMinerals.Find(msi.MineralID);
                            if (miner != null)
                            {
                                switch (miner.MeasurementType)
                                {
                                    case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                        // Weight-per-ton: first amount times grade. For example,
                                        // 500 at grade 4 adds 2000.
                                        msi.TotalAmountInGrams += amountList[i].Amount[0] * mineralList[j].Amount;
                                        break;
                                    case MineralInfo.MeasurementTypeEnum.Percent:
                                        // Percent grade is divided by 10. For example, 500 at 3
                                        // adds 150.
                                        msi.TotalAmountInGrams += amountList[i].Amount[0] * mineralList[j].Amount / 10;
                                        break;
                                    default: throw new Exception(string.Format("Invalid measurement type for minerals:{0}", miner.MeasurementType));
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region - Get Position -

        /**
         * Position management
         * 
         * Responsible for keeping track of an object's positional state.
         *
         * This class does not actually move objects; it only manages position. It
         * also has no knowledge of destinations; all moving that is being done is
         * "undirected".*/
        private class PositionInfo
        {
            /// <summary>
            /// Holds the current vertex and a transform array. SetPosition writes elevation at [0],
            /// heading at [1] and distance into the block at [3], and Travel reads [3] back.
            /// </summary>
            public VectorSpace PositionObject;
            /// <summary>
            /// Straight-line length from the block's start vertex to Direction. Travel compares the
            /// requested distance against what remains of it.
            /// </summary>
            public double BlockLength;
            /// <summary>
            /// Vertex the object is heading toward in the current block, which is also the start of
            /// the next block.
            /// </summary>
            public Vertex Direction;
            /// <summary>
            /// Path returned by Route.shortestPath. Indices advance by 2, so the code uses the even
            /// indices as the vertices along the way.
            /// </summary>
            public Route Route;
            /// <summary>
            /// Index in the route path of the vertex currently held in Direction.
            /// </summary>
            public int direction_index;

            /// <summary>
            /// Each PositionInfo owns a fresh VectorSpace, so concurrent GetPosition calls do not
            /// share a position.
            /// </summary>
            public PositionInfo()
            {
                PositionObject = new VectorSpace();
            }
        }

        /**  * Binds position object to a development section
         * (with temporary position and orientation).*/
        public double[] GetPosition(GraphicSection segment, bool fromStartToEnd, double distance)
        {
            // GetPosition places a temporary position object at one end of the section and moves
            // it distance units along the shortest route to the other end. The graph list of the
            // section supplies the endpoints as its first and last elements.
            ArrayList graph_points = segment.GetGraph();

            Vertex start = null;
            Vertex end = null;

            // fromStartToEnd picks which end is the origin. Reversing swaps first and last, so the
            // distance is always measured from the chosen origin.
            if (fromStartToEnd)
            {
                start = (Vertex)graph_points[0];
                end = (Vertex)graph_points[graph_points.Count - 1];

            }
            else
            {
                start = (Vertex)graph_points[graph_points.Count - 1];
                end = (Vertex)graph_points[0];

            }
            Route route = null;
            PositionInfo pi = new PositionInfo();
            // InitRoute returns null both when no path exists and when the path has fewer than 3
            // entries, so such sections yield null here.
            route = this.InitRoute(pi,start, end);
            if (route == null)
            {
                return null;
            }

            // A distance of zero or less leaves the object at the origin. A positive distance is
            // covered by one Travel call that recurses block by block.
            if (distance > 0)
            {
                double travelled = 0;
                this.Travel(pi, distance - travelled);
                travelled = distance;
            }

            // Returns the coordinate array of the vertex reported by the position object, after
            // the move.
            return pi.PositionObject.GetPosition().coord;
        }

        /* (re)calculates shortest route from origin to destination.
         * 
         * Sets Position object in motion towards origin, or if origin is an direct
         * descendant of the destination, sets it close to destination.
         *
         * Returns Route (or null) */
        private Route InitRoute(PositionInfo pi, Vertex origin, Vertex destination)
        {
            // Computes the shortest path, then prepares the position object for Travel.
            pi.Route = Route.shortestPath(origin, destination);
            // With no path, only a console message is written and the null route is returned to
            // the caller.
            if (pi.Route == null)
            {
                Console.WriteLine("Unable to find a path leading from " + origin.handle +
                                   " to " + destination.handle + ".");
            }
            else if (pi.Route.path.Length < 3)
            {
                this.ReachDestination(origin, pi.PositionObject);
                pi.Route = null;
            }
            else
            {
                // Index 2 is the first vertex after the origin, so the first block runs from
                // origin to it, starting at distance 0.
                pi.direction_index = 2;
                this.SetPosition(pi, origin, (Vertex)pi.Route.path[pi.direction_index], 0);
            }
            return pi.Route;
        }

        /* Position destination, with undefined orientation.*/
        private void ReachDestination(Vertex destination, VectorSpace positionObject)
        {
            // Places the object on the given vertex and then calls the numeric SetPosition
            // overload with 0. No heading or elevation is computed here.
            VectorSpace teleporter = positionObject;
            teleporter.SetPosition(destination);
            teleporter.SetPosition(0);
        }

        /* Sets position, moving in direction, from base_pos, distance units*/
        private void SetPosition(PositionInfo pi, Vertex base_pos, Vertex direction, double distance)
        {
            // Starts a new block at base_pos heading toward direction. It records the block length
            // and writes the orientation into the transform array of the position object.
            VectorTransforms LOP = VectorSpace.linearAlgebra();
            // Direction is stored first because Travel interpolates toward it.
            pi.Direction = direction;

            VectorSpace pos = pi.PositionObject;
            pos.SetPosition(base_pos);
            double[] foo = pos.GetTransform();
            // Index 3 is the distance already covered in this block, and Travel reads it back.
            foo[3] = distance;
            // Vector from the block start to its end. Its length becomes BlockLength.
            double[] direction_vector = LOP.Sub(direction.coord, base_pos.coord);
            // Euclidean length of the block. For example, from (0,0,0) to (3,4,0) it is 5.
            pi.BlockLength = LOP.Abs(direction_vector);
            double[] xy_plane = { direction_vector[0],
                                      direction_vector[1],
                                      0 };
            // Elevation is 90 degrees minus the angle to the z-axis, so a horizontal block gives 0
            // and a vertical one gives 90.
            foo[0] = 90 - LOP.Degree(LOP.Angle(direction_vector, VectorSpace.z_axis));
            // Heading is the angle of the horizontal projection to the x-axis, which alone only
            // covers 0 to 180 degrees.
            foo[1] = LOP.Degree(LOP.Angle(xy_plane, VectorSpace.x_axis));
            // A negative y flips the heading to 360 minus the angle, giving a full 0 to 360 range.
            // For example, direction (1,-1,0) gives 45 and then 315.
            if (direction_vector[1] < 0)
                foo[1] = 360 - foo[1];

        }

        /* Travels for 'distance' meters, from current position of position object,
         * along its route, adjusting orientation on the way.
         *
         * Returns true when the distance ends within the current block. */
        private bool Travel(PositionInfo pi, double distance)
        {
            // Travel moves within the current block when the distance fits. Otherwise it starts
            // the next block two path indices on and recurses with the leftover distance.
            VectorSpace pos = pi.PositionObject;
            Vertex where = pos.GetPosition();
            double[] step = pos.GetTransform();
            // Distance already covered in this block, taken from the transform array written by
            // SetPosition.
            double last_distance = step[3];
            // What is left of the current block. For example, a 10-unit block with 4 covered
            // leaves 6.
            double remaining = pi.BlockLength - last_distance;

            // The distance fits inside the current block, so only an interpolated point is needed.
            if (distance <= remaining)
            {
                VectorTransforms LOP = new VectorTransforms();
                // The new point lies between the current position and Direction at the fraction
                // (covered + distance) / remaining.
                double[] destination = LOP.CentrePoint(pos.GetPosition().coord,
                                                        pi.Direction.coord,
                                                        (last_distance + distance) / remaining);
                // The interpolated point becomes the new position. True tells the caller the
                // distance ended inside this block.
                pos.SetPosition(new Vertex(destination));
                return true;
            }

            Vertex next_direction = null;
            // The next target vertex is two entries further along the path.
            int index = pi.direction_index + 2;
            if (index < pi.Route.path.Length)
            {
                next_direction = (Vertex)pi.Route.path[index];
            }
            else
            {
                next_direction = (Vertex)pi.Route.path[pi.Route.path.Length - 1];
                remaining = distance;
                return false;
            }

            // The next block starts at the previous target vertex, with its distance reset to 0.
            this.SetPosition(pi, pi.Direction, next_direction, 0);
            pi.direction_index = index;
            // Recurses with what is left after using up the old block. For example, block 10 with
            // nothing covered and distance 25 continues with 15.
            return Travel(pi, distance - remaining);
        }

        #endregion

        #region - GetNearestElement -
        /// <summary>
        /// Thin public wrapper around the base search for the scene element nearest to the
        /// coordinate within radius.
        /// </summary>
        public object GetNearestElement(double[] coord, double radius)
        {
            return base.GetNearestSceneElement(coord, radius);
        }

        /// <summary>
        /// Integer overload of FindSection: top-level sections only, first matching ID in list
        /// order. Segment IDs are not searched; FindSubSection covers those.
        /// </summary>
        public BaseGraphicSection FindSection(int ID)
        {
            ArrayList sects = GetSections();
            BaseGraphicSection bgs = null;

            for (int i = 0; i < sects.Count; i++)
            {
                bgs = (BaseGraphicSection)sects[i];
                if (bgs.ID == ID)
                {
                    return bgs;
                }
            }
            return null;
        }

        #endregion

        #region - Loads -

        /// <summary>
        /// Linear scan of the scene objects, each cast to BaseGraphicLocation. Any object of
        /// another type makes the cast throw. The first location with the ID is returned.
        /// </summary>
        public BaseGraphicLocation FindLocation(int ID)
        {
            ArrayList objs = GetObjects();
            BaseGraphicLocation gl = null;

            for (int i = 0; i < objs.Count;i++)
            {
                gl = (BaseGraphicLocation)objs[i];
                if (gl.ID == ID)
                {
                    return gl;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the exact runtime type through GetType, so a subclass of locationType does not
        /// match. Returns the first hit.
        /// </summary>
        public BaseGraphicLocation FindLocation(Type locationType)
        {
            ArrayList objs = GetObjects();
            BaseGraphicLocation gl = null;
            for (int i = 0; i < objs.Count;i++)
            {
                gl = (BaseGraphicLocation)objs[i];
                // Exact type comparison, as described for this overload.
                if (gl.GetType() == locationType)
                {
                    return gl;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by description with ordinal equality, using the typed list from GetLocations.
        /// The first hit wins.
        /// </summary>
        public BaseGraphicLocation FindLocation(string locName)
        {
            List<BaseGraphicLocation> LocArray = GetLocations();

            for (int i = 0; i < LocArray.Count;i++)
            {
                // Ordinal, case-sensitive comparison of the location description.
                if (LocArray[i].description == locName)
                {
                    return LocArray[i];
                }
            }

            return null;


        }


        /// <summary>
        /// Builds the simulation layout in stages. createLayout clones this layout and splits it
        /// into segments. A simulation location is created at every enabled vertex, and a
        /// simulation section for every segment between its two end locations. Segments of delayed
        /// development sections are grouped, and dependency links are wired first for sections and
        /// then for locations. Finally this layout's original section list is restored. Errors in
        /// the two try blocks are collected into error instead of thrown. The return value is true
        /// only when error stays empty.
        /// </summary>
        public bool CreateSimLayout(SimBasics.StepDelegate stepCallback, out string error)
        {
            // Starts empty. Success is judged at the end only by whether anything was appended.
            error = "";
            // A fresh table for each run. It records the simulation location ID against the vertex
            // ID for every location that is not of the ProductionAdvanced type.
            DataStorage.Instance.LocationTable = new LookupTable();
            ArrayList originalSections;
            // The clone with segments becomes the global simulation layout. originalSections
            // receives its segmented section list, which is later put on this layout while
            // dependencies are resolved.
            DataStorage.Instance.SimLayout = this.createLayout(out originalSections);
            // The simulation layout object is taken from the global collection and emptied, so
            // nothing from an earlier run survives.
            MineLayout sim = (MineLayout)SimCore.CBaseLayoutCollection.Instance.CurrentLayout;
            SyvoLia.Baseclasses.BaseLocation ml=null;
            // Clears the simulation layout before any location or section is added to it.
            sim.ClearAll();

            #region - Create sim locations -

            // Keeps the link from vertex to simulation location used when sections look up their
            // endpoints.
            SimLayout SLI = new SimLayout(sim);

            PelviNor.VectorTransforms lop = new PelviNor.VectorTransforms();
            ArrayList V = DataStorage.Instance.SimLayout.GetObjects();
            int i;
            for (i = 0; i < V.Count; i++)
            {
                BaseGraphicLocation vertex = (BaseGraphicLocation)V[i];
                // Vertices whose position is disabled get no simulation location. A section ending
                // on one would then find no location at that end.
                if (vertex.GetSpace().GetPosition().isDisabled() == false)
                {
                    SyvoLia.Baseclasses.BaseLocation sbl =  vertex.CreateSimLocation();
                    // Each location is registered at its vertex so that section endpoints can find
                    // it by vertex.
                    SLI.setLocationAt(vertex.GetSpace().GetPosition(), sbl);
                }
            }

            SLI.getLocations();

            #endregion

            #region - Create sim sections -

            // Vd holds the flat list of segments that createLayout put on the clone, not top-level
            // sections.
            ArrayList Vd = DataStorage.Instance.SimLayout.GetSections();
            ArrayList Vd2 = DataStorage.Instance.Layout.GetSections();
            GraphicSection secOrg = null;
            // maxCount also drives the final progress step after the loop.
            int maxCount = Vd.Count;
            int stepCount = 0;
            GraphicSection section = null;

            try
            {
                for (i = 0; i < maxCount; i++)
                {
                    // Progress is reported once per 100 segments, as step 3 + i/100. For example,
                    // i = 200 reports step 5. Step 0 of each hundred is skipped because i > 0 is
                    // required.
                    if (i % 100 == 0 && i > 0 && stepCallback != null)
                    {
                        stepCallback(0, 3 + (i / 100), "Generating simulation layout...");
                    }
                    secOrg = (GraphicSection)Vd[i];
                    // Each segment's Parent is the top-level section that actually creates the
                    // simulation section. Settings are copied in both directions between the two
                    // below.
                    section = (GraphicSection)((SegmentedSection)(GraphicSection)Vd[i]).Parent;
                    // Keeps the parent's own ID so it can be restored after the parent temporarily
                    // takes the segment's ID.
                    stepCount = section.ID;

                    // The parent borrows the segment's ID so the simulation section it creates
                    // carries the segment ID.
                    section.ResetID(secOrg.ID);
                    // The simulation length is the segment length, not the length of the whole
                    // section.
                    section.LengthForSimulation = secOrg.length;
                    // Zero-length segments are given 0.1 so the simulation never receives a
                    // section of length zero.
                    if (section.LengthForSimulation == 0)
                    {
                        section.LengthForSimulation = 0.1;
                    }
                    // With several segments the segment's own name is kept as the original name. A
                    // single-segment section keeps the parent's name.
                    if (section.SegmentCount > 1)
                    {
                        section.OriginalName = secOrg.description;
                    }
                    else
                    {
                        section.OriginalName = section.description;
                    }
                    // Development settings flow from the segment into the parent before the parent
                    // builds the simulation section.
                    secOrg.DevelopmentSection = section.DevelopmentSection;
                    if (section.DevelopmentSection == true)
                    {
                        section.EnableForWork = secOrg.EnableForWork;
                        section.MetersDone = secOrg.MetersDone;
                        section.StartInfo = secOrg.StartInfo;
                        section.PlannedPeriodsNotAvailable = secOrg.PlannedPeriodsNotAvailable;
                        section.SetUserPrioWithoutChildren(secOrg.UserPrio);
                        // The distance adjustment is dropped when it would make the effective
                        // length negative. For example, length 3 with adjustment -5 gives -2, so 0
                        // is used.
                        if (secOrg.ProductionDistanceDiff + section.LengthForSimulation < 0)
                        {
                            section.ProductionDistanceDiff = 0;
                        }
                        else
                        {
                            section.ProductionDistanceDiff = secOrg.ProductionDistanceDiff;
                        }
                        // The parent's dependency list and area are copied back onto the segment,
                        // so the later dependency pass and mineral reports see them on the
                        // segment.
                        secOrg.dependentMasters = section.DependentMasters;
                        secOrg.Area = section.Area;
                    }
                    // Direction flags come from the segment, which may be reversed relative to its
                    // parent.
                    section.Directed = secOrg.IsDirected();
                    section.Reversed = secOrg.IsReversed();

                    ArrayList vertices = secOrg.GetGraph();
                    // start is the first graph element. stop defaults to start and then becomes
                    // the last element that is a Vertex, so trailing edges are skipped.
                    Vertex start = (Vertex)vertices[0];
                    Vertex stop = start;
                    // Scans backwards for the last vertex in the graph list.
                    for (int j = vertices.Count - 1; j >= 0; j--)
                    {
                        if (vertices[j] is Vertex)
                        {
                            stop = (Vertex)vertices[j];
                            break;
                        }
                    }

                    // If the first element is not the section's start point, the ends swap: the
                    // old first element becomes stop. For example, graph [A, edge, B] with start
                    // point B gives start B and stop A.
                    if (start != secOrg.GetStartpoint())
                    {
                        stop = start;
                        start = secOrg.GetStartpoint();
                    }

                    // Simulation locations of the ProductionAdvanced type take the vertex ID
                    // directly. Every other type keeps its own ID and is mapped in LocationTable
                    // instead.
                    ml = SLI.getLocationAt(start);
                    if (ml.Type == SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum.ProductionAdvanced)
                    {
                        ml.SetID(start.ID);
                    }
                    else
                    {
                        // Records simulation location ID against vertex ID for types that keep
                        // their own ID.
                        DataStorage.Instance.LocationTable.Add(ml.ID, 0, start.ID);
                    }
                    SyvoLia.Baseclasses.BaseLocation ml2 = SLI.getLocationAt(stop);
                    if (ml2.Type == SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum.ProductionAdvanced)
                    {
                        ml2.SetID(stop.ID);
                    }
                    else
                    {
                        DataStorage.Instance.LocationTable.Add(ml2.ID, 0, stop.ID);
                    }
                    // Both ends on the same location means a closed loop. No simulation section is
                    // built and only a console message is written.
                    if (ml == ml2)
                    {
                        Console.WriteLine("Lika punkter!");
                    }
                    else
                    {
                        // CreateSimSection leaves the new section on the parent. It is moved to
                        // the segment and cleared on the parent, so the next segment with the same
                        // parent builds its own.
                        SyvoLia.Baseclasses.Section sim_section = section.CreateSimSection(ml, ml2);
                        secOrg.SimSection = section.SimSection;
                        // Cleared so that no other segment can pick up this simulation section
                        // from the shared parent.
                        section.SimSection = null;
                        sim_section.Name = section.description;
                    }
                    section.ResetID(stepCount); // Återställ originalID, det skall inte användas senare!
                    // The activity cycle is removed from the segment once its simulation section
                    // exists.
                    secOrg.ActivityCycle = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole section loop. The remaining segments get no
                // simulation sections, and only the message is kept in error.
                Console.WriteLine("CSL:" + ex.Message);
                error += ex.Message + "\n";
            }
            // Reports a last progress step when the count is not a multiple of 100, so progress
            // reaches the end. For example, 250 segments give step 5.
            if ((maxCount % 100 != 0) && (stepCallback != null))
            {
                stepCallback(0, 3 + (maxCount / 100), "Generating simulation layout...");
            }
            #endregion

            #region - Check for dependent ojbects -
            // This section checks if any dependents exists. The slaves does already
            // exist, but the masters needs to be checked.
            SyvoLia.Baseclasses.Section simDependentSec = null;
            SyvoLia.Baseclasses.Section simDependentSec2 = null;
            // The simulation layout's list holds the segments, each with its simulation section
            // assigned above.
            ArrayList simSections = DataStorage.Instance.SimLayout.sections;
            GraphicSection sect = null;
            GraphicSection depSect = null;
            BaseGraphicLocation depLoc = null;
            ArrayList segments = null;
            // This layout's own section list, kept so it can be restored at the end.
            ArrayList allSections = GetSections();

            // Puts the clone's segmented top-level sections on this layout, so FindSection in the
            // loops below searches the sections the simulation was built from.
            SetSections(originalSections);
            // Caches, per master ID, the dig and ramp simulation sections of that master's
            // segments, so each master is resolved only once however many dependents refer to it.
            List<PredInfo> Preds = new List<PredInfo>();
            PredInfo pi = null;
			SyvoLia.Baseclasses.MineLocation loc = null;
			SyvoLia.Baseclasses.MineLocation depSimLoc;

            try
            {
                #region - Development section -
                // Datadriven development section.
                for (i = 0; i < DataStorage.Instance.TempGraphicSections.Count; i++)
                {
                    // TempGraphicSections was filled by createLayout from the clone after
                    // segmentation.
                    sect = (GraphicSection)DataStorage.Instance.TempGraphicSections[i];
                    // Only development sections that have a start delay are grouped.
                    if (sect.DevelopmentSection == true && sect.StartDelayInSeconds > 0)
                    {
                        segments = ((SegmentedSection)sect).GetSegments();
                        if (segments.Count > 1)
                        {
                            // One AND group per section, shared by all its segments' simulation
                            // sections. Each of those sections refers to the same group as its
                            // StartDelayGroup, and the group lists their IDs.
                            IDGroupList idGroups = new IDGroupList(IDGroupList.GroupTypeEnum.AndGroup);
                            for (int j = 0; j < segments.Count;j++)
                            {
                                GraphicSection gs = (GraphicSection)segments[j];
                                // Segments without a simulation section, or with one of the
                                // OutsideMine type, stay out of the group.
                                if (gs.SimSection != null && gs.SimSection.Type != SyvoLia.Baseclasses.Section.SectionTypeEnum.OutsideMine)
                                {
                                    gs.SimSection.StartDelayGroup = idGroups;
                                    idGroups.Add(gs.SimSection.ID, 0, IDGroupItem.IDTypeEnum.IDSection);
                                }
                            }
                        }
                    }
                }
                #endregion
                #region - Dependents -
                // Dependencies are wired on the simulation sections of the segments.
                for (i = 0; i < simSections.Count; i++)
                {
                    sect = (GraphicSection)simSections[i];


                    if (sect.DependentMasters != null)
                    {
                        // Segments that produced no simulation section, such as closed loops, get
                        // no links.
                        simDependentSec = sect.SimSection;
                        if (simDependentSec != null)
                        {
                            // Only dig and ramp simulation sections receive dependency links.
                            if (simDependentSec.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Dig ||
                                 simDependentSec.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Ramp)
                            {
                                for (int j = 0; j < sect.DependentMasters.Count; j++)
                                {
                                    // Must be set before each Find because PredInfoCompare reads
                                    // this static value.
                                    GraphicLayout.CompareID = sect.DependentMasters[j].DependentID;
                                    pi = Preds.Find(PredInfoCompare);
                                    // First time this master ID is seen: it is resolved now and
                                    // cached when it is a section.
                                    if (pi == null)
                                    {
                                        // A master is either a section, resolved to the dig and
                                        // ramp simulation sections of its segments, or a location,
                                        // linked directly.
                                        if (sect.DependentMasters[j].ObjectTypeIsSection == true)
                                        {
                                            depSect = (GraphicSection)this.FindSection(sect.DependentMasters[j].DependentID);
                                            // Missing or disabled master sections are neither
                                            // cached nor linked.
                                            if (depSect != null && depSect.Disabled == false)
                                            {
                                                // The current dependent section is stored as Master.
                                                // Predecessors start empty and are filled only for
                                                // development masters, so links to other masters add
                                                // nothing below.
                                                pi = new PredInfo(sect.DependentMasters[j].DependentID, simDependentSec);
                                                Preds.Add(pi);

                                                // Only development sections contribute predecessor
                                                // simulation sections.
                                                if (depSect.DevelopmentSection == true)
                                                {
                                                    segments = ((SegmentedSection)depSect).GetSegments();
                                                    for (int k = 0; k < segments.Count; k++)
                                                    {
                                                        // Looks up the simulation section built for each
                                                        // segment by segment ID. Those IDs were given to the
                                                        // simulation sections in the section loop above.
                                                        simDependentSec2 = sim.FindSection(((GraphicSection)segments[k]).ID);
                                                        if (simDependentSec2 != null)
                                                        {
                                                            if (simDependentSec2.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Dig ||
                                                                        simDependentSec2.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Ramp)
                                                                pi.Predecessors.Add(simDependentSec2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Location masters are linked at once and not cached,
                                            // so pi stays null and the section-link block below is
                                            // skipped for them.
                                            depLoc = this.FindLocation(sect.DependentMasters[j].DependentID);
                                            if (depLoc != null && depLoc.Disabled == false)
                                            {
                                                // The simulation location carries the same ID as the
                                                // graphic location.
                                                depSimLoc = (MineLocation)sim.FindLocation(depLoc.ID);
                                                // End-to-start is the default trigger. StartToStart
                                                // switches it to trigger on start.
                                                SyvoLia.Baseclasses.TriggerOnEnum depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
                                                switch (sect.DependentMasters[j].LinkType)
                                                {
                                                    case DependentObject.LinkTypeEnum.StartToStart:
                                                        depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectStarted;
                                                        break;
                                                    case DependentObject.LinkTypeEnum.EndToStart:
                                                        depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
                                                        break;
                                                }
                                                // Only disable and enable are supported. Any other
                                                // dependent type throws and ends the
                                                // post-processing.
                                                switch (sect.DependentMasters[j].DependentType)
                                                {
                                                    case TriggerTypeEnum.DisableObject:
                                                        // Location masters pass no ID list.
                                                        simDependentSec.AddDependentMaster(depSimLoc, null, depTriggerOn,
                                                            SyvoLia.Baseclasses.TriggerTypeEnum.DisableObject,
                                                            SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, sect.DependentMasters[j].TimeFromEvent);
                                                        break;
                                                    case TriggerTypeEnum.EnableObject:
                                                        simDependentSec.AddDependentMaster(depSimLoc, null, depTriggerOn,
                                                            SyvoLia.Baseclasses.TriggerTypeEnum.EnableObject,
                                                             SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, sect.DependentMasters[j].TimeFromEvent);
                                                        break;
                                                    // Throws into the surrounding catch, which records
                                                    // the message in error.
                                                    default: throw new Exception("Not supported dependent type!");

                                                }
                                            }
                                        }
                                    }

                                    // For section masters, found now or cached earlier, one link
                                    // is added per predecessor simulation section.
                                    if (sect.DependentMasters[j].ObjectTypeIsSection == true && pi != null)
                                    {
                                        List<int> ids = null;
                                        SyvoLia.Baseclasses.TriggerOnEnum triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
                                        // StartToStart passes the IDs of all predecessor sections
                                        // with each link. EndToStart passes null.
                                        switch (sect.DependentMasters[j].LinkType)
                                        {
                                            case DependentObject.LinkTypeEnum.StartToStart:
                                                triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectStarted;
                                                // Built from the cached predecessors, so every link
                                                // in this group carries the same ID list.
                                                ids = new List<int>();
                                                for (int k = 0; k < pi.Predecessors.Count; k++)
                                                {
                                                    ids.Add(pi.Predecessors[k].ID);
                                                }
                                                break;
                                            case DependentObject.LinkTypeEnum.EndToStart:
                                                triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
                                                break;
                                        }
                                        // The dependent type decides whether each predecessor
                                        // disables or enables this section.
                                        switch (sect.DependentMasters[j].DependentType)
                                        {
                                            case TriggerTypeEnum.DisableObject:
                                                // One link per predecessor, so a master with three
                                                // developed segments adds three links.
                                                for (int k = 0; k < pi.Predecessors.Count; k++)
                                                {
                                                    simDependentSec.AddDependentMaster(pi.Predecessors[k], ids, triggerOn,
                                                        SyvoLia.Baseclasses.TriggerTypeEnum.DisableObject,
                                                         SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, sect.DependentMasters[j].TimeFromEvent);
                                                }
                                                break;
                                            case TriggerTypeEnum.EnableObject:
                                                for (int k = 0; k < pi.Predecessors.Count; k++)
                                                {
                                                    simDependentSec.AddDependentMaster(pi.Predecessors[k], ids, triggerOn,
                                                        SyvoLia.Baseclasses.TriggerTypeEnum.EnableObject,
                                                        SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, sect.DependentMasters[j].TimeFromEvent);
                                                }
                                                break;
                                            default: throw new Exception("Not supported dependent type!");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors in post-processing are prefixed so they can be told apart from
                // section-creation errors. Links not yet made are skipped.
                error += "Post process error:" + ex.Message + "\n";
                System.Console.WriteLine(ex.Message);
            }
            #region - Locations -
			// Dependencies of locations come from the clone's objects, V. createCompleted is reset
			// for each location.
			bool createCompleted = true;
			for (i = 0; i < V.Count; i++)
			{
				List<TriggerTypeEnum> types = new List<TriggerTypeEnum>();
				BaseGraphicLocation gl = (BaseGraphicLocation)V[i];

				// Only locations that have master dependencies are processed.
				if (gl.dependentMasters != null && gl.dependentMasters.Count > 0)
				{
					// The simulation location with the same ID receives the links.
					loc = (MineLocation)sim.FindLocation(gl.ID);
					createCompleted = true;
                    // Loading bays take links only if they are set to be disabled when a section
                    // becomes done. Every other location type always takes them.
                    switch (gl.LocationSpecificType)
                    {
                        case LocationEnum.LoadingBay1:
                            createCompleted=((GraphicLoadingBayLocation)gl).DisableLocationWhenSectionBecomesDone;
                        break;
                    }
					// When createCompleted is false, no links are made and the dependencies stay
					// untouched.
					if (createCompleted == true)
					{
						for (int j = 0; j < gl.dependentMasters.Count; j++)
						{
							// Set before each Find so PredInfoCompare matches this dependency's
							// ID.
							GraphicLayout.CompareID = gl.dependentMasters[j].DependentID;
							pi = Preds.Find(PredInfoCompare);
							if (pi == null)
							{
								if (gl.dependentMasters[j].ObjectTypeIsSection == true)
								{
									sect = (GraphicSection)this.FindSection(gl.dependentMasters[j].DependentID);
									if (sect != null && sect.Disabled == false)
									{
										// The cache entry made from a location has no dependent
										// section, so Master is null.
										pi = new PredInfo(gl.dependentMasters[j].DependentID, null);
										Preds.Add(pi);

										if (sect.DevelopmentSection == true)
										{
											segments = ((SegmentedSection)sect).GetSegments();
											for (int k = 0; k < segments.Count; k++)
											{
												simDependentSec2 = sim.FindSection(((GraphicSection)segments[k]).ID);
												if (simDependentSec2 != null)
												{
													if (simDependentSec2.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Dig ||
																simDependentSec2.Type == SyvoLia.Baseclasses.Section.SectionTypeEnum.Ramp)
														pi.Predecessors.Add(simDependentSec2);
												}
											}
										}
									}
								}
								else
								{
									// Location-to-location dependencies are linked directly, as in
									// the section pass.
									depLoc = this.FindLocation(gl.dependentMasters[j].DependentID);
									if (depLoc != null && depLoc.Disabled == false)
									{
										depSimLoc = (MineLocation)sim.FindLocation(depLoc.ID);
										SyvoLia.Baseclasses.TriggerOnEnum depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
										switch (gl.dependentMasters[j].LinkType)
										{
											case DependentObject.LinkTypeEnum.StartToStart:
												depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectStarted;
												break;
											case DependentObject.LinkTypeEnum.EndToStart:
												depTriggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
												break;
										}
										switch (gl.dependentMasters[j].DependentType)
										{
											case TriggerTypeEnum.DisableObject:
												loc.AddDependentMaster(depSimLoc, null, depTriggerOn, SyvoLia.Baseclasses.TriggerTypeEnum.DisableObject, SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, gl.dependentMasters[j].TimeFromEvent);
												break;
											case TriggerTypeEnum.EnableObject:
												loc.AddDependentMaster(depSimLoc, null, depTriggerOn, SyvoLia.Baseclasses.TriggerTypeEnum.EnableObject, SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, gl.dependentMasters[j].TimeFromEvent);
												break;
											default: throw new Exception("Not supported dependent type!");
										}
									}
								}
							}

							// Section masters, found or cached, produce one link per predecessor
							// simulation section, as in the section pass.
							if (gl.dependentMasters[j].ObjectTypeIsSection == true && pi != null)
							{
								List<int> ids = null;
								SyvoLia.Baseclasses.TriggerOnEnum triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
								switch (gl.dependentMasters[j].LinkType)
								{
									case DependentObject.LinkTypeEnum.StartToStart:
										triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectStarted;
										ids = new List<int>();
										for (int k = 0; k < pi.Predecessors.Count; k++)
										{
											ids.Add(pi.Predecessors[k].ID);
										}
										break;
									case DependentObject.LinkTypeEnum.EndToStart:
										triggerOn = SyvoLia.Baseclasses.TriggerOnEnum.ObjectFinished;
										break;
								}
								switch (gl.dependentMasters[j].DependentType)
								{
									case TriggerTypeEnum.DisableObject:
										for (int k = 0; k < pi.Predecessors.Count; k++)
										{
											loc.AddDependentMaster(pi.Predecessors[k], ids, triggerOn, SyvoLia.Baseclasses.TriggerTypeEnum.DisableObject,SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, gl.dependentMasters[j].TimeFromEvent);
										}
										break;
									case TriggerTypeEnum.EnableObject:
										for (int k = 0; k < pi.Predecessors.Count; k++)
										{
											loc.AddDependentMaster(pi.Predecessors[k], ids, triggerOn, SyvoLia.Baseclasses.TriggerTypeEnum.EnableObject, SyvoLia.Baseclasses.ModifyDependentEnum.Permanently, gl.dependentMasters[j].TimeFromEvent);
										}
										break;
									default: throw new Exception("Not supported dependent type!");
								}
							}
							else if (gl.dependentMasters[j].ObjectTypeIsSection == true)
							{
								// A section master that is missing or disabled is treated as
								// already finished. Its dependency is removed from the cloned
								// location and its type queued. j-- keeps the loop on the next
								// entry.
								types.Add(gl.dependentMasters[j].DependentType);
								gl.dependentMasters.RemoveAt(j--);
							}
						}
					}
					// Every queued type is reported to the location as a completed dependency
					// after all of its dependencies have been scanned.
					if (types.Count > 0)
					{
						for (int j = 0; j < types.Count; j++)
						{
							// Called once per queued type, so two removed dependencies of one type
							// call it twice.
							gl.DependentObjectCompleted(types[j]);
						}
						types.Clear();
					}
				}
			}
			#endregion
            #endregion

			// Puts back this layout's own section list, which was replaced at the start of
			// post-processing.
			this.SetSections(allSections);
			// Any appended error text, even from a single section, makes the result false.
			if (error == "")
			{
				return true;
			}
			return false;
		}
        #endregion

        #region - Clone -
		/// 
		/// Clone this graphic layout.
		/// 
		/// The Clone of this graphic layout.
		public GraphicLayout Clone()
        {
            // Deep-copies the layout with a binary serialize and deserialize round trip in memory.
            // The copy therefore follows the standard formatter path: GetObjectData and the
            // protected constructor. Whether result data come along depends on the static
            // SaveOutputData flag at that moment.
            GraphicLayout gl = null;
            MemoryStream ms = new MemoryStream();
            BinaryFormatter fmt = new BinaryFormatter();
            // The save type is set on this layout, not on the copy, and stays set after the call.
            this.SaveType = SaveInfo.SaveTypeEnum.Complete;
            try
            {
                // Base preparation runs before serializing, so the copy sees the same prepared
                // state as a save.
                base.ResetBeforeSave();
                // Serializes this layout through GetObjectData into the memory stream.
                fmt.Serialize(ms, this);
                ms.Position = 0;
                // Deserializing runs the protected constructor. It assigns Events from the stored
                // flag and may therefore subscribe the copy to global events.
                gl = (GraphicLayout)fmt.Deserialize(ms);
                // Rebuilds the references of the copy; SetReferences also resolves destination IDs
                // into locations.
                gl.SetReferences(false);
                ms.Close();
            }
            catch (Exception ex)
            {
                // On failure the stream is closed if still open, and null is returned after a
                // console message.
                if (ms != null)
                {
                    if (ms.CanRead == true)
                    {
                        ms.Close();
                    }
                }
                System.Console.WriteLine("GLC:" + ex.Message);
            }
            // Null when cloning failed, otherwise the independent copy.
            return gl;
        }
        #endregion

        #region - GetDestinations -
        /// 
        /// This method returns a collection of all locations in the layout
        /// that can receive rock (or backfill).
        /// 
        /// All matching locations, or null if none.
        public List<BaseGraphicLocation> GetDestinations(bool backfill)
        {
            // Scans every object. backfill false selects locations whose CanRecieveRock is true.
            // backfill true selects those whose third rock-type flag is true. Returns null rather
            // than an empty list when nothing matches.
            ArrayList locs = GetObjects();
            List<BaseGraphicLocation> retVal = new List<BaseGraphicLocation>();
            BaseGraphicLocation bgl = null;

            for (int i = 0; i < locs.Count; i++)
            {
                bgl = (BaseGraphicLocation)locs[i];

                // The two modes select by different properties, so a location can qualify for one
                // and not the other.
                if ((backfill == false && bgl.CanRecieveRock) || (backfill == true && bgl.AllowedRockTypeToRecieve[2] == true))
                {
                    retVal.Add(bgl);
                }
            }

            // Callers must check for null; an empty list is never returned.
            if (retVal.Count == 0)
                return null;

            return retVal;
        }
        #endregion
        #region - Verify -
        /// 
        /// This method verify the data in the graphic layout structure.
        /// 
        /// When the method return false 
        /// this string indicates the text which layed the ground for the error.
        /// True is returned if the layout can be used in 
        /// the simulation, false otherwise.
        public bool Verify(out string Error)
        {
            // Error collects the messages, and error receives each item's message. The section and
            // location loops stop at the first failing item because both loop conditions require
            // Error to be empty.
            Error = "";
            string error = "";
            // Sections are checked first. If any fails, the location loop does not run.
            ArrayList sect = GetSections();
            GraphicSection gs = null;
            // One activity-cycle list is passed by reference through every section and location
            // check, so the checks share it.
            ActivityCycleList actCycles = new ActivityCycleList();


            // Stops at the first section whose Verify fails.
            for (int i = 0; i < sect.Count && Error == ""; i++)
            {
                if (sect[i] is GraphicSection)
                {
                    gs = (GraphicSection)sect[i];
                    // Only GraphicSection entries are checked; other scene elements are skipped.
                    if (gs.Verify(ref actCycles, out error) == false)
                    {
                        Error += error;
                    }
                }
            }


            ArrayList obj = GetObjects();
            List<LocationRequirementInfo> addLocTypes = new List<LocationRequirementInfo>();

            // Locations can add required location types to addLocTypes, which are checked after
            // this loop.
            for (int i = 0; i < obj.Count && Error == ""; i++)
            {
                // Each location receives the shared cycle list and the requirement list.
                if (((BaseGraphicLocation)obj[i]).Verify(ref actCycles, ref addLocTypes, out error) == false)
                {
                    Error += error;
                }
            }

            // Each requirement needs at least one location of the given type. Special requirement
            // codes are checked further.
            if (addLocTypes.Count > 0)
            {
                LocationRequirementInfo lri = null;
                List<BaseGraphicLocation> locs = null;
                int j;
                bool foundSuitable = false;

                for (int i = 0; i < addLocTypes.Count; i++)
                {
                    lri = addLocTypes[i];
                    // FindLocations returns an empty list when no location matches.
                    locs = FindLocations(lri.LocationType);
                    if (locs == null || locs.Count == 0)
                    {
                        Error += string.Format("It is required that a location of type {0} exist, but it doesn't. Add it to the layout and try again!\n", lri.LocationType);
                    }
                    else if (lri.SpecificLocationTypeRequirement != 0)
                    {
                        // Only backfill plants have a special requirement handled here. Other
                        // types with a nonzero code pass.
                        switch(lri.LocationType)
                        {
                            case LocationEnum.BackfillPlant:
                                foundSuitable = false;
                                // Only code 100 is checked. Other codes for backfill plants pass.
                                switch (lri.SpecificLocationTypeRequirement)
                                {
                                    case 100://Need fully auto backfill plant
                                        for (j = 0; foundSuitable == false && j < locs.Count;j++)
                                        {
                                            // One plant whose automatic fill mode is not Disabled
                                            // is enough.
                                            if (((GraphicBackfillPlantLocation)locs[j]).AutoFillMode != GraphicBackfillPlantLocation.AutoFillModeEnum.Disabled)
                                            {
                                                foundSuitable = true;
                                            }
                                        }
                                        if (foundSuitable == false)
                                        {
                                            Error += "A backfill plant that support automatic fills is required, but none exist in the layout.\n";
                                        }
                                        break;
                                }
                            break;
                        }
                    }
                }
            }

            // Valid only when no message was collected by any check.
            if (Error == "")
                return true;

            return false;

        }
        #endregion

        #region - SegSection, RemoveSection -
        /// <summary>
        /// Initializes the section, recalculates its production distance if distances are already
        /// maintained, and clears its dependent objects before handing it to the base class.
        /// LoadFromDatabase turns the distance flag off during its adds so that distances are
        /// computed once at the end instead of per section.
        /// </summary>
        public override void AddSection(SceneElement section)
        {
            ((BaseGraphicSection)section).Initialize();
            // Runs before the base class has added the section, passing it as the only section to
            // recalculate.
            if (ProdLengthesCalculated == true)
            {
                this.CalculateProductionDistances((GraphicSection)section);
            }
            ((GraphicSection)section).ClearAllDependentObjects();
            // The base class actually inserts the section into the layout.
            base.AddSection(section);
        }

        /// <summary>
        /// Removal by index: events are switched off before clean-up, so the section does not react
        /// to changes during its own removal.
        /// </summary>
        public override void RemoveSection(int section)
        {
            BaseGraphicSection bgs = (BaseGraphicSection)this.GetSection(section);
            // Turned off before CleanUp runs.
            bgs.Events = false;
            bgs.CleanUp();
            base.RemoveSection(section);
        }

        /// <summary>
        /// The overload taking the element only cleans up; it leaves the section's Events flag as
        /// it is.
        /// </summary>
        public override void RemoveSection(SceneElement section)
        {
            ((BaseGraphicSection)section).CleanUp();
            base.RemoveSection(section);
        }
        #endregion

        #region - ProductionDistance -
        /// <summary>
        /// Shortens sections where they cross others. At each crossing vertex, every segment except
        /// the through pair is reduced by half the crossing width, but never below its own length.
        /// Each top-level section then gets the sum of its segments' reductions. A null argument
        /// recalculates every section and every intersection. Otherwise only the given section and
        /// its intersections are recalculated. The layout is marked as calculated at the end.
        /// </summary>
        public void CalculateProductionDistances(GraphicSection onlyThis)
        {
            ArrayList secs = this.sections;
            // With a single section, only that section is reset and summed.
            if (onlyThis != null)
            {
                secs = new ArrayList();
                secs.Add(onlyThis);
            }
            ArrayList crossings;
            // Intersection vertices of the whole layout, or only those of the given section.
            if (onlyThis == null)
            {
                crossings = GetIntersections();
            }
            else
            {
                crossings = GetIntersections(onlyThis);
            }

            Vertex v;
            ArrayList test;
            ArrayList th;
            ArrayList sections = new ArrayList();
            double max=0;

            int i, j;



            // Zeroes the stored reductions first, so repeated calls do not add up. Each reset also
            // clears the layout flag until the end of this method.
            for (i = 0; i < secs.Count; i++)
            {
                if (secs[i] is GraphicSection)
                {
                    ResetProductionLength((GraphicSection)secs[i]);
                }
            }
            try
            {
                // Each crossing vertex is handled independently. Its reductions are subtracted
                // from every segment meeting there except the through pair.
                for (i = 0; i < crossings.Count; i++)
                {
                    v = (Vertex)crossings[i];

                    // All segments that touch the vertex.
                    test = this.GetSegmentsAt(v);

                    // GetMaximumWidth returns the largest width shared by at least two segments,
                    // and those segments in th. It returns -1 when no width is shared.
                    max = GetMaximumWidth(test, out th);
                    // Without a shared width, every segment counts toward the through route and a
                    // width of 5 is assumed.
                    if (max == -1)
                    {
                        sections = (ArrayList)test.Clone();
                        max = 5;
                    }
                    else
                    {
                        sections = th;
                    }
                    // The first entry of the result is a pair of sections that continue through
                    // the vertex. Those two keep their length.
                    th = this.GetThoroughfare(v, sections);
                    sections.Clear();

                    for (j = 0; j < test.Count; j++)
                    {
                        // Segments other than the through pair are shortened.
                        if (test[j] != ((SyvoLia.Baseclasses.Section[])th[0])[0] && test[j] != ((SyvoLia.Baseclasses.Section[])th[0])[1])
                        {
                            // Half the width is removed, but never more than the remaining length.
                            // For example, width 6 removes 3: a segment of length 2 goes to -2,
                            // while one of length 10 goes to -3.
                            if (((GraphicSection)test[j]).length + ((GraphicSection)test[j]).ProductionDistanceDiff < (max / 2))
                            {
                                ((GraphicSection)test[j]).ProductionDistanceDiff = -((GraphicSection)test[j]).length;
                            }
                            else
                            {
                                ((GraphicSection)test[j]).ProductionDistanceDiff -= (max / 2);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Each top-level section's reduction becomes the sum of its segments' reductions. For
            // example, -3 and -2 give -5. Exceptions above are swallowed, so sums may reflect
            // partly processed crossings.
            for (j = 0; j < secs.Count; j++)
            {
                max = 0;
                // GetSegments(false) returns the segments whose reductions are summed here.
                test = ((SegmentedSection)(GraphicSection)secs[j]).GetSegments(false);
                for (i = 0; i < test.Count; i++)
                {
                    max += ((GraphicSection)test[i]).ProductionDistanceDiff;
                }
                ((GraphicSection)secs[j]).ProductionDistanceDiff = max;
            }
            // Marks distances as maintained, so AddSection and Notify recalculate them from now
            // on.
            ProdLengthesCalculated = true;

        }
        #endregion
        #region - Events -
        /// <summary>
        /// After the base class handles the event, action code 2 for a GraphicSection recalculates
        /// that section's production distance when distances are maintained, and clears the
        /// dependent objects of all its segments.
        /// </summary>
        public override void Notify(SceneEvent action)
        {
            // The base notify runs before this layout's own handling.
            base.notify(action);

            // Only code 2 is handled; all other codes do nothing more here.
            int n = action.ActionPerformed();
            switch (n)
            {
                case 2:
                    object o = action.GetObject();
                    // Objects other than GraphicSection are ignored.
                    if (o is GraphicSection)
                    {
                        GraphicSection section = (GraphicSection)o;
                        // Recalculated only when distances are already maintained.
                        if (this.ProdLengthesCalculated == true)
                        {
                            this.CalculateProductionDistances(section);
                        }
                        // Segments lose their dependent objects. The section itself is left as it
                        // is here.
                        if (section.SegmentCount > 0)
                        {
                            List<GraphicSection> gsList = section.GetSegments();
                            for (int i = 0; i < gsList.Count; i++)
                            {
                                gsList[i].ClearAllDependentObjects();
                            }
                        }
                    }

                    break;
            }
        }
        #endregion

        #region - Activity handlers -

        /// <summary>
        /// Gives every segment that already has progress a random starting position in its
        /// section's activity cycle. Sections without segments or without a cycle are skipped. The
        /// random generator is seeded from the clock, so results differ between runs.
        /// </summary>
        public void CalculateRandomStartActivity()
        {
            ArrayList segments = null;
            GraphicSection sec = null;
            int i, j, index, check;
            // A new generator per call, seeded by the system clock.
            Random rnd = new Random();
            bool noGood = false;
            ActivityCycle cycle = null;

            for (int k = 0; k < sectionCount; k++)
            {
                sec = (GraphicSection)sections[k];
                // Only sections with segments are considered.
                if (sec.SegmentCount > 0)
                {
                    // The parent's cycle and its length j are shared by all of its segments.
                    if (sec.ActivityCycle != null)
                    {
                        cycle = sec.ActivityCycle;
                        j = sec.ActivityCycle.Count;
                        segments = ((SegmentedSection)sec).GetSegments();
                        for (i = 0; i < segments.Count; i++)
                        {
                            sec = (GraphicSection)segments[i];
                            // Segments with no meters done keep their start state.
                            if (sec.MetersDone > 0)
                            {
                                noGood = true;
                                while (noGood)
                                {
                                    noGood = false;
                                    // rnd.Next(j + 1) - 1 ranges from -1 to j-1, and -1 becomes 0,
                                    // so index 0 is drawn twice as often. For example, with j = 4,
                                    // index 0 has probability 2/5 and indexes 1 to 3 have 1/5
                                    // each.
                                    index = rnd.Next(j + 1) - 1;
                                    if (index < 0)
                                    {
                                        index = 0;
                                    }

                                    // For randomly occurring activities, another number decides
                                    // whether the draw is kept.
                                    if (cycle[index].IntervalType == Activity.IntervalTypeEnum.Random)
                                    {
                                        // check ranges from -1 to 98. The draw is repeated when
                                        // check exceeds the activity's chance value, so a chance
                                        // of 98 or more always keeps it.
                                        check = rnd.Next(100) - 1;
                                        if (check > cycle[index].Chans2PerformActivity)
                                        {
                                            noGood = true;
                                        }
                                    }
                                    // A new start state is written on every attempt, so only the
                                    // last accepted draw remains.
                                    sec.StartInfo = new StartState();
                                    sec.StartInfo.ActivityIndex = index;

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Brings each section's activity cycle in line with the global cycle that has the same
        /// GUID. The result follows the global order and content, but reuses the section's own
        /// activity objects where one matches by type ID and ID. Master locations then update their
        /// cycles from the same global list.
        /// </summary>
        public void UpdateLocalActivityCycles(ActivityCycleList globalCycles)
        {

            GraphicSection sec = null;
            int i, j, k;
            GraphicActivity ga = null;
            ActivityList newAl = null;
            bool[] activityUsed = null;
            for (int s = 0; s < sections.Count; s++)
            {
                sec = (GraphicSection)sections[s];
                for (i = 0; i < globalCycles.Count; i++)
                {
                    if (sec.ActivityCycle != null)
                    {
                        // Sections are matched to global cycles by GUID only.
                        if (sec.ActivityCycle.GUID.Equals(globalCycles[i].GUID))
                        {
                            // Starts from a clone of the global list, so global activities without
                            // a local match appear as clones in the new list.
                            newAl = globalCycles[i].Clone(-1);
                            // Marks local activities already used, so two global activities with
                            // the same keys take different local ones.
                            activityUsed = new bool[sec.ActivityCycle.Count];
                            for (k = 0; k < globalCycles[i].Count; k++)
                            {
                                for (j = 0; j < sec.ActivityCycle.Count; j++)
                                {
                                    ga = (GraphicActivity)sec.ActivityCycle[j];
                                    // A local activity replaces the clone's entry only when both
                                    // type ID and ID match. Local activities without a global
                                    // counterpart are dropped.
                                    if (!activityUsed[j] && ga.ActivityTypeID == ((GraphicActivity)globalCycles[i][k]).ActivityTypeID && ga.ID == ((GraphicActivity)globalCycles[i][k]).ID)
                                    {
                                        activityUsed[j] = true;
                                        newAl[k] = sec.ActivityCycle[j];
                                        break;
                                    }
                                }
                            }
                            // The section now holds the rebuilt list.
                            sec.ActivityCycle = newAl;
                        }
                    }
                }
            }

            // Master locations keep their own cycles and receive the same global list.
            List<BaseGraphicLocation> list = FindLocations(LocationEnum.Master);
            if (list != null)
            {
                GraphicMasterLocation mtl = null;
                for (k = 0; k < list.Count; k++)
                {
                    mtl = (GraphicMasterLocation)list[k];
                    mtl.UpdateActivityCyclesFromGlobalList(globalCycles);
                }
            }
        }

        /// <summary>
        /// Returns all scene objects as a location array. The result is null when there are none.
        /// An object of another type makes ToArray throw.
        /// </summary>
        public BaseGraphicLocation[] GetIdleLocations()
        {

            ArrayList objects = this.GetObjects();

            // Null and empty object lists both return null.
            if (objects == null || objects.Count == 0)
            {
                return null;
            }

            BaseGraphicLocation[] locations = new BaseGraphicLocation[objects.Count];
            // ToArray builds the returned array from the object list.
            locations = (BaseGraphicLocation[])objects.ToArray(typeof(BaseGraphicLocation));

            return locations;
        }

        #endregion

        #region - Auto Update objects -

        /// <summary>
        /// Replaces a property value only on sections whose current value equals oldValue exactly,
        /// so sections with their own value are left alone. Values are converted with Convert, and
        /// the doubles are compared for exact equality. The cases of the switch differ only in the
        /// property.
        /// </summary>
        public void UpdateObjects(UpdateEnum what2Update, object oldValue, object newValue)
        {
            ArrayList sectionArray = GetSections();
            GraphicSection gs = null;

            switch (what2Update)
            {
                case UpdateEnum.RollingResistance:
                    double rollOld = System.Convert.ToDouble(oldValue);
                    double rollNew = System.Convert.ToDouble(newValue);
                    for (int i = 0; i < sectionArray.Count; i++)
                    {
                        gs = (GraphicSection)sectionArray[i];

                        // Exact comparison: a section with 0.0200001 is not updated when oldValue
                        // is 0.02.
                        if (gs.RollingResistance == rollOld)
                        {
                            gs.RollingResistance = rollNew;
                        }
                    }
                    break;

                case UpdateEnum.AllowToMeet:
                    bool oldMeet = System.Convert.ToBoolean(oldValue);
                    bool newMeet = System.Convert.ToBoolean(newValue);
                    for (int i = 0; i < sectionArray.Count; i++)
                    {
                        gs = (GraphicSection)sectionArray[i];

                        if (gs.AllowMeetingsBetweenVehicles == oldMeet)
                        {
                            gs.AllowMeetingsBetweenVehicles = newMeet;
                        }
                    }
                    break;

                case UpdateEnum.DoubleLanes:
                    bool oldDouble = System.Convert.ToBoolean(oldValue);
                    bool newDouble = System.Convert.ToBoolean(newValue);
                    for (int i = 0; i < sectionArray.Count; i++)
                    {
                        gs = (GraphicSection)sectionArray[i];

                        if (gs.DoubleLanes == oldDouble)
                        {
                            gs.DoubleLanes = newDouble;
                        }
                    }
                    break;

                case UpdateEnum.SpeedDown:
                    double speedDOld = System.Convert.ToDouble(oldValue);
                    double speedDNew = System.Convert.ToDouble(newValue);
                    for (int i = 0; i < sectionArray.Count; i++)
                    {
                        gs = (GraphicSection)sectionArray[i];

                        if (gs.SpeedLimitDown == speedDOld)
                        {
                            gs.SpeedLimitDown = speedDNew;
                        }
                    }
                    break;

                case UpdateEnum.SpeedUp:
                    double speedUOld = System.Convert.ToDouble(oldValue);
                    double speedUNew = System.Convert.ToDouble(newValue);
                    for (int i = 0; i < sectionArray.Count; i++)
                    {
                        gs = (GraphicSection)sectionArray[i];

                        if (gs.SpeedLimitUpAndFlat == speedUOld)
                        {
                            gs.SpeedLimitUpAndFlat = speedUNew;
                        }
                    }
                    break;

                // Any other enum value throws.
                default: throw new Exception(string.Format("Cannot update type {0} in layout!", what2Update));
            }

        }


        #endregion

        #region - Other code -

        /// <summary>
        /// For every section with masters, it stores the master object on each dependency entry and
        /// delays the section's GANT start to the master's GANT end when that is later. It also
        /// registers the section on the master as an enabled slave triggered when the master is
        /// done.
        /// </summary>
        public void ChangePredecessorFormat()
        {
            //Datacode for upgrading versions

            GraphicSection gs = null;
            GraphicSection depSec = null;

            for (int i = 0; i < this.sectionCount; i++)
            {
                gs = (GraphicSection)sections[i];
                if (gs.DependentMasters != null && gs.DependentMasters.Count > 0)
                {
                    for (int j = 0; j < gs.DependentMasters.Count; j++)
                    {
                        // Masters are found among top-level sections by ID.
                        depSec = (GraphicSection)this.FindSection(gs.DependentMasters[j].DependentID);
                        gs.DependentMasters[j].TheObject = depSec;
                        // For example, a master ending at 40 and a section starting at 30 moves
                        // the start to 40. An earlier master end leaves the start unchanged.
                        if (depSec.GANTEnd > gs.GANTStart)
                        {
                            gs.GANTStart = depSec.GANTEnd;
                        }
                        // Adds the reverse link on the master with end-to-start linking and a
                        // permanent change.
                        depSec.AddDependentSlave(gs, TriggerTypeEnum.EnableObject, TriggerOnEnum.ObjectDone, DependentObject.LinkTypeEnum.EndToStart, 0, SyvoLia.Baseclasses.ModifyDependentEnum.Permanently);
                    }
                }
            }
        }

        /// <summary>
        /// Makes master and slave lists of sections agree. Entries whose partner section no longer
        /// exists are removed. Entries whose partner lacks the reverse entry get one added with the
        /// Altered modification. Only top-level sections are checked.
        /// </summary>
        public void CheckBrokenLinks()
        {
            GraphicSection gs = null;
            GraphicSection depSec = null;

            for (int i = 0; i < this.sectionCount; i++)
            {
                gs = (GraphicSection)sections[i];
                if (gs.DependentMasters != null && gs.DependentMasters.Count > 0)
                {
                    for (int j = 0; j < gs.DependentMasters.Count; j++)
                    {
                        depSec = (GraphicSection)this.FindSection(gs.DependentMasters[j].DependentID);
                        // RemoveAt followed by j-- keeps the loop on the entry that moved into
                        // this index.
                        if (depSec == null)
                        {
                            gs.DependentMasters.RemoveAt(j--);
                        }
                        else if (depSec.DependentSlaves.ObjectIDExist(gs.ID) == false)
                        {
                            // The reverse entry uses fixed defaults (enable, on done,
                            // end-to-start, no delay), not the settings of the existing entry.
                            depSec.AddDependentSlave(gs, TriggerTypeEnum.EnableObject, TriggerOnEnum.ObjectDone, DependentObject.LinkTypeEnum.EndToStart, 0, SyvoLia.Baseclasses.ModifyDependentEnum.Altered);
                        }
                    }
                }
                // Same repair from the slave side: missing partners are dropped, and partners
                // without the reverse master entry get one.
                if (gs.DependentSlaves != null && gs.DependentSlaves.Count > 0)
                {
                    for (int j = 0; j < gs.DependentSlaves.Count; j++)
                    {
                        depSec = (GraphicSection)this.FindSection(gs.DependentSlaves[j].DependentID);
                        if (depSec == null)
                        {
                            // RemoveAt followed by j-- so the shifted entry is not skipped.
                            gs.DependentSlaves.RemoveAt(j--);
                        }
                        else if (depSec.DependentMasters.ObjectIDExist(gs.ID) == false)
                        {
                            // Adds the missing master entry on the slave with the same fixed
                            // defaults.
                            depSec.AddDependentMaster(gs, TriggerTypeEnum.EnableObject, TriggerOnEnum.ObjectDone, DependentObject.LinkTypeEnum.EndToStart, 0, SyvoLia.Baseclasses.ModifyDependentEnum.Altered);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Copies simulation results from the simulation layout into this layout. Destinations and
		/// removed destinations are mapped by ID onto this layout's locations. Layout statistics
		/// are taken by reference. Activity types are copied as new objects from the static list of
		/// the simulation layout. Each section and location then copies its own statistics.
		/// </summary>
		public void CopyStatistics(MineLayout ml)
		{
			int i;
			// A null list in the result clears the matching list here.
			if (ml.PossibleDestinations != null)
			{
				PossibleDestinations = new BaseGraphicLocation[ml.PossibleDestinations.Length];
				for (i = 0; i < ml.PossibleDestinations.Length; i++)
				{
					// IDs without a location in this layout give null entries.
					PossibleDestinations[i] = (BaseGraphicLocation)FindLocation(ml.PossibleDestinations[i].ID);
				}
			}
			else
			{
				PossibleDestinations = null;
			}

			// Removed destinations are mapped by ID in the same way.
			if(ml.RemovedProcessLocations!=null)
			{
				RemovedPossibleDestinations=new BaseGraphicLocation[ml.RemovedProcessLocations.Length];
				for (i = 0; i < ml.RemovedProcessLocations.Length; i++)
				{
					RemovedPossibleDestinations[i] = (BaseGraphicLocation)FindLocation(ml.RemovedProcessLocations[i].ID);
				}
			}
			else
			{
				RemovedPossibleDestinations=null;
			}
			// The same statistics object is shared with the simulation layout, not copied.
			StatisticDateStatistics = ml.StatisticDateStatistics;
            UniqueActivityTypesPerformed = new List<ActivityTypeInfo>();
			// The source is the static list on MineLayout, not the instance passed in.
			for (i = 0; i < MineLayout.UniqueActivityTypesPerformed.Count; i++)
			{
				UniqueActivityTypesPerformed.Add(new ActivityTypeInfo(
					MineLayout.UniqueActivityTypesPerformed[i].ActivityType,
					MineLayout.UniqueActivityTypesPerformed[i].ActivityTypeID,
					MineLayout.UniqueActivityTypesPerformed[i].ActivityName));
			}
			// A failure in one section or location stops the remaining copies. It is only written
			// to the console.
			try
			{
				// Top-level sections copy from their simulation sections.
				for (i = 0; i < sectionCount; i++)
				{
					((GraphicSection)sections[i]).CopyStatisticsFromSimSection();
				}
				ArrayList locs = GetObjects();
				if (locs!=null)
				{
					for (i = 0; i < locs.Count; i++)
					{
						if (locs[i] is BaseGraphicLocation)
						{
							((BaseGraphicLocation)locs[i]).CopyStatisticsFromSimLocation();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are printed and otherwise ignored.
				System.Console.WriteLine(ex.Message);
			}
		}

        /// <summary>
        /// Computes utilization for developed segments and for master and slave locations. Start
        /// and finish times are seconds after simulationStart. A negative value means not set, and
        /// then the given window bound is used instead. For example, StartedTime 3600 makes the
        /// start one hour after simulationStart.
        /// </summary>
        public void CalculateResults(DateTime simulationStart, DateTime startDate, DateTime endDate)
        {
            int i;
            List<GraphicSection> list = this.FindDevelopmentSections();
            GraphicSection gs = null;
            SequenceStatistic stat = null;
            DateTime start = startDate;
            DateTime end = endDate;

            /*********************************
             * Calculate utilization time*
             * ******************************/
            if (list != null)
            {
                for (i = 0; i < list.Count; i++)
                {
                    gs = list[i];
                    // Only segments marked as developed supply statistics.
                    if (gs.HasBeenDeveloped)
                    {
                        stat = gs.StatisticsSequence;
                    }

                    if (stat != null)
                    {
                        start = startDate;
                        end = endDate;
                        // Start and finish are replaced independently, so one can come from the
                        // object and the other from the window.
                        if (gs.StartedTime >= 0)
                        {
                            start = simulationStart.AddSeconds(gs.StartedTime);
                        }
                        if (gs.FinishTime >= 0)
                        {
                            end = simulationStart.AddSeconds(gs.FinishTime);
                        }
                        // Computes utilization from the simulation start between the chosen start
                        // and end.
                        stat.CalculateUtilization(simulationStart, start, end);
                    }
                }
            }
            // Master and slave locations are combined into one list; FindLocations returns a list
            // even when empty.
            List<BaseGraphicLocation> locList = this.FindLocations(LocationEnum.Master);
            locList.AddRange(this.FindLocations(LocationEnum.Slave));
            if (locList != null)
            {
                for (i = 0; i < locList.Count; i++)
                {
                    // Locations without sequence statistics are skipped.
                    if (locList[i].DoesSequenceStatisticExist)
                    {
                        stat = locList[i].StatisticsSequence;
                        start = startDate;
                        end = endDate;
                        if (locList[i].StartedTime >= 0)
                        {
                            start = simulationStart.AddSeconds(locList[i].StartedTime);
                        }
                        if (locList[i].FinishTime >= 0)
                        {
                            end = simulationStart.AddSeconds(locList[i].FinishTime);
                        }
                        stat.CalculateUtilization(simulationStart, start, end);
                    }
                }
            }

        }
        #endregion
        #region - SetReferences -
        /// <summary>
        /// After the base class restores its references, destination IDs read by the standard
        /// constructor are turned into locations. Missing IDs give null entries. IDs is kept, so
        /// every call resolves the list again.
        /// </summary>
        public override void SetReferences(bool validateContent)
        {
            // The base class runs first, so lookups below work on restored objects.
            base.SetReferences(validateContent);
            // IDs is null unless the standard constructor found stored destinations.
            if (this.IDs != null)
            {
                PossibleDestinations = new BaseGraphicLocation[IDs.Length];

                for (int i = 0; i < IDs.Length; i++)
                {
                    // FindLocation scans the objects, so each entry costs one pass over them.
                    PossibleDestinations[i] = (BaseGraphicLocation)this.FindLocation(IDs[i]);
                }
            }
        }
        #endregion
        #region - SetAllVisible -
        /// <summary>
        /// Sets visibility on top-level sections only; segments are not touched here.
        /// </summary>
        public void SetAllVisible(bool visible)
        {
            for (int i = 0; i < this.sectionCount; i++)
            {
                ((BaseGraphicSection)sections[i]).Visible = visible;
            }
        }
        #endregion
        #region - Search -
        /// <summary>
        /// Collects developed segments of development sections, in section and segment order.
        /// Returns null rather than an empty list when none are found. An exception stops the
        /// search, is printed, and the segments gathered so far are returned.
        /// </summary>
        public List<GraphicSection> FindDevelopmentSections()
        {
            List<GraphicSection> backVal = new List<GraphicSection>();
            ArrayList segs = null;

            try
            {
                // A null section list gives null through the empty-result rule.
                if (sections != null)
                {
                    for (int i = 0; i < sections.Count; i++)
                    {
                        // Only sections flagged as development are examined.
                        if (((GraphicSection)sections[i]).DevelopmentSection == true)
                        {
                            segs = ((SegmentedSection)(GraphicSection)sections[i]).GetSegments();
                            for (int j = 0; j < segs.Count; j++)
                            {
                                // Only segments already marked as developed are included.
                                if (((GraphicSection)segs[j]).HasBeenDeveloped == true)
                                {
                                    backVal.Add((GraphicSection)segs[j]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Callers such as GetMineralAmounts and CalculateResults check for this null.
            if (backVal.Count == 0)
            {
                return null;
            }

            return backVal;
        }

        /// <summary>
        /// Returns every location of the given type. Unlike FindDevelopmentSections and
        /// GetDestinations, it returns an empty list, not null, when none match.
        /// </summary>
        public List<BaseGraphicLocation> FindLocations(LocationEnum locationType)
        {
            List<BaseGraphicLocation> retVal = new List<BaseGraphicLocation>();
            ArrayList objs = this.GetObjects();
            BaseGraphicLocation gl = null;

            for (int i = 0; i < objs.Count; i++)
            {
                gl = (BaseGraphicLocation)objs[i];
                if (gl.LocationSpecificType == locationType)
                {
                    retVal.Add(gl);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Array overload: a location matches if its type appears anywhere in the array. An empty
        /// array matches nothing.
        /// </summary>
        public List<BaseGraphicLocation> FindLocations(LocationEnum[] locationTypes)
        {
            List<BaseGraphicLocation> retVal = new List<BaseGraphicLocation>();
            ArrayList objs = this.GetObjects();
            BaseGraphicLocation gl = null;

            for (int i = 0; i < objs.Count; i++)
            {
                gl = (BaseGraphicLocation)objs[i];
                // Array.IndexOf with an enum array compares by value.
                if (Array.IndexOf(locationTypes, gl.LocationSpecificType) >= 0)
                {
                    retVal.Add(gl);
                }
            }

            return retVal;
        }
        #endregion
        #region - Update materials -
        /// <summary>
        /// Passes the changed material list to every section. Also called from the material-change
        /// event handler.
        /// </summary>
        public void UpdateMaterials(GraphicMaterialList list)
        {
            ArrayList secs = this.GetSections();
            for (int i = 0; i < secs.Count; i++)
            {
                ((GraphicSection)secs[i]).MaterialListChanged(list);
            }
        }
        #endregion
        #region - Generate new ID's -
        /// <summary>
        /// Gives every top-level section, segment and graph element a new ID. Master/slave
        /// references between sections are kept consistent while this happens. Location
        /// dependencies on sections are remapped through a table from old to new section IDs.
        /// Locations themselves keep their IDs.
        /// </summary>
        public void GenerateAllNewIDs()
        {
            int i, j, k;
            GraphicSection sect, destSect;
            ArrayList segments = null;
            // Maps the old top-level ID to the new one. A repeated old ID makes Add throw, which
            // ends the section pass at the catch.
            Hashtable dictionary = new Hashtable();

            int oldID;
            try
            {
				#region - Sections -
                for (i = 0; i < sectionCount; i++)
                {
                    sect = (GraphicSection)sections[i];
                    oldID = sect.ID;
                    // Assigned before the partners are patched, so sect.ID below is already the
                    // new value.
                    sect.GenerateNewID();
                    // Only top-level IDs are recorded. Location dependencies that point to a
                    // segment are not remapped.
                    dictionary.Add(oldID, sect.ID);
                    segments = sect.GetSegments();
                    if (segments != null)
                    {
                        // Segments get new IDs but are not added to the map.
                        for (j = 0; j < segments.Count; j++)
                        {
                            ((GraphicSection)segments[j]).GenerateNewID();
                        }
                    }
                    // Both sides are patched as each section is renumbered. Every stored ID then
                    // names its partner's current ID, so FindSection still finds a partner whether
                    // it was renumbered earlier or not.
                    if (sect.dependentMasters != null)
                    {
                        for (j = 0; j < sect.dependentMasters.Count; j++)
                        {
                            destSect = (GraphicSection)this.FindSection(sect.DependentMasters[j].DependentID);

                            // Only the first slave entry with the old ID is updated.
                            for (k = 0; k < destSect.DependentSlaves.Count; k++)
                            {
                                if (destSect.DependentSlaves[k].DependentID == oldID)
                                {
                                    destSect.DependentSlaves[k].DependentID = sect.ID;
                                    break;
                                }
                            }
                        }
                    }
                    // Same patch from the slave side, updating the slave's first master entry with
                    // the old ID.
                    if (sect.DependentSlaves != null)
                    {
                        for (j = 0; j < sect.DependentSlaves.Count; j++)
                        {
                            destSect = (GraphicSection)this.FindSection(sect.DependentSlaves[j].DependentID);

                            for (k = 0; k < destSect.dependentMasters.Count; k++)
                            {
                                if (destSect.dependentMasters[k].DependentID == oldID)
                                {
                                    destSect.dependentMasters[k].DependentID = sect.ID;
                                    break;
                                }
                            }
                        }
                    }
                }
				#endregion
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            // Location dependencies are remapped after all sections are done, using the map.
            ArrayList locs = this.GetObjects();
            BaseGraphicLocation loc = null;
            for (i = 0; i < locs.Count; i++)
            {
                loc = (BaseGraphicLocation)locs[i];

                if (loc.dependentMasters != null)
                {
                    for (j = 0; j < loc.dependentMasters.Count; j++)
                    {
                        // IDs not in the map, such as location-to-location links, are left
                        // unchanged.
                        if (dictionary.ContainsKey(loc.dependentMasters[j].DependentID))
                        {
                            loc.dependentMasters[j].DependentID = (int)dictionary[loc.dependentMasters[j].DependentID];
                        }
                    }
                }
            }

            // Vertices and edges are renumbered last, independently of the section IDs.
            ElementList el = GetGraph();
            for (i = 0; i < el.Count; i++)
            {
                el[i].GenerateNewID();
            }


        }
        #endregion
        #region - CopyResultsToInputData -
        /// <summary>
        /// Copies each LoadingBay1 location's AmountAtStart to the location with the same ID in
        /// destLayout. All other location types are skipped. The destination location is expected
        /// to exist and to be a loading bay as well.
        /// </summary>
        public void CopyResultsToInputData(GraphicLayout destLayout)
        {
            List<BaseGraphicLocation> gls = this.GetLocations();
            BaseGraphicLocation gl2 = null;
            bool skip = true;

            for (int i = 0; i < gls.Count; i++)
            {
                skip = false;
                // Only the LoadingBay1 case sets skip to true, and only those locations are copied
                // below.
                switch (gls[i].LocationSpecificType)
                {
                    case LocationEnum.LoadingBay1:
                        skip = true;
                    break;
                }
                if (skip == true)
                {
                    // The matching location in the destination layout is found by ID.
                    gl2 = destLayout.FindLocation(gls[i].ID);
                    switch (gl2.LocationSpecificType)
                    {
                        // The value is copied only if the destination is also of the LoadingBay1
                        // type.
                        case LocationEnum.LoadingBay1:
                            ((GraphicLoadingBayLocation)gl2).AmountAtStart = ((GraphicLoadingBayLocation)gls[i]).AmountAtStart;
                            ((GraphicLoadingBayLocation)gl2).AmountAtStart = ((GraphicLoadingBayLocation)gls[i]).AmountAtStart;
                        break;
                    }
                }
            }
        }
        #endregion

        #region - RemoveObject -
        /// <summary>
        /// The location cleans up before the base class removes it. Afterwards every remaining
        /// location is told about the removal, so it can drop its own references.
        /// </summary>
        public override void RemoveObject(SceneElement station)
        {
            // Clean up objects in layout. Ref. etc.
            BaseGraphicLocation loc = (BaseGraphicLocation)station;
            // Must run while the location is still in the layout.
            loc.CleanUp();
            // The base removal is called through its lowercase removeObject.
            base.removeObject(station);
            // Remove specific references on locations.
            List<BaseGraphicLocation> locs = this.GetLocations();
            for (int i = 0; i < locs.Count;i++)
            {
                // Each remaining location receives the removed one.
                locs[i].ObjectRemoved(loc);
            }
        }
        #endregion

        #region - GetLocations -
        /// <summary>
        /// Returns a typed copy of the scene objects. An absent list gives an empty result, never
        /// null. Each object is cast to BaseGraphicLocation, so any other type throws.
        /// </summary>
        public List<BaseGraphicLocation> GetLocations()
        {
            List<BaseGraphicLocation> retValue = new List<BaseGraphicLocation>();
            ArrayList locs = this.GetObjects();

            if (locs != null)
            {
                for (int i = 0; i < locs.Count; i++)
                {
                    retValue.Add((BaseGraphicLocation)locs[i]);
                }
            }
            return retValue;
        }
        #endregion
        #region - GetSections -
        /// <summary>
        /// Returns the sections as a typed list, each cast to GraphicSection. An absent list yields
        /// an empty result, never null.
        /// </summary>
        public List<GraphicSection> GetSections()
        {
            List<GraphicSection> retValue = new List<GraphicSection>();
            ArrayList sects = this.GetSections();
            if (sects != null)
            {
                for (int i = 0; i < sects.Count; i++)
                {
                    retValue.Add((GraphicSection)sects[i]);
                }
            }
            return retValue;
        }
        #endregion

        #region - FaceProfiles -
        /// <summary>
        /// Passes the new list of active face profiles to every section. Also called by the
        /// face-profile event handler.
        /// </summary>
        public void ActiveFaceProfilesChanged(GraphicFaceProfileList list)
        {
            ArrayList sects = this.GetSections();

            for (int i = 0; i < sects.Count; i++)
            {
                ((GraphicSection)sects[i]).ActiveFaceProfilesChanged(list);
            }
        }
        #endregion

        #region - Unique consumables used -
        // This method recalculates the unique consumable ID's and 
        // how many times they are used in the simulation.
        public static void RecalculateUniqueConsumables()
        {
            // Works on the global layout in DataStorage, not on any instance. It rebuilds the
            // table from the bit consumables of advanced sections only, replaces it wholesale, and
            // always raises the event afterwards when there are subscribers.
            SimulationType simType = DataStorage.Instance.Settings.SimulationType;
            ArrayList secs = DataStorage.Instance.Layout.GetSections();
            if (secs != null)
            {
                GraphicSection gs = null;
                Hashtable uniqueConsumablesUsed = new Hashtable();
                for (int i = 0; i < secs.Count; i++)
                {
                    gs = (GraphicSection)secs[i];
                    // Only AdvancedGraphicSection contributes, and only for the Bit material type.
                    if (gs is AdvancedGraphicSection)
                    {
                        ((AdvancedGraphicSection)gs).GetUniqueConsumablesUsed(uniqueConsumablesUsed, GraphicMaterialInfo.MaterialType.Bit);
                    }
                }
                // A new table replaces the old one, so any reference taken earlier keeps the old
                // counts.
                GraphicLayout.UniqueConsumablesUsed = uniqueConsumablesUsed;
            }
            else
            {
                UniqueConsumablesUsed = null;
            }
            // Raised even when nothing changed, and also when the table was set to null.
            if (UniqueConsumablesEvent != null)
            {
                UniqueConsumablesEvent();
            }
        }
        /// <summary>
        /// Moves one use from oldID to newID. The old count drops by one and the key is removed at
        /// zero. The new count rises by one and the key is added at one. The event fires only if a
        /// key appeared or disappeared. The method expects the table built by
        /// RecalculateUniqueConsumables.
        /// </summary>
        public static void UpdateUniqueConsumables(int oldID, int newID)
        {
            bool execute = false;
            
            // An oldID that is not in the table is ignored.
            if (UniqueConsumablesUsed.Contains(oldID))
            {
                int value = (int)UniqueConsumablesUsed[oldID];
                // A count of 1 means this was the last use, so the ID leaves the table. For
                // example, count 2 becomes 1 and no event is raised.
                if (value == 1)
                {
                    UniqueConsumablesUsed.Remove(oldID);
                    execute = true;
                }
                else
                {
                    UniqueConsumablesUsed[oldID] = (int)UniqueConsumablesUsed[oldID] - 1;
                }
            }
            // A new ID enters the table with count 1 and triggers the event. An existing ID only
            // gets incremented.
            if (UniqueConsumablesUsed.Contains(newID) == false)
            {
                UniqueConsumablesUsed.Add(newID, 1);
                execute = true;
            }
            else
            {
                UniqueConsumablesUsed[newID] = (int)UniqueConsumablesUsed[newID] + 1;
            }

            // When oldID equals newID and is used twice, the count goes down and back up and no
            // event fires.
            if (execute == true && UniqueConsumablesEvent != null)
            {
                UniqueConsumablesEvent();
            }
        }
		#endregion

		#region - Printing -
		/// <summary>
		/// Draws one row of activity bars per statistics object, starting at the first row visible
		/// under the scroll offset. The window, filters, rows and bounds are stored in fields so
		/// that HitInfo can later map mouse positions back to sequences. The layout and
		/// FilterSectionID parameters are not used by this code.
		/// </summary>
		public void PrintSequence(GraphicLayout layout, Graphics gr, List<ISequenceStatistics> objectList, 
            DateTime start, DateTime end, System.Drawing.Rectangle bounds, int scrolledYPos, SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum vehTypeFilter, int filterVehicleID, ActivityTypeFilterInfo[] filter, int FilterSectionID)
		{
			int Y = 0, beforeY=0;
            Filter = filter;

			// Starts with the width in pixels and divides by the window length in hours next.
			hourSpace = bounds.Width;
            TimeSpan duration = end - start;
			// For example, 720 pixels over 24 hours gives 30 pixels per hour.
			hourSpace = hourSpace / duration.TotalHours;
            FilterVehicleType = vehTypeFilter;
            FilterVehicleID = filterVehicleID;
            // Rows are kept so HitInfo can index the same list.
            Items = objectList;

            PrintingBounds = bounds;
            StartDate = start;
            EndDate = end;
            ScrolledYPos = scrolledYPos;

            //*******************************
            // Draw row of activities
            //*******************************
            // calculate visible rows based on scroll positions
            int firstRow = scrolledYPos / (ActivityHeight + SpaceBetweenBars); // beräkna fösrta synliga rad
            // With the default pitch of 12 and a scroll of 30, the first row is 2 and the offset
            // is -6. The first drawn bar therefore starts partly above the top.
            int scrolledOffset = -scrolledYPos % (ActivityHeight + SpaceBetweenBars);// beräkna hur mkt första raden är utanför synligt området

            // Starts at the partial offset of the first row.
            Y = scrolledOffset;
            // Half the gap is added on top. With the defaults, -6 becomes -5.
            Y += SpaceBetweenBars / 2;

            ISequenceStatistics rowSeq = null;
            // Rows after the visible area are still looped over; PrintActivityChart returns at
            // once for them.
            for (int i = firstRow; i < objectList.Count; i++)
            {
                rowSeq = objectList[i];
                // A null row draws nothing but still advances the position, keeping rows aligned
                // with the list index.
                if (rowSeq != null)
                {
                    try
                    {
                        if (rowSeq.DoesSequenceStatisticExist)
                        {
                            PrintActivityChart(gr, rowSeq.StatisticsSequence, Y, (int)PrintingBounds.Width, (int)PrintingBounds.Height, start, end);
                        }
                    }
                    catch {} // Catch unimportant errors
                }
                // Advances by one pitch per row, whether or not the row drew anything.
                Y += ActivityHeight + SpaceBetweenBars;
            }
		}
        #region - Activity chart -
        /// <summary>
        /// Draws the sequences of one statistics object that overlap the window, as bars clipped to
        /// the drawing area. Times are seconds since the output start. Filtered sequences are
        /// skipped, and each bar is colored by its activity type.
        /// </summary>
        private void PrintActivityChart(Graphics gr, SequenceStatistic stat, int yPos, int totalWidth, int totalHeight, DateTime start, DateTime end)
        {
            // Starts from the sequence found at the window start and walks forward with GetNext
            // until a sequence starts after the window end.
            SequenceObject sobj = stat.FindSequenceAtDate(start, DataStorage.Instance.OutputSimulationStartDate, false);
            double interval = 0;
            float position = 0;
            if (yPos >= totalHeight)
            {
                return; //First line is not visible, return
            }

            // Check if bar is fully visible within window, else we must adjust height
            int height = ActivityHeight;
            // For example, with a drawing height of 100, a bar at 95 is cut to 5 pixels. A bar at
            // -4 keeps 6 pixels and is drawn at 0.
            if (height + yPos > totalHeight)
            {// Button extends beyond windows
                height = totalHeight - yPos;
            }
            if (yPos < 0)
            {// Button extends above windows
                height += yPos; // i.e. remove height
                yPos = 0; // For drawing purpose, place at 0
            }


            double permanentStart, permanentEnd;
            float width;
            bool isFiltered;

            // Window start and end as seconds after the output start, the same scale as the
            // sequence times.
            TimeSpan tsTemp = start - DataStorage.Instance.OutputSimulationStartDate;
            permanentStart = tsTemp.TotalSeconds;
            permanentEnd = (end - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;


            // Stops at the first sequence that begins at or after the window end. Sequences are
            // taken in order from GetNext.
            while (sobj != null && sobj.StartTime < permanentEnd)
            {
                // FilterActive returns true for sequences to hide.
                isFiltered = this.FilterActive(sobj);
                if (isFiltered == false)
                {

                    // Now calculate position and with of bar.
                    if (sobj.StartTime < permanentStart)
                    {// Bar starts before visible area
                        // A bar that began before the window is drawn from the left edge, with its
                        // length counted from the window start.
                        position = PrintingBounds.Left;
                        interval = (sobj.EndTime - permanentStart) / 3600;
                    }
                    else
                    {// Bar started, or starts, within window
                        // For example, at 30 pixels per hour, a sequence starting 2 hours into the
                        // window lies 60 pixels from the left edge.
                        position = (float)((sobj.StartTime - permanentStart) * hourSpace / 3600) + PrintingBounds.Left;
                        interval = (sobj.EndTime - sobj.StartTime) / 3600;
                    }
                    // Hours times pixels per hour. For example, 30 minutes at 30 pixels per hour
                    // gives 15 pixels.
                    width = (float)(interval * hourSpace);
                    // Very short sequences get at least 1 pixel. Otherwise bars running past the
                    // right edge are cut at it.
                    if (width < 1)
                        width = 1;
                    else if (width + position > totalWidth + PrintingBounds.Left)
                        width = totalWidth - position + PrintingBounds.Left;
                    // The bar's vertical position is offset by the top of the bounds.
                    gr.FillRectangle(new SolidBrush(this.GetColorForType(sobj.Type)), position, yPos + PrintingBounds.Top, width, (float)height);
                }
                // Continues with the next sequence of the same statistics object.
                sobj = stat.GetNext();
            }
        }

        #endregion
        #region - Filter -
        /// <summary>
        /// Decides whether a sequence is hidden. A matching type filter entry takes precedence.
        /// Otherwise the vehicle ID filter applies when set. Otherwise the vehicle type filter
        /// applies unless it is NONE. Returning false means the bar is shown.
        /// </summary>
        private bool FilterActive(SequenceObject seq)
        {
            if (this.FilterTypeActive(seq) == false)
            {// No type filter, look for vehicle filter.
                
                GraphicVehicle gv = null;
                bool filter = false;
                int i;
                // A vehicle ID of zero or more hides sequences not performed by that vehicle, and
                // sequences with no performer at all.
                if (FilterVehicleID >= 0)
                {
                    if (seq.PerformedBy != null)
                    {// Search for specific vehicle.
                        // The empty loop body only moves i to the first matching performer, or to
                        // the end.
                        for (i = 0; i < seq.PerformedBy.Length && seq.PerformedBy[i] != FilterVehicleID; i++) ;
                        if (i >= seq.PerformedBy.Length)
                        {// Vehicle not found
                            filter = true;
                        }
                    }
                    else
                    {// No vehicle performed this sequence
                        filter = true;
                    }
                }
                else if (FilterVehicleType != MineVehicle.VehicleTypeEnum.NONE)
                {//Vehicle type filter, search fvehicle type
                    // The type filter hides by default and shows the sequence once any performer
                    // has the wanted type.
                    filter = true;
                    if (seq.PerformedBy != null)
                    {// Search for vehicle type.
                        for (i = 0; i < seq.PerformedBy.Length; i++)
                        {
                            // Each performer is looked up in the output vehicle list by ID.
                            gv = SimDataStorage.DataStorage.Instance.OutputVehicleList.FindVehicle(seq.PerformedBy[i]);
                            if (gv.Type == FilterVehicleType) // Found vehicle type
                            {
                                filter = false;
                                break;
                            }
                        }
                    }
                }
                return filter;
            }
            // FilterType was active and matching;
            return true;
        }

        /// <summary>
        /// Returns true when the first filter entry with a matching type says not to show it.
        /// Circuit activities must also match the entry's name. Otherwise the search moves on to
        /// later entries. Without a filter, or without a match, nothing is hidden by type.
        /// </summary>
        private bool FilterTypeActive(SequenceObject seq)
        {
            if (Filter == null)
            {
                return false;
            }
            for (int i = 0; i < Filter.Length;i++)
            {
                // Entries are checked in array order, and the first entry that decides wins.
                if (Filter[i].Type == seq.Type)
                {
                    // Circuit activities are told apart by name, so several entries can share this
                    // type.
                    if (seq.Type == SyvoLia.Baseclasses.ActivityTypeEnum.CircuitActivity)
                    {
                        if (Filter[i].TypeName == seq.ActivityName)
                        {
                            return !Filter[i].Show;
                        }
                    }
                    else
                    {
                        return !Filter[i].Show;
                    }
                }
            }
            return false;
        }
        #endregion
        #region - Colors -

        /// <summary>
        /// Uses the color of the first filter entry with the same type, so all circuit activities
        /// share one color. Red is the fallback. Filter must have been set by PrintSequence.
        /// </summary>
        private Color GetColorForType(SyvoLia.Baseclasses.ActivityTypeEnum type)
        {
            for (int i = 0; i < Filter.Length;i++)
            {
                if (type == Filter[i].Type)
                {
                    return Filter[i].ActivityColor;
                }
            }
            // Types not present in the filter are drawn red.
            return Color.Red;
        }

        /// <summary>
        /// Sets bar height and gap. Both the next drawing and hit-testing use the new pitch.
        /// </summary>
        public void SetTotalActivityHeight(int Y, int space)
        {
            ActivityHeight = Y;
            SpaceBetweenBars = space;
        }

        /// <summary>
        /// Maps a mouse position to the sequence under it, using the state stored by the last
        /// PrintSequence. The row comes from y and the time from x. The sequence is returned only
        /// if it exists at that time and is not filtered out; otherwise the result is null.
        /// </summary>
        public SyvoLia.Baseclasses.SequenceObject HitInfo(int x, int y)
        {
            // For example, with pitch 12, no scroll and top 2, y = 50 gives row 4.
            int row = (y + ScrolledYPos - PrintingBounds.Top) / (ActivityHeight + SpaceBetweenBars);
            if (Items != null)
            {
                if (row < Items.Count)
                {
                    // Pixel width is taken as the bounds width minus its left edge.
                    int width = (int)PrintingBounds.Width - (int)PrintingBounds.Left;

                    double sekPerPixel;
                    TimeSpan ts = (EndDate - StartDate);
                    // For example, a 24-hour window (86400 s) over 720 pixels gives 120 seconds
                    // per pixel.
                    sekPerPixel = (ts.TotalSeconds / width);


                    // For example, 30 pixels right of the left edge at 120 seconds per pixel gives
                    // 3600 seconds into the window.
                    double sekFromStart = (x - PrintingBounds.Left) * sekPerPixel;

                    double seksFromStartOfAllTime = (StartDate - DataStorage.Instance.OutputSimulationStartDate).TotalSeconds;
                    ISequenceStatistics stat = Items[row];
                    if (stat != null)
                    {
                        // The final true argument is passed where PrintActivityChart passes false.
                        SequenceObject seq = stat.StatisticsSequence.FindSequenceAtDate(StartDate.AddSeconds(sekFromStart), DataStorage.Instance.OutputSimulationStartDate, true);
                        // A sequence hidden in the chart is never reported as hit.
                        if (seq != null && this.FilterActive(seq) == false)
                        {
                            return seq;
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        #endregion

        #region - splitSection -

        //Splittar en section i flera sektioner
        private ArrayList splitSection(SyvoLia.Baseclasses.Section original)
        {
            // Splits a section into chains of elements with a depth-first walk from its start
            // point. Each chain becomes a new instance of the same section type, with that chain
            // as its graph and the chain's first vertex as its start point. Every piece after the
            // first is marked as unavailable.
            Console.WriteLine("LayoutGenerator.splitSection( " + original.description + " )");
            ArrayList retval = new ArrayList();

            // The iterator is limited to the section's own elements.
            GraphIterator iter = GraphIterator.depthFirstSearch();
            iter.ConfineTo(original);
            // The walk starts at the section's start point.
            Vertex point = ((DevelopmentSection)original).GetStartpoint();
            Console.WriteLine("    using startpoint: " + point.handle);
            iter.Open(point);
            // Advances once before chaining, so chain begins with the element after the start
            // point.
            iter.Next();
            // chain returns null when the iterator is exhausted, which ends the loop.
            ArrayList link = chain(iter);
            while (link != null)
            {
                // A new section of the same runtime type as the original.
                SyvoLia.Baseclasses.Section splitted = (SyvoLia.Baseclasses.Section)original.InstanceOf();
                splitted.SetGraph(link);
                ((DevelopmentSection)splitted).SetStartpoint((Vertex)link[0]);
                int order = retval.Count;
                retval.Add(splitted);
                // Only the first piece keeps its availability.
                if (order > 0)
                {
                    ((DevelopmentSection)splitted).SetAvailability(false);
                }
                link = chain(iter);
            }
            iter.Close();

            return retval;
        }

        //Skapar nya länkar
        private ArrayList chain(GraphIterator iter)
        {
            // Collects elements until it reaches a vertex that does not simply pass through,
            // meaning one with other than two connections, or with a connection that is not a
            // Graph. Then it prepends the far end of the first edge, so the chain starts with a
            // vertex. Returns null when the iterator has nothing left.
            if (iter.HasNext() == true)
            {
                ArrayList link = new ArrayList();
                bool exit = false;
                // Stops after adding the vertex that ends the chain, so that vertex is the last
                // entry.
                while (iter.HasNext() && exit == false)
                {
                    Graph g = iter.Next();
                    link.Add(g);
                    if (g is Vertex)
                    {
                        Vertex v = (Vertex)g;
                        // A vertex with exactly two Graph connections is an inner point and the
                        // chain goes on.
                        if (v.connections.Count == 2)
                        {
                            if (!(v.connections[0] is Graph) || !(v.connections[1] is Graph))
                            {
                                exit = true;
                            }
                        }
                        else
                        {
                            exit = true;
                        }
                    }
                }

                // The first collected element is expected to be an edge followed by at least one
                // more entry. For example, [e1, v2, …] with e1.end equal to v2 gets e1.begin
                // inserted in front.
                Edge edge = (Edge)link[0];
                if (link[1] == edge.end)
                {
                    link.Insert(0, edge.begin);
                }
                else
                {
                    link.Insert(0, edge.end);
                }
                return link;
            }
            else
            {
                return null;
            }
        }

		#endregion

		#region - CreateSimLayout -

		#region - createLayout -
		/// <summary>
		/// Prepares the simulation copy. Result data are switched off, the layout is cloned and the
		/// clone's events are turned off. The clone is split into segments, closed loops are split
		/// once more at their midpoint, production distances are recalculated, and the clone's
		/// section list is replaced by the flat list of enabled segments. CreateSimLayout relies on
		/// that flat list, and on every segment having a Parent.
		/// </summary>
		private GraphicLayout createLayout(out ArrayList originalSections)
        {
            DateTime now = System.DateTime.Now;
            // Cleared before cloning so the copy carries no result data. The flag is not set back
            // here.
            GraphicLayout.SaveOutputData = false;
            // Clone returns null on failure.
            GraphicLayout gl = this.Clone();
            TimeSpan span = System.DateTime.Now-now;
            Console.WriteLine(string.Format("Kloning klar!:{0}", span.TotalMilliseconds));
            now = System.DateTime.Now;
            // The constructor of the copy may have subscribed to global events, so it is switched
            // off here.
            gl.Events = false;

            // Keeps the clone's section list.
            this.SavedSectionList = gl.sections;

            // Top-level sections are taken before segmenting, so the loop below sees each section
            // once.
            ArrayList sects = gl.GetSections();

            ArrayList secs = new ArrayList();
            // Splits all sections of the clone into segments.
            gl.Segment(true, false);
            // The segmented top-level list is handed back to CreateSimLayout.
            originalSections = gl.GetSections();

            // Create segmented sections.
            try
            {
                for (int i=0;i<sects.Count;i++)
                {
                    // Each top-level section of the clone, before segmentation.
                    GraphicSection flerDel = (GraphicSection)sects[i];
                    // Don't need to add disabled sections to simulation.
                    if (flerDel.Disabled == false)
                    {
                        // It's required to change any adhoc face profiles to non ad-hoc ones before 
                        // simulation is run.
                        flerDel.FaceProfileIDForSimulation = -1;
                        // Both simulation-only IDs are reset to -1 on every enabled section.
                        flerDel.RockPropertyIDForSimulation = -1;
                        ArrayList sec2s = ((SegmentedSection)flerDel).GetSegments();

                        for (int j = 0; j < sec2s.Count; j++)
                        {
                            GraphicSection sec = (GraphicSection)sec2s[j];

                            // Only segments for which Align returns true are examined for loops.
                            if (sec.Align())
                            {
                                int count = sec.GetElementCount();
                                // A segment with more than 3 elements that starts and ends on the
                                // same element is a closed loop. It is split once near its middle
                                // so that each piece has two different ends; CreateSimLayout skips
                                // sections whose two ends share a location.
                                if (count > 3 && sec.GetElementAt(0) == sec.GetElementAt(count - 1))
                                {
                                    ArrayList alsoNew = new ArrayList();
                                    // Segment at point that's the furthest away from original segment.
                                    if (((count - 1) / 2) % 2 == 0)
                                    {
                                        // The chosen index is always even, which keeps it on a
                                        // vertex. For example, count 7 gives (6/2) = 3, which is
                                        // odd, so (8/2) = 4 is used. Count 9 gives 4 directly.
                                        alsoNew.Add(sec.GetElementAt((count - 1) / 2));
                                    }
                                    else
                                    {
                                        alsoNew.Add(sec.GetElementAt(((count + 1)) / 2));
                                    }
                                    ((SegmentedSection)flerDel).SegmentAt(sec, alsoNew);
                                    sec = (GraphicSection)sec2s[j];
                                }
                            }

                            // Only segments of enabled sections reach the simulation list.
                            secs.Add(sec);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            now = System.DateTime.Now;
            // Store graphic segments in temp variabel to be able to find all sections in simulation.
            DataStorage.Instance.TempGraphicSections = gl.GetSections();
            // The clone's graph is stored globally.
            DataStorage.Instance.OriginalGraphList = gl.GetGraph();
            // Distances on the clone are recalculated only if this layout already had them.
            if (ProdLengthesCalculated == true)
            {
                gl.CalculateProductionDistances(null);
            }

            // From here on, the clone's section list holds the segments, not top-level sections.
            gl.SetSections(secs);
            return gl;
        }
        #endregion
        #region - FindMaximumWidth -
        /// <summary>
        /// Finds the largest face width that at least two of the given sections share, and returns
        /// those sections. A width held by only one section is skipped by lowering the ceiling and
        /// searching again. If no width is shared, the result is -1 with an empty list. Sections
        /// without a face profile count as 5.5.
        /// </summary>
        private double GetMaximumWidth(ArrayList sections, out ArrayList foundSections)
        {
            double retVal = 0;
            // Ceiling for the next pass. Only widths below it are considered.
            double last = Double.MaxValue;
            double width = -1;
            bool found = false;
            foundSections = new ArrayList();
            GraphicFaceProfile profile = null;
            try
            {
                // Each pass finds the largest width under the ceiling. For example, widths 6, 5,
                // 5: the first pass finds 6 alone, and the second finds 5 twice and returns 5.
                // With 6 and 5 alone, the third pass finds nothing and returns -1.
                while (found == false)
                {
                    foundSections.Clear();
                    width = -1;
                    for (int j = 0; j < sections.Count; j++)
                    {
                        Guid g = ((GraphicSection)((SegmentedSection)(GraphicSection)sections[j]).Parent).FaceProfileGuid;
                        // Profile width comes from the parent section's face profile. An empty
                        // GUID means no profile.
                        if (g.Equals(Guid.Empty))
                        {
                            width = 5.5;
                        }
                        else
                        {
                            profile = DataStorage.Instance.DefinedFaceProfiles.FindProfile(g);
                            width = profile.Width;
                        }
                        // A larger width under the ceiling starts a new candidate set.
                        if (width > retVal)
                        {
                            if (width < last)
                            {
                                retVal = width;
                                foundSections.Clear();
                                foundSections.Add(sections[j]);
                            }
                        }
                        else if (width == retVal)
                        {
                            foundSections.Add(sections[j]);
                        }
                    }
                    // Nothing left under the ceiling: no shared width exists.
                    if (foundSections.Count == 0)
                    {
                        retVal = -1;
                        found = true;
                    }
                    else if (foundSections.Count > 1)
                    {
                        found = true;
                    }
                    else
                    {
                        // Only one section has this width, so it becomes the new ceiling and the
                        // search repeats below it.
                        if (last != retVal)
                        {
                            last = retVal;
                            retVal = 0;
                        }
                        else
                        {
                            found = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the search and returns whatever value had been reached.
                System.Console.WriteLine(ex.Message);
            }
            return retVal;
        }
        #endregion

        #endregion

        #region - ResetProductionLength -
        /// <summary>
        /// Zeroes the reduction of the section and its segments. It also clears the flag for the
        /// whole layout, so AddSection and Notify stop recalculating until
        /// CalculateProductionDistances has run again.
        /// </summary>
        public void ResetProductionLength(GraphicSection sec)
        {
            sec.ProductionDistanceDiff = 0;
            ArrayList secs = ((SegmentedSection)sec).GetSegments(false);
            for (int i = 0; i < secs.Count; i++)
            {
                ((GraphicSection)secs[i]).ProductionDistanceDiff = 0;
            }
            // The flag is per layout, so resetting one section turns off automatic recalculation
            // for every section.
            ProdLengthesCalculated = false;
        }
        #endregion

        #region - PredInfoCompare -
        /// <summary>
        /// Predicate for List.Find over PredInfo entries. It compares with the static CompareID, so
        /// the caller must set that value first.
        /// </summary>
        internal static bool PredInfoCompare(PredInfo pi)
        {
            return (pi.PredecessorID == CompareID);
        }
        #endregion
        #region - Dependency helpers -
        /// <summary>
        /// Cache entry used by CreateSimLayout: one per master ID, holding the simulation sections
        /// that stand in for that master.
        /// </summary>
        public class PredInfo
        {
            /// <summary>
            /// Graphic ID of the master section this entry represents.
            /// </summary>
            public int PredecessorID;
            /// <summary>
            /// Dig and ramp simulation sections of the master's segments. Each one gets its own
            /// dependency link.
            /// </summary>
            public List<SyvoLia.Baseclasses.Section> Predecessors;
            /// <summary>
            /// Dependent section that first caused the entry. Null when the entry came from a
            /// location.
            /// </summary>
            public SyvoLia.Baseclasses.Section Master;

            public PredInfo(int predID, SyvoLia.Baseclasses.Section master)
            {
                PredecessorID = predID;
                Predecessors = new List<SyvoLia.Baseclasses.Section>();
                Master = master;
            }
        }


        /// <summary>
        /// Rebuilds the master list of each location from the IDs stored in it. IDs that resolve to
        /// a top-level section are added again as disable-on-done, end-to-start links with no delay
        /// and a permanent change. Other IDs are dropped, and so are the original link settings.
        /// </summary>
        internal void UpdateObjectDependency()
        {
            BaseGraphicLocation bgl = null;
            DependentObjectList dl = null;
            IDependentMasterGraphic dm = null;
            for (int i = 0; i < this.ObjectCount; i++)
            {
                bgl = (BaseGraphicLocation)this.GetObject(i);
                if (bgl.dependentMasters != null)
                {
                    dl = bgl.dependentMasters;
                    // The old list is detached first, so AddDependentMaster starts from an empty
                    // list.
                    bgl.dependentMasters = null;
                    for (int j = 0; j < dl.Count; j++)
                    {
                        // Only top-level sections are found. Location IDs and segment IDs resolve
                        // to null.
                        dm = (IDependentMasterGraphic)this.FindSection(dl[j].DependentID);
                        if (dm != null)
                        {
                            // Every rebuilt link uses the same fixed settings.
                            bgl.AddDependentMaster(dm, TriggerTypeEnum.DisableObject, TriggerOnEnum.ObjectDone, DependentObject.LinkTypeEnum.EndToStart, 0, SyvoLia.Baseclasses.ModifyDependentEnum.Permanently);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears the time distributions of vehicle activities whose every value is zero. Only
        /// activities that use distributions rather than a fixed activity time are checked. An
        /// activity with no distributions at all is cleared too.
        /// </summary>
        internal void CheckActivityDistributions()
        {
            ArrayList sectionList = this.GetSections();
            GraphicSection gs;
            GraphicActivity ga;
            int someNonZero;
            int k;
            for (int i = 0; i < this.sections.Count; i++)
            {
                gs = (GraphicSection)sectionList[i];
                if (gs.ActivityCycle != null)
                {
                    for (int j = 0; j < gs.ActivityCycle.Count; j++)
                    {
                        ga = (GraphicActivity)gs.ActivityCycle[j];
                        // Activities with a fixed activity time keep their distributions.
                        if (ga.UseActivityTime == false)
                        {
                            if (ga.VehicleNeeded == true)
                            {
                                for (k = 0; k < ga.ActivityTimes.Count; k++)
                                {
                                    // The empty loop body advances to the first nonzero value, or
                                    // to the end of the value list.
                                    for (someNonZero = 0; someNonZero < ga.ActivityTimes[k].ValueList.Length && ga.ActivityTimes[k].ValueList[someNonZero] == 0; someNonZero++);
                                    if (someNonZero < ga.ActivityTimes[k].ValueList.Length)
                                    {
                                        break;
                                    }
                                }
                                // k reaches the count only if no distribution had a nonzero value.
                                // For example, two lists of all zeros clear the field, while a
                                // single 0.5 keeps it.
                                if (k >= ga.ActivityTimes.Count)
                                {
                                    ga.ActivityTimes = null;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region - Event stuff -
        /// <summary>
        /// Switching changes the subscriptions to six global change events, then passes the same
        /// value to every location and section. Setting the current value again does nothing.
        /// Exceptions while passing it on are swallowed, so some objects may keep the old value.
        /// </summary>
        public bool Events
		{
			get { return events; }
			set
			{
				// Nothing happens when the value is unchanged, so subscriptions are never doubled.
				if (value != events)
				{
					// True subscribes to six global change events; false removes the same six.
					if (value == true)
					{
						
						DataStorage.RockProfileListChangedEvent += new DataStorage.RockProfileListChangedDelegate(DataStorage_RockProfileListChangedEvent);
						DevManager.objectRemoved += new DevManager.notifyDelegate(DevManager_objectRemoved);
						DataStorage.MaterialListChangedEvent += new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
						DataStorage.FaceProfileListChangedEvent += new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        GlobalSettings.WorkTimeTypeChangedEvent+=new GlobalSettings.WorkTimeTypeDelegate(GlobalSettings_WorkTimeTypeChangedEvent);
                        DataStorage.ShiftScheduleListChangedEvent += new DataStorage.ShiftScheduleListChangedDelegate(DataStorage_ShiftScheduleListChangedEvent);
                    }
					else
					{
						// Removal with a new delegate works because delegates compare equal by
						// target and method.
						DataStorage.RockProfileListChangedEvent -= new DataStorage.RockProfileListChangedDelegate(DataStorage_RockProfileListChangedEvent);
						DevManager.objectRemoved -= new DevManager.notifyDelegate(DevManager_objectRemoved);
						DataStorage.MaterialListChangedEvent -= new DataStorage.MaterialListChangedDelegate(DataStorage_MaterialListChangedEvent);
						DataStorage.FaceProfileListChangedEvent -= new DataStorage.FaceProfileListChangedDelegate(DataStorage_FaceProfileListChangedEvent);
                        GlobalSettings.WorkTimeTypeChangedEvent -= new GlobalSettings.WorkTimeTypeDelegate(GlobalSettings_WorkTimeTypeChangedEvent);
                        DataStorage.ShiftScheduleListChangedEvent -= new DataStorage.ShiftScheduleListChangedDelegate(DataStorage_ShiftScheduleListChangedEvent);
                    }
                    {
                        // Locations first, then sections. Each loop stops at its first failure.
                        ArrayList locs = this.GetObjects();
                        if (locs != null)
                        {
                            try
                            {
                                for (int i = 0; i < locs.Count; i++)
                                {
                                    ((BaseGraphicLocation)locs[i]).Events = value;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        locs = this.GetSections();
                        if (locs != null)
                        {
                            try
                            {
                                for (int i = 0; i < locs.Count; i++)
                                {
                                    ((GraphicSection)locs[i]).Events = value;
                                }
                            }
                            catch { }
                        }
                    }
					// The field changes only after all subscriptions and updates have been made.
					events = value;
				}
			}
		}

		/// <summary>
		/// Sections whose rock profile GUID no longer matches any defined profile are reset to the
		/// empty GUID. Then every location gets the new list.
		/// </summary>
		private void DataStorage_RockProfileListChangedEvent(GraphicRockProfileList list)
		{
			GraphicSection gs=null;
			SyvoLia.Baseclasses.RockProfile rp;
			for (int i = 0; sections!=null && i < sections.Count; i++)
			{
			    if (sections[i] is GraphicSection)
				{
					gs = (GraphicSection)sections[i];
					// An empty GUID means no profile, so it is not looked up.
					if (gs.RockPropertyGUID.Equals(Guid.Empty) == false)
					{
						rp = DataStorage.Instance.DefinedRockProfiles.FindProfile(gs.RockPropertyGUID);
						// The profile no longer exists.
						if (rp == null)
						{
							// The original rock profile has been removed
							gs.RockPropertyGUID = Guid.Empty;
						}
					}
				}
			}

			// Locations handle the change themselves.
			List<BaseGraphicLocation> locs = GetLocations();
			for (int i = 0; i < locs.Count; i++)
			{
				locs[i].RockPropertyListChanged(list);
			}
		}

		/// <summary>
		/// The removed object is taken to be a location. References to its ID in the transport
		/// destinations of development sections with cycles, and of all locations, are replaced
		/// with -1. The event is static, so every layout with Events on handles every removal.
		/// </summary>
		private void DevManager_objectRemoved(SceneEvent action)
		{
            GraphicSection gs = null;
            // Cast without a check, so a removal of another object type throws here.
            BaseGraphicLocation rem = (BaseGraphicLocation)action.GetObject();
            for (int i = 0; sections != null && i < sections.Count; i++)
            {
                if (sections[i] is GraphicSection)
                {
                    gs = (GraphicSection)sections[i];
                    if (gs.DevelopmentSection == true && gs.ActivityCycle != null)
                    {
                        // -1 replaces the removed ID in the destinations.
                        gs.UpdateTransportDestinations(rem.ID, -1);
                    }
                }
            }
            // Locations update their own destinations the same way.
            ArrayList locs = GetObjects();
            if (locs != null)
            {
                for (int i = 0; i < locs.Count; i++)
                {
                    ((BaseGraphicLocation)locs[i]).UpdateTransportDestinations(rem.ID, -1);
                }
            }
		}

		/// <summary>
		/// Forwards the material list change to UpdateMaterials.
		/// </summary>
		private void DataStorage_MaterialListChangedEvent(GraphicMaterialList list)
		{
			this.UpdateMaterials(list);
		}

		/// <summary>
		/// Cycles adjust to the new face profile list first, then the sections update their active
		/// profiles.
		/// </summary>
		private void DataStorage_FaceProfileListChangedEvent(GraphicFaceProfileList list)
		{
            ArrayList sectsa = this.GetSections();
            int i = 0;
            for (i = 0; i < sectsa.Count; i++)
            {
                // Sections without a cycle are skipped.
                if (((GraphicSection)sectsa[i]).ActivityCycle != null)
                {
                    ((GraphicSection)sectsa[i]).ActivityCycle.FaceProfileListChanged(list);
                }
            }
			this.ActiveFaceProfilesChanged(list);
		}

        /// <summary>
        /// Every section that has a cycle gets the new work-time type index.
        /// </summary>
        private void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            ArrayList sectsa = this.GetSections();
            for (int i = 0; i < sectsa.Count; i++)
            {
                if (((GraphicSection)sectsa[i]).ActivityCycle != null)
                {
                    ((GraphicSection)sectsa[i]).ActivityCycle.WorkTimeTypeChanged(newIndex);
                }
            }
        }

        /// <summary>
        /// Every location handles the shift-schedule change itself.
        /// </summary>
        private void DataStorage_ShiftScheduleListChangedEvent(GraphicShiftScheduleList list)
        {
            List<BaseGraphicLocation> locList = this.GetLocations();
            for (int i = 0; i < locList.Count; i++)
            {
                locList[i].ShiftScheduleListChanged(list);
            }
        }

        #endregion

        #region - Optimized serialization -

        /// <summary>
        /// Base data are written before the layout's own data. DeserializeOwnedData reads in the
        /// same order.
        /// </summary>
        public override void SerializeOwnedData(SerializationWriter writer, object context)
        {
            base.SerializeOwnedData(writer, context);
            Serialize(writer, context);
        }

        /// <summary>
        /// Mirror of SerializeOwnedData: the base class is read first, so FindLocation in
        /// Deserialize can find the restored objects.
        /// </summary>
        public override void DeserializeOwnedData(SerializationReader reader, object context)
        {
            base.DeserializeOwnedData(reader, context);
            Deserialize(reader, context);
        }

        /// <summary>
        /// Writes version 3: the event and distance flags, then, only while SaveOutputData is set,
        /// optional statistics, destination IDs, removed destination IDs and activity types. Each
        /// optional block starts with a presence flag. Lists start with their count.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context)
        {
            // Deserialize switches on this number, so any change to the layout must raise it and
            // add a case there.
            writer.WriteOptimized((short)3);//Version
            writer.Write(events);
            writer.Write(ProdLengthesCalculated);
            // The output flag itself is not written, so the reader must have the same static flag
            // setting to stay in step with the stream.
            if (SaveOutputData == true)
            {
                // The presence flag lets the reader skip a missing statistics object.
                writer.Write(this.StatisticDateStatistics != null);
                if (this.StatisticDateStatistics != null)
                {
                    writer.WriteObject(this.StatisticDateStatistics);
                }
                // Destinations are stored as count followed by IDs.
                writer.Write(PossibleDestinations != null);
                if (PossibleDestinations != null)
                {
                    writer.WriteOptimized(PossibleDestinations.Length);
                    for (int i = 0; i < PossibleDestinations.Length; i++)
                    {
                        writer.Write(PossibleDestinations[i].ID);
                    }
                }
                writer.Write(RemovedPossibleDestinations != null);
                if (RemovedPossibleDestinations != null)
                {
                    writer.WriteOptimized(RemovedPossibleDestinations.Length);
                    for (int i = 0; i < RemovedPossibleDestinations.Length; i++)
                    {
                        writer.Write(RemovedPossibleDestinations[i].ID);
                    }
                }
                // Activity types are written last.
                writer.Write(this.UniqueActivityTypesPerformed);
            }
        }

        /// <summary>
        /// Reads versions 1 to 3 in the order Serialize writes them. Version 1 has no removed
        /// destinations and ends with an array list that is read and thrown away. Version 2 is read
        /// like 3 but without removed destinations. Unknown versions read nothing further.
        /// Locations are resolved by ID, so missing ones become null entries.
        /// </summary>
        private void Deserialize(SerializationReader reader, object context)
        {
            short versionToRead = reader.ReadOptimizedInt16();
            switch (versionToRead)//Version
            {
                // Version 1 layout: flags, optional statistics, destinations, then a discarded
                // list.
                case 1:
                    events = reader.ReadBoolean();
                    ProdLengthesCalculated = reader.ReadBoolean();
                    // Depends on the static flag at read time, just as the writer depended on it
                    // at write time.
                    if (SaveOutputData == true)
                    {
                        bool b = reader.ReadBoolean();
                        if (b == true)
                        {
                            this.StatisticDateStatistics = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
                        }
                        b = reader.ReadBoolean();
                        int nrOfDest;
                        int id;
                        if (b == true)
                        {
                            // Count read as a compact int, then one full int per ID.
                            nrOfDest = reader.ReadOptimizedInt32();
                            id = 0;

                            PossibleDestinations = new BaseGraphicLocation[nrOfDest];

                            for (int i = 0; i < nrOfDest; i++)
                            {
                                id = reader.ReadInt32();
                                // Resolved at once, because the base class has already restored
                                // the objects.
                                PossibleDestinations[i] = FindLocation(id);
                            }
                        }
                        // Read only to move past it in the stream.
                        reader.ReadOptimizedArrayList();
                    }
                    break;
                // Versions 2 and 3 share this path. Only version 3 adds the removed destinations.
                case 2:
                case 3:
                    events = reader.ReadBoolean();
                    ProdLengthesCalculated = reader.ReadBoolean();
                    if (SaveOutputData == true)
                    {
                        bool b = reader.ReadBoolean();
                        if (b == true)
                        {
                            this.StatisticDateStatistics = (SyvoLia.Baseclasses.StatisticsList)reader.ReadObject();
                        }
                        b = reader.ReadBoolean();
                        int nrOfDest;
                        int nrOfremDest;
                        int id;
                        if (b == true)
                        {
                            nrOfDest = reader.ReadOptimizedInt32();
                            id = 0;

                            PossibleDestinations = new BaseGraphicLocation[nrOfDest];

                            for (int i = 0; i < nrOfDest; i++)
                            {
                                id = reader.ReadInt32();
                                PossibleDestinations[i] = FindLocation(id);
                            }
                        }
                        // The removed destinations block exists from version 3 on.
                        if (versionToRead == 3)
                        {
                            b = reader.ReadBoolean();
                            if (b == true)
                            {
                                nrOfremDest = reader.ReadOptimizedInt32();
                                id = 0;
                                RemovedPossibleDestinations = new BaseGraphicLocation[nrOfremDest];
                                for (int i = 0; i < nrOfremDest; i++)
                                {
                                    id = reader.ReadInt32();
                                    RemovedPossibleDestinations[i] = FindLocation(id);
                                }
                            }
                        }
                        // Activity types are always read last on this path.
                        UniqueActivityTypesPerformed = reader.ReadList<ActivityTypeInfo>();
                    }
					break;
            }
        }
        #endregion

        #region - Database serialization -

        /// <summary>
        /// Loads the layout whose row is first in the layout table. Vertices come first with their
        /// connected edge IDs, then edges, which replace the scene graph. Objects follow, created
        /// by type, and then sections, with segments attached to the most recent top-level section.
        /// Output data are read when the row says they exist. Elements store IDs rather than object
        /// links, and the final SetReferences runs after everything has been loaded.
        /// </summary>
        public void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
        {
            info = false;

            string sql = "";

            // Nothing is loaded when the layout table has no row.
            if (dataSet.Tables[DBTables.LayoutTable].Rows.Count > 0)
            {
                int i, j;
                int layoutID = 0;
                dataRow = dataSet.Tables[DBTables.LayoutTable].Rows[0];
                // The field is set directly, so no global events are subscribed here.
                this.events = Convert.ToBoolean(dataRow["Events"]);
                bool outputExist = Convert.ToBoolean(dataRow["OutputExist"]);
                this.ProdLengthesCalculated = Convert.ToBoolean(dataRow["ProdLengthsCalculated"]);


                // Every following query filters by this layout ID.
                layoutID = Convert.ToInt32(dataRow["ID"]);

                DbDataAdapter da3 = null;
                DataRow dataRow2 = null;

                #region - Vertex -

                // All vertices of the layout in one query.
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.VerticesTable, layoutID);
                DbDataAdapter data = DatabaseFactory.CreateDataAdapter(sql, dc);
                data.Fill(dataSet, DBTables.VerticesTable);

                da3 = null;
                // Fills the ID table once before the per-vertex queries.
                sql = string.Format("SELECT ID2 FROM {0} WHERE MainID = {1}", DBTables.IDTable, -1);
                da3 = DatabaseFactory.CreateDataAdapter(sql, dc);
                da3.Fill(dataSet, DBTables.IDTable);
                ElementList sgraph = new ElementList();
                Vertex v = null;
                if (dataSet.Tables[DBTables.VerticesTable].Rows.Count > 0)
                {
                    object o = null;
                    double[] c = null;
                    List<int> cids = new List<int>();
                    for (i = 0; i < dataSet.Tables[DBTables.VerticesTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.VerticesTable].Rows[i];
                        // Coordinates are read as x, y, z into a new three-element array.
                        c = new double[3];
                        c[0] = Convert.ToDouble(dataRow["ptx"]);
                        c[1] = Convert.ToDouble(dataRow["pty"]);
                        c[2] = Convert.ToDouble(dataRow["ptz"]);
                        v = new Vertex(c);
                        // The stored ID is kept, so edges and sections can refer to it.
                        v.SetID(Convert.ToInt32(dataRow["VertexID"]));

                        o = dataRow["Handle"];
                        if (o != DBNull.Value)
                        {
                            v.handle = Convert.ToString(o);
                        }
                        o = dataRow["Layer"];

                        o = dataRow["SectionID"];
                        if (o != null && o != DBNull.Value)
                        {
                            v.loadedSectionID = Convert.ToInt32(o);
                        }
                        // The Unreal column stores the inverse of visibility.
                        v.SetVisible(!Convert.ToBoolean(dataRow["Unreal"]));


                        // Cleared before each query so a vertex gets only its own connection rows.
                        dataSet.Tables[DBTables.IDTable].Rows.Clear();
                        cids.Clear();

                        // Connections stored by SaveToDatabase: MainID is the vertex ID and ID2
                        // the edge ID.
                        sql = string.Format("SELECT ID2 FROM {0} WHERE MainID = {1} AND Layout = {2}", DBTables.IDTable, v.ID, layoutID);
                        da3 = DatabaseFactory.CreateDataAdapter(sql, dc);
                        da3.Fill(dataSet, DBTables.IDTable);
                        
                        for (j = 0; j < dataSet.Tables[DBTables.IDTable].Rows.Count; j++)
                        {
                            dataRow = dataSet.Tables[DBTables.IDTable].Rows[j];
                            cids.Add(Convert.ToInt32(dataRow["ID2"]));
                        }
                        // Only the edge IDs are stored on the vertex.
                        v.connectionIDs = new int[cids.Count];
                        for (j = 0; j < cids.Count; j++)
                        {
                            v.connectionIDs[j] = cids[j];
                        }
                        sgraph.Add(v);
                    }
                }
                #endregion

                #region - Line -
                // Edges of the layout.
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.LinesTable, layoutID);
                data = DatabaseFactory.CreateDataAdapter(sql, dc);
                data.Fill(dataSet, DBTables.LinesTable);


                Edge l = null;
                if (dataSet.Tables[DBTables.LinesTable].Rows.Count > 0)
                {
                    object o = null;
                    for (i = 0; i < dataSet.Tables[DBTables.LinesTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.LinesTable].Rows[i];
                        l = new Edge();

                        // Endpoint IDs are kept as IDs.
                        l.startID = Convert.ToInt32(dataRow["pt1ID"]);
                        l.endID = Convert.ToInt32(dataRow["pt2ID"]);

                        l.SetID(Convert.ToInt32(dataRow["LineID"]));
                        o = dataRow["Handle"];
                        if (o != DBNull.Value)
                        {
                            l.handle = Convert.ToString(o);
                        }

                        o = dataRow["Layer"];
                        o = dataRow["SectionID"];
                        if (o != null && o != DBNull.Value)
                        {
                            l.loadedSectionID = Convert.ToInt32(o);
                        }
                        // Same inverted visibility as for vertices.
                        l.SetVisible(!Convert.ToBoolean(dataRow["Unreal"]));

                        sgraph.Add(l);
                    }
                }
                // The loaded vertices and edges replace the current scene graph as a whole.
                scene = sgraph;
                #endregion

                #region - Objects -
                // Each row's ObjType selects the location class to create.
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.ObjectsTable, layoutID);
                data = DatabaseFactory.CreateDataAdapter(sql, dc);
                data.Fill(dataSet, DBTables.ObjectsTable);

                LocationEnum locType;
                BaseGraphicLocation loc = null;

                if (dataSet.Tables[DBTables.ObjectsTable].Rows.Count > 0)
                {
                    for (i = 0; i < dataSet.Tables[DBTables.ObjectsTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.ObjectsTable].Rows[i];
                        // The stored integer is read as a LocationEnum.
                        locType = (LocationEnum)Convert.ToInt32(dataRow["ObjType"]);
                        switch (locType)
                        {
                            case LocationEnum.Recipient:
                                loc = new GraphicRecipientLocation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.LoadingBay1:
                                loc = new GraphicLoadingBayLocation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.CementStation:
                                loc = new GraphicCementStation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.TTP:
                                loc = new GraphicTopTransferPass();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.BackfillPlant:
                                loc = new GraphicBackfillPlantLocation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.BackfillRecipient:
                                loc = new GraphicBackfillRecipientLocation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
                            case LocationEnum.ProductionEasy:
                                loc = new GraphicProductionLocation();
                                loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
                                AddObject(loc);
                                break;
							case LocationEnum.ProductionAdvanced:
								loc = new GraphicProductionPlanLocation();
								loc.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out info);
								AddObject(loc);
								break;
							// An unknown type throws after earlier objects have already been
							// added.
							default: throw new Exception("Location type is not supported to load from database!");
                        }
                    }
                }
                #endregion

                #region - Sections -

                // Section rows are read in the order returned, which decides where segments
                // attach.
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.SectionTable, layoutID);
                data = DatabaseFactory.CreateDataAdapter(sql, dc);
                data.Fill(dataSet, DBTables.SectionTable);

                if (dataSet.Tables[DBTables.SectionTable].Rows.Count > 0)
                {
                    // Distance recalculation is turned off during the adds and done once at the
                    // end if it was on before.
                    bool oldProd = this.ProdLengthesCalculated;
                    this.ProdLengthesCalculated=false;
                    GraphicSection sec = null;
                    GraphicSection secAccept=null;
                    bool isSeg = false;
                    for (i = 0; i < dataSet.Tables[DBTables.SectionTable].Rows.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.SectionTable].Rows[i];
                        sec = new GraphicSection();
                        sec.LoadFromDatabase(dc, dataSet, dataRow, saveID, layoutID, out isSeg);
                        // A segment row attaches to the last top-level section seen, so segment
                        // rows must follow their section.
                        if (isSeg == false)
                        {
                            secAccept = sec;
                            AddSection(secAccept);
                        }
                        else
                        {
                            // A segment row is added to the last accepted top-level section.
                            secAccept.AddSegment(sec);
                        }
                    }
                    // The stored flag is put back after the adds.
                    this.ProdLengthesCalculated = oldProd;
                    if (oldProd == true)
                    {
                        this.CalculateProductionDistances(null);
                    }
                }




                #endregion

                #region - Output -
                // Output tables are read only when the layout row says outputs were saved.
                if (outputExist == true)
                {
                    #region - Date Statistics -
                    // Cleared first so rows from an earlier load do not mix in.
                    if (dataSet.Tables.Contains(DBTables.DateStatisticsTable) == true)
                    {
                        dataSet.Tables[DBTables.DateStatisticsTable].Clear();
                    }
                    // MasterID -1 marks layout-level statistics, ordered by simulation time.
                    sql = string.Format("SELECT * FROM {0} WHERE SaveID = {1} AND MasterID = {2} ORDER BY SimulationTime", DBTables.DateStatisticsTable, saveID, -1);
                    data = DatabaseFactory.CreateDataAdapter(sql, dc);
                    data.Fill(dataSet, DBTables.DateStatisticsTable);
                    if (dataSet.Tables[DBTables.DateStatisticsTable].Rows.Count > 0)
                    {
                        this.StatisticDateStatistics = new StatisticsList();
						StatisticInfo si = null;
						for (i = 0; i < dataSet.Tables[DBTables.DateStatisticsTable].Rows.Count; i++)
						{
							dataRow2 = dataSet.Tables[DBTables.DateStatisticsTable].Rows[i];
							si = new StatisticInfo();
							si.SimulationTime = Convert.ToDouble(dataRow2["SimulationTime"]);
							si.Data = Convert.ToDouble(dataRow2["DataValue"]);
							si.SubType = Convert.ToInt32(dataRow2["Subtype"]);
							si.Type = Convert.ToByte(dataRow2["Type"]);
                            ((List<StatisticInfo>)this.StatisticDateStatistics).Add(si);
						}
                    }

                    if (dataSet.Tables.Contains(DBTables.IDTable) == true)
                    {
                        dataSet.Tables[DBTables.IDTable].Clear();
                    }
                    // ID rows with MainID -1 are the possible destinations. Vertex connections use
                    // the vertex ID as MainID.
                    sql = string.Format("SELECT ID2 FROM {0} WHERE Layout = {1} AND MainID = {2}", DBTables.IDTable, layoutID, -1);
                    data = DatabaseFactory.CreateDataAdapter(sql, dc);
                    data.Fill(dataSet, DBTables.IDTable);
                    if (dataSet.Tables[DBTables.IDTable].Rows.Count > 0)
                    {
                        int id = 0;
                        // Destination IDs are resolved against the objects just loaded, and
                        // missing ones become null.
                        this.PossibleDestinations = new BaseGraphicLocation[dataSet.Tables[DBTables.IDTable].Rows.Count];
                        for (i = 0; i < dataSet.Tables[DBTables.IDTable].Rows.Count; i++)
                        {
                            dataRow2 = dataSet.Tables[DBTables.IDTable].Rows[i];
                            id = Convert.ToInt32(dataRow2["ID2"]);
                            PossibleDestinations[i] = FindLocation(id);
                        }
                    }
                    #endregion
                    #region - Activity type info -
                    if (dataSet.Tables.Contains(DBTables.ActivityTypeInfoTable) == true)
                    {
                        dataSet.Tables[DBTables.ActivityTypeInfoTable].Clear();
                    }
                    sql = string.Format("SELECT * FROM {0} WHERE LayoutID = {1}", DBTables.ActivityTypeInfoTable, layoutID);
                    data = DatabaseFactory.CreateDataAdapter(sql, dc);
                    data.Fill(dataSet, DBTables.ActivityTypeInfoTable);
                    // Replaced even when there are no rows, so the list ends up empty rather than
                    // stale.
                    UniqueActivityTypesPerformed = new List<ActivityTypeInfo>();
                    if (dataSet.Tables[DBTables.ActivityTypeInfoTable].Rows.Count > 0)
                    {
                        ActivityTypeInfo mli = null;
                        SyvoLia.Baseclasses.ActivityTypeEnum cname;
                        int typeID;
                        string activityName;
                        
                        for (i = 0; i < dataSet.Tables[DBTables.ActivityTypeInfoTable].Rows.Count; i++)
                        {
                            dataRow2 = dataSet.Tables[DBTables.ActivityTypeInfoTable].Rows[i];
                            cname = (SyvoLia.Baseclasses.ActivityTypeEnum)Convert.ToInt32(dataRow2["ActivityType"]);
                            typeID = Convert.ToInt32(dataRow2["TypeID"]);
                            activityName = Convert.ToString(dataRow2["ActivityName"]);

                            mli = new ActivityTypeInfo(cname, typeID, activityName);
                            UniqueActivityTypesPerformed.Add(mli);
                        }
                    }
                    #endregion
                }
                #endregion
                // Runs last, after vertices, edges, objects and sections are all in place.
                this.SetReferences(false);
            }
        }



        /// <summary>
        /// Saves the layout into the layout row and DataSet tables. Old rows are deleted directly
        /// on the connection, while new rows are only added to the DataSet tables. Deletes run from
        /// child tables up to their parent tables, because each child delete selects IDs from the
        /// parent rows. Any exception is printed and the layout ID is still returned.
        /// </summary>
        public int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
        {
            int i, j;
            string sql;
            int layoutID = 0;

            try
            {
                DataRow dataRow2 = null;

                // The layout row carries the save ID, the parent ID as LayoutType, the flags and
                // the output setting.
                dataRow["SaveID"] = saveID;
                dataRow["LayoutType"] = parentID;
                dataRow["Events"] = this.events;
                // OutputExist follows the saveOutput argument, while writing the output rows below
                // follows the static SaveOutputData.
                dataRow["OutputExist"] = saveOutput;
                dataRow["ProdLengthsCalculated"] = this.ProdLengthesCalculated;

                // The ID already present in the row names every child row.
                layoutID = Convert.ToInt32(dataRow["ID"]);

                // Activity types and layout-level statistics of this save are removed first,
                // before any are added again.
                sql = string.Format("DELETE FROM {0} WHERE LayoutID = {1}", DBTables.ActivityTypeInfoTable, layoutID);
                DbCommand dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE MasterID = {1} AND SaveID = {2}", DBTables.DateStatisticsTable, -1, saveID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();

                // New DataSet rows get negative IDs (seed and step -1 in InitDataset), so -1 marks
                // the first layout row not yet stored. Its ID rows are not deleted.
                if (layoutID != -1)
                {
                    sql = string.Format("DELETE FROM {0} WHERE MainID = {1} AND Layout = {2}", DBTables.IDTable, -1, layoutID);
                    dcom = dc.CreateCommand();
                    dcom.CommandText = sql;
                    dcom.ExecuteNonQuery();
                    // Together the two deletes remove all ID rows of the layout: destinations with
                    // MainID -1 and vertex connections with other IDs.
                    sql = string.Format("DELETE FROM {0} WHERE Layout = {1} AND MainID <> -1", DBTables.IDTable, layoutID);
                    dcom = dc.CreateCommand();
                    dcom.CommandText = sql;
                    dcom.ExecuteNonQuery();
                }


                // Output rows are added only while the static flag is set.
                if (SaveOutputData == true)
                {
                    #region - Output -
                    if (this.StatisticDateStatistics != null)
                    {
                        for (i = 0; i < this.StatisticDateStatistics.Count; i++)
                        {
                            // One new row per statistics entry, with MasterID -1 for the layout
                            // level.
                            dataRow2 = dataSet.Tables[DBTables.DateStatisticsTable].NewRow();
                            dataSet.Tables[DBTables.DateStatisticsTable].Rows.Add(dataRow2);
                            SyvoLia.Baseclasses.StatisticInfo statInfo = ((SyvoLia.Baseclasses.StatisticInfo)this.StatisticDateStatistics[i]);
                            // -1 marks layout-level rows, which LoadFromDatabase reads back.
                            dataRow2["MasterID"] = -1;
                            dataRow2["SaveID"] = saveID;
                            dataRow2["SimulationTime"] = statInfo.SimulationTime;
                            dataRow2["DataValue"] = statInfo.Data;
                            dataRow2["Subtype"] = statInfo.SubType;
                            dataRow2["Type"] = statInfo.Type;

                        }
                    }
                    // Destinations are stored as ID rows with MainID -1.
                    if (PossibleDestinations != null)
                    {
                        for (i = 0; i < PossibleDestinations.Length; i++)
                        {
                            dataRow2 = dataSet.Tables[DBTables.IDTable].NewRow();
                            dataSet.Tables[DBTables.IDTable].Rows.Add(dataRow2);
                            dataRow2["Layout"] = layoutID;
                            // Uses the same -1 marker that LoadFromDatabase reads back.
                            dataRow2["MainID"] = -1;
                            dataRow2["ID2"] = PossibleDestinations[i].ID;
                        }
                    }
                    #endregion
                    #region - Unique activity types -
                    if (this.UniqueActivityTypesPerformed != null)
                    {
                        for (i = 0; i < UniqueActivityTypesPerformed.Count; i++)
                        {
                            dataRow2 = dataSet.Tables[DBTables.ActivityTypeInfoTable].NewRow();
                            dataSet.Tables[DBTables.ActivityTypeInfoTable].Rows.Add(dataRow2);
                            dataRow2["LayoutID"] = layoutID;
                            dataRow2["ActivityType"] = this.UniqueActivityTypesPerformed[i].Type;
                            dataRow2["TypeID"] = this.UniqueActivityTypesPerformed[i].ActivityTypeID;
                            dataRow2["ActivityName"] = this.UniqueActivityTypesPerformed[i].ActivityName;
                        }
                    }
                    #endregion
                }
                #region - Vertex & lines -

                // delete from this table before

                sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.VerticesTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.LinesTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();


                // Vertices and edges are written from the base graph after the old rows of both
                // tables are deleted.
                ElementList el = base.GetGraph();
                Vertex v = null;
                Edge l = null;

                if (el != null)
                {
                    for (i = 0; i < el.Count; i++)
                    {
                        // Each element is either a vertex or an edge. Every element that is not a
                        // Vertex is cast to Edge.
                        if (el[i] is Vertex)
                        {
                            v = (Vertex)el[i];
                            dataRow = dataSet.Tables[DBTables.VerticesTable].NewRow();
                            dataSet.Tables[DBTables.VerticesTable].Rows.Add(dataRow);
                            dataRow["Layout"] = layoutID;
                            dataRow["ptx"] = v.coord[0];
                            dataRow["pty"] = v.coord[1];
                            dataRow["ptz"] = v.coord[2];
                            dataRow["PtType"] = 0;
                            // The element's own ID is stored, which LoadFromDatabase restores with
                            // SetID.
                            dataRow["VertexID"] = v.ID;
                            dataRow["Handle"] = v.handle;
                            if (v.section != null)
                            {
                                dataRow["SectionID"] = v.section.ID;
                            }
                            dataRow["Unreal"] = !v.IsVisible();
                            // One ID row per connection of the vertex, each connection cast to
                            // Edge.
                            for (j = 0; j < v.connections.Count; j++)
                            {
                                dataRow = dataSet.Tables[DBTables.IDTable].NewRow();
                                dataSet.Tables[DBTables.IDTable].Rows.Add(dataRow);
                                dataRow["Layout"] = layoutID;
                                dataRow["MainID"] = v.ID;
                                // Edge ID with the vertex ID as MainID, the pair that
                                // LoadFromDatabase reads into connectionIDs.
                                dataRow["ID2"] = ((Edge)v.connections[j]).ID;
                            }
                        }
                        else
                        {
                            // Edges store the IDs of their two endpoints.
                            l = (Edge)el[i];
                            dataRow = dataSet.Tables[DBTables.LinesTable].NewRow();
                            dataSet.Tables[DBTables.LinesTable].Rows.Add(dataRow);
                            dataRow["Layout"] = layoutID;
                            dataRow["pt1ID"] = l.begin.ID;
                            dataRow["pt2ID"] = l.end.ID;
                            dataRow["LineID"] = l.ID;
                            dataRow["Handle"] = l.handle;
                            if (l.section != null)
                            {
                                dataRow["SectionID"] = l.section.ID;
                            }
                            dataRow["Unreal"] = !l.IsVisible();
                        }

                    }
                }
                #endregion
                #region - Objects -
                // Delete from database tables with referenece to object to be updated
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.FacesTable, DBTables.ObjectsTable, layoutID);
                // Deletes from the tables that hang off location rows. They all run before the
                // object rows themselves are deleted at the end of this block, because each one
                // selects IDs from the objects table.
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectLinesTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectVerticesTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LoadingBayTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.BackfillRecipientTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.BackfillPlantTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ProductionLocTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TTPTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.CrusherTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                // Shotcrete rows are matched on the objects' LocID rather than their ID.
                sql = string.Format("DELETE FROM {0} WHERE MasterID IN (SELECT LocID FROM {1} WHERE Layout = {2})", DBTables.ShotcreteTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.CementStationTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                // The plan tables go deepest first: rock and production rows, then periods,
                // periods to run and exceptions, then the plan rows themselves.
                sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataRockTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                // Three nested selects reach production rows through periods, plans and objects.
                sql = string.Format("DELETE FROM {0} WHERE PeriodID IN (SELECT ID FROM {1} WHERE PlanID IN (SELECT ID FROM {2} WHERE ObjectID IN (SELECT ID FROM {3} WHERE Layout = {4})))", DBTables.PlanDataProductionTable, DBTables.PlanDataPeriodsTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataPeriodsTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataPeriodsToRunTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE PlanID IN (SELECT ID FROM {1} WHERE ObjectID IN (SELECT ID FROM {2} WHERE Layout = {3}))", DBTables.PlanDataExceptionsTable, DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.PlanDataTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.ObjectTimesTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TotalHauledForObjectsTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LTStatFillgradeTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ObjectID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LTStatLocLoadInfoTable, DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                // The object rows go last, once every table selecting from them has been cleared.
                sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.ObjectsTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                #endregion
                #region - Sections -
                // Delete from database tables with referenece to section to be updated

                sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.LTInfoTable, DBTables.ActivitiesTable, DBTables.ActivityCycleTable, saveID);
                // Activity data are deleted by save ID from the innermost table outward, before
                // locations and sections write their cycles again.
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.LTInfoMainTable, DBTables.ActivitiesTable, DBTables.ActivityCycleTable, saveID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE ActivityID IN (SELECT ID FROM {1} WHERE CycleID IN (SELECT ID FROM {2} WHERE SaveID = {3}))", DBTables.ActivityTimesTable, DBTables.ActivitiesTable, DBTables.ActivityCycleTable, saveID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE CycleID IN (SELECT ID FROM {1} WHERE SaveID = {2})", DBTables.ActivitiesTable, DBTables.ActivityCycleTable, saveID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SaveID = {1}", DBTables.ActivityCycleTable, saveID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();


                // Locations write their own rows after their old rows are gone.
                List<BaseGraphicLocation> locs = GetLocations();
                for (i = 0; i < locs.Count; i++)
                {
                    // Each location writes into the DataSet with this layout's ID.
                    locs[i].SaveToDatabase(dc, dataSet, null, saveID, layoutID, saveOutput);
                }



                // The section tables are cleared in the same child-first order, before the section
                // rows themselves.
                sql = string.Format("DELETE FROM {0} WHERE MasterID IN (SELECT SectionID FROM {1} WHERE Layout = {2})", DBTables.ShotcreteTable, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.DateStatisticsTable, saveID, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.WaitStatisticsTable, saveID, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();

                sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.SectionResultsTable, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();

                sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.LengthDoneTable, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SequenceID IN (SELECT ID FROM {1} WHERE SaveID = {2} AND MasterID IN (SELECT SectionID FROM {3} WHERE Layout = {4}))", DBTables.PerformersTable, DBTables.SequenceStatisticsTable, saveID, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.SequenceStatisticsTable, saveID, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SectionID IN (SELECT ID FROM {1} WHERE Layout = {2})", DBTables.TotalHauledForSectionsTable, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                sql = string.Format("DELETE FROM {0} WHERE SaveID = {1} AND MasterID IN (SELECT SectionID FROM {2} WHERE Layout = {3})", DBTables.AmountPerPeriodTable, saveID, DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();

                // The section rows go last, after every table selecting from them.
                sql = string.Format("DELETE FROM {0} WHERE Layout = {1}", DBTables.SectionTable, layoutID);
                dcom = dc.CreateCommand();
                dcom.CommandText = sql;
                dcom.ExecuteNonQuery();
                
                // Top-level sections are saved one by one into the DataSet.
                List<GraphicSection> gs = GetSections();

                for (i = 0; i < gs.Count; i++)
                {
                    gs[i].SaveToDatabase(dc, dataSet, null, saveID, layoutID, saveOutput);
                }

            #endregion

            }
            catch (Exception ex)
            {
                // The exception is only printed. Deletes already run are not undone, and the ID is
                // returned anyway.
                System.Console.WriteLine(ex.Message);
            }
            // Returned whether or not saving succeeded.
            return layoutID;

        }


        /// <summary>
        /// Registers, once per adapter list, a data adapter and an empty schema for every table the
        /// layout uses. Each adapter selects no rows. New rows get negative auto-increment IDs so
        /// they cannot clash with stored positive IDs. Each table is related to the layout table,
        /// which must already be in the DataSet.
        /// </summary>
        public void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
        {
            string sql;

            // The comparer's search string is static and is set before each Find.
            DBInfoComparer.CompareString = DBTables.VerticesTable;
            // If the vertex adapter already exists, all tables are assumed to be set up and
            // nothing more is done.
            if (daList.Find(DBInfoComparer.Compare) == null)
            {
                #region - Vertices -
                // Layout -1 matches no stored rows, so only the schema is loaded.
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.VerticesTable, -1);
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(sql, dc);
                da.TableMappings.Add(DBTables.VerticesTable, DBTables.VerticesTable);
                daList.Add(new DataAdapterInfo(DBTables.VerticesTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                // FillSchema adds the table under the name "Table", which is renamed right after.
                da.FillSchema(dataSet, SchemaType.Source);
                // Renamed at once, so the next FillSchema can again use "Table" without a clash.
                dataSet.Tables["Table"].TableName = DBTables.VerticesTable;
                // New rows count down from -1. SaveToDatabase relies on this for its -1 check.
                dataSet.Tables[DBTables.VerticesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.VerticesTable].Columns["ID"].AutoIncrementSeed = -1;

                // Links the rows to the layout table's ID column.
                DataRelation dr = new DataRelation("V2L", dataSet.Tables[DBTables.LayoutTable].Columns["ID"], dataSet.Tables[DBTables.VerticesTable].Columns["Layout"]);
                dataSet.Relations.Add(dr);
                da.Fill(dataSet, DBTables.VerticesTable);
                #endregion
                #region - Lines -
                sql = string.Format("SELECT * FROM {0} WHERE Layout = {1}", DBTables.LinesTable, -1);
                da = DatabaseFactory.CreateDataAdapter(sql, dc);
                da.TableMappings.Add(DBTables.LinesTable, DBTables.LinesTable);
                daList.Add(new DataAdapterInfo(DBTables.LinesTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.LinesTable;
                dataSet.Tables[DBTables.LinesTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.LinesTable].Columns["ID"].AutoIncrementSeed = -1;

                dr = new DataRelation("L2L", dataSet.Tables[DBTables.LayoutTable].Columns["ID"], dataSet.Tables[DBTables.LinesTable].Columns["Layout"]);
                dataSet.Relations.Add(dr);
                da.Fill(dataSet, DBTables.LinesTable);
                #endregion

                #region - Special tables -
                sql = string.Format("SELECT * FROM {0} WHERE ID = {1}", DBTables.IDTable, -1);
                da = DatabaseFactory.CreateDataAdapter(sql, dc);
                da.TableMappings.Add(DBTables.IDTable, DBTables.IDTable);
                daList.Add(new DataAdapterInfo(DBTables.IDTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.IDTable;
                dataSet.Tables[DBTables.IDTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.IDTable].Columns["ID"].AutoIncrementSeed = -1;

                dr = new DataRelation("ID2L", dataSet.Tables[DBTables.LayoutTable].Columns["ID"], dataSet.Tables[DBTables.IDTable].Columns["Layout"]);
                dataSet.Relations.Add(dr);
                da.Fill(dataSet, DBTables.IDTable);
                #endregion
                // Activity tables are set up through a temporary ActivityList.
                ActivityList actTypes = new ActivityList();
                actTypes.InitDataset(dc, dataSet, ref daList);


                #region - Objects -
                int i;
                List<BaseGraphicLocation> locs = this.GetLocations();
                List<LocationEnum> obj = new List<LocationEnum>();
                // One setup per distinct location type. The first location of each type does it
                // for all.
                for (i = 0; i < locs.Count; i++)
                {
                    if (obj.Contains(locs[i].LocationSpecificType) == false)
                    {
                        obj.Add(locs[i].LocationSpecificType);
                        locs[i].InitDataset(dc, dataSet, ref daList);
                    }
                }
                #endregion
                #region - Sections -

                // The first section sets up the section tables for all sections; with no sections
                // none are set up.
                List<GraphicSection> sects = this.GetSections();
                if (sects.Count > 0)
                {
                    sects[0].InitDataset(dc, dataSet, ref daList);
                }

                #endregion

                #region - Output -
                // The activity-type table is set up only while the static output flag is set.
                if (SaveOutputData == true)
                {
                    #region - Unique Activity types -
                    sql = string.Format("SELECT * FROM {0} WHERE ID = {1}", DBTables.ActivityTypeInfoTable, -1);
                    da = DatabaseFactory.CreateDataAdapter(sql, dc);
                    da.TableMappings.Add(DBTables.ActivityTypeInfoTable, DBTables.ActivityTypeInfoTable);
                    daList.Add(new DataAdapterInfo(DBTables.ActivityTypeInfoTable, da));
                    DatabaseFactory.CreateCommandBuilder(da);
                    da.FillSchema(dataSet, SchemaType.Source);
                    dataSet.Tables["Table"].TableName = DBTables.ActivityTypeInfoTable;
                    dataSet.Tables[DBTables.ActivityTypeInfoTable].Columns["ID"].AutoIncrementStep = -1;
                    dataSet.Tables[DBTables.ActivityTypeInfoTable].Columns["ID"].AutoIncrementSeed = -1;

                    dr = new DataRelation("ATI2L", dataSet.Tables[DBTables.LayoutTable].Columns["ID"], dataSet.Tables[DBTables.ActivityTypeInfoTable].Columns["LayoutID"]);
                    dataSet.Relations.Add(dr);
                    da.Fill(dataSet, DBTables.ActivityTypeInfoTable);
                    #endregion
                }
                #endregion
            }
        }

        #endregion
    }
}
