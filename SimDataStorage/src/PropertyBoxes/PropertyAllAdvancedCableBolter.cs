/*
 * Shows one AdvancedGraphicCableBoltVehicle in a set of numeric boxes and four grids, and writes
 * edits back to it, converting between the vehicle's units (meters, seconds) and the display units
 * (user-chosen speed and small-distance units, minutes). The constructor runs Init to set tooltips
 * and unit-dependent captions, then LoadData to fill every control. Penetration-rate, cement and
 * mobilization edits are validated and written to the vehicle as soon as a cell changes. Machine
 * times and the text boxes are only validated or marked dirty on change, and reach the vehicle
 * when the host calls SaveData. Every accepted change calls the dirty callback, and changing the
 * make also calls the name-change callback.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using SimDataStorage;
using SimCore;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// User control for "Cable bolter" properties
    /// </summary>
    public partial class PropertyAllAdvancedCableBolter : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Guards the tooltip setup in Init so it runs at most once per instance.
        /// </summary>
        private bool initialized = false;
        private DirtyDelegate DirtyCallback;
        private GraphicVehicle.NameChangeDelegate  NameChangeCallback;

        private AdvancedGraphicCableBoltVehicle ThisVehicle;
        /// <summary>
        /// Captions for cement grid rows 1 to 3, in the same order as ThisVehicle.CementData.
        /// </summary>
        private string[] CementDataNames = { "Mix time (min/batch)", "Capacity/batch (kilo)", "Clean time (min)" };
        /// <summary>
        /// Captions for machine-time grid rows 1 to 10 (row 0 is the header, which is why the
        /// designer sets 11 rows). Row order differs from TimeData order: see the row-to-index
        /// mapping in SaveData.
        /// </summary>
        private string[] TimeDataNames = { "Positioning to drill hole (s/hole)", "Positioning to cable hole (s/hole)", 
                                             "Drilling", "Feed in cement hose (m/min)", "Cement pumping (m/min)",
                                             "Feed in cable (m/min)", "Cut the cable (s)", "Rod coupling (s/joint)", "Rod uncoupling (s/joint)", "Bit change (s)" };
        /// <summary>
        /// Cleared while code fills grids so the CellChanged handlers ignore those programmatic
        /// writes. It does not gate ControlValueChanged or the penetration-rate AfterEdit handler.
        /// </summary>
        private bool EnableEvents = true;

        public PropertyAllAdvancedCableBolter(AdvancedGraphicCableBoltVehicle veh, ToolTip toolTip, DirtyDelegate dirtyCallback, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // The designer controls must exist before Init and LoadData touch them, and both use
            // ThisVehicle through helpers, so the fields are set first.
            InitializeComponent();

            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            ThisVehicle = veh;

            Init(toolTip);
            LoadData(veh);
        }

        private void Init(System.Windows.Forms.ToolTip toolTip)
        {
            if (!initialized)
            {
                toolTip.SetToolTip(textBoxMake, DataStorageResource.textBoxMake_Tooltip_Text);
                toolTip.SetToolTip(textBoxSpeed, DataStorageResource.textBoxSpeed_Tooltip_Text);
                toolTip.SetToolTip(textBoxWorkSpan, DataStorageResource.textBoxWorkSpan_Tooltip_Text);
                toolTip.SetToolTip(textBoxTimeVariation, DataStorageResource.textBoxTimeVariation_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
                toolTip.SetToolTip(textBoxMaximumRodLength, DataStorageResource.textBoxMaximumRodLength_Tooltip_Text);
                toolTip.SetToolTip(textBoxDeadLength, DataStorageResource.textBoxDeadLength_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridCementData, DataStorageResource.netFlexGridCementData_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridMachineTimeData, DataStorageResource.netFlexGridMachineTimeData_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
                initialized = true;
            }

            // These captions are rebuilt on every call, unlike the tooltips, because they embed
            // the current unit strings from the settings.
            this.labelSpeed.Text = string.Format(DataStorageResource.Label_Speed_Text, DataStorage.Instance.Settings.SpeedUnitString);
            this.labelMaximumRodLength.Text = string.Format(DataStorageResource.Label_MaximumRodLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            this.labelDeadLength.Text = string.Format(DataStorageResource.Label_DeadLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            this.netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
            this.netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
        }

        /// <summary>
        /// Save data from control to loader
        /// </summary>
        /// <param name="error">Returns informative erorr message if data isn't correct</param>   
        /// <returns>True if data is valid</returns>        
        public bool SaveData(out string error)
        {
            // Make validation only adds to the error text: the other fields are still written to
            // the vehicle, so a false result can leave the vehicle partly updated (everything
            // except Name).
            error = "";

            if (!SimCore.CHelper.Instance.CheckString(this.textBoxMake.Text))
            {
                error += "Make/model of drill rig isn't valid!";
            }
            else
            {
                this.ThisVehicle.Name = this.textBoxMake.Text;
            }

            // One speed box feeds both speed fields. The value is converted from the display unit
            // to meters per second, and LoadData reads it back from SpeedUp.
            ThisVehicle.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeed.Value));
            ThisVehicle.SpeedUp = ThisVehicle.SpeedFlatAndDown;

            ThisVehicle.MaximumRodLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxMaximumRodLength.Value));
            ThisVehicle.DrillSlack = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDeadLength.Value));

            ThisVehicle.WorkSpanLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxWorkSpan.Value));
            // Stored as typed, with no unit conversion. The box enforces a minimum of 0 and uses a
            // 0.01 increment.
            ThisVehicle.TimeVariationPercent = Convert.ToDouble(textBoxTimeVariation.Value);

            SaveCementData();

            double tempValue = 0;

            // Grid row to TimeData index: rows 1 and 2 map to the same index, row 3 ("See table")
            // is skipped, rows 4 to 9 map to index row minus 1, and row 10 maps to index 0.
            ThisVehicle.TimeData[1] = Convert.ToDouble(netFlexGridMachineTimeData[1, 1]);//Times to position to drill hole
            ThisVehicle.TimeData[2] = Convert.ToDouble(netFlexGridMachineTimeData[2, 1]);//Positioning to the center for cable

            // Rows 4 to 6 are shown in m/min and stored per second, so they are divided by 60. For
            // example, 12 m/min is stored as 0.2.
            tempValue = Convert.ToDouble(netFlexGridMachineTimeData[4, 1]);
            ThisVehicle.TimeData[3] = tempValue / 60.0;//feed in cement hose

            tempValue = Convert.ToDouble(netFlexGridMachineTimeData[5, 1]);
            ThisVehicle.TimeData[4] = tempValue / 60.0;//cement pumping

            tempValue = Convert.ToDouble(netFlexGridMachineTimeData[6, 1]);
            ThisVehicle.TimeData[5] = tempValue / 60.0;//feed in cable

            ThisVehicle.TimeData[6] = Convert.ToDouble(netFlexGridMachineTimeData[7, 1]);//Cut the cable
            ThisVehicle.TimeData[7] = Convert.ToDouble(netFlexGridMachineTimeData[8, 1]);//Coupling time
            ThisVehicle.TimeData[8] = Convert.ToDouble(netFlexGridMachineTimeData[9, 1]);//Uncoupling time
            ThisVehicle.TimeData[0] = Convert.ToInt32(netFlexGridMachineTimeData[10, 1]);//Bit change

            PenetrationRateInfo tempRate = null;

            // Starts at 1 to skip the header row. Each data row's UserData is the vehicle's own
            // PenetrationRateInfo (set in FillPenetrationRates), so the rate is written straight
            // into the vehicle's list. The display is m/min and the stored rate is per second.
            for (int i = 1; i < netFlexGridPenetrationRate.Rows.Count; i++)
            {
                tempRate = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[i].UserData;
                tempRate.DrillRate = Convert.ToDouble(netFlexGridPenetrationRate[i, 1]) / 60.0;
            }


            if (error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        private void LoadData(AdvancedGraphicCableBoltVehicle veh)
        {
            // Events stay off for the whole fill so the grid CellChanged handlers do not treat
            // loading as user edits.
            EnableEvents = false;

            textBoxMake.Text = veh.Name;
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Speed is read from SpeedUp; SaveData writes the same value to both speed fields.
            textBoxSpeed.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);

            textBoxMaximumRodLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.MaximumRodLength);
            textBoxDeadLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.DrillSlack);

            textBoxWorkSpan.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.WorkSpanLength);
            textBoxTimeVariation.Value = veh.TimeVariationPercent;

            FillCementDataTable();
            FillTimeDataTable();

            FillPenetrationRates();

            // Grid rows 1 and 2 show MobilizationTimes[0] and [3] divided by 60. The mobilization
            // handler stores the edited minutes times 60, so 5 typed in becomes 300.
            netFlexGridMobilization[1, 1] = veh.MobilizationTimes[0] / 60;
            netFlexGridMobilization[2, 1] = veh.MobilizationTimes[3] / 60;

            EnableEvents = true;
        }

        private void FillCementDataTable()
        {
            // Caption rows are 1 to CementData.Length, offset by one for the header row.
            for (int i = 0; i < ThisVehicle.CementData.Length; i++)
            {
                netFlexGridCementData[i + 1, 0] = CementDataNames[i];
            }
            // Entries 0 and 2 are stored in seconds and shown in minutes, while the capacity entry
            // is shown as stored. For example, 600 stored shows as 10.0, because the column format
            // has one decimal.
            netFlexGridCementData[1, 1] = ThisVehicle.CementData[0] / 60.0;
            netFlexGridCementData[2, 1] = ThisVehicle.CementData[1];
            netFlexGridCementData[3, 1] = ThisVehicle.CementData[2] / 60.0;
        }
        private void FillTimeDataTable()
        {
            for (int i = 0; i < TimeDataNames.Length; i++)
            {
                netFlexGridMachineTimeData[i + 1, 0] = TimeDataNames[i];
            }

            netFlexGridMachineTimeData[1, 1] = ThisVehicle.TimeData[1];//Times to position to drill hole
            netFlexGridMachineTimeData[2, 1] = ThisVehicle.TimeData[2];//Positioning to the center for cable

            // Drilling speed lives in the penetration-rate grid. This cell holds text in the fixed
            // style, so typing a number over it is not saved and a non-number is rejected by the
            // change handler.
            netFlexGridMachineTimeData[3, 1] = "See table";
            netFlexGridMachineTimeData.SetCellStyle(3, 1, netFlexGridMachineTimeData.Styles.Fixed);

            // Per-second values are multiplied by 60 for display in m/min. SaveData divides by 60
            // when saving.
            netFlexGridMachineTimeData[4, 1] = ThisVehicle.TimeData[3] * 60;//Feed in cement hose
            netFlexGridMachineTimeData[5, 1] = ThisVehicle.TimeData[4] * 60;//Pumping cement
            netFlexGridMachineTimeData[6, 1] = ThisVehicle.TimeData[5] * 60;//Feed in cable

            netFlexGridMachineTimeData[7, 1] = ThisVehicle.TimeData[6];//Cut the cable
            netFlexGridMachineTimeData[8, 1] = ThisVehicle.TimeData[7];//Coupling time
            netFlexGridMachineTimeData[9, 1] = ThisVehicle.TimeData[8];//Uncoupling time
            netFlexGridMachineTimeData[10, 1] = ThisVehicle.TimeData[0];//Bit change
        }

        private void SaveCementData()
        {
            // The inverse of FillCementDataTable: minutes are multiplied by 60 back to seconds,
            // and capacity is copied unchanged.
            ThisVehicle.CementData[0] = Convert.ToDouble(netFlexGridCementData[1, 1]) * 60.0;
            ThisVehicle.CementData[1] = Convert.ToDouble(netFlexGridCementData[2, 1]);
            ThisVehicle.CementData[2] = Convert.ToDouble(netFlexGridCementData[3, 1]) * 60.0;
        }

        private void FillPenetrationRates()
        {
            // The designer starts this grid with only the header row, so added rows begin at index
            // 1, matching the loop in SaveData.
            if (ThisVehicle.PenetrationRates.Count > 0)
            {
                Row newRow = null;
                PenetrationRateInfo rate=null;
                GraphicMaterialInfo material = null;
                for (int i = 0; i < ThisVehicle.PenetrationRates.Count; i++)
                {
                    rate = (PenetrationRateInfo)ThisVehicle.PenetrationRates[i];

                    newRow = netFlexGridPenetrationRate.Rows.Add();

                    // The drill bit's display name comes from the defined material with the rate's
                    // DrillBitID.
                    material = DataStorage.Instance.DefinedMaterials.FindMaterial(rate.DrillBitID);
                    newRow.UserData = rate;
                    newRow["DrillBit"] = material.Name;
                    newRow["PenetrationRate"] = rate.DrillRate * 60.0;
                }
            }

            this.netFlexGridPenetrationRate.OnRowColChanged();
        }

        #region Events

        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Typed text is pushed to the name-change callback on each change, but only while
            // non-empty. SaveData separately validates the text before storing Name.
            if (sender == textBoxMake)
            {
                //IF make of a transportation vehicle changes change also a name of a vehicle
                if (textBoxMake.Text.Length > 0)
                {
                    NameChangeCallback(null, textBoxMake.Text);
                }
            }
            DirtyCallback();
        }


        private void netFlexGridPenetrationRate_AfterEdit(object sender, RowColEventArgs e)
        {
            // Takes effect immediately and is not gated by EnableEvents. A non-number or a
            // negative value throws, and the catch rewrites the cell from the unchanged stored
            // rate.
            PenetrationRateInfo rate = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;

            try
            {
                double value = Convert.ToDouble(netFlexGridPenetrationRate[e.Row, e.Col]);
                if (value < 0)
                {
                    throw new Exception("Cannot be below 0!");
                }
                rate.DrillRate = value / 60.0;

                ControlValueChanged(sender, null);
            }
            catch
            {
                //Display old value
                netFlexGridPenetrationRate[e.Row, e.Col] = rate.DrillRate * 60.0;
            }
                       
        }
        private void netFlexGridCementData_CellChanged(object sender, RowColEventArgs e)
        {
            // Skips header row and column and programmatic writes.
            if (e.Col > 0 && e.Row > 0 && EnableEvents == true)
            {
                try
                {
                    double value = Convert.ToDouble(netFlexGridCementData[e.Row, e.Col]);
                    if (value < 0)
                    {
                        throw new Exception("Cannot be below 0!");
                    }

                    // Once the edited cell passes, all three cement values are re-read and stored,
                    // not just the edited one.
                    SaveCementData();
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    //Display old value
                    EnableEvents = false;
                    FillCementDataTable();

                    EnableEvents = true;
                }
            }
        }
        private void netFlexGridMobilization_CellChanged(object sender, RowColEventArgs e)
        {
            if (e.Col > 0 && e.Row > 0 && EnableEvents == true)
            {
                try
                {
                    // Parsed as an integer to match the grid column's Int32 type. A negative value
                    // or parse failure falls to the catch, which restores the shown minutes.
                    int value = Convert.ToInt32(netFlexGridMobilization[e.Row, e.Col]);
                    if (value < 0)
                    {
                        throw new Exception("Cannot be below 0!");
                    }
                    // Only rows 1 and 2 hold data, so any row other than 1 is treated as
                    // demobilization.
                    if (e.Row == 1)//mobiliziation
                    {
                        ThisVehicle.MobilizationTimes[0] = value * 60;
                    }
                    else//demobilization
                    {
                        ThisVehicle.MobilizationTimes[3] = value * 60;
                    }
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    //Display old value
                    EnableEvents = false;
                    if (e.Row == 1)//mobiliziation
                    {
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[0] / 60;
                    }
                    else//demobilization
                    {
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[3] / 60;
                    }

                    EnableEvents = true;
                }
            }
        }
        private void netFlexGridMachineTimeData_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents == true && e.Row > 0 && e.Col > 0)
            {
                try
                {
                    // Only validates and marks dirty: the vehicle is updated from this grid in
                    // SaveData, not here.
                    double value = Convert.ToDouble(netFlexGridMachineTimeData[e.Row, e.Col]);
                    if (value < 0)
                    {
                        throw new Exception("Cannot be below 0!");
                    }
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    //Display old value
                    EnableEvents = false;
                    // Same row-to-index mapping as SaveData. For example, row 5 gives index 4 and
                    // is shown times 60, row 10 gives index 0, and row 2 stays 2.
                    int index = e.Row == 10 ? 0 : (e.Row > 3 ? e.Row - 1 : e.Row);
                    if (e.Row == 3)
                    {
                        netFlexGridMachineTimeData[e.Row, e.Col] = "See table";
                    }
                    else if (e.Row >= 4 && e.Row <= 6)
                    {
                        netFlexGridMachineTimeData[e.Row, e.Col] = ThisVehicle.TimeData[index] * 60;
                    }
                    else
                    {
                        netFlexGridMachineTimeData[e.Row, e.Col] = ThisVehicle.TimeData[index];
                    }
                    EnableEvents = true;
                }
            }
        }

        #endregion

    }
}
