/*
 * Edits weekly shift schedules, rolling schedules built from them, and named shift exception
 * lists, working on lists obtained through Cloner.Clone from ModelDataHolder and handing them back
 * only through the two save callbacks in SaveData. A schedule is shown in a grid of seven day rows
 * and start/stop column pairs; CellChanged, Paste, Cut, Delete and the time-type commands write
 * straight into SelectedShift, while the variation boxes reach it only when SaveShiftSchedule
 * runs. Two flags track edits: dirty for anything on the form, and CurrentShiftDirty for unsaved
 * edits to the shown schedule, which is saved before the selection moves and in Verify.
 * EnableEvents is switched off while code writes to controls, so the change handlers do not take
 * those writes for user input. Shift.EventEnabled, a static flag, is turned off in LoadData and on
 * again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Globalization;

using CodeSupport;
using SimCore;
using SyvoLia.Baseclasses;
using SimDataStorage;
using MineSimulator.Forms;

using C1.Win.C1FlexGrid;


namespace MineSimulator
{
    /// <summary>
    ///   UI component for managing Shift Schedules
    /// </summary>
    public class ShiftScheduleForm: SubScreenBase
    {
        /// <summary>Index of the selected shift schedule in listBoxShiftSchedules, used for temporary storage</summary>
        private int SelectedShiftListIndex = -1;
        /// <summary>Selected shift schedule</summary>
        private Shift SelectedShift;
        /// <summary>Caption for the Settings property frame</summary>
        private string ShiftPropertiesCaption = "";
        /// <summary>True if it's allowed to save the shift, false otherwise</summary>
        private bool ShallSaveShift = true;
        /// <summary>Last column selected in the grid</summary>
        private int MouseCol = -1;
        /// <summary>Last row selected in the grid</summary>
        private int MouseRow = -1;
        /// <summary>True if the application is running, in which case no shift schedule properties can be changed</summary>
        private bool RunTime = false;
        /// <summary>Data structure holding all shift schedules</summary>
        private ShiftList ShiftSchedules;
        /// <summary>Data structure holding all shift exceptions</summary>
        private ShiftExceptionsList ShiftScheduleExceptions;
        /// <summary>If true, the data for the current shift have changed and should be saved</summary>
        private bool CurrentShiftDirty;

        #region Delegates

        /// <summary>
        ///   Delegate for shift schedules.
        /// </summary>
        public delegate void SaveShiftScheduleDelegate(ShiftList list);

        /// <summary>
        ///   Delegate for shift schedules exceptions.
        /// </summary>
        public delegate void SaveShiftScheduleExceptionsDelegate(ShiftExceptionsList exList);

        /// <summary>
        ///   Callback for shift schedules
        /// </summary>
        private SaveShiftScheduleDelegate SaveShiftScheduleCallback;

        /// <summary>
        ///   Callback for shift schedules exceptions
        /// </summary>
        private SaveShiftScheduleExceptionsDelegate SaveShiftScheduleExceptionsCallback;

        #endregion

        /// <summary>
        /// Both callbacks are required and are checked before any data is loaded, so a form that
        /// exists always has somewhere to send its lists. InitializeComponent creates the controls
        /// that Init configures, and LoadData then fills them; the first selection made in LoadData
        /// prints a schedule into the grid that Init has labelled.
        /// </summary>
        public ShiftScheduleForm(ModelDataHolder modelData, SaveShiftScheduleDelegate callback,
            SaveShiftScheduleExceptionsDelegate callbackExceptions): base(SubScreenBase.FormTypeEnum.ShiftSchedules)
        {
            InitializeComponent();
            AllowSaveWithError = false;
            if (callback == null)
            {
                throw new Exception("The save callback for the shift schedule form cannot be null!");
            }
            SaveShiftScheduleCallback = callback;
            if (callbackExceptions == null)
            {
                throw new Exception("The save callback for the shift schedule exceptions cannot be null!");
            }
            SaveShiftScheduleExceptionsCallback = callbackExceptions;
            // DefinedShifts is set through the type, so it applies to every ShiftExceptionItemInfo
            // and points at ModelDataHolder's own schedule list, not at the ShiftSchedules list
            // this form edits.
            ShiftExceptionItemInfo.DefinedShifts = ModelDataHolder.DefinedShiftSchedules;
            this.Init();
            this.LoadData(modelData);
        }

        /// <summary>
        ///   Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is static, so it is switched back on whether or not disposing is true;
            // otherwise it would stay off after this form is gone.
            Shift.EventEnabled = true;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///   Initialise the form. Find all values which can't be set using the dialog editor and setup all grids.
        /// </summary>
        void Init()
        {
            // With the read-only feature every editing button is hidden and the grid and time
            // controls are disabled. RunTime is set as well, so the handlers that test it refuse
            // changes even when reached by another route.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.AA_ReadOnly))
            {
                buttonNew.Visible = buttonRemove.Visible = buttonRename.Visible = false;
                buttonAddRollingShift.Visible = buttonEditException.Visible = buttonNewDefinedException.Visible = false;
                buttonNewException.Visible = buttonNewRolling.Visible = buttonRemoveDefinedException.Visible = false;
                buttonRemoveException.Visible = buttonRemoveRolling.Visible = buttonRenameDefinedException.Visible = false;
                this.netFlexGridShiftData.Enabled = this.buttonMealbreak.Enabled = this.buttonShiftend.Enabled = false;
                this.textBoxExtraWorkerTime.Enabled = this.comboBoxShiftException.Enabled = false;
                RunTime = true;
            }
            // ShiftPropertiesCaption is later used as a format string, with the schedule name
            // filled in as {0} by buttonRename_Click.
            formName = MineSim.ShiftForm_MainCaption_Text;
            BackColor = DataStorage.Instance.BackgroundColor;
            this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.extendedPanel2.BackColor = DataStorage.Instance.FrameBackgroundColor;
            ShiftPropertiesCaption = MineSim.ShiftForm_ShiftPropertiesCaption_Text;
            // No schedule is selected yet, so both the normal and the rolling panel start hidden.
            ShowPropertyControls(ShiftTypeEnum.Invalid);
            // Header row 0 labels twelve time columns as six start/stop pairs: odd columns 1 to 11
            // are starts and even columns 2 to 12 are stops. The even columns are the ones
            // SetTimeType, the context menu and Paste treat as meal-break or shift-end candidates.
            this.netFlexGridShiftData[0, 1] = this.netFlexGridShiftData[0, 3] = this.netFlexGridShiftData[0, 5]
                = this.netFlexGridShiftData[0, 7] = this.netFlexGridShiftData[0, 9] 
                    = this.netFlexGridShiftData[0, 11]= MineSim.ShiftForm_Start_Text;
            this.netFlexGridShiftData[0, 2] = this.netFlexGridShiftData[0, 4] = this.netFlexGridShiftData[0, 6]
                = this.netFlexGridShiftData[0, 8] = this.netFlexGridShiftData[0, 10] 
                = this.netFlexGridShiftData[0, 12]= MineSim.ShiftForm_Stop_Text;
            // The day labels start from the next Monday on or after today, today itself if it is a
            // Monday, so the first day row is always Monday and only the weekday of the date
            // matters. A CultureInfo with an empty name is the invariant culture, so the
            // abbreviated names do not depend on the machine's language settings.
            DateTime dt = DateTime.Now;
            IFormatProvider culture =  new CultureInfo("", true);
            while (dt.DayOfWeek != DayOfWeek.Monday)
            {
                dt = dt.AddDays(1);
            }
            for (int i = 0; i < 7; i++)
            {
                this.netFlexGridShiftData[i + this.netFlexGridShiftData.Rows.Fixed, 0] 
                    = dt.ToString("ddd", culture);
                dt = dt.AddDays(1);
            }
            this.netFlexGridShiftData.OnRowColChanged();
            // The legend buttons take their colours from the same grid styles that
            // PrintShiftProperties, SetTimeType and Paste apply to cells, so a style change in the
            // grid resources changes both.
            this.buttonMealbreak.BackColor
                = this.netFlexGridShiftData.Styles["Mealbreak"].BackColor;
            this.buttonShiftend.BackColor
                = this.netFlexGridShiftData.Styles["Shiftend"].BackColor;
            this.buttonMealbreak.Text = MineSim.ShiftForm_MealbreakLegend_Text;
            this.buttonShiftend.Text = MineSim.ShiftForm_ShiftendLegend_Text;
            menuItemMealbreak.Text = MineSim.ShiftForm_MealbreakLegend_Text;
            menuItemShiftEnd.Text = MineSim.ShiftForm_ShiftendLegend_Text;
        }

        #region Loading/Saving

        /// <summary>
        ///   Loads the form with data from given simulation model.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);
            Shift.EventEnabled = false;
            if (ModelDataHolder.DefinedShiftSchedules != null)
            // Defensive programming as things tends to go wrong during development...
            {
                // The form edits the object returned by Cloner.Clone instead of
                // ModelDataHolder.DefinedShiftSchedules; the model sees changes only when SaveData
                // passes this list to the save callback.
                ShiftSchedules = (ShiftList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedShiftSchedules);
                FillShiftScheduleList(ShiftSchedules);
            }
            else
            {
                this.ShiftSchedules = null;
                this.listBoxShiftSchedules.Items.Clear();
            }
            // The combo box is filled now with its placeholder entry 0, because selecting the
            // first schedule below runs PrintShiftProperties, which falls back to entry 0 when no
            // exception matches. It is filled again below once the exception lists are loaded.
            FillShiftExceptions4Shift();
            if (this.listBoxShiftSchedules.Items.Count > 0)
            // Defensive programming as things tends to go wrong during development...
            {
                // Setting SelectedIndex raises listBoxShiftSchedules_SelectedIndexChanged, which
                // shows the panel for the schedule's type and prints it into the grid or the
                // rolling list.
                this.listBoxShiftSchedules.SelectedIndex = 0;
            }
            if (ModelDataHolder.DefinedShiftExceptions != null)
            // Defensive programming as things tends to go wrong during development...
            {
                // Exception lists are obtained the same way as the schedules. Selecting the first
                // one fills listBoxExceptions through
                // listBoxDefinedExceptionList_SelectedIndexChanged, and the second
                // FillShiftExceptions4Shift rebuilds the combo box with these lists and selects
                // the one whose GUID the current schedule refers to.
                ShiftScheduleExceptions 
                    = (ShiftExceptionsList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedShiftExceptions);
                FillDefinedExceptions();
                if (this.listBoxDefinedExceptionList.Items.Count > 0)
                // Defensive programming as things tends to go wrong during development...
                {
                    this.listBoxDefinedExceptionList.SelectedIndex = 0;
                }
                FillShiftExceptions4Shift();
            }
            else
            {
                // An empty list is created here so that Verify and buttonRemove_Click can loop
                // over ShiftScheduleExceptions without a null check.
                this.ShiftScheduleExceptions = new ShiftExceptionsList();
                this.listBoxExceptions.Items.Clear();
            }
            // Both flags are cleared last because the selections made above go through handlers,
            // such as comboBoxShiftException_SelectedValueChanged, that set them; a freshly loaded
            // form starts with nothing to save.
            dirty = false;
            CurrentShiftDirty = false;
        }


        /// <summary>
        ///   Verify all/changed shift schedules and shift exceptions.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            string errorMessage = "";
            // Pending edits of the shown schedule are committed first through SaveShiftSchedule.
            // If that throws, Verify returns false with Error still empty, so the caller gets no
            // message text for this case.
            try
            {
                if (CurrentShiftDirty)
                {
                    this.SaveShiftSchedule();
                }
            }
            catch
            {
                return false;
            }
            int index;
            // Schedule, base and exception checks run only when something on the form has changed;
            // an unchanged form passes without checking. Each failing item appends its own
            // message, so Error collects every failure rather than stopping at the first.
            if (dirty)
            {
                for (index = 0; index < ShiftSchedules.Count; index++)
                {
                    if (!ShiftSchedules[index].Verify(out errorMessage))
                    {
                        Error += errorMessage;
                    }
                }
                if (!base.Verify(out errorMessage))
                {
                    Error += errorMessage;
                }
            }
            if (dirty)
            {
                for (index = 0; index < this.ShiftScheduleExceptions.Count; index++)
                {
                    if (!this.ShiftScheduleExceptions[index].Verify(ref errorMessage))
                    {
                        Error += errorMessage;
                    }
                }
            }
            // Success is decided only by whether any message text was collected above.
            if (Error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///   Call the supplied callback to save all shift schedules and exceptions
        /// </summary>
        public override void SaveData()
        {
            // The callbacks receive the same list objects this form keeps editing, schedules first
            // and exceptions second.
            base.SaveData();

            // Invoke all main form delegates with new shift list.
            this.SaveShiftScheduleCallback(this.ShiftSchedules);
            this.SaveShiftScheduleExceptionsCallback(this.ShiftScheduleExceptions);
        }

        #endregion

        #region Interface routines

        /// <summary>
        ///   Make all parts/controls of the shift schedule editor invisible and visible
        ///   depending on the supplied shift type.
        /// </summary>
        private void ShowPropertyControls(ShiftTypeEnum shiftType)
        {
            // The variation labels and boxes are made visible for every type; only the two panels
            // change. An enum value not listed leaves both panels as they were.
            this.labelShiftBreakVariation.Visible = this.labelShiftEndVariation.Visible
                = this.textBoxShiftBreakVariation.Visible = this.textBoxShiftEndVariation.Visible = true;
            switch (shiftType)
            {
                case ShiftTypeEnum.Valid:
                    this.panelNormal.Visible = true;
                    this.panelRolling.Visible = false;
                    break;
                case ShiftTypeEnum.Rolling:
                    this.panelNormal.Visible = false;
                    this.panelRolling.Visible = true;
                    break;
                case ShiftTypeEnum.Invalid:
                    this.panelNormal.Visible = false;
                    this.panelRolling.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        ///   Fill the shift schedule list with shift schedules found in the
        ///   supplied data structure.
        /// </summary>
        private void FillShiftScheduleList(ShiftList list)
        {
            // Each schedule goes into the main list, and each Valid one is also appended to
            // listBoxAvailableShifts, the pool offered when building rolling schedules, so rolling
            // shifts never become members of another rolling shift. Both list boxes hold the same
            // ShiftScheduleInfo object for a Valid shift, which buttonRemove_Click relies on when
            // it removes that object from the pool.
            this.listBoxShiftSchedules.Items.Clear();
            ShiftScheduleInfo item = null;
            for (int index = 0; index < list.Count; index++)
            {
                item = new ShiftScheduleInfo(list[index], null);
                this.listBoxShiftSchedules.Items.Add(item);
                if (list[index].ShiftType == ShiftTypeEnum.Valid)
                {
                    this.listBoxAvailableShifts.Items.Add(item);
                }
            }
            // New rolling is enabled once at least one schedule exists; the designer starts it
            // disabled.
            if (list.Count > 0)
            {
                buttonNewRolling.Enabled = true;
            }
        }

        /// <summary>
        ///   Save the currently selected shift schedule. Convert all data to
        ///   seconds since midnight when it's done.
        /// </summary>
        private void SaveShiftSchedule()
        {
            // ShallSaveShift is false only while listBoxShiftSchedules_SelectedIndexChanged
            // restores the previous selection after a failed save, so the re-entrant call does
            // nothing. The boxes hold minutes and the shift stores seconds: 5 in the break
            // variation box becomes 300. Any exception from Normalize or the conversions reaches
            // the caller before CurrentShiftDirty is cleared, so the edits stay pending.
            if (ShallSaveShift)
            {
                this.SelectedShift.Normalize();
                this.SelectedShift.MealBreakVariation = Convert.ToInt32(this.textBoxShiftBreakVariation.Value) * 60;
                this.SelectedShift.ShiftEndVariation = Convert.ToInt32(this.textBoxShiftEndVariation.Value) * 60;
                CurrentShiftDirty = false;
                this.dirty = true;
            }
        }

        /// <summary>
        ///   Print all data for the supplied shift into the form.
        /// </summary>
        private void PrintShiftProperties(Shift shift)
        {
            // EnableEvents stays off for the whole method, so writing times into the grid and
            // values into the variation boxes does not run netFlexGridShiftData_CellChanged or
            // OnControlValueChanged.
            this.EnableEvents = false;
            for (int day = 0; day < 7; day++)
            {
                // Each day row is cleared of data and styles across all time columns first, so
                // times left from the previously shown schedule disappear when this one has fewer
                // entries. Model day d sits in grid row d + Rows.Fixed, which Init labels Monday
                // for day 0.
                this.netFlexGridShiftData.GetCellRange(day + this.netFlexGridShiftData.Rows.Fixed, 1,
                    day + this.netFlexGridShiftData.Rows.Fixed, this.netFlexGridShiftData.Cols.Count - 1).Clear(ClearFlags.All);
                ShiftTimeInfo timeInfo = null;
                // Time index i of a day goes to grid column i + Cols.Fixed, so indexes 0 and 1
                // fill the first start/stop pair. A stored time of 27000 seconds prints as 07:30:
                // Math.Floor(27000/3600) is 7 and (27000 % 3600)/60 is 30.
                for (int index = 0; index < shift.GetTimesDuringDay(day); index++)
                {
                    timeInfo = shift.GetTimeInfo(day, index);
                    if (timeInfo == null || timeInfo.TimeType == ShiftTimeTypeEnum.Null)
                    {
                        this.netFlexGridShiftData[day + this.netFlexGridShiftData.Rows.Fixed, index + this.netFlexGridShiftData.Cols.Fixed] = null;
                    }
                    else
                    {
                        this.netFlexGridShiftData[day + this.netFlexGridShiftData.Rows.Fixed, index + this.netFlexGridShiftData.Cols.Fixed] 
                            = String.Format("{0:00}:{1:00}", Math.Floor(timeInfo.ShiftTimeInSeconds/3600),
                            (timeInfo.ShiftTimeInSeconds%3600)/60);
                    }
                    CellRange cr = this.netFlexGridShiftData.GetCellRange(day + this.netFlexGridShiftData.Rows.Fixed, index + this.netFlexGridShiftData.Cols.Fixed);
                    // A cell's colour follows the stored type: ShiftEnd and MealBreak get their
                    // own styles, and everything else, including missing or Null-typed entries,
                    // gets Normal.
                    if (timeInfo != null && timeInfo.TimeType == ShiftTimeTypeEnum.ShiftEnd)
                        {
                            cr.Style = this.netFlexGridShiftData.Styles["Shiftend"];
                        }
                        else if (timeInfo != null && timeInfo.TimeType == ShiftTimeTypeEnum.MealBreak)
                        {
                            cr.Style = this.netFlexGridShiftData.Styles["Mealbreak"];
                        }
                        else
                        {
                            cr.Style = this.netFlexGridShiftData.Styles["Normal"];
                        }
                }
            }
            this.textBoxExtraWorkerTime.Text = String.Format("{0:00}:{1:00}", shift.ExtraWorkerTime/3600,
                (shift.ExtraWorkerTime%3600)/60);
            // Only a rolling shift refills listBoxRollingList, with one entry per member ID that
            // FindShift resolves in ShiftSchedules; an ID that resolves to nothing is left out of
            // the display but stays in ShiftScheduleIDs.
            if (shift.ShiftType == ShiftTypeEnum.Rolling)
            {
                ShiftScheduleInfo item = null;
                Shift inShift = null;
                this.listBoxRollingList.Items.Clear();
                if (shift.ShiftScheduleIDs != null)
                {
                    for (int index = 0; index < shift.ShiftScheduleIDs.Count; index++)
                    {
                        inShift = ShiftSchedules.FindShift(shift.ShiftScheduleIDs[index]);
                        if (inShift != null)
                        {
                            item = new ShiftScheduleInfo(inShift, null);
                            this.listBoxRollingList.Items.Add(item);
                        }
                    }
                }
            }
            // Variations are shown in minutes, the reverse of the multiplication by 60 in
            // SaveShiftSchedule: 300 seconds shows as 5.
            this.textBoxShiftBreakVariation.Value = shift.MealBreakVariation/60;
            this.textBoxShiftEndVariation.Value = shift.ShiftEndVariation/60;
            // The combo box is searched for the entry whose GUID matches the shift's exception;
            // when the loop runs off the end, entry 0, the placeholder FillShiftExceptions4Shift
            // always puts first, is selected. Either assignment can raise
            // comboBoxShiftException_SelectedValueChanged, which does not look at EnableEvents,
            // writes the entry's GUID into the schedule selected in the main list and sets both
            // dirty flags.
            ShiftExceptionListInfo exceptionInfo = null;
            int exceptionIndex = 0;
            for (exceptionIndex = 0; exceptionIndex < this.comboBoxShiftException.Items.Count; exceptionIndex++)
            {
                exceptionInfo = (ShiftExceptionListInfo)this.comboBoxShiftException.Items[exceptionIndex];
                if (exceptionInfo.GUID == shift.ShiftExceptionGUID)
                {
                    this.comboBoxShiftException.SelectedIndex = exceptionIndex;
                    break;
                }
            }
            if (exceptionIndex >= this.comboBoxShiftException.Items.Count)
            {
                this.comboBoxShiftException.SelectedIndex = 0;
            }
            this.EnableEvents = true;
        }

        /// <summary>
        ///   Set the time type for the selected cells.
        /// </summary>
        private void SetTimeType(ShiftTimeTypeEnum newTimeType)
        {
            // Only MealBreak and ShiftEnd have a style name here. The range is the block selection
            // when more than one cell is selected, otherwise the cursor cell.
            CellRange cr;
            string style = "";
            switch (newTimeType)
            {
                case ShiftTimeTypeEnum.MealBreak:
                    style = "Mealbreak";
                    break;
                case ShiftTimeTypeEnum.ShiftEnd:
                    style = "Shiftend";
                    break;
            }
            if (!this.netFlexGridShiftData.Selection.IsSingleCell)
            {
                cr = this.netFlexGridShiftData.Selection;
            }
            else
            {
                cr = this.netFlexGridShiftData.GetCellRange(this.netFlexGridShiftData.Row,
                    this.netFlexGridShiftData.Col);
            }
            ShiftTimeInfo timeInfo = null;
            for (int row = cr.TopRow; row <= cr.BottomRow; row++)
            {
                for (int col = cr.LeftCol; col <= cr.RightCol; col++)
                {
                    // Only even grid columns, the stop column of each pair, are changed, and only
                    // where the shift already holds a time at that position; for a selection over
                    // columns 1 to 4, columns 2 and 4 are tried. The model index is the grid
                    // position minus the fixed rows and columns.
                    if(col > 0 && col % 2 == 0)
                    {
                    timeInfo = this.SelectedShift.GetTimeInfo(row - this.netFlexGridShiftData.Rows.Fixed,
                        col - this.netFlexGridShiftData.Cols.Fixed);
                    if (timeInfo != null)
                    {
                        CellRange cr2 = this.netFlexGridShiftData.GetCellRange(row, col);
                        timeInfo.TimeType = newTimeType;
                        cr2.Style = this.netFlexGridShiftData.Styles[style];
                        this.dirty = true;
                        this.CurrentShiftDirty = true;
                    }
                }
            }
        }
    }

        /// <summary>
        ///   Fill the exception properties list with the supplied list.
        /// </summary>
        private void FillExceptionProperties(ShiftExceptions exList)
        {
            // A null list leaves listBoxExceptions empty, which is how a cleared configuration
            // selection is shown. Each element is cast to ShiftExceptionItem and wrapped in
            // ShiftExceptionItemInfo for display, so the list must hold only such items.
            this.listBoxExceptions.Items.Clear();
            if (exList != null)
            {
                ShiftExceptionItem exItem = null;
                for (int index = 0; index < exList.Count; index++)
                {
                    exItem = (ShiftExceptionItem)exList[index];
                    this.listBoxExceptions.Items.Add(new ShiftExceptionItemInfo(exItem));
                }
            }
        }

        #endregion

        #region Cut'n'Paste

        /// <summary>
        ///   Cut from the grid.
        /// </summary>
        private void Cut()
        {
            // First copy using the Copy routine...
            this.Copy();
            // Then remove all the cut times.
            CellRange cr = this.netFlexGridShiftData.Selection;
            // Copy has already put the selection on the clipboard. Normalize orders the corners so
            // r1 and c1 are the top-left cell. The loop variables are model indexes: starting at
            // r1 - Rows.Fixed and stopping before r2 covers grid rows r1 to r2 when there is one
            // fixed row, and the column bounds work the same way with one fixed column.
            cr.Normalize();
            int row, col;
            for (row = cr.r1 - this.netFlexGridShiftData.Rows.Fixed; row < cr.r2; row++)
            {
                for (col = cr.c1 - this.netFlexGridShiftData.Cols.Fixed; col < cr.c2; col++)
                {
                    this.netFlexGridShiftData[row + this.netFlexGridShiftData.Rows.Fixed,
                    col + this.netFlexGridShiftData.Cols.Fixed] = null;
                    CellRange crTemp = this.netFlexGridShiftData.GetCellRange(
                        row + this.netFlexGridShiftData.Rows.Fixed,
                        col + this.netFlexGridShiftData.Cols.Fixed);
                    crTemp.Style = this.netFlexGridShiftData.Styles["Normal"];
                    // DeleteTime receives the zero-based day and time index, while the matching
                    // grid cell is emptied and reset to the Normal style alongside it.
                    this.SelectedShift.DeleteTime(row, col);
                    this.dirty = true;
                    this.CurrentShiftDirty= true;
                }
            }
        }

        /// <summary>
        ///   Copy from the grid.
        /// </summary>
        private void Copy()
        {
            // Each selected cell becomes its seconds and type joined by a semicolon, for example
            // 27000;MealBreak; cells are joined by tabs and rows by a carriage return, with no
            // separator after the last cell or row. Empty or Null-typed positions give an empty
            // field, so the block keeps its shape when Paste reads it back.
            CellRange cr = this.netFlexGridShiftData.Selection;
            cr.Normalize();
            int r, c;
            string text="";
            ShiftTimeInfo timeInfo = null;
            for (r = cr.r1; r <= cr.r2; r++)
            {
                for (c = cr.c1; c <= cr.c2; c++)
                {
                    timeInfo = this.SelectedShift.GetTimeInfo(r - this.netFlexGridShiftData.Rows.Fixed,
                        c - this.netFlexGridShiftData.Cols.Fixed);
                    if (timeInfo != null && timeInfo.TimeType != ShiftTimeTypeEnum.Null)
                    {
                        text += String.Format("{0};{1}",timeInfo.ShiftTimeInSeconds,timeInfo.TimeType);
                    }
                    if (c < cr.c2)
                    {
                        text += "\t";
                    }
                }
                if (r < cr.r2)
                {
                    text += "\r";
                }
            }
            Clipboard.SetDataObject(text);
        }

        /// <summary>
        ///   Paste from the clipboard to the grid.
        /// </summary>
        private void Paste()
        {
            // This conversion of DataGrids has led to some problems when
            // converting to FlexGrid:
            // 1) Using the default formatter as in DataGrid gives parse exceptions
            //    when parsing double with Swedish culture info => use other formatter.
            try
            {
                // The whole paste runs inside one try block whose catch discards any exception: a
                // failure stops the paste at that cell, and cells written before it stay in both
                // the grid and the model.
                string stringData;
                string[] rowLines, colLines;
                string[] timeTypeAndTime=null;
                CellRange cr;

                // Pasting starts at the cursor: c1 starts at the cursor row and advances one row
                // per pasted line, c2 stays at the cursor column and each field lands at c2 + col.
                // Lines below the last grid row and fields past the last column are dropped.
                int c1 = this.netFlexGridShiftData.Row;
                int c2 = this.netFlexGridShiftData.Col;
                IDataObject data = Clipboard.GetDataObject();
                CultureInfo ci = new CultureInfo("sv-SE");
                if (data.GetDataPresent(DataFormats.Text))
                {
                    stringData = (string)data.GetData(DataFormats.Text);
                    // Rows are split on carriage return only, so text with CR LF line ends leaves
                    // a leading line feed on every line after the first; it is stripped from the
                    // first field of each cell below.
                    rowLines = stringData.Split(new char[] { '\r' });

                    ShiftTimeInfo timeInfo = null;

                    for (int row = 0; row < rowLines.Length && c1 < this.netFlexGridShiftData.Rows.Count; row++, c1++)
                    {
                        colLines = rowLines[row].Split(new char[] { '\t' });
                        for (int col = 0; col < colLines.Length
                            && c2 + col < this.netFlexGridShiftData.Cols.Count; col++)
                        {
                            cr = this.netFlexGridShiftData.GetCellRange(c1, c2 + col);
                            // An empty field only resets the cell's style; its text and the model
                            // entry stay as they were.
                            if (colLines[col].Length == 0)
                            {
                                colLines[col] = null;
                                cr.Style = null;
                            }
                            else
                            {
                                timeTypeAndTime = colLines[col].Split(new char[] { ';' });
                                timeInfo = null;

                                if (timeTypeAndTime.Length > 0)
                                {
                                    if (timeTypeAndTime[0][0] == '\n')
                                    {
                                        timeTypeAndTime[0] = timeTypeAndTime[0].Substring(1);
                                    }
                                    // 2) Paste sets formatting of the cell according to double format.
                                    //    First', try to convert using double, otherwise attempt for
                                    //    time, i.e. set in ShiftTimes.
                                    double tmp = 0; DateTime dtTmp;
                                    // A number is taken as seconds since midnight, which is what
                                    // Copy writes: 27000 gives 07:30 while 7 gives 00:00. A number
                                    // in an even grid column starts out as a meal break, elsewhere
                                    // as a plain time. Otherwise HH:mm is tried with the sv-SE
                                    // culture, so 07:30 becomes 7×3600 + 30×60 = 27000 seconds; a
                                    // field in neither format is skipped without touching the cell
                                    // or the model.
                                    if ((double.TryParse(timeTypeAndTime[0], out tmp)))
                                    {
                                        // Set cell to special time if column is even, otherwise make
                                        // it normal time. The user can change it anyway, of course,
                                        // but this could be some sort of help...
                                        timeInfo = new ShiftTimeInfo(tmp, (c2 + col) % 2 == 0 ? ShiftTimeTypeEnum.MealBreak : ShiftTimeTypeEnum.Time);
                                    }
                                    else if (DateTime.TryParseExact(timeTypeAndTime[0], "HH:mm", ci, DateTimeStyles.AssumeLocal, out dtTmp))
                                    {
                                        tmp = dtTmp.Hour * 3600 + dtTmp.Minute * 60;
                                        timeInfo = new ShiftTimeInfo(tmp, col % 2 == 0 ? ShiftTimeTypeEnum.MealBreak : ShiftTimeTypeEnum.Time);
                                    }
                                    else
                                    {
                                        // Unknown time format
                                        continue;
                                    }

                                    // A copied type name replaces the default only when it is
                                    // MealBreak or ShiftEnd and the target is an even grid column;
                                    // any other name keeps the default chosen above.
                                    if (timeTypeAndTime.Length > 1 && timeInfo != null)
                                    {
                                        if (timeTypeAndTime[1] == "MealBreak" || timeTypeAndTime[1] == "ShiftEnd")
                                        {
                                            if ((c2 + col) % 2 == 0)
                                            {
                                                switch (timeTypeAndTime[1])
                                                {
                                                    case "MealBreak":
                                                        timeInfo.TimeType = ShiftTimeTypeEnum.MealBreak;
                                                        break;
                                                    case "ShiftEnd":
                                                        timeInfo.TimeType = ShiftTimeTypeEnum.ShiftEnd;
                                                        break;
                                                    default:
                                                        throw new Exception("Time type error in shift forms!");
                                                }
                                            }
                                        }
                                    }
                                }
                                // The parsed time replaces whatever the model holds at that day
                                // and index, then the cell text and, for the two special types,
                                // its style are set to match.
                                this.SelectedShift.SetTime(c1 - this.netFlexGridShiftData.Rows.Fixed,
                                    c2 - this.netFlexGridShiftData.Cols.Fixed + col, timeInfo);
                                if (timeInfo != null)
                                {
                                    if (timeInfo.TimeType == ShiftTimeTypeEnum.ShiftEnd)
                                    {
                                        cr.Style = this.netFlexGridShiftData.Styles["Shiftend"];
                                    }
                                    else if (timeInfo.TimeType == ShiftTimeTypeEnum.MealBreak)
                                    {
                                        cr.Style = this.netFlexGridShiftData.Styles["Mealbreak"];
                                    }
                                }
                                if (timeInfo != null)
                                {
                                    this.netFlexGridShiftData[c1, c2 + col] = String.Format("{0:00}:{1:00}", Math.Floor(timeInfo.ShiftTimeInSeconds/3600),
                                        (timeInfo.ShiftTimeInSeconds%3600)/60);
                                }
                                else
                                {
                                    this.netFlexGridShiftData[c1, c2 + col] = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        ///   Remove given shift id and all rolling shifts which only
        ///   uses the removed shift id from the shift schedules data structure.
        /// </summary>
        private int RemoveShift(int id)
        {
            // Looks the shift up by ID in listBoxShiftSchedules and removes it from both that list
            // box and ShiftSchedules, returning its former list-box position or -1 when no entry
            // has that ID. buttonRemove_Click calls it for emptied rolling shifts, which are never
            // put in listBoxAvailableShifts, so that list is not touched.
            ShiftScheduleInfo info = null;
            for (int i = 0; i < this.listBoxShiftSchedules.Items.Count; i++)
            {
                info = (ShiftScheduleInfo)this.listBoxShiftSchedules.Items[i];
                if (info.Shift.ID == id)
                {
                    this.listBoxShiftSchedules.Items.RemoveAt(i);
                    this.ShiftSchedules.Remove(info.Shift);
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        ///   Fill the shift exception combobox with the supplied exception list.
        /// </summary>
        private void FillShiftExceptions4Shift()
        {
            // The previous selection is read before the items are cleared, but it is only tested
            // for null: a combo box with no selection forces entry 0.
            ShiftExceptionListInfo selected = null;
            if (this.comboBoxShiftException.SelectedIndex >= 0)
            {
                selected = (ShiftExceptionListInfo)this.comboBoxShiftException.Items[this.comboBoxShiftException.SelectedIndex];
            }
            Shift shift = null;
            if (this.listBoxShiftSchedules.SelectedIndex >= 0)
            {
                shift = ((ShiftScheduleInfo)this.listBoxShiftSchedules.Items[this.listBoxShiftSchedules.SelectedIndex]).Shift;
            }
            this.comboBoxShiftException.Items.Clear();
            // Entry 0 is always the placeholder built from null, which stands for no exception, so
            // list entry i of ShiftScheduleExceptions sits at combo index i + 1; with three lists
            // and a schedule using the second, index 2 ends up selected. When no GUID matches, the
            // selection stays where the first check put it.
            this.comboBoxShiftException.Items.Add(new ShiftExceptionListInfo(null));
            if (shift == null || selected == null || shift.ShiftExceptionGUID == Guid.Empty)
            {
                this.comboBoxShiftException.SelectedIndex = 0;
            }
            if (this.ShiftScheduleExceptions != null)
            {
                for (int i = 0; i < this.ShiftScheduleExceptions.Count; i++)
                {
                    this.comboBoxShiftException.Items.Add(new ShiftExceptionListInfo(this.ShiftScheduleExceptions[i]));
                    if (shift != null && shift.ShiftExceptionGUID == this.ShiftScheduleExceptions[i].GUID)
                    {
                        this.comboBoxShiftException.SelectedIndex = i + 1;
                    }
                }
            }
        }

        /// <summary>
        ///   Fill the exception list with exceptions found in the supplied
        ///   data structure.
        /// </summary>
        private void FillDefinedExceptions()
        {
            // listBoxDefinedExceptionList is sorted, so positions need not follow
            // ShiftScheduleExceptions; handlers therefore reach a configuration through the
            // selected item's List rather than by index.
            this.listBoxDefinedExceptionList.Items.Clear();
            if (this.ShiftScheduleExceptions != null)
            {
                for (int i = 0; i < this.ShiftScheduleExceptions.Count; i++)
                {
                    this.listBoxDefinedExceptionList.Items.Add(new ShiftExceptionListInfo(this.ShiftScheduleExceptions[i]));
                }
            }
        }

        #region Event handlers
        /// <summary>
        ///   Print total work shift time for selected shift.
        /// </summary>
        private void PrintTotalWorkShiftTime()
        {
            // Only a Valid shift has a total. TotalWorkTime in seconds is split into whole hours
            // and zero-padded minutes, so 30600 shows as Work time:8:30; rolling shifts and no
            // selection show the dash text.
            if (this.SelectedShift != null && this.SelectedShift.ShiftType == ShiftTypeEnum.Valid)
            {
                double seconds = this.SelectedShift.TotalWorkTime;
                this.labelTotalShiftWorkTime.Text = string.Format("Work time:{0}:{1:00}", 
                    (int) (seconds/3600), (int)((seconds%3600)/60));
            }
            else
            {
                this.labelTotalShiftWorkTime.Text = "Total work time:--";
            }
        }


        /// <summary>
        ///   A new shift schedule item has been selected in the schedule list.
        /// </summary>
        private void listBoxShiftSchedules_SelectedIndexChanged(object sender, EventArgs e)
        {
            Shift shift = null;
            // The panel for the new selection's type is shown first; a cleared selection hides
            // both panels.
            bool validIndex = listBoxShiftSchedules.SelectedIndex >= 0;

            if (!validIndex)
            {
                this.ShowPropertyControls(ShiftTypeEnum.Invalid);
            }
            else
            {
                shift = ((ShiftScheduleInfo) listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex]).Shift;
                this.ShowPropertyControls(shift.ShiftType);
            }
            // The save and print run only when the index really moves. Pending edits are saved
            // into SelectedShift, which at this point still refers to the previously shown
            // schedule, so SelectedShift must not be updated before this save.
            if (listBoxShiftSchedules.SelectedIndex >= 0 &&
                listBoxShiftSchedules.SelectedIndex != this.SelectedShiftListIndex)
            {
                try
                {
                    if (CurrentShiftDirty)
                    {
                        this.SaveShiftSchedule();
                    }
                }
                catch
                {
                    // After a failed save the list is put back on the old index. Setting
                    // SelectedIndex re-enters this handler; ShallSaveShift is cleared so that call
                    // cannot try the failed save again, and since the restored index equals
                    // SelectedShiftListIndex it also skips printing.
                    this.ShallSaveShift = false;
                    listBoxShiftSchedules.SelectedIndex = this.SelectedShiftListIndex;
                    this.ShallSaveShift = true;
                    return;
                }
                // Printing runs only when no unsaved edits remain, so a grid holding pending
                // changes is never overwritten.
                if (!CurrentShiftDirty)
                {
                    this.PrintShiftProperties(shift);
                }
            }
            // SelectedShiftListIndex is what the next selection change compares against;
            // buttonNew_Click and buttonNewRolling_Click set it to -1 so that comparison always
            // sees a move.
            this.SelectedShiftListIndex = listBoxShiftSchedules.SelectedIndex;
            if (this.SelectedShiftListIndex >= 0)
            {
                this.SelectedShift 
                    = ((ShiftScheduleInfo)listBoxShiftSchedules.Items[this.SelectedShiftListIndex]).Shift;
            }
            else
            {
                this.SelectedShift = null;
            }
            this.PrintTotalWorkShiftTime();
            this.buttonRemove.Enabled = this.buttonRename.Enabled = validIndex;
        }

        /// <summary>
        ///   Create a new shift schedule.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // The new shift is created with ID -1, Valid type and Guid.Empty, and its default
                // Name seeds the dialog.
                Shift shift 
                    = new Shift(-1, ShiftTypeEnum.Valid, Guid.Empty);
                bool checkOK = true;
                DialogResult dr = DialogResult.Cancel;
                InputForm dlg = new InputForm(shift.Name,
                    "Enter a new name for the shift schedule.",
                    "Shift schedule name", InputForm.InputModeEnum.Normal);
                // The dialog is shown again until it is cancelled or returns a name that
                // CHelper.Instance.CheckString accepts; after Cancel nothing is added.
                do
                {
                    checkOK = true;
                    dr = dlg.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        if (!CHelper.Instance.CheckString(dlg.Answer))
                        {
                            MessageBox.Show(string.Format("The name {0} isn't a valid shift schedule name!", dlg.Answer),
                                "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            checkOK = false;
                        }
                    }
                } while (!checkOK);
                if (dr == DialogResult.OK)
                {
                    shift.Name = dlg.Answer;
                    // ShiftSchedules is null when the model had no schedules at load time.
                    if (this.ShiftSchedules == null)
                    {
                        this.ShiftSchedules = new ShiftList();
                    }
                    this.ShiftSchedules.Add(shift);
                    ShiftScheduleInfo info = new ShiftScheduleInfo(shift, null);
                    // The previously selected shift is saved before the add: under Mono, adding
                    // to the sorted list raises SelectedIndexChanged with -1, which drops it.
                    if (this.SelectedShiftListIndex >= 0)
                    {
                        this.SaveShiftSchedule();
                    }
                    // Items.Add on the sorted list returns the position where the item landed,
                    // which is then selected. SelectedShiftListIndex is reset to -1 first, so the
                    // selection handler treats this as a move and prints the new, empty schedule
                    // even if it landed on the old index.
                    int index = this.listBoxShiftSchedules.Items.Add(info);
                    this.listBoxAvailableShifts.Items.Add(info);
                    this.SelectedShiftListIndex = -1;
                    this.listBoxShiftSchedules.SelectedIndex = index;
                    buttonNewRolling.Enabled = true;
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        ///   Rename the currently selected shift schedule.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // A schedule must be selected; buttonRename is enabled only while the main list
                // has a selection.
                ShiftScheduleInfo info = (ShiftScheduleInfo)listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex];
                InputForm dlg = new InputForm(info.Name,
                    "Enter a new name for the shift schedule.",
                    "Shift schedule name", InputForm.InputModeEnum.Normal);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (!CHelper.Instance.CheckString(dlg.Answer))
                    {
                        MessageBox.Show(string.Format("The name {0} isn't a valid shift schedule name!", dlg.Answer),
                                        "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    info.Name = dlg.Answer;
                    // Refresh redraws the owner-drawn list so the new Name shows, and the group
                    // box caption is rebuilt from the ShiftPropertiesCaption format.
                    this.listBoxShiftSchedules.Refresh();
                    this.groupBoxProperties.Text = String.Format(ShiftPropertiesCaption, info.Name);
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        /// Creates a Rolling shift with no members through the same name dialog as buttonNew_Click.
        /// It is added only to listBoxShiftSchedules, because listBoxAvailableShifts offers Valid
        /// shifts only, so a rolling schedule cannot become a member of another. Members are added
        /// afterwards with buttonAddRollingShift_Click.
        /// </summary>
        private void buttonNewRolling_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                Shift shift
                    = new Shift(-1, ShiftTypeEnum.Rolling, Guid.Empty);
                bool checkOK = true;
                DialogResult dr = DialogResult.Cancel;
                InputForm dlg = new InputForm(shift.Name,
                    "Enter a new name for the shift schedule.",
                    "Shift schedule name", InputForm.InputModeEnum.Normal);
                do
                {
                    checkOK = true;
                    dr = dlg.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        if (!CHelper.Instance.CheckString(dlg.Answer))
                        {
                            MessageBox.Show(string.Format("The name {0} isn't a valid shift schedule name!", dlg.Answer),
                                "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            checkOK = false;
                        }
                    }
                } while (!checkOK);
                if (dr == DialogResult.OK)
                {
                    shift.Name = dlg.Answer;
                    if (this.ShiftSchedules == null)
                    {
                        this.ShiftSchedules = new ShiftList();
                    }
                    this.ShiftSchedules.Add(shift);
                    ShiftScheduleInfo info = new ShiftScheduleInfo(shift, null);
                    // Pending edits of the selected shift are saved before the add, as in New.
                    if (CurrentShiftDirty)
                    {
                        this.SaveShiftSchedule();
                    }
                    int index = this.listBoxShiftSchedules.Items.Add(info);
                    // As in buttonNew_Click, the reset to -1 makes the selection handler print the
                    // new shift, which shows the rolling panel.
                    this.SelectedShiftListIndex = -1;
                    this.listBoxShiftSchedules.SelectedIndex = index;
                    this.dirty = true;
                }
            }
        }


        /// <summary>
        ///   Remove the currently selected shift schedule.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                ShiftScheduleInfo info = (ShiftScheduleInfo)listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex];
                string question = string.Format("Do you want to remove the shift schedule {0}?\nThis will affect all simulations and all rolling schedules which uses this shift schedule!", info.Name);
                if (MessageBox.Show(question, "Remove shift schedule", MessageBoxButtons.YesNo, MessageBoxIcon.Error)
                    == DialogResult.Yes)
                {
                    // orgIndex keeps the removed position so that a neighbouring schedule can be
                    // selected afterwards.
                    int orgIndex = listBoxShiftSchedules.SelectedIndex;
                    int index = -1;
                    // The schedule leaves the model list, the main list box and the available
                    // pool; Remove on listBoxAvailableShifts finds the same ShiftScheduleInfo
                    // object placed in both lists, and does nothing for a rolling shift that was
                    // never in the pool.
                    this.ShiftSchedules.Remove(info.Shift);
                    listBoxShiftSchedules.Items.RemoveAt(listBoxShiftSchedules.SelectedIndex);
                    this.listBoxAvailableShifts.Items.Remove(info);

                    // Remove all rolling shifts
                    for (int i = 0; i < this.ShiftSchedules.Count; i++)
                    {
                        if (this.ShiftSchedules[i].ShiftType == ShiftTypeEnum.Rolling
                            && this.ShiftSchedules[i].ShiftScheduleIDs != null
                            && this.ShiftSchedules[i].ShiftScheduleIDs.Contains(info.Shift.ID))
                        {
                            // Every rolling shift loses all occurrences of the removed ID. One
                            // left with no members is itself removed through RemoveShift, which
                            // also takes it out of ShiftSchedules and so shifts later entries
                            // down; i is then stepped back so the entry moved into position i is
                            // still examined.
                            this.ShiftSchedules[i].ShiftScheduleIDs.RemoveAll(id => id == info.Shift.ID);
                            if (this.ShiftSchedules[i].ShiftScheduleIDs.Count == 0)
                            {
                                index = RemoveShift(this.ShiftSchedules[i].ID);
                                if (index <= i)
                                {
                                    i--;
                                }
                            }
                        }
                    }
                    if (this.listBoxShiftSchedules.Items.Count == 0)
                    {
                        buttonNewRolling.Enabled = false;
                    }

                    // Handle shift exceptions by removing the shift from all exceptions
                    // where it's found and removing the shift if no shift is left...
                    for (int i = 0; i < this.ShiftScheduleExceptions.Count; i++)
                    {
                        this.ShiftScheduleExceptions[i].RemoveShift(info.Shift);
                    }

                    // And, finally, what about those tricky buttons?
                    if (listBoxShiftSchedules.Items.Count > orgIndex)
                    {
                        listBoxShiftSchedules.SelectedIndex = orgIndex;
                    }
                    else if (listBoxShiftSchedules.Items.Count > 0)
                    {
                        listBoxShiftSchedules.SelectedIndex = orgIndex - 1;
                    }
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        ///   Callback from the shift schedule list - needed since we're using ownerdraw.
        /// </summary>
        private void listBoxShift_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Shared by the three owner-drawn lists, schedules, available and rolling: each item
            // is drawn as its ShiftScheduleInfo Name at the top-left of its bounds.
            e.DrawBackground();
            e.DrawFocusRectangle();

            ShiftScheduleInfo info;
            Rectangle r = e.Bounds;
            ListBox lb = (ListBox)sender;

            // The brush is disposed in the finally block whether drawing succeeds or falls back.
            SolidBrush brush = new SolidBrush(e.ForeColor);

            try
            {
                info = (ShiftScheduleInfo) lb.Items[e.Index];
                e.Graphics.DrawString(info.Name, e.Font, brush, r.Left, r.Top);
            }
            catch
            {
                // When the item is not a ShiftScheduleInfo or the index is invalid, the catch
                // draws a fallback: the item's ToString from listBoxShiftSchedules for a real
                // index, or this form's Text for index -1.
                if (e.Index != -1)
                {
                    e.Graphics.DrawString(this.listBoxShiftSchedules.Items[e.Index].ToString(), e.Font, brush, r.Left, r.Top);
                }
                else
                {
                    e.Graphics.DrawString(Text, e.Font, brush, r.Left, r.Top);
                }
            }
            finally
            {
                brush?.Dispose();
            }
        }

        /// <summary>
        ///   Show a pop up when the user clicks somewhere in the grid.
        /// </summary>
        private void netFlexGridShiftData_MouseUp(object sender, MouseEventArgs e)
        {
            
            // Only a right click on an even column greater than 0, a stop column, opens the
            // time-type menu at the click position. The type chosen from the menu is applied to
            // the grid selection through SetTimeType.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                    this.MouseCol = ((NETFlexGrid.NETFlexGrid)sender).MouseCol;
                    this.MouseRow = ((NETFlexGrid.NETFlexGrid)sender).MouseRow;
                    if (MouseCol > 0 && MouseCol % 2 == 0)
                        menuShiftModes.Show(netFlexGridShiftData, new System.Drawing.Point(e.X, e.Y));
            }                
        }

        /// <summary>
        ///   Callback for changing time type by menu items.
        /// </summary>
        private void OnShiftTimeMode(object sender, System.EventArgs e)
        {
            ShiftTimeTypeEnum newTimeType = ShiftTimeTypeEnum.Null;
            // The menu item's Index decides the type: 0 is meal break and 1 shift end, matching
            // the order set in InitializeComponent; any other index passes Null to SetTimeType.
            if(((MenuItem)(sender)).Index==0)
            {
                newTimeType = ShiftTimeTypeEnum.MealBreak;
            }
            else if(((MenuItem)(sender)).Index==1)
            {
                newTimeType = ShiftTimeTypeEnum.ShiftEnd;
            }
            SetTimeType(newTimeType);
        }

        /// <summary>
        ///   Callback for changing time type by pressing buttons.
        /// </summary>
        private void OnTimeType_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                ShiftTimeTypeEnum newTimeType = ShiftTimeTypeEnum.Null;
                // Both legend buttons are wired to this handler; any sender other than
                // buttonMealbreak means shift end.
                if (sender == this.buttonMealbreak)
                {
                    newTimeType = ShiftTimeTypeEnum.MealBreak;
                }
                else
                {
                    newTimeType = ShiftTimeTypeEnum.ShiftEnd;
                }
                SetTimeType(newTimeType);
            }
        }

        /// <summary>
        ///   KeyUp event routine for cut and copy and paste operations in the grid. 
        /// </summary>
        private void netFlexGridShiftData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Ctrl+C, Ctrl+X and Ctrl+V run this form's own clipboard routines, which use the
            // seconds;type text format; only the copy marks the key as handled.
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    Copy();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.X)
                {
                    Cut();
                }
                else if(e.KeyCode == Keys.V)
                {
                    Paste();
                    Console.WriteLine("Klista in i form");
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete empties every cell in the normalized selection, removes the matching time
                // from the model by zero-based day and time index, and sets the cell style to null
                // so the grid's default style applies, marking both dirty flags.
                CellRange cr = this.netFlexGridShiftData.Selection;
                cr.Normalize();
                CellRange crTmp;
                for (int row = cr.TopRow;
                    row <= cr.BottomRow; row++)
                {
                    for (int col = cr.LeftCol;
                        col <= cr.RightCol; col++)
                    {
                        crTmp = this.netFlexGridShiftData.GetCellRange(row, col);
                        crTmp.Data = null;
                        this.SelectedShift.DeleteTime(row - this.netFlexGridShiftData.Rows.Fixed,
                            col - this.netFlexGridShiftData.Cols.Fixed);
                        crTmp.Style = null;
                        this.dirty = true;
                        this.CurrentShiftDirty = true;
                    }
                }
            }
        }

        /// <summary>
        ///   New time exception.
        /// </summary>
        private void buttonNewException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // ShiftExceptionForm receives null for a new item and ShiftSchedules to choose
                // from. The new item is added to the configuration selected in
                // listBoxDefinedExceptionList; with none selected, indexing with -1 throws and,
                // like any exception from Add, is shown in the message box instead of leaving the
                // handler.
                ShiftExceptionForm sef = new ShiftExceptionForm(null, this.ShiftSchedules);
                if (sef.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        ShiftExceptionListInfo info
                            = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                        ShiftExceptionItem exItem = sef.Item;
                        info.List.Add(exItem);
                        // listBoxExceptions is rebuilt from the list instead of appended to, so it
                        // shows the list's own order after Add.
                        FillExceptionProperties(info.List);
                        this.CurrentShiftDirty = true;
                        this.dirty = true;
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(string.Format("Cannot add shift exception. Reason:{0}",
                            x.Message), "Shift exception", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        ///   Remove a time exception.
        /// </summary>
        private void buttonRemoveException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // Both an exception item and its owning configuration must be selected; edit and
                // remove are enabled only while an item is selected.
                ShiftExceptionItemInfo info
                    = (ShiftExceptionItemInfo)this.listBoxExceptions.Items[listBoxExceptions.SelectedIndex];

                if (MessageBox.Show(string.Format("Are you sure you want to delete the {0} exception? It will affect all shift schedules!",
                    info.Item.StartDate.ToShortDateString()), "Remove shift exception", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                ShiftExceptionListInfo exceptionInfo
                    = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                // The item is removed from the model list, and the same position from
                // listBoxExceptions, which is unsorted and was built by FillExceptionProperties in
                // list order.
                exceptionInfo.List.Remove(info.Item);
                this.listBoxExceptions.Items.RemoveAt(listBoxExceptions.SelectedIndex);
                this.CurrentShiftDirty = true;
                this.dirty = true;
            }
        }

        /// <summary>
        ///   Specific time exception selected.
        /// </summary>
        private void listBoxDefinedExceptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wired to listBoxExceptions, the list of individual exception items; edit and remove
            // follow whether an item is selected there.
            if (this.listBoxExceptions.SelectedIndex >= 0)
            {
                buttonRemoveException.Enabled = true;
                buttonEditException.Enabled = true;
            }
            else
            {
                buttonRemoveException.Enabled = false;
                buttonEditException.Enabled = false;
            }
        }

        /// <summary>
        ///   Edit a time exception.
        /// </summary>
        private void buttonEditException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // The selected item object is handed to ShiftExceptionForm, and after OK the same
                // object is passed to EditItem on the owning list. In both outcomes
                // listBoxExceptions is rebuilt from the list and dirty is set, while
                // CurrentShiftDirty is set only on success.
                ShiftExceptionItemInfo info
                    = (ShiftExceptionItemInfo)this.listBoxExceptions.Items[listBoxExceptions.SelectedIndex];
                ShiftExceptionForm sef = new ShiftExceptionForm(info.Item, this.ShiftSchedules);
                if (sef.ShowDialog(this) == DialogResult.OK)
                {
                    ShiftExceptionListInfo exceptionInfo
                        = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                    try
                    {
                        exceptionInfo.List.EditItem(info.Item);
                        FillExceptionProperties(exceptionInfo.List);
                        this.CurrentShiftDirty = true;
                        this.dirty = true;
                    }
                    catch (Exception x)
                    {
                        this.dirty = true;
                        MessageBox.Show(x.Message, "Exception error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FillExceptionProperties(exceptionInfo.List);
                    }
                }
            }
        }

        /// <summary>
        ///   Called to check that the extra wage until shift end is correct.
        /// </summary>
        private void textBoxExtraWorkerTime_Leave(object sender, EventArgs e)
        {
            // Input is tried in three forms in order: whole hours, decimal hours and
            // hours:minutes, the first two parsed with the current culture. With a point as
            // decimal separator, 7 gives 7:00; 7.5 fails as an int, parses as a double and gives
            // 7:30 because 0.5 × 60 is 30; 7:45 reaches the colon branch and gives 7:45.
            string tmp = textBoxExtraWorkerTime.Text;
            int TimehHour = 0, TimeMin = 0;
            // First try exact hour time
            try
            {
                int value = int.Parse(tmp, NumberStyles.Any);
                TimehHour=value;
            }
            catch (Exception)
            {
                try
                {
                    double value = double.Parse(tmp, NumberStyles.Any);
                    TimehHour = (int)value;
                    TimeMin = (int)((value % 1) * 60);
                }
                catch
                {
                    // something wasn't right
                    try
                    {
                        // Hours are the text before the first colon, and minutes are read only
                        // when something follows it, so 8: gives 8:00. A failure here keeps
                        // whatever hour was already parsed and falls through to the range check.
                        int nIndex = tmp.IndexOf(":");
                        if (nIndex > 0)
                        {
                            TimehHour = int.Parse(tmp.Substring(0, nIndex), NumberStyles.Any);
                            if (nIndex < (tmp.Length - 1))
                            {
                                TimeMin = int.Parse(tmp.Substring(nIndex + 1));
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            // The accepted range is 0:00 to 23:59 plus exactly 24:00. Text no branch could parse
            // keeps both values at 0 and is accepted as 0:00, marking the form dirty; out-of-range
            // input such as 25 or 7:75 is replaced by 00:00 without touching the shift.
            if (!(TimeMin >= 0 && TimeMin < 60 && TimehHour >= 0 && TimehHour < 24
                || TimeMin == 0 && TimehHour == 24))
            {
                // Verify failed
                textBoxExtraWorkerTime.Text = "00:00";
            }
            else
            {
                // It's okay, set everything
                dirty = CurrentShiftDirty = true;

                textBoxExtraWorkerTime.Text = string.Format("{0}:{1:00}", TimehHour, TimeMin);
                // The shift stores seconds: 7:30 is 7×3600 + 30×60 = 27000. SelectedShift is used
                // directly, so a schedule must be selected.
                this.SelectedShift.ExtraWorkerTime = TimehHour * 3600 + TimeMin * 60;
            }
            ControlValueChanged();
        }

        /// <summary>
        ///   Selecting another rolling shift.
        /// </summary>
        private void listBoxRollingList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                buttonRemoveRolling.Enabled = this.listBoxRollingList.SelectedIndex >= 0;
            }
        }

        /// <summary>
        ///   Another available rolling shift have been selected.
        /// </summary>
        private void listBoxAvailableShifts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                buttonAddRollingShift.Enabled = this.listBoxAvailableShifts.SelectedIndex >= 0;
            }
        }

        /// <summary>
        ///   Adds a new shift to the selected rolling shift.
        /// </summary>
        private void buttonAddRollingShift_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // The chosen schedule is added to the rolling shift selected in the main list.
                // With no member selected in listBoxRollingList it is appended; otherwise it goes
                // right after the selected member, in the ID list and the list box alike, so
                // members A, B, C with B selected and X added become A, B, X, C. The same schedule
                // may appear several times.
                ShiftScheduleInfo shiftInfo
                    = (ShiftScheduleInfo)this.listBoxAvailableShifts.Items[listBoxAvailableShifts.SelectedIndex];
                Shift rShift = ((ShiftScheduleInfo)this.listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex]).Shift;
                if (this.listBoxRollingList.SelectedIndex < 0)
                {
                    if (rShift.ShiftScheduleIDs == null)
                    {
                        rShift.ShiftScheduleIDs = new List<int>();
                    }
                    this.listBoxRollingList.Items.Add(shiftInfo);
                    rShift.ShiftScheduleIDs.Add(shiftInfo.Shift.ID);
                }
                else
                {
                    // This path needs ShiftScheduleIDs to exist; a selected member in
                    // listBoxRollingList means it did when PrintShiftProperties or the append path
                    // filled the list. The ID goes in before the list-box item, so both use the
                    // same SelectedIndex.
                    rShift.ShiftScheduleIDs.Insert(this.listBoxRollingList.SelectedIndex + 1, shiftInfo.Shift.ID);
                    this.listBoxRollingList.Items.Insert(this.listBoxRollingList.SelectedIndex + 1, shiftInfo);
                }
                this.dirty = true;
            }
        }

        /// <summary>
        ///   Removes a shift from the selected rolling shift.
        /// </summary>
        private void buttonRemoveRolling_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                Shift rShift = ((ShiftScheduleInfo)this.listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex]).Shift;
                // Removal by the selected position in both lists requires listBoxRollingList to
                // mirror ShiftScheduleIDs entry for entry. The button stays disabled until a
                // member is selected again.
                rShift.ShiftScheduleIDs.RemoveAt(this.listBoxRollingList.SelectedIndex);
                this.listBoxRollingList.Items.RemoveAt(this.listBoxRollingList.SelectedIndex);
                this.buttonRemoveRolling.Enabled = false;
                this.dirty = true;
            }
        }

        /// <summary>
        ///   Select a new exception list.
        /// </summary>
        private void listBoxDefinedExceptionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rename and remove follow whether a configuration is selected, and listBoxExceptions
            // shows the items of the selected configuration or nothing.
            bool validIndex = listBoxDefinedExceptionList.SelectedIndex >= 0;
            this.buttonRemoveDefinedException.Enabled = this.buttonRenameDefinedException.Enabled = validIndex;
            if (!validIndex)
            {
                FillExceptionProperties(null);
            }
            else
            {
                ShiftExceptionListInfo info
                    = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                FillExceptionProperties(info.List);
            }
        }

        /// <summary>
        ///   Create a new exception list.
        /// </summary>
        private void buttonNewDefinedException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // The new configuration is constructed with Guid.Empty and its default Name seeds
                // the dialog, which repeats until cancelled or given a name
                // CHelper.Instance.CheckString accepts.
                ShiftExceptions exceptionList = new ShiftExceptions(Guid.Empty);
                bool checkOK = true;
                DialogResult dr = DialogResult.Cancel;
                InputForm dlg = new InputForm(exceptionList.Name,
                    "Enter a new name for the shift exception configuration.",
                    "Shift exception name", InputForm.InputModeEnum.Normal);
                do
                {
                    checkOK = true;
                    dr = dlg.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        if (!CHelper.Instance.CheckString(dlg.Answer))
                        {
                            MessageBox.Show(string.Format("The name {0} isn't a valid shift exception name!", dlg.Answer),
                                "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            checkOK = false;
                        }
                    }
                } while (!checkOK);
                if (dr == DialogResult.OK)
                {
                    exceptionList.Name = dlg.Answer;
                    if (ShiftScheduleExceptions == null)
                    {
                        this.ShiftScheduleExceptions = new ShiftExceptionsList();
                    }
                    this.ShiftScheduleExceptions.Add(exceptionList);
                    ShiftExceptionListInfo info = new ShiftExceptionListInfo(exceptionList);
                    // Selecting the new entry fills listBoxExceptions through
                    // listBoxDefinedExceptionList_SelectedIndexChanged, and
                    // FillShiftExceptions4Shift adds it to the combo box while keeping the shown
                    // schedule's own choice.
                    int index = this.listBoxDefinedExceptionList.Items.Add(info);
                    this.listBoxDefinedExceptionList.SelectedIndex = index;
                    this.FillShiftExceptions4Shift();
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        ///   Rename the currently selected exception list.
        /// </summary>
        private void buttonRenameDefinedException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                ShiftExceptionListInfo info
                    = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                InputForm dlg = new InputForm(info.List.Name,
                    "Enter a new name for the shift exception.",
                    "Shift exception name", InputForm.InputModeEnum.Normal);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (!CHelper.Instance.CheckString(dlg.Answer))
                    {
                        MessageBox.Show(string.Format("The name {0} isn't a valid shift exception name!", dlg.Answer),
                                        "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Only the configuration's Name changes, while its GUID, which schedules refer
                    // to, is kept. The selected schedule is reprinted, which rewrites its grid and
                    // reselects its exception entry in the combo box.
                    info.List.Name = dlg.Answer;
                    this.listBoxDefinedExceptionList.Refresh();
                    this.groupBoxExceptionProperty.Text = String.Format("{0} properties", info.List.Name);
                    if (this.SelectedShift != null)
                    {
                        this.PrintShiftProperties(this.SelectedShift);
                    }
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        ///   Remove the currently selected Exception list.
        /// </summary>
        private void buttonRemoveDefinedException_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                ShiftExceptionListInfo info
                    = (ShiftExceptionListInfo)this.listBoxDefinedExceptionList.Items[listBoxDefinedExceptionList.SelectedIndex];
                string question = string.Format("Do you want to remove the shift exception {0}?\nThis will affect all simulations and shift schedules which uses this shift exception!", info.List.Name);
                if (MessageBox.Show(question, "Remove shift exception", MessageBoxButtons.YesNo, MessageBoxIcon.Error)
                    == DialogResult.Yes)
                {
                    // The configuration leaves the model list and its list box, and every schedule
                    // that referred to its GUID is reset to Guid.Empty, which the combo box shows
                    // as entry 0.
                    this.ShiftScheduleExceptions.Remove(info.List);
                    this.listBoxDefinedExceptionList.Items.RemoveAt(this.listBoxDefinedExceptionList.SelectedIndex);
                    for (int i = 0; i < this.ShiftSchedules.Count; i++)
                    {
                        if (this.ShiftSchedules[i].ShiftExceptionGUID == info.List.GUID)
                        {
                            this.ShiftSchedules[i].ShiftExceptionGUID = Guid.Empty;
                        }
                    }
                    this.dirty = true;
                }
            }
        }

        /// <summary>
        ///   A new exception list have been selected.
        /// </summary>
        private void comboBoxShiftException_SelectedValueChanged(object sender, EventArgs e)
        {
            // Copies the GUID of the chosen entry into the schedule selected in the main list and
            // sets both dirty flags. EnableEvents is not checked, so the SelectedIndex assignments
            // in PrintShiftProperties and FillShiftExceptions4Shift run it too.
            if (this.listBoxShiftSchedules.SelectedIndex >= 0)
            {
                ShiftScheduleInfo info = (ShiftScheduleInfo)this.listBoxShiftSchedules.Items[listBoxShiftSchedules.SelectedIndex];
                ShiftExceptionListInfo info2
                    = (ShiftExceptionListInfo)this.comboBoxShiftException.Items[this.comboBoxShiftException.SelectedIndex];
                info.Shift.ShiftExceptionGUID = info2.GUID;
                this.dirty = true;
                this.CurrentShiftDirty = true;
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///   Initialize the form, and all the fields.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShiftScheduleForm));
            this.listBoxShiftSchedules = new System.Windows.Forms.ListBox();
            this.groupBoxProperties = new System.Windows.Forms.GroupBox();
            this.panelNormal = new System.Windows.Forms.Panel();
            this.labelTotalShiftWorkTime = new System.Windows.Forms.Label();
            this.textBoxShiftEndVariation = new C1.Win.C1Input.C1NumericEdit();
            this.labelShiftEndVariation = new System.Windows.Forms.Label();
            this.textBoxShiftBreakVariation = new C1.Win.C1Input.C1NumericEdit();
            this.labelShiftBreakVariation = new System.Windows.Forms.Label();
            this.comboBoxShiftException = new System.Windows.Forms.ComboBox();
            this.labelShiftException = new System.Windows.Forms.Label();
            this.textBoxExtraWorkerTime = new System.Windows.Forms.TextBox();
            this.labelExtraWorkerTime = new System.Windows.Forms.Label();
            this.buttonShiftend = new System.Windows.Forms.Button();
            this.buttonMealbreak = new System.Windows.Forms.Button();
            this.labelTimeTypesCaption = new System.Windows.Forms.Label();
            this.netFlexGridShiftData = new NETFlexGrid.NETFlexGrid();
            this.panelRolling = new System.Windows.Forms.Panel();
            this.listBoxAvailableShifts = new System.Windows.Forms.ListBox();
            this.listBoxRollingList = new System.Windows.Forms.ListBox();
            this.labelRollingCaption = new System.Windows.Forms.Label();
            this.labelAvailableShiftSchedules = new System.Windows.Forms.Label();
            this.buttonAddRollingShift = new System.Windows.Forms.Button();
            this.buttonRemoveRolling = new System.Windows.Forms.Button();
            this.labelInfotext = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelShiftSchedules = new System.Windows.Forms.Label();
            this.labelShiftCaption = new System.Windows.Forms.Label();
            this.menuShiftModes = new System.Windows.Forms.ContextMenu();
            this.menuItemMealbreak = new System.Windows.Forms.MenuItem();
            this.menuItemShiftEnd = new System.Windows.Forms.MenuItem();
            this.labelShiftExceptionCaption = new System.Windows.Forms.Label();
            this.listBoxExceptions = new System.Windows.Forms.ListBox();
            this.buttonNewException = new System.Windows.Forms.Button();
            this.buttonRemoveException = new System.Windows.Forms.Button();
            this.buttonEditException = new System.Windows.Forms.Button();
            this.labelDefinedExceptions = new System.Windows.Forms.Label();
            this.labelExceptionDescription = new System.Windows.Forms.Label();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.buttonNewRolling = new System.Windows.Forms.Button();
            this.extendedPanel2 = new ExtendedPanel.ExtendedPanel();
            this.buttonNewDefinedException = new System.Windows.Forms.Button();
            this.buttonRenameDefinedException = new System.Windows.Forms.Button();
            this.buttonRemoveDefinedException = new System.Windows.Forms.Button();
            this.groupBoxExceptionProperty = new System.Windows.Forms.GroupBox();
            this.labelShiftExceptionInfo = new System.Windows.Forms.Label();
            this.labelExceptionCaption = new System.Windows.Forms.Label();
            this.listBoxDefinedExceptionList = new System.Windows.Forms.ListBox();
            this.groupBoxProperties.SuspendLayout();
            this.panelNormal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftEndVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftBreakVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridShiftData)).BeginInit();
            this.panelRolling.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.extendedPanel2.SuspendLayout();
            this.groupBoxExceptionProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxShiftSchedules
            // 
            this.listBoxShiftSchedules.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxShiftSchedules.Location = new System.Drawing.Point(88, 48);
            this.listBoxShiftSchedules.Name = "listBoxShiftSchedules";
            this.listBoxShiftSchedules.Size = new System.Drawing.Size(174, 238);
            this.listBoxShiftSchedules.Sorted = true;
            this.listBoxShiftSchedules.TabIndex = 4;
            this.listBoxShiftSchedules.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxShift_DrawItem);
            this.listBoxShiftSchedules.SelectedIndexChanged += new System.EventHandler(this.listBoxShiftSchedules_SelectedIndexChanged);
            // 
            // groupBoxProperties
            // 
            this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProperties.Controls.Add(this.panelNormal);
            this.groupBoxProperties.Controls.Add(this.panelRolling);
            this.groupBoxProperties.Controls.Add(this.labelInfotext);
            this.groupBoxProperties.Location = new System.Drawing.Point(268, 40);
            this.groupBoxProperties.Name = "groupBoxProperties";
            this.groupBoxProperties.Size = new System.Drawing.Size(568, 246);
            this.groupBoxProperties.TabIndex = 4;
            this.groupBoxProperties.TabStop = false;
            this.groupBoxProperties.Text = "Shift schedule properties";
            // 
            // panelNormal
            // 
            this.panelNormal.BackColor = System.Drawing.Color.Transparent;
            this.panelNormal.Controls.Add(this.labelTotalShiftWorkTime);
            this.panelNormal.Controls.Add(this.textBoxShiftEndVariation);
            this.panelNormal.Controls.Add(this.labelShiftEndVariation);
            this.panelNormal.Controls.Add(this.textBoxShiftBreakVariation);
            this.panelNormal.Controls.Add(this.labelShiftBreakVariation);
            this.panelNormal.Controls.Add(this.comboBoxShiftException);
            this.panelNormal.Controls.Add(this.labelShiftException);
            this.panelNormal.Controls.Add(this.textBoxExtraWorkerTime);
            this.panelNormal.Controls.Add(this.labelExtraWorkerTime);
            this.panelNormal.Controls.Add(this.buttonShiftend);
            this.panelNormal.Controls.Add(this.buttonMealbreak);
            this.panelNormal.Controls.Add(this.labelTimeTypesCaption);
            this.panelNormal.Controls.Add(this.netFlexGridShiftData);
            this.panelNormal.Location = new System.Drawing.Point(8, 16);
            this.panelNormal.Name = "panelNormal";
            this.panelNormal.Size = new System.Drawing.Size(560, 224);
            this.panelNormal.TabIndex = 9;
            this.panelNormal.Visible = false;
            // 
            // labelTotalShiftWorkTime
            // 
            this.labelTotalShiftWorkTime.Location = new System.Drawing.Point(59, 205);
            this.labelTotalShiftWorkTime.Name = "labelTotalShiftWorkTime";
            this.labelTotalShiftWorkTime.Size = new System.Drawing.Size(143, 19);
            this.labelTotalShiftWorkTime.TabIndex = 15;
            this.labelTotalShiftWorkTime.Text = "Shift work time:--";
            // 
            // textBoxShiftEndVariation
            // 
            this.textBoxShiftEndVariation.DataType = typeof(int);
            this.textBoxShiftEndVariation.Location = new System.Drawing.Point(496, 181);
            this.textBoxShiftEndVariation.Name = "textBoxShiftEndVariation";
            this.textBoxShiftEndVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(0)), null, true, true)});
            this.textBoxShiftEndVariation.Size = new System.Drawing.Size(48, 20);
            this.textBoxShiftEndVariation.TabIndex = 14;
            this.textBoxShiftEndVariation.Tag = null;
            this.textBoxShiftEndVariation.Visible = false;
            this.textBoxShiftEndVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxShiftEndVariation.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelShiftEndVariation
            // 
            this.labelShiftEndVariation.Location = new System.Drawing.Point(401, 183);
            this.labelShiftEndVariation.Name = "labelShiftEndVariation";
            this.labelShiftEndVariation.Size = new System.Drawing.Size(143, 17);
            this.labelShiftEndVariation.TabIndex = 13;
            this.labelShiftEndVariation.Text = "Shift end variation (min):";
            this.labelShiftEndVariation.Visible = false;
            // 
            // textBoxShiftBreakVariation
            // 
            this.textBoxShiftBreakVariation.DataType = typeof(int);
            this.textBoxShiftBreakVariation.Location = new System.Drawing.Point(496, 158);
            this.textBoxShiftBreakVariation.Name = "textBoxShiftBreakVariation";
            this.textBoxShiftBreakVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(0)), null, true, true)});
            this.textBoxShiftBreakVariation.Size = new System.Drawing.Size(48, 20);
            this.textBoxShiftBreakVariation.TabIndex = 12;
            this.textBoxShiftBreakVariation.Tag = null;
            this.textBoxShiftBreakVariation.Visible = false;
            this.textBoxShiftBreakVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxShiftBreakVariation.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelShiftBreakVariation
            // 
            this.labelShiftBreakVariation.Location = new System.Drawing.Point(363, 161);
            this.labelShiftBreakVariation.Name = "labelShiftBreakVariation";
            this.labelShiftBreakVariation.Size = new System.Drawing.Size(143, 17);
            this.labelShiftBreakVariation.TabIndex = 11;
            this.labelShiftBreakVariation.Text = "Break time variation (min):";
            this.labelShiftBreakVariation.Visible = false;
            // 
            // comboBoxShiftException
            // 
            this.comboBoxShiftException.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftException.Location = new System.Drawing.Point(284, 182);
            this.comboBoxShiftException.Name = "comboBoxShiftException";
            this.comboBoxShiftException.Size = new System.Drawing.Size(121, 21);
            this.comboBoxShiftException.TabIndex = 4;
            this.comboBoxShiftException.SelectedValueChanged += new System.EventHandler(this.comboBoxShiftException_SelectedValueChanged);
            // 
            // labelShiftException
            // 
            this.labelShiftException.Location = new System.Drawing.Point(140, 184);
            this.labelShiftException.Name = "labelShiftException";
            this.labelShiftException.Size = new System.Drawing.Size(200, 16);
            this.labelShiftException.TabIndex = 10;
            this.labelShiftException.Text = "Shift exception to use:";
            // 
            // textBoxExtraWorkerTime
            // 
            this.textBoxExtraWorkerTime.Location = new System.Drawing.Point(284, 162);
            this.textBoxExtraWorkerTime.Name = "textBoxExtraWorkerTime";
            this.textBoxExtraWorkerTime.Size = new System.Drawing.Size(56, 20);
            this.textBoxExtraWorkerTime.TabIndex = 3;
            this.textBoxExtraWorkerTime.Text = "00:00";
            this.textBoxExtraWorkerTime.Leave += new System.EventHandler(this.textBoxExtraWorkerTime_Leave);
            // 
            // labelExtraWorkerTime
            // 
            this.labelExtraWorkerTime.Location = new System.Drawing.Point(140, 166);
            this.labelExtraWorkerTime.Name = "labelExtraWorkerTime";
            this.labelExtraWorkerTime.Size = new System.Drawing.Size(200, 16);
            this.labelExtraWorkerTime.TabIndex = 5;
            this.labelExtraWorkerTime.Text = "Extra worker time / shift end:";
            // 
            // buttonShiftend
            // 
            this.buttonShiftend.BackColor = System.Drawing.Color.Transparent;
            this.buttonShiftend.Location = new System.Drawing.Point(62, 182);
            this.buttonShiftend.Name = "buttonShiftend";
            this.buttonShiftend.Size = new System.Drawing.Size(75, 20);
            this.buttonShiftend.TabIndex = 2;
            this.buttonShiftend.Text = "Shift end";
            this.buttonShiftend.UseVisualStyleBackColor = false;
            this.buttonShiftend.Click += new System.EventHandler(this.OnTimeType_Click);
            // 
            // buttonMealbreak
            // 
            this.buttonMealbreak.BackColor = System.Drawing.Color.Transparent;
            this.buttonMealbreak.Location = new System.Drawing.Point(62, 158);
            this.buttonMealbreak.Name = "buttonMealbreak";
            this.buttonMealbreak.Size = new System.Drawing.Size(75, 20);
            this.buttonMealbreak.TabIndex = 1;
            this.buttonMealbreak.Text = "Meal break";
            this.buttonMealbreak.UseVisualStyleBackColor = false;
            this.buttonMealbreak.Click += new System.EventHandler(this.OnTimeType_Click);
            // 
            // labelTimeTypesCaption
            // 
            this.labelTimeTypesCaption.Location = new System.Drawing.Point(6, 162);
            this.labelTimeTypesCaption.Name = "labelTimeTypesCaption";
            this.labelTimeTypesCaption.Size = new System.Drawing.Size(64, 16);
            this.labelTimeTypesCaption.TabIndex = 5;
            this.labelTimeTypesCaption.Text = "Time type:";
            // 
            // netFlexGridShiftData
            // 
            this.netFlexGridShiftData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridShiftData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridShiftData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridShiftData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridShiftData.AutoAdjustSize = false;
            this.netFlexGridShiftData.AutoClipboard = true;
            this.netFlexGridShiftData.ColumnInfo = resources.GetString("netFlexGridShiftData.ColumnInfo");
            this.netFlexGridShiftData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridShiftData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridShiftData.Location = new System.Drawing.Point(8, 0);
            this.netFlexGridShiftData.Name = "netFlexGridShiftData";
            this.netFlexGridShiftData.Rows.Count = 8;
            this.netFlexGridShiftData.Rows.DefaultSize = 19;
            this.netFlexGridShiftData.Size = new System.Drawing.Size(536, 157);
            this.netFlexGridShiftData.StyleInfo = resources.GetString("netFlexGridShiftData.StyleInfo");
            this.netFlexGridShiftData.TabIndex = 0;
            this.netFlexGridShiftData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridShiftData_CellChanged);
            this.netFlexGridShiftData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.netFlexGridShiftData_KeyUp);
            this.netFlexGridShiftData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridShiftData_MouseUp);
            // 
            // panelRolling
            // 
            this.panelRolling.BackColor = System.Drawing.Color.Transparent;
            this.panelRolling.Controls.Add(this.listBoxAvailableShifts);
            this.panelRolling.Controls.Add(this.listBoxRollingList);
            this.panelRolling.Controls.Add(this.labelRollingCaption);
            this.panelRolling.Controls.Add(this.labelAvailableShiftSchedules);
            this.panelRolling.Controls.Add(this.buttonAddRollingShift);
            this.panelRolling.Controls.Add(this.buttonRemoveRolling);
            this.panelRolling.Location = new System.Drawing.Point(6, 16);
            this.panelRolling.Name = "panelRolling";
            this.panelRolling.Size = new System.Drawing.Size(562, 224);
            this.panelRolling.TabIndex = 7;
            this.panelRolling.Visible = false;
            // 
            // listBoxAvailableShifts
            // 
            this.listBoxAvailableShifts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left))));
            this.listBoxAvailableShifts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxAvailableShifts.Location = new System.Drawing.Point(232, 16);
            this.listBoxAvailableShifts.Name = "listBoxAvailableShifts";
            this.listBoxAvailableShifts.Size = new System.Drawing.Size(184, 186);
            this.listBoxAvailableShifts.TabIndex = 5;
            this.listBoxAvailableShifts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxShift_DrawItem);
            this.listBoxAvailableShifts.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailableShifts_SelectedIndexChanged);
            // 
            // listBoxRollingList
            // 
            this.listBoxRollingList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left))));
            this.listBoxRollingList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxRollingList.Location = new System.Drawing.Point(8, 16);
            this.listBoxRollingList.Name = "listBoxRollingList";
            this.listBoxRollingList.Size = new System.Drawing.Size(184, 186);
            this.listBoxRollingList.TabIndex = 5;
            this.listBoxRollingList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxShift_DrawItem);
            this.listBoxRollingList.SelectedIndexChanged += new System.EventHandler(this.listBoxRollingList_SelectedIndexChanged);
            // 
            // labelRollingCaption
            // 
            this.labelRollingCaption.Location = new System.Drawing.Point(8, 0);
            this.labelRollingCaption.Name = "labelRollingCaption";
            this.labelRollingCaption.Size = new System.Drawing.Size(120, 16);
            this.labelRollingCaption.TabIndex = 5;
            this.labelRollingCaption.Text = "Rolling shift schedules";
            // 
            // labelAvailableShiftSchedules
            // 
            this.labelAvailableShiftSchedules.Location = new System.Drawing.Point(232, 0);
            this.labelAvailableShiftSchedules.Name = "labelAvailableShiftSchedules";
            this.labelAvailableShiftSchedules.Size = new System.Drawing.Size(136, 16);
            this.labelAvailableShiftSchedules.TabIndex = 5;
            this.labelAvailableShiftSchedules.Text = "Available shift schedules";
            // 
            // buttonAddRollingShift
            // 
            this.buttonAddRollingShift.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddRollingShift.Location = new System.Drawing.Point(200, 72);
            this.buttonAddRollingShift.Name = "buttonAddRollingShift";
            this.buttonAddRollingShift.Size = new System.Drawing.Size(24, 24);
            this.buttonAddRollingShift.TabIndex = 7;
            this.buttonAddRollingShift.Text = "<";
            this.buttonAddRollingShift.UseVisualStyleBackColor = false;
            this.buttonAddRollingShift.Click += new System.EventHandler(this.buttonAddRollingShift_Click);
            // 
            // buttonRemoveRolling
            // 
            this.buttonRemoveRolling.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveRolling.Location = new System.Drawing.Point(200, 104);
            this.buttonRemoveRolling.Name = "buttonRemoveRolling";
            this.buttonRemoveRolling.Size = new System.Drawing.Size(24, 24);
            this.buttonRemoveRolling.TabIndex = 7;
            this.buttonRemoveRolling.Text = ">";
            this.buttonRemoveRolling.UseVisualStyleBackColor = false;
            this.buttonRemoveRolling.Click += new System.EventHandler(this.buttonRemoveRolling_Click);
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(64, 64);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No shift selected";
            this.labelInfotext.Visible = false;
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.Color.Transparent;
            this.buttonNew.Location = new System.Drawing.Point(8, 48);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(72, 23);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = false;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.BackColor = System.Drawing.Color.Transparent;
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(8, 106);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(72, 23);
            this.buttonRename.TabIndex = 2;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.UseVisualStyleBackColor = false;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(8, 135);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(72, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelShiftSchedules
            // 
            this.labelShiftSchedules.Location = new System.Drawing.Point(88, 32);
            this.labelShiftSchedules.Name = "labelShiftSchedules";
            this.labelShiftSchedules.Size = new System.Drawing.Size(100, 16);
            this.labelShiftSchedules.TabIndex = 2;
            this.labelShiftSchedules.Text = "Shift schedules";
            // 
            // labelShiftCaption
            // 
            this.labelShiftCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShiftCaption.Location = new System.Drawing.Point(16, 16);
            this.labelShiftCaption.Name = "labelShiftCaption";
            this.labelShiftCaption.Size = new System.Drawing.Size(432, 16);
            this.labelShiftCaption.TabIndex = 6;
            this.labelShiftCaption.Text = "Shift schedules";
            // 
            // menuShiftModes
            // 
            this.menuShiftModes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemMealbreak,
            this.menuItemShiftEnd});
            // 
            // menuItemMealbreak
            // 
            this.menuItemMealbreak.Index = 0;
            this.menuItemMealbreak.Text = "Meal break";
            this.menuItemMealbreak.Click += new System.EventHandler(this.OnShiftTimeMode);
            // 
            // menuItemShiftEnd
            // 
            this.menuItemShiftEnd.Index = 1;
            this.menuItemShiftEnd.Text = "Shift end";
            this.menuItemShiftEnd.Click += new System.EventHandler(this.OnShiftTimeMode);
            // 
            // labelShiftExceptionCaption
            // 
            this.labelShiftExceptionCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShiftExceptionCaption.Location = new System.Drawing.Point(16, 16);
            this.labelShiftExceptionCaption.Name = "labelShiftExceptionCaption";
            this.labelShiftExceptionCaption.Size = new System.Drawing.Size(432, 16);
            this.labelShiftExceptionCaption.TabIndex = 6;
            this.labelShiftExceptionCaption.Text = "Shift schedule exceptions";
            // 
            // listBoxExceptions
            // 
            this.listBoxExceptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxExceptions.Location = new System.Drawing.Point(80, 40);
            this.listBoxExceptions.Name = "listBoxExceptions";
            this.listBoxExceptions.Size = new System.Drawing.Size(279, 82);
            this.listBoxExceptions.TabIndex = 3;
            this.listBoxExceptions.SelectedIndexChanged += new System.EventHandler(this.listBoxDefinedExceptions_SelectedIndexChanged);
            // 
            // buttonNewException
            // 
            this.buttonNewException.BackColor = System.Drawing.Color.Transparent;
            this.buttonNewException.Location = new System.Drawing.Point(8, 40);
            this.buttonNewException.Name = "buttonNewException";
            this.buttonNewException.Size = new System.Drawing.Size(64, 23);
            this.buttonNewException.TabIndex = 0;
            this.buttonNewException.Text = "New";
            this.buttonNewException.UseVisualStyleBackColor = false;
            this.buttonNewException.Click += new System.EventHandler(this.buttonNewException_Click);
            // 
            // buttonRemoveException
            // 
            this.buttonRemoveException.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveException.Enabled = false;
            this.buttonRemoveException.Location = new System.Drawing.Point(8, 104);
            this.buttonRemoveException.Name = "buttonRemoveException";
            this.buttonRemoveException.Size = new System.Drawing.Size(64, 23);
            this.buttonRemoveException.TabIndex = 2;
            this.buttonRemoveException.Text = "Remove...";
            this.buttonRemoveException.UseVisualStyleBackColor = false;
            this.buttonRemoveException.Click += new System.EventHandler(this.buttonRemoveException_Click);
            // 
            // buttonEditException
            // 
            this.buttonEditException.BackColor = System.Drawing.Color.Transparent;
            this.buttonEditException.Enabled = false;
            this.buttonEditException.Location = new System.Drawing.Point(8, 72);
            this.buttonEditException.Name = "buttonEditException";
            this.buttonEditException.Size = new System.Drawing.Size(64, 23);
            this.buttonEditException.TabIndex = 1;
            this.buttonEditException.Text = "Edit...";
            this.buttonEditException.UseVisualStyleBackColor = false;
            this.buttonEditException.Click += new System.EventHandler(this.buttonEditException_Click);
            // 
            // labelDefinedExceptions
            // 
            this.labelDefinedExceptions.Location = new System.Drawing.Point(88, 40);
            this.labelDefinedExceptions.Name = "labelDefinedExceptions";
            this.labelDefinedExceptions.Size = new System.Drawing.Size(136, 16);
            this.labelDefinedExceptions.TabIndex = 2;
            this.labelDefinedExceptions.Text = "Defined exceptions";
            // 
            // labelExceptionDescription
            // 
            this.labelExceptionDescription.Location = new System.Drawing.Point(360, 48);
            this.labelExceptionDescription.Name = "labelExceptionDescription";
            this.labelExceptionDescription.Size = new System.Drawing.Size(176, 72);
            this.labelExceptionDescription.TabIndex = 2;
            this.labelExceptionDescription.Text = "Exceptions are times when the normal shift schedule is replaced for a free day, a" +
                " free week or another shift schedule. This is used for simulating vacations etc." +
                "";
            // 
            // panelControls
            // 
            this.panelControls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.Controls.Add(this.listBoxShiftSchedules);
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.Controls.Add(this.groupBoxProperties);
            this.panelControls.Controls.Add(this.labelShiftSchedules);
            this.panelControls.Controls.Add(this.labelShiftCaption);
            this.panelControls.Controls.Add(this.buttonNewRolling);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(849, 289);
            this.panelControls.TabIndex = 1;
            // 
            // buttonNewRolling
            // 
            this.buttonNewRolling.BackColor = System.Drawing.Color.Transparent;
            this.buttonNewRolling.Enabled = false;
            this.buttonNewRolling.Location = new System.Drawing.Point(8, 77);
            this.buttonNewRolling.Name = "buttonNewRolling";
            this.buttonNewRolling.Size = new System.Drawing.Size(72, 23);
            this.buttonNewRolling.TabIndex = 1;
            this.buttonNewRolling.Text = "New rolling";
            this.buttonNewRolling.UseVisualStyleBackColor = false;
            this.buttonNewRolling.Click += new System.EventHandler(this.buttonNewRolling_Click);
            // 
            // extendedPanel2
            // 
            this.extendedPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
            this.extendedPanel2.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel2.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.extendedPanel2.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel2.Controls.Add(this.buttonNewDefinedException);
            this.extendedPanel2.Controls.Add(this.buttonRenameDefinedException);
            this.extendedPanel2.Controls.Add(this.buttonRemoveDefinedException);
            this.extendedPanel2.Controls.Add(this.groupBoxExceptionProperty);
            this.extendedPanel2.Controls.Add(this.listBoxDefinedExceptionList);
            this.extendedPanel2.Controls.Add(this.labelDefinedExceptions);
            this.extendedPanel2.Controls.Add(this.labelShiftExceptionCaption);
            this.extendedPanel2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel2.Location = new System.Drawing.Point(8, 303);
            this.extendedPanel2.Name = "extendedPanel2";
            this.extendedPanel2.ShowCaption = false;
            this.extendedPanel2.Size = new System.Drawing.Size(849, 200);
            this.extendedPanel2.TabIndex = 1;
            // 
            // buttonNewDefinedException
            // 
            this.buttonNewDefinedException.BackColor = System.Drawing.Color.Transparent;
            this.buttonNewDefinedException.Location = new System.Drawing.Point(8, 56);
            this.buttonNewDefinedException.Name = "buttonNewDefinedException";
            this.buttonNewDefinedException.Size = new System.Drawing.Size(72, 23);
            this.buttonNewDefinedException.TabIndex = 0;
            this.buttonNewDefinedException.Text = "New";
            this.buttonNewDefinedException.UseVisualStyleBackColor = false;
            this.buttonNewDefinedException.Click += new System.EventHandler(this.buttonNewDefinedException_Click);
            // 
            // buttonRenameDefinedException
            // 
            this.buttonRenameDefinedException.BackColor = System.Drawing.Color.Transparent;
            this.buttonRenameDefinedException.Enabled = false;
            this.buttonRenameDefinedException.Location = new System.Drawing.Point(8, 88);
            this.buttonRenameDefinedException.Name = "buttonRenameDefinedException";
            this.buttonRenameDefinedException.Size = new System.Drawing.Size(72, 23);
            this.buttonRenameDefinedException.TabIndex = 1;
            this.buttonRenameDefinedException.Text = "Rename...";
            this.buttonRenameDefinedException.UseVisualStyleBackColor = false;
            this.buttonRenameDefinedException.Click += new System.EventHandler(this.buttonRenameDefinedException_Click);
            // 
            // buttonRemoveDefinedException
            // 
            this.buttonRemoveDefinedException.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveDefinedException.Enabled = false;
            this.buttonRemoveDefinedException.Location = new System.Drawing.Point(8, 120);
            this.buttonRemoveDefinedException.Name = "buttonRemoveDefinedException";
            this.buttonRemoveDefinedException.Size = new System.Drawing.Size(72, 23);
            this.buttonRemoveDefinedException.TabIndex = 2;
            this.buttonRemoveDefinedException.Text = "Remove...";
            this.buttonRemoveDefinedException.UseVisualStyleBackColor = false;
            this.buttonRemoveDefinedException.Click += new System.EventHandler(this.buttonRemoveDefinedException_Click);
            // 
            // groupBoxExceptionProperty
            // 
            this.groupBoxExceptionProperty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxExceptionProperty.Controls.Add(this.labelShiftExceptionInfo);
            this.groupBoxExceptionProperty.Controls.Add(this.labelExceptionCaption);
            this.groupBoxExceptionProperty.Controls.Add(this.listBoxExceptions);
            this.groupBoxExceptionProperty.Controls.Add(this.buttonRemoveException);
            this.groupBoxExceptionProperty.Controls.Add(this.buttonEditException);
            this.groupBoxExceptionProperty.Controls.Add(this.buttonNewException);
            this.groupBoxExceptionProperty.Controls.Add(this.labelExceptionDescription);
            this.groupBoxExceptionProperty.Location = new System.Drawing.Point(274, 48);
            this.groupBoxExceptionProperty.Name = "groupBoxExceptionProperty";
            this.groupBoxExceptionProperty.Size = new System.Drawing.Size(559, 136);
            this.groupBoxExceptionProperty.TabIndex = 4;
            this.groupBoxExceptionProperty.TabStop = false;
            this.groupBoxExceptionProperty.Text = "Shift exception properties";
            // 
            // labelShiftExceptionInfo
            // 
            this.labelShiftExceptionInfo.Location = new System.Drawing.Point(120, 40);
            this.labelShiftExceptionInfo.Name = "labelShiftExceptionInfo";
            this.labelShiftExceptionInfo.Size = new System.Drawing.Size(200, 64);
            this.labelShiftExceptionInfo.TabIndex = 2;
            this.labelShiftExceptionInfo.Text = "No shift selected";
            this.labelShiftExceptionInfo.Visible = false;
            // 
            // labelExceptionCaption
            // 
            this.labelExceptionCaption.Location = new System.Drawing.Point(80, 24);
            this.labelExceptionCaption.Name = "labelExceptionCaption";
            this.labelExceptionCaption.Size = new System.Drawing.Size(100, 16);
            this.labelExceptionCaption.TabIndex = 7;
            this.labelExceptionCaption.Text = "Shift exceptions";
            // 
            // listBoxDefinedExceptionList
            // 
            this.listBoxDefinedExceptionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxDefinedExceptionList.Location = new System.Drawing.Point(88, 56);
            this.listBoxDefinedExceptionList.Name = "listBoxDefinedExceptionList";
            this.listBoxDefinedExceptionList.Size = new System.Drawing.Size(177, 121);
            this.listBoxDefinedExceptionList.Sorted = true;
            this.listBoxDefinedExceptionList.TabIndex = 3;
            this.listBoxDefinedExceptionList.SelectedIndexChanged += new System.EventHandler(this.listBoxDefinedExceptionList_SelectedIndexChanged);
            // 
            // ShiftScheduleForm
            // 
            this.Controls.Add(this.extendedPanel2);
            this.Controls.Add(this.panelControls);
            this.Name = "ShiftScheduleForm";
            this.Size = new System.Drawing.Size(871, 510);
            this.groupBoxProperties.ResumeLayout(false);
            this.panelNormal.ResumeLayout(false);
            this.panelNormal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftEndVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftBreakVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridShiftData)).EndInit();
            this.panelRolling.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.extendedPanel2.ResumeLayout(false);
            this.groupBoxExceptionProperty.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        ///   The grid event routine
        /// </summary>
        private void netFlexGridShiftData_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Only user edits get through: code that writes to the grid turns EnableEvents off
            // first, including this handler before it rewrites the edited cell, so the rewrite
            // does not re-enter it. Fixed header cells are ignored.
            if (EnableEvents)
            {
                if (e.Row >= this.netFlexGridShiftData.Rows.Fixed
                    && e.Col >= this.netFlexGridShiftData.Cols.Fixed)
                {
                    // The text is parsed the same way as in textBoxExtraWorkerTime_Leave: whole
                    // hours, then decimal hours, then hours:minutes, so 7, 7.5 and 7:30 give 7:00,
                    // 7:30 and 7:30. A cleared cell skips parsing and only refreshes the total.
                    String tmp_timeString = (String)this.netFlexGridShiftData[e.Row, e.Col];
                    if (tmp_timeString != null)
                    {
                        int timeHour = 0;
                        int timeMin = 0;
                        // First try exact hour time
                        try
                        {
                            int value = int.Parse(tmp_timeString, System.Globalization.NumberStyles.Any);
                            timeHour = value;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                double value = double.Parse(tmp_timeString, System.Globalization.NumberStyles.Any);
                                timeHour = (int)value;
                                timeMin = (int)((value % 1) * 60);
                            }
                            catch
                            {
                                // something wasn't right
                                try
                                {
                                    int startIndex = tmp_timeString.IndexOf(":");
                                    if (startIndex > 0)
                                    {
                                        timeHour
                                            = int.Parse(tmp_timeString.Substring(0, startIndex), System.Globalization.NumberStyles.Any);
                                        if (startIndex < (tmp_timeString.Length - 1))
                                        {
                                            timeMin = int.Parse(tmp_timeString.Substring(startIndex + 1));
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                        }
                        this.EnableEvents = false;
                        // Out-of-range input leaves the model unchanged and puts the text Fel!
                        // into the cell; accepted values are 0:00 to 23:59 and exactly 24:00.
                        if (!(timeMin >= 0 && timeMin < 60 && timeHour >= 0 && timeHour < 24
                            || timeMin == 0 && timeHour == 24))
                        {
                            // Verify failed
                            this.netFlexGridShiftData[e.Row, e.Col] = "Fel!";
                        }
                        else
                        {
                            // It's okay, set everything
                            this.dirty = true;
                            this.CurrentShiftDirty = true;
                            // totalTime is seconds since midnight, so 7:30 gives 27000.
                            double totalTime = (double)timeHour * 3600 + (double)timeMin * 60;
                            ShiftTimeInfo timeInfo
                                = this.SelectedShift.GetTimeInfo(e.Row - this.netFlexGridShiftData.Rows.Fixed,
                                    e.Col - this.netFlexGridShiftData.Cols.Fixed);

                            this.netFlexGridShiftData[e.Row, e.Col] = string.Format("{0}:{1:00}", timeHour, timeMin);
                            // When no time exists at this position yet, a Null-typed entry is
                            // created with AddTime for that day; its seconds are then set in
                            // either case.
                            if (timeInfo == null)
                            {
                                timeInfo = new ShiftTimeInfo(totalTime, ShiftTimeTypeEnum.Null);
                                this.SelectedShift.AddTime(e.Row - this.netFlexGridShiftData.Rows.Fixed, timeInfo);
                            }
                            timeInfo.ShiftTimeInSeconds = totalTime;
                            CellRange cr = this.netFlexGridShiftData.GetCellRange(e.Row, e.Col);
                            // Only an entry that is still Null gets a default type: odd time
                            // indexes, the stop columns, become meal breaks and even ones plain
                            // times. An existing MealBreak or ShiftEnd type is kept when only its
                            // time is edited.
                            if (timeInfo.TimeType == ShiftTimeTypeEnum.Null)
                            {
                                if ((e.Col - this.netFlexGridShiftData.Cols.Fixed) % 2 == 1)
                                {
                                    timeInfo.TimeType = ShiftTimeTypeEnum.MealBreak;
                                }
                                else
                                {
                                    timeInfo.TimeType = ShiftTimeTypeEnum.Time;
                                }
                            }
                            if (timeInfo.TimeType == ShiftTimeTypeEnum.ShiftEnd)
                            {
                                cr.Style = this.netFlexGridShiftData.Styles["Shiftend"];
                            }
                            else if (timeInfo.TimeType == ShiftTimeTypeEnum.MealBreak)
                            {
                                cr.Style = this.netFlexGridShiftData.Styles["Mealbreak"];
                            }
                        }
                    }
                    // The total work time is recalculated after every edit, accepted or not.
                    this.PrintTotalWorkShiftTime();
                    this.EnableEvents = true;
                }
            }
        }

        /// <summary>
        ///   Called by any of the controls when they change.
        /// </summary>
        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // Wired to TextChanged of both variation boxes. Their values reach the shift only in
            // SaveShiftSchedule; here the form is only marked as having pending edits, and writes
            // made by PrintShiftProperties are ignored through EnableEvents.
            if (this.EnableEvents)
            {
                this.dirty = true;
                this.CurrentShiftDirty = true;
            }
        }

        #region References to graphical controls

        private System.Windows.Forms.Label labelShiftBreakVariation;
        private C1.Win.C1Input.C1NumericEdit textBoxShiftEndVariation;
        private System.Windows.Forms.Label labelShiftEndVariation;
        private System.Windows.Forms.Label labelTotalShiftWorkTime;
        private C1.Win.C1Input.C1NumericEdit textBoxShiftBreakVariation;
        private System.Windows.Forms.ComboBox comboBoxShiftException;
        private System.Windows.Forms.Label labelShiftException;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Label labelInfotext;
        private System.Windows.Forms.GroupBox groupBoxProperties;
        private System.Windows.Forms.ListBox listBoxShiftSchedules;
        /// <summary>
        /// Row 0 holds the headers and rows Rows.Fixed to Rows.Fixed + 6 are Monday to Sunday;
        /// column 0 holds day names and each following pair of columns is one start and one stop.
        /// Model day is grid row minus Rows.Fixed, and model time index is grid column minus
        /// Cols.Fixed.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridShiftData;
		private System.Windows.Forms.ContextMenu menuShiftModes;
		private System.Windows.Forms.MenuItem menuItemMealbreak;
		private System.Windows.Forms.MenuItem menuItemShiftEnd;
		private System.Windows.Forms.Label labelTimeTypesCaption;
		private System.Windows.Forms.Button buttonMealbreak;
		private System.Windows.Forms.Button buttonShiftend;
        private System.Windows.Forms.Button buttonEditException;
        private System.Windows.Forms.Label labelDefinedExceptions;
        private System.Windows.Forms.Label labelShiftExceptionCaption;
        private System.Windows.Forms.Button buttonNewException;
        private System.Windows.Forms.Button buttonRemoveException;
        private System.Windows.Forms.Label labelShiftCaption;
        private System.Windows.Forms.Label labelExceptionDescription;
        private ExtendedPanel.ExtendedPanel panelControls;
        private ExtendedPanel.ExtendedPanel extendedPanel2;
        private System.Windows.Forms.Label labelExtraWorkerTime;
        private System.Windows.Forms.TextBox textBoxExtraWorkerTime;
        private System.Windows.Forms.Panel panelNormal;
        private System.Windows.Forms.Panel panelRolling;
        private System.Windows.Forms.ListBox listBoxAvailableShifts;
        private System.Windows.Forms.ListBox listBoxRollingList;
        private System.Windows.Forms.Label labelRollingCaption;
        private System.Windows.Forms.Label labelAvailableShiftSchedules;
        private System.Windows.Forms.Button buttonAddRollingShift;
        private System.Windows.Forms.Button buttonRemoveRolling;
        private System.Windows.Forms.Button buttonNewRolling;
        private System.Windows.Forms.Label labelShiftExceptionInfo;
        private System.Windows.Forms.ListBox listBoxExceptions;
        private System.Windows.Forms.Label labelExceptionCaption;
        private System.Windows.Forms.ListBox listBoxDefinedExceptionList;
        private System.Windows.Forms.GroupBox groupBoxExceptionProperty;
        private System.Windows.Forms.Button buttonNewDefinedException;
        private System.Windows.Forms.Button buttonRenameDefinedException;
        private System.Windows.Forms.Button buttonRemoveDefinedException;

        /// <summary>
        ///   Label with Shift schedule caption.
        /// </summary>
        private System.Windows.Forms.Label labelShiftSchedules;

        /// <summary>
        ///   Container for Designer variable used to keep track of non-visual components
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
