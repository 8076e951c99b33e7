/*
 * Moves the parameter values of probability distributions between DistributionInfoList objects and
 * FlexGrid tables, so they can be edited, checked and written back. Two parallel sets of methods
 * do this. CreateActivityTimeTable, VerifyActivityTable and SaveActivityTable work with
 * ActivityTimesRowInfo row data. FillGrid, VerifyGridForSingleDistribution and SaveGrid work with
 * DistributionRowInfo row data and a GridFillInfo kept in the grid's Tag. In both sets the verify
 * and save steps read the row data the fill step attached, so the fill step must run on a grid
 * first. Grids show one parameter per column, each stored value divided by a time factor and
 * optionally converted from time per meter to time per distance; saving reverses these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1FlexGrid;
using NETFlexGrid;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Holds no fields of its own. The state passed between calls lives on the grid: each data
    /// row's UserData and, for FillGrid and SaveGrid, the grid's Tag. CreateActivityTimeTable also
    /// toggles the static FaceProfileList.EventsEnabled switch.
    /// </summary>
    public static class GridUtil
    {
        /// <summary>
        /// Maps a distribution type to the captions of its parameters, and the array length sets
        /// how many value columns a grid gets (Triangular gives three: Min, Mode, Max). For
        /// UserDefined the captions come from the distribution registered under the given ID, and
        /// null is returned when none is found, so callers that read Length must expect null. Any
        /// other enum value throws.
        /// </summary>
        public static string[] ValueCaptions(DistributionInfo.DistributionEnum distrType, Guid userDefinedDistributionID)
        {
            switch (distrType)
            {
                case DistributionInfo.DistributionEnum.Constant:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.Exponential:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.LogNormal:
                    return new string[] { "Mean", "Sigma" };
                    
                case DistributionInfo.DistributionEnum.Normal:
                    return new string[] { "Mean", "distr" };

                case DistributionInfo.DistributionEnum.Triangular:
                    return new string[] { "Min", "Mode", "Max" };

                case DistributionInfo.DistributionEnum.Uniform:
                    return new string[] { "Min", "Max" };

                case DistributionInfo.DistributionEnum.UserDefined:
                    IUserDefinedDistribution uDistr = UserDefinedDistributionManager.GetDistribution(userDefinedDistributionID);

                    if (uDistr == null)
                    {
                        return null;
                    }
                    else
                    {
                        return uDistr.ValueCaptions;
                    }

                default:
                    throw new Exception("Invalid work type when getting captions!");
            }
        }

        /// <summary>
        /// Same mapping, but the type is taken from the settings' work-time distribution type.
        /// There is no UserDefined case, so a UserDefined setting reaches default and throws.
        /// </summary>
        public static string[] ValueCaptions(GeneralSettings settings, Guid userDefinedID)
        {
            // An enum cast does not check its value, so a number that matches no case also ends in
            // the default branch and throws.
            switch ((DistributionInfo.DistributionEnum)settings.WorkTimeDistributionType)
            {
                case DistributionInfo.DistributionEnum.Constant:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.Exponential:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.LogNormal:
                    return new string[] { "Mean", "Sigma" };
                    
                case DistributionInfo.DistributionEnum.Normal:
                    return new string[] { "Mean", "distr" };

                case DistributionInfo.DistributionEnum.Triangular:
                    return new string[] { "Min", "Mode", "Max" };

                case DistributionInfo.DistributionEnum.Uniform:
                    return new string[] { "Min", "Max" };

                default:
                    throw new Exception("Invalid work type when getting captions!");
            }
        }

        /// <summary>
        /// Row record stored in a data row's UserData by CreateActivityTimeTable and read back by
        /// VerifyActivityTable and SaveActivityTable. DI is the distribution shown in the row and
        /// List the list that owns it or will own it. Face is the profile for face rows and null
        /// otherwise. CreatedNow means DI was made as a placeholder and is not yet in List. Being a
        /// struct, it is boxed into UserData, and each read gets a copy.
        /// </summary>
        public struct ActivityTimesRowInfo
        {
            public DistributionInfo DI;
            public DistributionInfoList List;
            public FaceProfile Face;
            public bool CreatedNow;

            public ActivityTimesRowInfo(DistributionInfo di, FaceProfile face, DistributionInfoList list, bool createdNow)
            {
                this.DI = di;
                this.List = list;
                this.Face = face;
                this.CreatedNow = createdNow;
            }
        }

        /// <summary>
        /// Shows a DistributionInfoList in the grid: one row per face profile when the list uses
        /// face profiles, otherwise a single row. Column 0 holds row captions and columns 1..n the
        /// parameters, written as formatted text. With createNewTable false, the existing columns
        /// and rows are kept and new rows are appended after them.
        /// </summary>
        public static void CreateActivityTimeTable(ModelDataHolder modelData, NETFlexGrid.NETFlexGrid nfg, DistributionInfoList list, Activity.ActivityTimeTypeEnum timeType, bool createNewTable, double timeFactor, bool showAll, string rowCaption)
        {
            // A null list hides the grid and leaves its contents as they were.
            if (list == null)
            {
                nfg.Visible = false;
                return;
            }
            else
            {
                nfg.Visible = true;
            }

            int i = 0;
            DistributionInfo di = null;
            FaceProfile prof = null;
            
            if (createNewTable)
            {
                // Captions are looked up with Guid.Empty, so the layout follows the list's
                // built-in distribution type. One extra column is kept for row captions, e.g.
                // Uniform gives 3 columns.
                string[] t = ValueCaptions(list.DistributionType, Guid.Empty);
                nfg.Cols.Count = t.Length + 1;
                for (i = 0; i < t.Length; i++)
                {
                    nfg.Cols[i + 1].Caption = t[i];
                    nfg.Cols[i + 1].Width = 40;
                }
                if (list.UseFaceProfiles)
                {
                    // Row 0 is the header row, and its caption labels the caption column.
                    nfg.Rows[0].Caption = "Face";
                }
            }


            Row row = null;
            // With face profiles in use but no defined profiles, no rows are added and the grid
            // stays visible with whatever rows it already had.
            if (list.UseFaceProfiles == false || ModelDataHolder.DefinedFaceProfiles != null)
            {
                FaceProfileList uii = null;
                if(list.UseFaceProfiles)
                {
                    // A new list is filled from the model's active profiles, or from all defined
                    // profiles when no active set exists, so the sort and removals below change
                    // only this new list.
                    uii = new FaceProfileList();
				    if (modelData.ActiveFaceProfiles == null)
                	{	
                		uii.AddRange(ModelDataHolder.DefinedFaceProfiles.GetRange(0, ModelDataHolder.DefinedFaceProfiles.Count));
                	}	
                	else
                	{
                        uii.AddRange(modelData.ActiveFaceProfiles.GetRange(0, modelData.ActiveFaceProfiles.Count));
                	}
                    uii.Sort();

                    if (!showAll)
                    {
                        // The static event switch is shared by all FaceProfileList instances; it
                        // is off while inactive profiles are removed and turned back on
                        // afterwards.
                        FaceProfileList.EventsEnabled = false;
                        for (i = 0; i < uii.Count; i++)
                        {
                            if (!uii[i].Active)
                            {
                                // i-- makes the loop test the same index again, which now holds
                                // the next profile; without it the profile after each removed one
                                // would be skipped.
                                uii.RemoveAt(i--);
                            }
                        }
                        FaceProfileList.EventsEnabled = true;
                    }
                }

                if (uii == null && list.UseFaceProfiles == true)
                {
                    nfg.Rows.Count = 1;
                    return;
                }
                bool created = false;

                if (createNewTable)
                {
                    // Keeps only the header row, so a new table starts without data rows.
                    nfg.Rows.Count = 1;
                }

                if (list.UseFaceProfiles)
                {
                    for (int ii = 0; ii < uii.Count; ii++)
                    {
                        created = false;
                        // Each profile left after filtering gets one new row, in sorted order.
                        row = nfg.Rows.Add();
                        prof = uii[ii];
                        // A profile without a stored distribution of the list's type gets a fresh
                        // one marked as created. It is not added to the list here;
                        // SaveActivityTable adds it only once it holds values.
                        di = list.FindDistribution(prof.GUID, list.DistributionType);
                        if (di == null)
                        {
                            di = new DistributionInfo(list.DistributionType);
                            created = true;
                        }
                        row.UserData = new ActivityTimesRowInfo(di, prof, list, created);
                        if (prof == null || list.UseFaceProfiles == false)
                        {
                            if (rowCaption != null)
                            {
                                row.Caption = rowCaption;
                            }
                            else
                            {
                                row.Caption = "Time";
                            }
                            for (i = 1; i < nfg.Cols.Count; i++)
                            {
                                if (timeType == Activity.ActivityTimeTypeEnum.PerMeter)
                                {
                                    // Shown value is stored value / timeFactor. For example, 100
                                    // with a factor of 3 gives 33.333..., written as "33.33"
                                    // because the format keeps at most two decimals. PerMeter
                                    // times are then converted to time per distance.
                                    row[i] = string.Format("{0:#0.##}", modelData.Settings.Convert2TimePerDistanceFromTimePerMeter(di.ValueList[i - 1] / timeFactor));
                                }
                                else
                                {
                                    // Without conversion, 90 with a factor of 60 is written as
                                    // "1.5".
                                    row[i] = string.Format("{0:#0.##}", di.ValueList[i - 1] / timeFactor);
                                }
                            }
                        }
                        else
                        {
                            // Face rows are captioned with the profile name.
                            row.Caption = prof.Name;
                            for (i = 1; i < nfg.Cols.Count; i++)
                            {
                                if (timeType == Activity.ActivityTimeTypeEnum.PerMeter)
                                {
                                    row[i] = string.Format("{0:#0.##}", modelData.Settings.Convert2TimePerDistanceFromTimePerMeter(di.ValueList[i - 1] / timeFactor));
                                }
                                else
                                {
                                    row[i] = string.Format("{0:#0.##}", di.ValueList[i - 1] / timeFactor);
                                }
                            }
                        }
                    }
                }
                else
                {
                    created = false;
                    row = nfg.Rows.Add();
                    // Without face profiles the list is searched by type only, which gives at most
                    // one row.
                    di = list.FindDistribution(list.DistributionType);
                    if (di == null)
                    {
                        di = new DistributionInfo(list.DistributionType);
                        created = true;
                    }
                    row.UserData = new ActivityTimesRowInfo(di, null, list, created);
                    if (rowCaption != null)
                    {
                        row.Caption = rowCaption;
                    }
                    else
                    {
                        row.Caption = "Time";
                    }
                    for (i = 1; i < nfg.Cols.Count; i++)
                    {
                        if (timeType == Activity.ActivityTimeTypeEnum.PerMeter)
                        {
                            row[i] = string.Format("{0:#0.##}", modelData.Settings.Convert2TimePerDistanceFromTimePerMeter(di.ValueList[i - 1] / timeFactor));
                        }
                        else
                        {
                            row[i] = string.Format("{0:#0.##}", di.ValueList[i - 1] / timeFactor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every data row against the rules of its distribution type and appends one line to
        /// Error for each broken rule, so several rows or rules add several lines. Returns true
        /// only when nothing was added. Each data row's UserData must hold an ActivityTimesRowInfo,
        /// because a null UserData makes the unboxing cast throw. With useFaceProfile true, a
        /// failing row's Face must be set, since its Name goes into the message.
        /// </summary>
        public static bool VerifyActivityTable(NETFlexGrid.NETFlexGrid nfg, bool useFaceProfile, out string Error)
        {
            Error = "";

            double[] values = null;

            int row = 0;
            int col = 0;

            row = nfg.Row;
            // Changing the current row and setting it back ends a cell edit in progress, so a
            // value still being typed is in its cell before it is read. The selection ends on the
            // same row as before.
            nfg.Row = 0; nfg.Row = row;

            for (row = 1; row < nfg.Rows.Count; row++)
            {
                ActivityTimesRowInfo ati = (ActivityTimesRowInfo)nfg.Rows[row].UserData;

                if (ati.DI != null)
                {
                    if (values == null)
                    {
                        // Sized once from the first row that has a distribution and reused for
                        // every later row, so all rows are expected to have the same number of
                        // values.
                        values = new double[ati.DI.NumberOfValues];
                    }

                    for (col = nfg.Cols.Fixed; col < nfg.Cols.Count; col++)
                    {
                        try
                        {
                            // A cell that cannot be converted, such as an empty string or text,
                            // counts as 0, which passes the "0 or above" checks; a null cell also
                            // gives 0.
                            values[col - nfg.Cols.Fixed] = Convert.ToDouble(nfg[row, col]);
                        }
                        catch
                        {
                            values[col - nfg.Cols.Fixed] = 0;
                        }
                    }

                    switch (ati.DI.DistributionType)
                    {
                        case DistributionInfo.DistributionEnum.Constant:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The constant value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + string.Format("The constant value must be 0 or above!\n");
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Exponential:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The exponential value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The exponential value must be 0 or above!\n";
                                }
                            }
                            // Checked only when the distribution has more than one value.
                            if (values.Length > 1 && values[1] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The exponential distribution value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The exponential distribution value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.LogNormal:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The lognormal value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The lognormal value must be 0 or above!\n";
                                }
                            }
                            if (values[1] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The lognormal distribution value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The lognormal distribution value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Normal:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The value must be 0 or above!\n";
                                }
                            }
                            if (values[1] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The distribution value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The distribution value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Triangular:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The min value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The min value must be 0 or above!\n";
                                }
                            }
                            // Only strict decreases are reported: Min 2, Mode 2, Max 5 passes,
                            // while Mode 1 below Min 2 adds a line.
                            if (values[1] < values[0])
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The average value must be greater than the min value for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The average value must be greater than the min value!\n";
                                }
                            }
                            if (values[2] < values[1])
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The max value must be greater than the average value for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The max value must be greater than the average value!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Uniform:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The lower value must be 0 or above for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The lower value must be 0 or above!\n";
                                }
                            }
                            // Equal bounds pass; only higher below lower is reported.
                            if (values[1] < values[0])
                            {
                                if (useFaceProfile == true)
                                {
                                    Error = Error + string.Format("The higher value must be greater than the lower value for face {0}!\n", ati.Face.Name);
                                }
                                else
                                {
                                    Error = Error + "The higher value must be greater than the lower value!\n";
                                }
                            }
                            break;

                        default:
                            // Types without a case here, UserDefined included, throw instead of
                            // returning false.
                            throw new Exception("Verify of vehicle activity times doesn't support the set distribution type!");
                    }
                }
            }

            if (Error == "")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes edited grid values back into each row's distribution, undoing the display
        /// scaling: cell × timeFactor, then for PerMeter times a conversion from time per distance
        /// back to time per meter. It then updates the owning list and, when copyTo is given,
        /// mirrors each non-empty distribution into copyTo and removes empty ones. timeFactor and
        /// timeType should match those used by CreateActivityTimeTable, or stored values are scaled
        /// differently from what was shown.
        /// </summary>
        public static void SaveActivityTable(GeneralSettings settings, NETFlexGrid.NETFlexGrid nfg, Activity.ActivityTimeTypeEnum timeType, double timeFactor, DistributionInfoList copyTo)
        {
            ActivityTimesRowInfo ati;
            double dub = 0;

            for (int row = 1; row < nfg.Rows.Count; row++)
            {
                ati = (ActivityTimesRowInfo)nfg.Rows[row].UserData;

                if (ati.DI != null)
                {
                    for (int col = nfg.Cols.Fixed; col < nfg.Cols.Count; col++)
                    {
                        try
                        {
                            // For example, a cell showing 1.5 with timeFactor 60 is stored as 90,
                            // the value that was displayed as 90 / 60.
                            dub = Convert.ToDouble(nfg[row, col]);
                            dub *= timeFactor;

                            if (timeType == Activity.ActivityTimeTypeEnum.PerMeter)
                            {
                                dub = settings.Convert2TimePerMeterFromTimePerDistance(dub);
                            }
                        }
                        catch
                        {
                            // Any failure in parsing or converting stores 0 for that value instead
                            // of stopping the save.
                            dub = 0;
                        }

                        // Column index minus fixed columns gives the value index: with one fixed
                        // column, column 1 fills ValueList[0].
                        ati.DI.ValueList[col - nfg.Cols.Fixed] = dub;
                    }

                    // A placeholder that now has values joins the list, under its face's GUID in
                    // face mode. A distribution already in the list that became empty is removed.
                    // A placeholder left empty is neither added nor removed.
                    if (ati.CreatedNow == true && ati.DI.IsEmpty == false)
                    {
                        if (ati.List.UseFaceProfiles)
                        {
                            ati.List.AddToList(ati.Face.GUID, ati.DI);
                        }
                        else
                        {
                            ati.List.AddToList(ati.DI);
                        }
                    }
                    else if (ati.CreatedNow == false && ati.DI.IsEmpty == true)
                    {
                        ati.List.RemoveDistribution(ati.DI);
                    }
                }

                // copyTo is updated for every row: an empty distribution is removed from it, and a
                // non-empty one is matched by face and type, or by type alone.
                if (ati.DI.IsEmpty == true)
                {
                    if (copyTo != null)
                    {
                        copyTo.RemoveDistribution(ati.DI);
                    }
                }
                else
                {
                    if (copyTo != null)
                    {
                        DistributionInfo di = null;
                        FaceProfile prof = null;

                        if (copyTo.UseFaceProfiles)
                        {
                            // In face mode the match uses the face recorded in the distribution
                            // itself, looked up among all defined profiles. When that profile is
                            // not found, di stays null and a new entry is added under the row's
                            // Face GUID.
                            prof = ModelDataHolder.DefinedFaceProfiles.FindProfile(ati.DI.FaceInfo.GUID);
                            if (prof != null)
                            {
                                di = copyTo.FindDistribution(prof.GUID, ati.DI.DistributionType);
                            }
                        }
                        else
                        {
                            di = copyTo.FindDistribution(ati.DI.DistributionType);
                        }
                        if (di != null)
                        {
                            di.ValueList = ati.DI.ValueList;
                        }
                        else
                        {
                            // With no matching entry, a new distribution of the same type takes
                            // the values and is added to copyTo.
                            di = new DistributionInfo(ati.DI.DistributionType);
                            di.ValueList = ati.DI.ValueList;

                            if (copyTo.UseFaceProfiles)
                            {
                                copyTo.AddToList(ati.Face.GUID, di);
                            }
                            else
                            {
                                copyTo.Add(di);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same mapping as the first ValueCaptions overload. FillGrid calls it with the list's
        /// user-defined ID, so user-defined distributions get their own captions, or null when the
        /// ID is not registered.
        /// </summary>
        public static string[] DistributionValueCaptions(DistributionInfo.DistributionEnum distrType, Guid userDefinedDistributionID)
        {
            switch (distrType)
            {
                case DistributionInfo.DistributionEnum.Constant:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.Exponential:
                    return new string[] { "Value" };

                case DistributionInfo.DistributionEnum.LogNormal:
                    return new string[] { "Mean", "Sigma" };
                    
                case DistributionInfo.DistributionEnum.Normal:
                    return new string[] { "Mean", "distr" };

                case DistributionInfo.DistributionEnum.Triangular:
                    return new string[] { "Min", "Mode", "Max" };

                case DistributionInfo.DistributionEnum.Uniform:
                    return new string[] { "Min", "Max" };

                case DistributionInfo.DistributionEnum.UserDefined:
                    IUserDefinedDistribution uDistr = UserDefinedDistributionManager.GetDistribution(userDefinedDistributionID);
                    
                    if (uDistr == null)
                    {
                        return null;
                    }
                    else
                    {
                        return uDistr.ValueCaptions;
                    }
                
                default:
                    throw new Exception("Invalid work type when getting captions!");
            }
        }

        /// <summary>
        /// Fills the grid from a GridFillInfo, which holds either a DistributionInfoList or a
        /// single distribution, together with model data, a display factor and an optional number
        /// format. Unlike CreateActivityTimeTable, cells hold doubles and the column Format
        /// controls how they look. Per-row work goes to PrintRow, which attaches the
        /// DistributionRowInfo that SaveGrid and VerifyGridForSingleDistribution read. The column
        /// layout is rebuilt on every call.
        /// </summary>
        public static void FillGrid(GridFillInfo fillInfo, NETFlexGrid.NETFlexGrid nfg, bool showAll, string rowCaption)
        {
            // Stored before the early return, so SaveGrid can read the fill info back from the
            // grid even when nothing is shown.
            nfg.Tag = fillInfo;

            if (fillInfo.HasAnyDistributionData == false)
            {
                nfg.Visible = false;
                return;
            }
            else
            {
                nfg.Visible = true;
            }

            int i = 0;
            DistributionInfo di = null;
            FaceProfile prof = null;
            string[] t = null;

            if (fillInfo.DistributionList != null)
            {
                // Captions come from the list's type and user-defined ID or, without a list, from
                // the first item of fillInfo.
                t = DistributionValueCaptions(fillInfo.DistributionList.DistributionType, fillInfo.DistributionList.UserDefinedDistributionID);
            }
            else
            {
                t = DistributionValueCaptions(fillInfo[0].DistributionType, fillInfo[0].UserDefinedDistributionID);
            }

            // One column per parameter plus column 0 for captions, e.g. Triangular gives 4
            // columns.
            nfg.Cols.Count = t.Length + 1;
            for (i = 0; i < t.Length; i++)
            {
                nfg.Cols[i + 1].Caption = t[i];
                nfg.Cols[i + 1].Width = 40;
                // Typed as double so the grid keeps numbers. PrintRow writes them unformatted, and
                // the default "#0.##" shows at most two decimals.
                nfg.Cols[i + 1].DataType = typeof(double);
                if (fillInfo.RowFormat != null)
                {
                    nfg.Cols[i + 1].Format = fillInfo.RowFormat;
                }
                else
                {
                    nfg.Cols[i + 1].Format = "#0.##";
                }
            }

            if (fillInfo.DistributionList != null && fillInfo.DistributionList.UseFaceProfiles == true)
            {
                nfg.Rows[0].Caption = "Face";
            }

            Row row = null;
            if (fillInfo.DistributionList != null && fillInfo.DistributionList.UseFaceProfiles == true)
            {
                // Profiles come from the model's active set or, when that is null, from all
                // defined profiles. Unlike CreateActivityTimeTable, inactive profiles are not
                // filtered out.
                FaceProfileList uii = new FaceProfileList();
				if (fillInfo.ModelData.ActiveFaceProfiles == null)
                {	
                    uii.AddRange(ModelDataHolder.DefinedFaceProfiles.GetRange(0, ModelDataHolder.DefinedFaceProfiles.Count));
                }	
                else
                {
                    uii.AddRange(fillInfo.ModelData.ActiveFaceProfiles.GetRange(0, fillInfo.ModelData.ActiveFaceProfiles.Count));
                }
                
                uii.Sort();

                for (int ii = 0; ii < uii.Count; ii++)
                {
                    row = nfg.Rows.Add();

                    prof = uii[ii];
                    di = fillInfo.DistributionList.FindDistribution(prof.GUID, fillInfo.DistributionList.DistributionType);

                    // Inside this branch DistributionList is set, so the list's ValueBasis is
                    // used. A missing distribution becomes a placeholder in PrintRow.
                    PrintRow(fillInfo, row, di, fillInfo.DistributionList == null ? ValueBasisEnum.Hour : fillInfo.DistributionList.ValueBasis, fillInfo.Factor, prof.Name, prof, fillInfo.DistributionList.DistributionType);
                }
            }
            else
            {
                // Writes DistributionCount rows, and each pass uses the same lookup: the list's
                // distribution by type, or DistributionData.
                for (i = 0; i < fillInfo.DistributionCount; i++)
                {
                    if (fillInfo.DistributionList != null)
                    {
                        di = fillInfo.DistributionList.FindDistribution(fillInfo.DistributionList.DistributionType);
                    }
                    else
                    {
                        di = fillInfo.DistributionData;
                    }

                    // A new row is added when AddRow is set or no data rows exist yet; otherwise
                    // the first data row is overwritten. For example, with AddRow false and one
                    // existing data row, a refill replaces that row instead of adding a second.
                    if (fillInfo.AddRow == true || nfg.Rows.Count == nfg.Rows.Fixed)
                    {
                        row = nfg.Rows.Add();
                    }
                    else
                    {
                        row = nfg.Rows[nfg.Rows.Fixed];
                    }

                    // Without a list, ValueBasis defaults to Hour, so no distance conversion
                    // happens, and the placeholder type comes from DistributionData, which must
                    // then be non-null.
                    PrintRow(fillInfo, row, di, fillInfo.DistributionList == null ? ValueBasisEnum.Hour : fillInfo.DistributionList.ValueBasis, fillInfo.Factor, rowCaption, null, fillInfo.DistributionList == null ? fillInfo.DistributionData.DistributionType : fillInfo.DistributionList.DistributionType);
                }
            }

            // Column 2, when present, is sized to its content.
            if (nfg.Cols.Count > 2)
            {
                nfg.AutoSizeCol(2);
            }
        }

        /// <summary>
        /// Reads the GridFillInfo back from nfg.Tag, so FillGrid must have run on this grid first,
        /// and takes each row's DistributionRowInfo from UserData as PrintRow set it. Cell values
        /// are multiplied by fillInfo.Factor and, for a Distance-based list, converted back to time
        /// per meter, reversing PrintRow's display scaling. List membership and copyTo are then
        /// updated by the same rules as in SaveActivityTable.
        /// </summary>
        public static void SaveGrid(NETFlexGrid.NETFlexGrid nfg, DistributionInfoList copyTo)
        {
            GridFillInfo fillInfo = (GridFillInfo)nfg.Tag;
            DistributionRowInfo ati;
            DistributionInfoList list = null;
            double dub = 0;

            for (int row = 1; row < nfg.Rows.Count; row++)
            {
                ati = (DistributionRowInfo)nfg.Rows[row].UserData;

                if (ati.Distribution != null)
                {
                    for (int col = nfg.Cols.Fixed; col < nfg.Cols.Count; col++)
                    {
                        try
                        {
                            // For example, a value PrintRow showed as 90 / 60 = 1.5 and left
                            // unchanged is stored again as 1.5 × 60 = 90.
                            dub = Convert.ToDouble(nfg[row, col]);
                            dub *= fillInfo.Factor;

                            // Only a list can select Distance, so a single DistributionData is
                            // saved without conversion, matching PrintRow's Hour default.
                            if (fillInfo.DistributionList != null && fillInfo.DistributionList.ValueBasis == ValueBasisEnum.Distance)
                            {
                                dub = fillInfo.ModelData.Settings.Convert2TimePerMeterFromTimePerDistance(dub);
                            }
                        }
                        catch
                        {
                            dub = 0;
                        }

                        ati.Distribution.ValueList[col - nfg.Cols.Fixed] = dub;
                    }

                    // The row's own list is preferred. PrintRow records fillInfo.DistributionList
                    // there, so both normally name the same list. With no list at all, as for a
                    // single DistributionData, membership is not changed.
                    if (ati.List != null)
                    {
                        list = ati.List;
                    }
                    else
                    {
                        list = fillInfo.DistributionList;
                    }

                    if (list != null)
                    {
                        if (ati.CreatedNow == true && ati.Distribution.IsEmpty == false)
                        {
                            if (list.UseFaceProfiles)
                            {
                                list.AddToList(ati.Face.GUID, ati.Distribution);
                            }
                            else
                            {
                                list.AddToList(ati.Distribution);
                            }
                        }
                        else if (ati.CreatedNow == false && ati.Distribution.IsEmpty == true)
                        {
                            list.RemoveDistribution(ati.Distribution);
                        }
                    }
                }

                if (ati.Distribution.IsEmpty == true)
                {
                    if (copyTo != null)
                    {
                        copyTo.RemoveDistribution(ati.Distribution);
                    }
                }
                else
                {
                    if (copyTo != null)
                    {
                        DistributionInfo di = null;
                        FaceProfile prof = null;


                        if (copyTo.UseFaceProfiles)
                        {
                            prof = ModelDataHolder.DefinedFaceProfiles.FindProfile(ati.Distribution.FaceInfo.GUID);
                            if (prof != null)
                            {
                                di = copyTo.FindDistribution(prof.GUID, ati.Distribution.DistributionType);
                            }
                        }
                        else
                        {
                            di = copyTo.FindDistribution(ati.Distribution.DistributionType);
                        }
                        if (di != null)
                        {
                            di.ValueList = ati.Distribution.ValueList;
                        }
                        else
                        {
                            di = new DistributionInfo(ati.Distribution.DistributionType);
                            di.ValueList = ati.Distribution.ValueList;

                            if (copyTo.UseFaceProfiles)
                            {
                                copyTo.AddToList(ati.Face.GUID, di);
                            }
                            else
                            {
                                copyTo.Add(di);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds one row to a distribution. A null distribution is replaced by an empty one of
        /// defaultDistributionType and marked as created, so SaveGrid adds it to the list only if
        /// it receives values. Values go to columns 1..NumberOfValues as stored value / timeFactor,
        /// converted to time per distance for a Distance basis. A timeFactor of 0 throws nothing
        /// here: the double division gives infinity, or NaN for 0 / 0.
        /// </summary>
        private static void PrintRow(GridFillInfo fillInfo, Row row, DistributionInfo distribution, ValueBasisEnum valueBasis, double timeFactor, string rowCaption, FaceProfile face, DistributionInfo.DistributionEnum defaultDistributionType)
        {
            bool created = false;

            if (distribution == null)
            {
                distribution = new DistributionInfo(defaultDistributionType);
                created = true;
            }

            // The row records fillInfo.DistributionList as its list, and SaveGrid adds to or
            // removes from that list.
            row.UserData = new DistributionRowInfo(fillInfo.DistributionList, distribution, face, created);

            if (rowCaption != null)
            {
                row.Caption = rowCaption;
            }
            else
            {
                // A null caption falls back to "Time", as in CreateActivityTimeTable.
                row.Caption = "Time";
            }

            for (int col = 0; col < distribution.NumberOfValues; col++)
            {
                if (valueBasis == ValueBasisEnum.Distance)
                {
                    row[col + 1] = fillInfo.ModelData.Settings.Convert2TimePerDistanceFromTimePerMeter(distribution.ValueList[col] / timeFactor);
                }
                else
                {
                    row[col + 1] = distribution.ValueList[col] / timeFactor;
                }
            }
        }

        /// <summary>
        /// Applies the same checks as VerifyActivityTable to grids filled by FillGrid, whose rows
        /// carry DistributionRowInfo. Differences: UserDefined rows pass without checks, and
        /// Exponential checks only its first value. Every data row is checked and messages build up
        /// in error; the result is true only when error stays empty.
        /// </summary>
        public static bool VerifyGridForSingleDistribution(NETFlexGrid.NETFlexGrid nfg, bool useFaceProfile, out string error)
        {
            error = "";

            double[] values = null;

            int row = 0;
            int col = 0;

            row = nfg.Row;
            // Same current-row round trip as in VerifyActivityTable, so a pending edit is in its
            // cell before the cells are read.
            nfg.Row = 0; nfg.Row = row;

            for (row = 1; row < nfg.Rows.Count; row++)
            {
                DistributionRowInfo dist = (DistributionRowInfo)nfg.Rows[row].UserData;

                if (dist.Distribution != null)
                {
                    if (values == null)
                    {
                        // Sized from the first row that has a distribution and reused for later
                        // rows.
                        values = new double[dist.Distribution.NumberOfValues];
                    }

                    for (col = nfg.Cols.Fixed; col < nfg.Cols.Count; col++)
                    {
                        try
                        {
                            values[col - nfg.Cols.Fixed] = Convert.ToDouble(nfg[row, col]);
                        }
                        catch
                        {
                            values[col - nfg.Cols.Fixed] = 0;
                        }
                    }

                    switch (dist.Distribution.DistributionType)
                    {
                        // User-defined distributions get their captions from their own definition
                        // and have no rules here, so any values pass.
                        case DistributionInfo.DistributionEnum.UserDefined:
                            break;

                        case DistributionInfo.DistributionEnum.Constant:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The constant value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + string.Format("The constant value must be 0 or above!\n");
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Exponential:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The exponential value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The exponential value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.LogNormal:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The lognormal value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The lognormal value must be 0 or above!\n";
                                }
                            }
                            if (values[1] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The lognormal distribution value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The lognormal distribution value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Normal:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The value must be 0 or above!\n";
                                }
                            }
                            if (values[1] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The distribution value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The distribution value must be 0 or above!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Triangular:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The min value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The min value must be 0 or above!\n";
                                }
                            }
                            // As in VerifyActivityTable, equal values pass and only a strict
                            // decrease adds a line.
                            if (values[1] < values[0])
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The average value must be greater than the min value for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The average value must be greater than the min value!\n";
                                }
                            }
                            if (values[2] < values[1])
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The max value must be greater than the average value for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The max value must be greater than the average value!\n";
                                }
                            }
                            break;

                        case DistributionInfo.DistributionEnum.Uniform:
                            if (values[0] < 0)
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The lower value must be 0 or above for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The lower value must be 0 or above!\n";
                                }
                            }
                            if (values[1] < values[0])
                            {
                                if (useFaceProfile == true)
                                {
                                    error = error + string.Format("The higher value must be greater than the lower value for face {0}!\n", dist.Face.Name);
                                }
                                else
                                {
                                    error = error + "The higher value must be greater than the lower value!\n";
                                }
                            }
                            break;

                        default:
                            // Any type without a case throws instead of returning false.
                            throw new Exception("Verify of vehicle activity times doesn't support the set distribution type!");
                    }
                }
            }

            if (error == "")
            {
                return true;
            }

            return false;
        }
    }
}
