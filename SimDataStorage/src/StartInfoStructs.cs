/*
 * Holds the database table names as shared string constants, along with per-object status data
 * that places an object's bar on a Gantt-style timeline. Each ItemInfoStatusData keeps a start
 * position and a link back to the ItemInfoNode showing it. Its end is derived from the wrapped
 * object: section length for SectionData, and a fixed span otherwise.
 */
using System;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimBasics;

namespace SimDataStorage
{
    /// <summary>
    /// The table names are static fields, read by name rather than through an instance.
    /// </summary>
    internal struct DBTables
    {
        public static string HistoryTable = "History";
        public static string LayoutTable = "Layout";
        public static string VerticesTable= "Vertices";
        public static string LinesTable ="Lines";
        public static string ObjectsTable ="Objects";
		public static string SectionTable ="Sections";
        public static string ObjectVerticesTable = "ObjectVertices";
        public static string ObjectLinesTable = "ObjectLines";
        public static string FacesTable = "Faces";
        public static string IDTable = "IDList";
        public static string ActivityCycleTable="ActivityCycles4Objects";
        public static string ActivitiesTable = "Activities";
        public static string ActivityTimesTable = "ActivityTimesLocal";
        public static string LTInfoTable = "LTInfo";
        public static string LTInfoMainTable = "LTInfoMain";
        public static string ShotcreteTable= "ShotcreteData";
        public static string LoadingBayTable= "LoadingBay";
        public static string CrusherTable = "Crusher";
        public static string ObjectTimesTable = "ObjectTimes";
		public static string PlanDataTable = "PlanData";
		public static string PlanDataRockTable = "PlanDataRock";
		public static string PlanDataPeriodsTable = "PlanDataPeriods";		
		public static string PlanDataProductionTable = "PlanDataProduction";
		public static string PlanDataPeriodsToRunTable = "PlanDataPeriodsToRun";
		public static string PlanDataExceptionsTable = "PlanDataExceptions";
		public static string CementStationTable = "CementStation";
        public static string TTPTable = "TTP";
        public static string BackfillPlantTable = "BackfillPlant";
		public static string BackfillRecipientTable = "BackfillRecipient";
		public static string ProductionLocTable = "ProductionLocation";
        public static string DateStatisticsTable = "DateStatistics";
        public static string WaitStatisticsTable = "WaitStatistics";
        public static string SectionResultsTable = "SectionResults";
        public static string LengthDoneTable = "LengthDone";
        public static string SequenceStatisticsTable = "SequenceStatistics";
        public static string PerformersTable = "Performers";

        public static string TotalHauledForSectionsTable = "TotalHauledForSection";

        public static string TotalHauledForObjectsTable = "TotalHauledForObjects";

        public static string AmountPerPeriodTable = "AmountPerPeriod";

        public static string LTStatFillgradeTable = "LTStatFillgrade";

        public static string LTStatLocLoadInfoTable = "LTStatLocLoadInfo";
    }

    [Serializable]
    public class ItemInfoStatusData
    {
        public int GantStart;
        /// <summary>
        /// Set by the ItemInfoNode constructors so the object can find its tree row.
        /// </summary>
        public ItemInfoNode ItemLink;
        private object TheObject;
        /// <summary>
        /// -1 means the bar length comes from the section's Length; any other value is a fixed span
        /// added to GantStart.
        /// </summary>
        private int FixedLength = -1;

        /// <summary>
        /// Only SectionData gets a length-based bar; every other object, including null, gets a
        /// fixed span of 10.
        /// </summary>
        public ItemInfoStatusData(object theObject)
        {
            if (theObject is SectionData)
            {
                FixedLength = -1;
            }
            else
                FixedLength = 10;

            TheObject = theObject;
        }
 
 
            /// <summary>
            /// Computed on each read, so it follows later changes to GantStart or to the section's
            /// Length, and the sum is cast to int. Example: GantStart 5 with a section Length of 12
            /// gives 17, while a non-section object with GantStart 5 gives 15.
            /// </summary>
            public int GantEnd
            {
                get
                {
                    if (FixedLength<0)
                    {
                        if (TheObject is SectionData)
                            return (int)(GantStart + ((Section)(SectionData)TheObject).Length);
                        else
                            return GantStart;
                    }
                    return GantStart + FixedLength;
                }
            }
    }
}
