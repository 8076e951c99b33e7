/*
 * Stores a save's global boulder settings in two tables. GlobalBoulder holds one Enabled row per
 * save. GlobalBoulderData holds, for each location type, one ore row and one waste row, each
 * carrying three integer values. SaveBoulderData updates or inserts the Enabled row and then calls
 * SaveBoulderInfo for every location, which replaces that location's pair of rows. LoadBoulderData
 * reads the Enabled row first and only then reads the data rows, grouping them by location type
 * into GlobalBoulderInfo items.
 */
#region Imports
    using System;

    using SyvoLia;
    using SyvoLia.Baseclasses;
    
#endregion
    
namespace SimDataStorage
{
    public partial class DataStorage
    {
        /// <summary>
        /// Errors from individual locations are gathered into error while the loop continues, so
        /// one failing location does not stop the others; the method returns true only when no text
        /// was gathered.
        /// </summary>
        private bool SaveBoulderData(GlobalBoulderData list, int saveID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            // A null list means there is nothing to store and returns true.
            if (list == null)
                return (true);

            try
            {
                string err = "";
                
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row;

                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM GlobalBoulder WHERE SaveID = " + saveID.ToString(), conn);

                DatabaseFactory.CreateCommandBuilder(adap);
                adap.Fill(set);
                // Only the first row of this save is used; when there is none, a new one is added,
                // so after Update the save has one GlobalBoulder row.
                if (set.Tables[0].Rows.Count == 0)
                {
                    //An extra item to insert
                    row = set.Tables[0].NewRow();
                    set.Tables[0].Rows.Add(row);
                }
                else
                {
                    //Update the existing item
                    row = set.Tables[0].Rows[0];
                }

                row["SaveID"] = saveID;
                row["Enabled"] = list.Enabled;
                
                // The Enabled row is written before the per-location data, and each
                // SaveBoulderInfo call below uses its own connection and adapter.
                adap.Update(set);


                for (int i = 0; i < list.BoulderDataList.Count; i++)
                {
                    // SaveBoulderInfo resets err to empty on each call, so only the failing
                    // location's message is appended.
                    if (!SaveBoulderInfo(list.BoulderDataList[i], saveID, out err))
                    {
                        error += err;
                    }
                }
                CloseDatabaseConnection(conn);
            }
            catch (System.Exception err)
            {
                // An exception here replaces any text already gathered from locations with its own
                // message, whereas location errors are appended.
                error = err.Message + "\n";

                CloseDatabaseConnection(conn);
            }

            if (error == "")
                return (true);

            return (false);
        }

        /// <summary>
        /// Returns null when no GlobalBoulder row exists for the save, and in that case the data
        /// rows are not read at all.
        /// </summary>
        private GlobalBoulderData LoadBoulderData(int saveID)
        {
            System.Data.Common.DbConnection conn = null;
            GlobalBoulderData list = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row = null;
                
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM GlobalBoulder WHERE SaveID = " + saveID.ToString(), conn);
                adap.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    list = new GlobalBoulderData();

                    row = set.Tables[0].Rows[0];
                    list.Enabled = Convert.ToBoolean(row["Enabled"]);

                    // Clearing the set removes the GlobalBoulder rows, so that Tables[0] holds
                    // only GlobalBoulderData rows after the second fill.
                    set.Clear();
                    adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM GlobalBoulderData WHERE SaveID = " + saveID.ToString(), conn);

                    adap.Fill(set);

                    if(set.Tables[0].Rows.Count>0)
                    {
                        int[] itemData = null;
                        GlobalBoulderInfo item=null;
                        LocationEnum locType;
                        RockTypeEnum rockType;


                        for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                        {
                            // A fresh array is made for each row because the array itself is
                            // stored on the item and must not be shared between rows.
                            itemData = new int[3];
                            
                            row = set.Tables[0].Rows[i];

                            locType=(LocationEnum)Convert.ToInt32(row["LocType"]);
                            // Rows of the same location type are gathered onto one item: the first
                            // row for a location creates the item and later rows reuse it.
                            item = list.FindInfo(locType);
                            if (item == null)
                            {
                                item = new GlobalBoulderInfo(locType);
                                list.BoulderDataList.Add(item);
                            }
                            rockType = (RockTypeEnum)Convert.ToInt32(row["RockType"]);
                            itemData[0] = Convert.ToInt32(row["Value1"]);
                            itemData[1] = Convert.ToInt32(row["Value2"]);
                            itemData[2] = Convert.ToInt32(row["Value3"]);
                            // Any rock type other than Ore is stored as waste data; if a location
                            // has two rows of the same type, the later row wins.
                            if (rockType == RockTypeEnum.Ore)
                            {
                                item.OreData = itemData;
                            }
                            else
                                item.WasteData = itemData;

                        }
                    }
                }
                CloseDatabaseConnection(conn);
            }
            catch
            {
                CloseDatabaseConnection(conn);
            }

            return (list);
        }

        /// <summary>
        /// Replaces one location's rows for this save. Existing rows with the same location type
        /// are marked deleted, then one ore row and one waste row are added, and a single Update
        /// writes the deletions and insertions together.
        /// </summary>
        private bool SaveBoulderInfo(GlobalBoulderInfo info, int saveID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row;
                
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM GlobalBoulderData WHERE SaveID = "+saveID.ToString(), conn);

                DatabaseFactory.CreateCommandBuilder(adap);

                adap.Fill(set);

                // Delete only marks a row, which stays in the table, so the loop's index and count
                // are not disturbed.
                for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                {
                    if (Convert.ToInt32(set.Tables[0].Rows[i]["LocType"]) == (int)info.LocationType)
                        set.Tables[0].Rows[i].Delete();
                }

                row = set.Tables[0].NewRow();
                set.Tables[0].Rows.Add(row);
                row["SaveID"] = saveID;
                // BoulderID is written as -1 for both rows.
                row["BoulderID"] = -1;
                row["LocType"] = (int)info.LocationType;
                row["RockType"] = (int)RockTypeEnum.Ore;
                // OreData and WasteData must each hold at least three values; a shorter array
                // throws, and the message is returned through the out parameter.
                row["Value1"] = info.OreData[0];
                row["Value2"] = info.OreData[1];
                row["Value3"] = info.OreData[2];

                row = set.Tables[0].NewRow();
                set.Tables[0].Rows.Add(row);
                row["SaveID"] = saveID;
                row["BoulderID"] = -1;
                row["LocType"] = (int)info.LocationType;
                row["RockType"] = (int)RockTypeEnum.Waste;
                row["Value1"] = info.WasteData[0];
                row["Value2"] = info.WasteData[1];
                row["Value3"] = info.WasteData[2];

                adap.Update(set);

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception err)
            {
                error += err.Message + "\n";

                CloseDatabaseConnection(conn);
            }

            if (error == "")
                return (true);

            return (false);
        }



    }
}
