/*
 * Stores the attribute definitions of one save in the Attributes table and reads them back, all
 * keyed by the save number. Saving updates or inserts one row per definition, matched on its GUID,
 * and writes each row to the database before moving on. It then passes the GUIDs it wrote to the
 * removal step, which deletes the save's rows for definitions no longer in the list. Loading
 * rebuilds an AttributeList from the stored rows and skips any row that fails to convert. Each
 * method opens and closes its own connection.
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
        /// Failures come back through the out parameter rather than as exceptions: every exception
        /// is caught and its message appended, and the method returns true only while the error
        /// text stays empty.
        /// </summary>
        private bool SaveAttributes(AttributeList list, int saveID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            // A null list counts as success and leaves the stored rows untouched, including rows
            // that would otherwise be removed as stale.
            if (list == null)
                return (true);

            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row;
                // Only this save's rows are loaded, so both the GUID match and the adapter update
                // see just this save's attributes.
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM Attributes WHERE SaveID = " + saveID.ToString(), conn);
                // The command builder supplies the insert and update commands that adap.Update
                // needs, and RowUpdated is attached to the adapter together with the connection.
                DatabaseFactory.CreateCommandBuilder(adap);
                DatabaseFactory.AttachEvent(adap, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                adap.Fill(set);

                System.Data.DataRow[] rows=null;
                AttributeDefinition attDef=null;
                // There is one slot per definition, filled in list order; the array becomes the
                // keep-list for RemoveAttributes.
                Guid[] existingIDList = new Guid[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    attDef = list[i];
                    // Matching on the GUID text means a definition already saved for this save
                    // overwrites its row instead of adding a second one; a GUID that already has a
                    // row gives rows.Length 1.
                    rows = set.Tables[0].Select("AttributeID='"+attDef.GUID+"'");
                    if (rows.Length == 0)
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
                    row["AttributeID"] = attDef.GUID;
                    row["AttributeName"] = attDef.Name;
                    // The layout attribute type is stored as its integer value, and LoadAttributes
                    // casts it back to the enum.
                    row["AttributeType"] = (int)attDef.LayoutAttributeType;
                    row["SaveID"] = saveID;

                    existingIDList[i] = attDef.GUID;
                    // Update runs inside the loop, so each definition is written before the next
                    // one is matched; rows already written are unchanged and are not sent again.
                    adap.Update(set);
                    
                    int cmpID = Convert.ToInt32(row["ID"]);
                }
                // This runs after every definition is written, so the keep-list is complete when
                // stale rows are picked for deletion.
                RemoveAttributes(saveID, existingIDList);

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception err)
            {
                // An exception also skips RemoveAttributes, so stale rows stay in place.
                error += err.Message + "\n";

                CloseDatabaseConnection(conn);
            }

            if (error == "")
                return (true);
            
            return (false);
        }

        /// <summary>
        /// Returns null when the save has no attribute rows, and otherwise a list holding every row
        /// that converted.
        /// </summary>
        private AttributeList LoadAttributes(int saveID)
        {
            System.Data.Common.DbConnection conn = null;
            AttributeList att = null;
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row=null;
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM Attributes WHERE SaveID = " + saveID.ToString(), conn);
                adap.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    att = new AttributeList();
                    
                    Guid attributeID;
                    string attributeName;
                    AttributeDefinition.LayoutAttributeTypeEnum attributeType;
                    AttributeDefinition attDef=null;

                    for (int r = 0; r < set.Tables[0].Rows.Count; r++)
                    {
                        row=set.Tables[0].Rows[r];
                        try
                        {
                            // AttributeID is read as text and parsed as a GUID; text that does not
                            // parse throws into the per-row catch.
                            attributeID = new Guid(Convert.ToString(row["AttributeID"]));
                            attributeName = Convert.ToString(row["AttributeName"]);
                            attributeType = (AttributeDefinition.LayoutAttributeTypeEnum)Convert.ToInt32(row["AttributeType"]);
                            attDef = new AttributeDefinition(attributeID, attributeName, attributeType);
                            att.Add(attDef);
                        }
                        catch (System.Exception err)
                        {
                            // A bad row is logged and skipped, so one corrupt row does not lose
                            // the rest.
                            Logger.Error("Error at load attributes:" + err.Message);
                            continue;
                        }
                        
                    }

                }

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception )
            {
                // A failure outside the per-row handler returns att as it stands: null if it came
                // before the list was created, otherwise the rows added so far.
                CloseDatabaseConnection(conn);
            }

            return (att);
        }

        /// <summary>
        /// Deletes this save's attribute rows whose GUID is not in notThese, issuing one DELETE per
        /// stale GUID.
        /// </summary>
        private void RemoveAttributes(int saveID, Guid[] notThese)
        {
            System.Data.Common.DbCommand cmd=null;
            System.Data.Common.DbConnection conn = null;
            string delete = "";
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM Attributes WHERE SaveID = " + saveID.ToString(), conn);
                adap.Fill(set);

                int i, j;
                int k = 0;

                Guid attID;
                // The size assumes every GUID in notThese has a stored row, so the difference of
                // the counts is the number of stale rows: 5 stored rows and 3 kept GUIDs give 2
                // slots. A difference of zero returns at once without deleting anything.
                Guid[] final = new Guid[set.Tables[0].Rows.Count - notThese.Length];
                if (final.Length == 0)
                {
                    CloseDatabaseConnection(conn);
                    return;
                }
                
                if (set.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < set.Tables[0].Rows.Count; i++)
                    {

                        attID = new Guid(Convert.ToString(set.Tables[0].Rows[i]["AttributeID"]));
                        // j reaches notThese.Length only when no kept GUID matches, which marks
                        // the row as stale.
                        for (j = 0; j < notThese.Length; j++)
                        {
                            if (notThese[j].Equals(attID))
                                break;
                        }
                        if (j >= notThese.Length)
                        {
                            final[k++] = attID;
                        }
                    }
                }
                
                cmd=conn.CreateCommand();

                for (i = 0; i < final.Length; i++)
                {
                    delete = "DELETE FROM Attributes WHERE SaveID = " + saveID.ToString() + " AND AttributeID = '" + final[i].ToString() + "'";

                    cmd.CommandText = delete;
                    cmd.ExecuteNonQuery();

                }

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception ) { CloseDatabaseConnection(conn); }

        }
    }
}
