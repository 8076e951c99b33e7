/*
 * Saves and loads a save's drill patterns as BinaryFormatter-serialized objects, stored as text in
 * the DrillPattern table with OrderID fixing their list order. SaveDrillPatterns matches rows by
 * each pattern's DBID, writes the database ID back onto the pattern, and then deletes the save's
 * rows whose IDs were not written in this pass. LoadDrillPatterns reverses the text encoding with
 * ConvertToMemoryStream and deserializes through a binder, restoring DBID from the row. The file
 * also deletes LightVehicleDisturbance rows of one save and config whose disturbance GUIDs are not
 * in a keep-list.
 */
#region Imports
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    using SyvoLia;
    using SyvoLia.Baseclasses;
    
#endregion

namespace SimDataStorage
{
    public partial class DataStorage
    {
        /// <summary>
        /// Rows are selected by both saveID and masterID, the latter matched against ConfigID;
        /// every GUID not in notThese is then deleted with its own command.
        /// </summary>
        private void RemoveLightVehicleDisturbances(int saveID, int masterID, List<Guid> notThese)
        {
            System.Data.Common.DbCommand cmd = null;
            System.Data.Common.DbConnection conn = null;
            string delete = "";
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM LightVehicleDisturbance WHERE SaveID = {0} AND ConfigID={1}", saveID, masterID), conn);
                adap.Fill(set);

                int i;
                Guid disturbanceID;
                List<Guid> final = new List<Guid>();
                if (set.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < set.Tables[0].Rows.Count; i++)
                    {
                        disturbanceID = new Guid(Convert.ToString(set.Tables[0].Rows[i]["DisturbanceID"]));
                        // List.Contains compares Guid values, so a kept disturbance is matched by
                        // value.
                        if (!notThese.Contains(disturbanceID))
                        {
                            final.Add(disturbanceID);
                            int rowID = Convert.ToInt32(set.Tables[0].Rows[i]["ID"]);
                        }
                    }
                }

                cmd = conn.CreateCommand();

                for (i = 0; i < final.Count; i++)
                {
                    // Each delete is keyed on the save number and the disturbance GUID.
                    delete = string.Format("DELETE FROM LightVehicleDisturbance WHERE SaveID = {0} AND DisturbanceID = '{1}'", saveID, final[i].ToString());

                    cmd.CommandText = delete;
                    cmd.ExecuteNonQuery();
                }

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception)
            {
                CloseDatabaseConnection(conn);
            }
        }

        /// <summary>
        /// Returns true only when no exception reached the outer catch; a null list counts as
        /// success and removes nothing.
        /// </summary>
        private bool SaveDrillPatterns(DrillPatternList list, int saveID, out string error)
        {
            error = "";

            System.Data.Common.DbConnection conn = null;
            if (list == null)
                return (true);

            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row;
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM DrillPattern WHERE SaveID = " + saveID.ToString(), conn);
                DatabaseFactory.CreateCommandBuilder(adap);
                DatabaseFactory.AttachEvent(adap, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                adap.Fill(set);

                System.Data.DataRow[] rows = null;
                DrillPattern pattern = null;
                int[] existingIDList = new int[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    pattern = list[i];
                    // A pattern whose DBID has no row in this save, such as a new pattern, gets a
                    // new row; otherwise its existing row is overwritten.
                    rows = set.Tables[0].Select("ID=" + pattern.DBID.ToString());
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

                    MemoryStream stream = new MemoryStream();
                    BinaryFormatter formatter = new BinaryFormatter();
                    try
                    {
                        // If serialization fails, the error is only written to the console, and
                        // whatever the stream holds at that point is still converted and stored.
                        formatter.Serialize(stream, pattern);
                    }
                    catch (System.Exception serializeError)
                    {
                        Console.WriteLine(serializeError.Message);
                    }
                    // GetBuffer returns the stream's whole internal buffer, so the length argument
                    // limits the conversion to the bytes actually written.
                    string data = ConvertToBinaryString(stream.GetBuffer(), 0, stream.Length);
                    stream.Close();

                    // OrderID records the list position, and LoadDrillPatterns sorts by it to
                    // rebuild the same order.
                    row["OrderID"] = i;
                    row["SaveID"] = saveID;
                    row["Data"] = data;
                    adap.Update(set);

                    // The row's ID is read straight after Update and stored on the pattern, so the
                    // next save matches the same row through DBID.
                    pattern.DBID = Convert.ToInt32(row["ID"]);
                    existingIDList[i] = pattern.DBID;
                }

                // The connection is closed before RemoveDrillPatterns runs, because that method
                // opens its own.
                CloseDatabaseConnection(conn);
                RemoveDrillPatterns(saveID, existingIDList);
            }
            catch (System.Exception err)
            {
                error = err.Message + "\n";

                CloseDatabaseConnection(conn);
            }

            if (error == "")
                return (true);

            return (false);
        }

        /// <summary>
        /// Always returns a list, which is empty when there are no rows or the query fails; a row
        /// that fails to decode or deserialize is written to the console and skipped.
        /// </summary>
        private DrillPatternList LoadDrillPatterns(int saveID)
        {
            System.Data.Common.DbConnection conn = null;
            DrillPatternList list = new DrillPatternList();
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.DataRow row = null;
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM DrillPattern WHERE SaveID = " + saveID.ToString() + " ORDER BY OrderID", conn);
                adap.Fill(set);
                if (set.Tables[0].Rows.Count > 0)
                {
                    DrillPattern pattern;
                    byte[] buffer = null;
                    MemoryStream stream = null;
                    object obj = null;
                    string data = null;

                    for (int r = 0; r < set.Tables[0].Rows.Count; r++)
                    {
                        row = set.Tables[0].Rows[r];
                        try
                        {
                            data = Convert.ToString(row["Data"]);
                            // The buffer is sized to the length of the stored text and filled by
                            // ConvertToMemoryStream before the stream is built over it.
                            buffer = new byte[data.Length];
                            ConvertToMemoryStream(data, 0, buffer.Length, buffer);
                            stream = new MemoryStream(buffer);
                            buffer = null;
                            BinaryFormatter formatter = new BinaryFormatter();
                            // The binder from SimBasics decides how the formatter resolves types
                            // during deserialization.
                            formatter.Binder = new SimBasics.OwnTypesDeserializationBinder();
                            obj = formatter.Deserialize(stream);
                            stream.Close();

                            // The cast throws if the object is not a DrillPattern, which sends
                            // that row to the per-row catch.
                            pattern = (DrillPattern)obj;
                            pattern.DBID = Convert.ToInt32(row["ID"]);
                            list.Add(pattern);
                        }
                        catch (System.Exception err)
                        {
                            // Closes the stream if the failure happened after it was opened.
                            if (stream != null && stream.CanRead)
                                stream.Close();
                            Console.WriteLine("Error at load drill pattern:" + err.Message);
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
        /// Deletes the save's DrillPattern rows whose ID is not in notThese, issuing one DELETE per
        /// ID.
        /// </summary>
        private void RemoveDrillPatterns(int saveID, int[] notThese)
        {
            System.Data.Common.DbCommand cmd = null;
            System.Data.Common.DbConnection conn = null;
            string delete = "";
            try
            {
                conn = Connect(DataStorage.DatabaseSettings.Empty);
                OpenDatabaseConnection(conn);
                System.Data.DataSet set = new System.Data.DataSet();
                System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM DrillPattern WHERE SaveID = " + saveID.ToString(), conn);
                adap.Fill(set);

                int i, j, patternID;
                int k = 0;
                // The size is stored rows minus kept IDs, which assumes each kept ID has a row: 6
                // rows and 4 kept IDs give 2 slots.
                int[] final = new int[set.Tables[0].Rows.Count - notThese.Length];

                if (set.Tables[0].Rows.Count > 0)
                {
                    for (i = 0; i < set.Tables[0].Rows.Count; i++)
                    {
                        patternID = Convert.ToInt32(set.Tables[0].Rows[i]["ID"]);
                        // j reaches notThese.Length only when no kept ID equals patternID.
                        for (j = 0; j < notThese.Length; j++)
                        {
                            if (notThese[j] == patternID)
                                break;
                        }
                        if (j >= notThese.Length)
                        {
                            final[k++] = patternID;
                        }
                    }
                }

                cmd = conn.CreateCommand();

                for (i = 0; i < final.Length; i++)
                {
                    delete = "DELETE FROM DrillPattern WHERE SaveID = " + saveID.ToString() + " AND ID = " + final[i].ToString();

                    cmd.CommandText = delete;
                    cmd.ExecuteNonQuery();
                }

                CloseDatabaseConnection(conn);
            }
            catch (System.Exception)
            {
                CloseDatabaseConnection(conn);
            }
        }
    }
}
