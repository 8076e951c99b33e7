/*
 * Stores a save's operator costs in two tables. OperatorCost holds a header row per cost,
 * identified by a GUID string. OperatorCostItems holds the cost's time-banded entries, linked to
 * the header by its database ID. SaveOperatorCosts updates or inserts each header by GUID, saves
 * that header's items through SaveOperatorCost, and then removes the save's headers and items
 * whose IDs were not written. Each header must be written first, because its items need its
 * database ID. LoadOperatorCosts reads the headers, fills each cost's CostData through
 * LoadOperatorCost, and writes back a replacement GUID for any header whose stored GUID is empty.
 */
#region Imports
    using System;
    using System.Collections;

    using SyvoLia;
    using SyvoLia.Baseclasses;
    using System.Data;
    
#endregion

namespace SimDataStorage
{
    public partial class DataStorage
    {
        /// <summary>
        /// A null list saves no headers but still runs the removal with an empty keep-list; the
        /// method returns true only when no error text was gathered.
        /// </summary>
        private bool SaveOperatorCosts(OperatorCostList list, int saveID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                DataRow row;
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM OperatorCost WHERE saveID = " + saveID.ToString(), conn);
                
                DatabaseFactory.CreateCommandBuilder(adap);
                DatabaseFactory.AttachEvent(adap, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                adap.Fill(set);

                OperatorCost oc = null;
                DataRow[] rows;
                ArrayList existingIDs=new ArrayList();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        oc = list[i];
                        // The header is matched on its GUID text, so renaming or reordering a cost
                        // updates its existing row instead of adding a new one.
                        rows = set.Tables[0].Select("GuidValue='" + oc.GUID.ToString() + "'");
                        if (rows==null||rows.Length == 0)
                        {
                            //An extra item to insert
                            row = set.Tables[0].NewRow();
                            set.Tables[0].Rows.Add(row);
                        }
                        else
                        {
                            //Update the existing item
                            row = rows[0];
                        }
                        row["Name"] = oc.Name;
                        row["SaveID"] = saveID;
                        row["OrderID"] = i;
                        row["GuidValue"] = oc.GUID.ToString();
                        // Update runs per header so that the header's database ID is on the row
                        // before its items are saved.
                        adap.Update(set);

                        // The header's row ID links its items through CostID and is added to the
                        // keep-list.
                        int AttributeID = Convert.ToInt32(row["ID"]);
                        existingIDs.Add(AttributeID);
                        string err;
                        // A failed item save adds a labelled message, and the loop goes on to the
                        // next header.
                        if (!SaveOperatorCost(list[i], saveID, AttributeID, out err))
                        {
                            error += string.Format("Error when saving operator cost {0}:{1}", list[i].Name, err);
                        }
                    }
                }
                // The boxed IDs are copied into an int array for RemoveOperatorCosts.
                int[] notThese = new int[existingIDs.Count];
                for (int i = 0; i < existingIDs.Count; i++)
                {
                    notThese[i] = (int)existingIDs[i];
                }
                RemoveOperatorCosts(saveID, notThese);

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

        /// <summary>
        /// Always returns a list; if the query fails, the list holds whatever costs were added
        /// before the failure.
        /// </summary>
        private OperatorCostList LoadOperatorCosts(int saveID)
        {
            System.Data.Common.DbConnection conn = null;
            OperatorCostList list = new OperatorCostList();
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set =new System.Data.DataSet();
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM OperatorCost WHERE SaveID = " + saveID.ToString(), conn);
                adap.Fill(set);
                OperatorCost cost=null;

                if (set.Tables[0].Rows.Count > 0)
                {
                    int cmpID=0;
                    string gstr = null;
                    Guid newGID = Guid.Empty;
                    // changed is set once any row needs a new GUID, and it is not reset between
                    // rows.
                    bool changed = false;
                    foreach (System.Data.DataRow row in set.Tables[0].Rows)
                    {
                        cmpID = Convert.ToInt32(row["ID"]);
                        gstr = Convert.ToString(row["GuidValue"]);
                        // A missing or empty GUID text, or text that parses to Guid.Empty, marks
                        // the row as needing a new GUID.
                        if (gstr != null && gstr != "")
                        {
                            newGID = new Guid(gstr);
                            if (newGID == Guid.Empty)
                            {
                                changed = true;
                            }
                        }
                        else
                        {
                            newGID = Guid.Empty;
                            changed = true;
                        }
                        
                        cost = new OperatorCost(newGID);
                        // When changed is set, the row's GuidValue is overwritten with the GUID
                        // that the new cost object reports.
                        if (changed)
                        {
                            row["GuidValue"] = cost.GUID.ToString();
                        }
                        cost.Name = Convert.ToString(row["Name"]);
                        // CostData is filled using the header's row ID, the same CostID under
                        // which SaveOperatorCost stored the items.
                        LoadOperatorCost(ref cost, cmpID);
                        try
                        {
                            // An exception from Add is swallowed, so that cost is left out and
                            // loading continues.
                            list.Add(cost);
                        }
                        catch { }
                    }
                    if (changed)
                    {
                        // The command builder is created only when a GUID needs writing back, and
                        // one Update then writes every changed row.
                        DatabaseFactory.CreateCommandBuilder(adap);
                        adap.Update(set);
                    }
                }

                CloseDatabaseConnection(conn);
            }
            catch 
            {
                CloseDatabaseConnection(conn);
            }

            return(list);
        }

        /// <summary>
        /// Replaces all items of one cost: each existing row with this costID is marked deleted,
        /// one row is added per row of CostData, and a single Update applies both.
        /// </summary>
        private bool SaveOperatorCost(OperatorCost cost, int saveID, int costID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);

                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row;
                
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM OperatorCostItems WHERE costID = " + costID.ToString(), conn);
                DatabaseFactory.CreateCommandBuilder(adap);
                DatabaseFactory.AttachEvent(adap, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                adap.Fill(set);

                if (set.Tables[0].Rows.Count != 0)
                {
                    //delete existing data first 
                    for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                    {
                        set.Tables[0].Rows[i].Delete();
                    }

                }

                // Each row of the two-dimensional CostData holds a start time, end time and cost;
                // a 3x3 array yields three rows with OrderID 0, 1 and 2.
                for (int i = 0; i < cost.CostData.GetLength(0); i++)
                {
                    row = set.Tables[0].NewRow();
                    set.Tables[0].Rows.Add(row);
                    row["SaveID"] = saveID;
                    row["CostID"] = costID;
                    row["OrderID"] = i;
                    row["StartTime"] = cost.CostData[i, 0];
                    row["EndTime"] = cost.CostData[i, 1];
                    row["Cost"] = cost.CostData[i,2];

                }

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

        /// <summary>
        /// Fills CostData in OrderID order, putting the i-th stored item into row i. CostData must
        /// already have at least as many rows as there are stored items; otherwise the index goes
        /// out of range and the catch ends the load with the rows filled so far.
        /// </summary>
        private void LoadOperatorCost(ref OperatorCost cost, int ocid)
        {
            System.Data.Common.DbConnection conn = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM OperatorCostItems WHERE CostID = " + ocid.ToString()+" ORDER BY OrderID", conn);
                adap.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    int i = 0;
                    foreach (System.Data.DataRow row in set.Tables[0].Rows)
                    {
                        cost.CostData[i, 0] = Convert.ToDouble(row["StartTime"]);
                        cost.CostData[i,1]=Convert.ToDouble(row["EndTime"]);
                        cost.CostData[i, 2] = Convert.ToDouble(row["Cost"]);
                        i++;
                    }
                }

                CloseDatabaseConnection(conn);
            }
            catch 
            {
                CloseDatabaseConnection(conn);
            }
        }

        /// <summary>
        /// Deletes, for this save, the items and headers whose IDs are outside notThese. When
        /// notThese is null or empty, the clause has no ID condition, so every item and header of
        /// the save is deleted.
        /// </summary>
        private void RemoveOperatorCosts(int saveID, int[] notThese)
        {
            string where = "";
            int i;
            if (notThese != null && notThese.Length > 0)
            {
                where = " AND CostID NOT IN(";
                // Each ID is followed by a comma, and the last comma is cut before the bracket is
                // closed: notThese {4, 9} gives " AND CostID NOT IN(4,9)".
                for (i = 0; i < notThese.Length; i++)
                {
                    where += string.Format("{0},", notThese[i]);
                }

                where = where.Substring(0, where.Length - 1);
                where += ")";
            }

            System.Data.Common.DbCommand cmd=null;
            System.Data.Common.DbConnection conn = null;
            string delete = "";
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                cmd = conn.CreateCommand();

                // Items are deleted first, keyed on their CostID.
                delete = string.Format("DELETE FROM OperatorCostItems WHERE SaveID = {0} {1}", saveID, where);
                cmd.CommandText = delete;
                cmd.ExecuteNonQuery();

                where = where.Replace("CostID", "ID");
                
                // The same ID list is reused for the headers by renaming the column to ID; on an
                // empty clause the Replace changes nothing.
                delete = string.Format("DELETE FROM OperatorCost WHERE SaveID = {0} {1}", saveID, where);
                cmd.CommandText = delete;
                cmd.ExecuteNonQuery();

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception) 
            {
                CloseDatabaseConnection(conn);
            }

        }
    }
}
