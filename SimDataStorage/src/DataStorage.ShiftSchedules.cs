/*
 * Saves a save's shift list into ShiftSchedules, one row per shift matched on its GUID. For
 * rolling shifts it also rewrites the RollingShifts rows that list the shift's schedule IDs in
 * order. Each shift's row is written and its database ID read back before the rolling rows and
 * SaveShift use that ID. The collected IDs are then passed with the save number to
 * RemoveShiftSchedules. Errors from individual shifts are gathered while the loop continues.
 */
#region Imports
    using System;
    using System.Linq;
    using System.Data;

    using System.Data.SqlClient;
    using SyvoLia.Baseclasses;
#endregion

namespace SimDataStorage
{
    public partial class DataStorage
    {
        #region Saving
            /// <summary>
            /// Returns true only when no error text was gathered; a null list saves nothing and
            /// skips the removal.
            /// </summary>
            private bool SaveShiftSchedules(ShiftList shifts, int saveID, out string error)
            {
                error = "";

                System.Data.Common.DbConnection conn = null;

                if (shifts == null)
                    return (true);

                try
                {
                    conn = Connect(DataStorage.DatabaseSettings.Empty);
                    OpenDatabaseConnection(conn);

                    int[] ids = new int[shifts.Count];
                    System.Data.DataSet set = new System.Data.DataSet();
                    System.Data.DataRow row;
                    
                    System.Data.Common.DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT * FROM ShiftSchedules WHERE SaveID = " + saveID.ToString(), conn);
                    
                    DatabaseFactory.CreateCommandBuilder(adap);
                    DatabaseFactory.AttachEvent(adap, new DatabaseFactory.RowUpdatedDelegate(RowUpdated), conn);
                    adap.Fill(set);
                    
                    System.Data.Common.DbDataAdapter adap2=null;
                    System.Data.DataSet set2=null;


                    Shift shift = null;
                    DataRow[] rows;
                    string err = "";
                    for (int i = 0; i < shifts.Count; i++)
                    {
                        shift = shifts[i];
                        // Matching on the GUID text lets an existing shift keep its row and
                        // database ID.
                        rows = set.Tables[0].Select("GuidData = '" + shift.GUID.ToString() + "'");

                        if (rows.Length == 0)
                        {
                            //An extra shift to insert
                            row = set.Tables[0].NewRow();
                            set.Tables[0].Rows.Add(row);
                        }
                        else
                        {
                            //Update the existing shift
                            row = rows[0];
                        }
                        row["SaveID"] = saveID;
                        // ShiftID is set to DBNull on every save.
                        row["ShiftID"] = DBNull.Value;
                        row["ShiftName"] = shift.Name;
                        row["ExtraWorkerTime"] = shift.ExtraWorkerTime;
                        row["ShiftType"] = shift.ShiftType;
                        row["GuidData"] = shift.GUID.ToString();
                        row["ShiftExceptionGUID"] = shift.ShiftExceptionGUID.ToString();
                        row["OrderID"] = i;
                        row["BreakStartVarianceTime"] = shift.MealBreakVariation;
                        row["ShiftEndVarianceTime"] = shift.ShiftEndVariation;
                        // The row is written per shift so that the ID read next is the row's
                        // database ID.
                        adap.Update(set);

                        int shiftID = Convert.ToInt32(row["ID"]);
                        // Only rolling shifts get RollingShifts rows; the shift's old rows are
                        // deleted before new ones are added, so each save leaves one row per entry
                        // of ShiftScheduleIDs.
                        if (shift.ShiftType == ShiftTypeEnum.Rolling)
                        {
                            //Remove the existing rolling shifts
                            string query= "DELETE FROM RollingShifts WHERE ShiftID = " + shiftID.ToString();
                            System.Data.Common.DbCommand comm=dataConnection.CreateCommand();
                            comm.CommandText = query;
                            comm.ExecuteNonQuery();

                            // Loading RollingShifts gives the command builder its schema; only the
                            // newly added rows are inserted on Update, because the loaded rows are
                            // unchanged.
                            adap2 = DatabaseFactory.CreateDataAdapter("SELECT * FROM RollingShifts", conn);

                            DatabaseFactory.CreateCommandBuilder(adap2);

                            set2 = new System.Data.DataSet();
                            adap2.Fill(set2);
                            for (int k = 0; k < shift.ShiftScheduleIDs.Count; k++)
                            {
                                row = set2.Tables[0].NewRow();
                                set2.Tables[0].Rows.Add(row);
                                row["ShiftID"] = shiftID;
                                row["SaveID"] = saveID;
                                // The RollingShiftGUID column is written only when the table has
                                // it.
                                if (set2.Tables[0].Columns.Contains("RollingShiftGUID"))
                                {
                                    row["RollingShiftGUID"] = shift.ShiftScheduleIDs[k];
                                }
                                // OrderID keeps each schedule ID's position in the list.
                                row["OrderID"] = k;
                            }
                            adap2.Update(set2);
                        }

                        // A failing SaveShift adds a message, but the shift's ID is still recorded
                        // in ids.
                        if (!SaveShift(shiftID, shift, out err))
                        {
                            error += string.Format("Error saving shift {0}. Error:{1}", shift.Name, err);
                        }

                        ids[i] = shiftID;
                    }

                    // ids holds every shift's row ID in list order when it is passed on.
                    RemoveShiftSchedules(ids, saveID);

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
        #endregion
    }
}
