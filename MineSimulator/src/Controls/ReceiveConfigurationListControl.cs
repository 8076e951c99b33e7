/*
 * Edits a ReceiveConfigurationList in a flex grid, one row per configuration, where each row's
 * UserData wraps the configuration object that row edits. LoadData stores the list and calls
 * PrintData, but PrintData adds rows only once the Load event has set loaded and run FillLists, so
 * rows are printed by whichever call comes after loading. Cell edits are written straight into the
 * row's configuration object and mark the control Dirty. SaveData builds a new list from the
 * non-new rows, verifies it, and replaces TheList only when verification reports no error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using System.Drawing;
using SimDataStorage;

namespace MineSimulator.Controls
{
    public partial class ReceiveConfigurationListControl : UserControl
    {
        /// <summary>
        /// Set by cell changes and added rows once events are enabled, and by deletions at any
        /// time; nothing in this control clears it.
        /// </summary>
        public bool Dirty;
        /// <summary>
        /// After a successful SaveData this holds the rebuilt list, or null when no rows remain.
        /// </summary>
        public ReceiveConfigurationList TheList;

        /// <summary>
        /// Stays false until PrintData has run after loading; while false, cell changes neither set
        /// Dirty nor write into configuration objects.
        /// </summary>
        private bool EnableEvents;
        private bool loaded;
        /// <summary>
        /// Copied from the loaded list; when false, grid row 1 gets no delete button and cannot be
        /// deleted, and SaveData gives the rebuilt list the same flag.
        /// </summary>
        private bool allowEmptyConfiguration;
        private ModelDataHolder ModelData;

        public ReceiveConfigurationListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes TimeSettings cells hold DistributionInfo values edited through a distribution
        /// editor built on the model data; LoadData runs this on every call.
        /// </summary>
        private void Init(ModelDataHolder modelData)
        {
            this.ModelData = modelData;

            DistributionEditor distEditor = new DistributionEditor(ModelData);
            Column column = null;
            column = netFlexGridConfigurations.Cols["TimeSettings"];
            column.DataType = typeof(DistributionInfo);
            column.Editor = new UITypeEditorControl(distEditor, false);
        }

        public void LoadData(ModelDataHolder modelData, ReceiveConfigurationList list)
        {
            Init(modelData);

            this.TheList = list;
            this.allowEmptyConfiguration = list.AllowEmptyConfiguration;
            // Sets a presentation factor of 60.0 on each configuration that has an ActiveTime,
            // before any row shows it.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ActiveTime != null)
                {
                    list[i].ActiveTime.SetPresentationFactor(60.0);
                }
            }

            PrintData();
        }

        public bool SaveData(out string error)
        {
            error = null;

            ReceiveConfiguration rc = null;
            ReceiveConfigurationList list = new ReceiveConfigurationList();
            list.AllowEmptyConfiguration = allowEmptyConfiguration;

            DistributionInfo timeDist = null;
            // Scans from the first non-fixed row and skips the grid's new-row placeholder that
            // AllowAddNew adds.
            for (int a = netFlexGridConfigurations.Rows.Fixed; a < netFlexGridConfigurations.Rows.Count; a++)
            {
                if (!(netFlexGridConfigurations.Rows[a].IsNew))
                {
                    rc = (ReceiveConfiguration)((RowInfo)netFlexGridConfigurations.Rows[a].UserData).TheObject;
                    if (rc.ActiveTime != null)
                    {
                        // An empty distribution under the Guid.Empty key is removed from the
                        // configuration before the list is verified, so this change stays on the
                        // shared object even when SaveData returns false.
                        timeDist = rc.ActiveTime.GetDistribution(Guid.Empty);
                        if (timeDist != null && timeDist.IsEmpty)
                        {
                            rc.ActiveTime.RemoveDistribution(timeDist);
                        }
                    }
                    list.Add(rc);
                }
            }

            list.Verify(out error);

            if (String.IsNullOrEmpty(error))
            {
                // If every row was deleted, Count is 0 and TheList becomes null rather than an
                // empty list.
                this.TheList = (list.Count == 0) ? null : list;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the Source and RockType columns DataMaps so the cells store enum values but show
        /// their text; runs on Load, before rows are printed.
        /// </summary>
        private void FillLists()
        {
            Dictionary<WorkAreaTypeEnum, string> source = new Dictionary<WorkAreaTypeEnum, string>();
            source.Add(WorkAreaTypeEnum.Any, "Any");
            source.Add(WorkAreaTypeEnum.Development, "Development");
            source.Add(WorkAreaTypeEnum.Production, "Production");

            netFlexGridConfigurations.Cols["Source"].DataType = typeof(WorkAreaTypeEnum);
            netFlexGridConfigurations.Cols["Source"].DataMap = source;

            Dictionary<RockTypeEnum, string> rockType = new Dictionary<RockTypeEnum, string>();
            rockType.Add(RockTypeEnum.Any, "Any");
            rockType.Add(RockTypeEnum.Ore, MineSim.General_OreWord_Text);
            rockType.Add(RockTypeEnum.Waste, MineSim.General_WasteWord_Text);

            netFlexGridConfigurations.Cols["RockType"].DataType = typeof(RockTypeEnum);
            netFlexGridConfigurations.Cols["RockType"].DataMap = rockType;
        }

        private void PrintData()
        {
            if (loaded)
            {
                if (TheList != null)
                {
                    Row row = null;
                    for (int a = 0; a < TheList.Count; a++)
                    {
                        row = netFlexGridConfigurations.Rows.Add();
                        PrintRow(row, TheList[a]);
                    }
                }
                EnableEvents = true;
            }
        }

        /// <summary>
        /// Probability is written only for non-first configurations, so the first configuration's
        /// cell stays blank.
        /// </summary>
        private void PrintRow(Row row, ReceiveConfiguration rc)
        {
            row["Source"] = rc.AllowedFromWorkAreaType;
            row["Name"] = rc.Name;
            row["RockType"] = rc.RockType;
            if (rc.ConfigurationType != ReceiveConfiguration.ConfigurationTypeEnum.FirstConfiguration)
            {
                row["Probability"] = rc.Probability;
            }

            row["TimeSettings"] = (rc.ActiveTime == null) ? null : rc.ActiveTime.GetDistribution(Guid.Empty);

            // UserData is assigned last, so CellChanged events raised by the assignments above
            // find null UserData and write nothing back into the configuration.
            row.UserData = new RowInfo(rc);
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                Dirty = true;
            }
        }

        private void ReceiveConfigurationControl_Load(object sender, EventArgs e)
        {
            loaded = true;
            FillLists();
            PrintData();
        }

        private void netFlexGridConfigurations_MouseUp(object sender, MouseEventArgs e)
        {
            int col = netFlexGridConfigurations.MouseCol;
            int row = netFlexGridConfigurations.MouseRow;
            // Acts only on data rows and excludes the last row, the new-row placeholder; with
            // fixed row 0, data rows 1 to 3 and the placeholder at row 4, Count is 5 and clicks on
            // rows 1 to 3 act.
            if (row >= netFlexGridConfigurations.Rows.Fixed && row < netFlexGridConfigurations.Rows.Count - 1)
            {
                if (col == 3) return;

                // Column 5 holds the delete button drawn in OwnerDrawCell, and the test below
                // matches the one used for drawing it.
                if (col == 5) // Delete column
                {
                    if (allowEmptyConfiguration == true || (allowEmptyConfiguration == false && row != 1))
                    {
                        // The configuration is read before the row is removed, because the index
                        // then refers to the next row.
                        RowInfo info = (RowInfo)netFlexGridConfigurations.Rows[netFlexGridConfigurations.MouseRow].UserData;
                        ReceiveConfiguration rc = (ReceiveConfiguration)info.TheObject;

                        netFlexGridConfigurations.Rows.Remove(row);

                        // Removing the first configuration promotes the new row 1 to
                        // FirstConfiguration; Count above 2 means at least one data row is left
                        // besides the fixed row and the placeholder.
                        if (rc.ConfigurationType == ReceiveConfiguration.ConfigurationTypeEnum.FirstConfiguration && netFlexGridConfigurations.Rows.Count > 2)
                        {
                            info = (RowInfo)netFlexGridConfigurations.Rows[1].UserData;
                            rc = (ReceiveConfiguration)info.TheObject;
                            rc.ConfigurationType = ReceiveConfiguration.ConfigurationTypeEnum.FirstConfiguration;
                        }

                        Dirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Column 4 cannot be edited on the row whose configuration is the first configuration.
        /// </summary>
        private void netFlexGridConfigurations_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (netFlexGridConfigurations.Rows[e.Row].UserData != null && e.Col == 4)
            {
                RowInfo info = (RowInfo)netFlexGridConfigurations.Rows[e.Row].UserData;
                if (((ReceiveConfiguration)info.TheObject).ConfigurationType == ReceiveConfiguration.ConfigurationTypeEnum.FirstConfiguration)
                {
                    e.Cancel = true;
                }
            }
        }

        private void netFlexGridConfigurations_AfterEdit(object sender, RowColEventArgs e)
        {
            // Routes the value the editor committed through the same write-back as a plain cell
            // change.
            netFlexGridConfigurations_CellChanged(sender, e);
        }

        private void netFlexGridConfigurations_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (netFlexGridConfigurations.Rows[e.Row].UserData != null)
            {
                // Draws the delete button only in rows that carry UserData, so the new-row
                // placeholder gets none.
                if (e.Col == 5 && e.Row >= 1) //Delete button
                {
                    if (allowEmptyConfiguration == true || (allowEmptyConfiguration == false && e.Row != 1))
                    {
                        RowInfo info = (RowInfo)netFlexGridConfigurations.Rows[e.Row].UserData;

                        e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);

                        /**Callculate center of cell**/
                        GraphicsUnit unit = GraphicsUnit.Display;
                        // Centres the icon horizontally at the top of the cell; for an 80-pixel
                        // cell and a 16-pixel icon the offset is 40 - 8 = 32, and then the cell's
                        // location is added.
                        Rectangle bounds = Rectangle.Round(MineSim.deleteico.GetBounds(ref unit));
                        bounds.Offset(e.Bounds.Width / 2 - bounds.Width / 2, 0);
                        bounds.Offset(e.Bounds.Location);

                        ButtonRenderer.DrawButton(e.Graphics, e.Bounds, MineSim.deleteico, bounds, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);

                        // Handled stops the grid from painting its own content over the button.
                        e.Handled = true;
                    }
                }
            }
        }

        private void netFlexGridConfigurations_CellChanged(object sender, RowColEventArgs e)
        {
            // This call is gated by EnableEvents too, so changes made while printing never set
            // Dirty.
            OnControlValueChanged(sender, e);

            if (EnableEvents && netFlexGridConfigurations.Rows[e.Row].UserData != null)
            {
                RowInfo info = (RowInfo)netFlexGridConfigurations.Rows[e.Row].UserData;
                ReceiveConfiguration rc = (ReceiveConfiguration)info.TheObject;
                // Each column name copies the new cell value into the matching property of the
                // row's configuration object.
                switch (netFlexGridConfigurations.Cols[e.Col].Name)
                {
                    case "Name":
                        rc.Name = (String)netFlexGridConfigurations[e.Row, e.Col];
                        break;
                    case "Source":
                        rc.AllowedFromWorkAreaType = (WorkAreaTypeEnum)netFlexGridConfigurations[e.Row, e.Col];
                        break;
                    case "RockType":
                        rc.RockType = (RockTypeEnum)netFlexGridConfigurations[e.Row, e.Col];
                        break;
                    case "TimeSettings":
                        DistributionInfo dist = (DistributionInfo)netFlexGridConfigurations[e.Row, e.Col];
                        // A null or empty distribution is not stored, and ActiveTime is created on
                        // first use with a CubicMeter basis.
                        if (dist != null && !dist.IsEmpty)
                        {
                            if (rc.ActiveTime == null)
                            {
                                rc.ActiveTime = new DistributionInfoList(ValueBasisEnum.CubicMeter, false);
                            }
                            rc.ActiveTime.AddToList(dist);
                        }
                        break;
                    case "Probability":
                        rc.Probability = (Byte)Convert.ToInt16(netFlexGridConfigurations[e.Row, e.Col]);
                        break;
                }
            }
        }

        private void netFlexGridConfigurations_AfterAddRow(object sender, RowColEventArgs e)
        {
            ReceiveConfiguration rc = null;
            // A row added at the first data index gets FirstConfiguration and every later row gets
            // AnyConfiguration; typing into the placeholder of an empty grid (row 1 with one fixed
            // row) creates the first configuration.
            if (e.Row == netFlexGridConfigurations.Rows.Fixed)
            {
                rc = new ReceiveConfiguration(ReceiveConfiguration.ConfigurationTypeEnum.FirstConfiguration);
            }
            else
            {
                rc = new ReceiveConfiguration(ReceiveConfiguration.ConfigurationTypeEnum.AnyConfiguration);
            }

            PrintRow(netFlexGridConfigurations.Rows[e.Row], rc);

            OnControlValueChanged(sender, e);
        }
    }
}
