/*
 * A property tab for editing the backfill methods (paste fill or waste fill) and their percentage
 * shares for one or more backfill recipient locations, shown in a grid with one row per method.
 * The constructor fills the grid from the first location, and it tints the grid when another
 * location holds a different method list. Edits, pastes, row moves and removals set the grid's Tag
 * and the dirty flag. SaveData checks that Tag to decide whether to read the grid back through
 * SaveMethods, then writes the result to every location. Each grid row owns a remove button that
 * is created while the cell is painted and disposed when the row goes away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using C1.Win.C1Input;
using C1.Win.C1Command;
using C1.Win.C1SuperTooltip;
using MineSimulator;
using SimDataStorage;


namespace MineSimulator
{
    namespace Property_boxes
    {
        /// <summary>
        /// Available backfill methods for backfill destinations
        /// </summary>
        public class BackfillRecipientMethod : PropertyTab
        {
            #region Class members and attributes
            /// <summary>list of Locations selected in GUI.</summary>
            private List<BackfillRecipientLocationData> LocationList;
            /// <summary>
            /// Lookup used as column 0's DataMap, so the grid shows each enum value as its display
            /// text and offers both methods for choice.
            /// </summary>
            private Dictionary<BackfillMethodEnum, BackfillMethodInfo> BackfillMethodsList;
            private System.ComponentModel.IContainer components;
            private System.Windows.Forms.ImageList imageList1;
            private System.Windows.Forms.Label labelMethod;
            /// <summary>
            /// Columns are 0 method, 1 percentage, 2 auto fill (read only for paste fill) and 3 the
            /// cell that hosts the remove button.
            /// </summary>
            private NETFlexGrid.NETFlexGrid netFlexGridBackfillMethod;
            private System.Windows.Forms.Button buttonMoveDown;
            private System.Windows.Forms.Button buttonMoveUp;
            /// <summary>
            /// Background colour that marks the grid when the selected locations do not share one
            /// method list.
            /// </summary>
            readonly Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;

            #endregion

            #region Constructor and initializer

            /// <summary>Default constructor.</summary>
            public BackfillRecipientMethod(List<LocationData> locList, ModelDataHolder modelData)
                : base(PropertyTabTypeEnum.BackfillMethod, modelData)
            {
                // The designer controls must exist before Init sets the grid's column map and
                // LoadData adds rows.
                InitializeComponent();
                Init();
                // The `as` cast turns any entry that is not a backfill recipient into null.
                LocationList = locList.ConvertAll(LocConverter);
                LoadData(LocationList, false);
            }

            private void Init()
            {
                this.Caption = MineSim.BackfillMethod_Caption;
                this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
                this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
                BackfillMethodsList = new Dictionary<BackfillMethodEnum, BackfillMethodInfo>();
                BackfillMethodInfo method = new BackfillMethodInfo(BackfillMethodEnum.PasteFill, "Paste fill");
                BackfillMethodsList.Add(BackfillMethodEnum.PasteFill, method);
                method = new BackfillMethodInfo(BackfillMethodEnum.WasteFill, "Waste fill");
                BackfillMethodsList.Add(BackfillMethodEnum.WasteFill, method);
                // Declaring the column type as the enum lets cells hold enum values, which
                // SaveMethods later casts back directly.
                netFlexGridBackfillMethod.Cols[0].DataType = typeof(BackfillMethodEnum);
                netFlexGridBackfillMethod.Cols[0].DataMap = BackfillMethodsList;
            }

            #endregion

            #region PropertyTab overrides
            /// <summary>Save all property data.</summary>
            /// <returns> Save status</returns>
            /// <param name="error"> OUT ar for error message</param>
            public override bool SaveData(out string error)
            {
                error = "";
                // Builds the current locations with a clone of the first one in front, for example
                // [clone, A, B] for two locations. The percentage check runs on index 0, so a
                // failed check returns before A or B are changed. This assumes LocationList holds
                // at least one entry.
                List<BackfillRecipientLocationData> locs = new List<BackfillRecipientLocationData>();
                locs.AddRange(LocationList.GetRange(0, LocationList.Count));
                locs.Insert(0, LocationList[0].Clone() as BackfillRecipientLocationData);
                BackfillRecipientLocationData loc = null;
                try
                {
                    List<BackfillMethodInfo> methods = null;
                    for (int i = 0; i < locs.Count; i++)
                    {
                        loc = locs[i];

                        // The grid's Tag is set only after an edit, add, move, removal or paste,
                        // so an untouched grid leaves every location's methods as they are.
                        if (netFlexGridBackfillMethod.Tag != null)
                        {
                            // Called on every pass, so each location receives its own list
                            // instance rather than one shared list.
                            methods = SaveMethods();

                            // A null list means the grid has no method rows; the sum check is
                            // skipped and the locations get null methods.
                            if (methods != null && i == 0)
                            {
                                int sum = 0;
                                for (int j = 0; j < methods.Count; j++)
                                    sum += methods[j].Percentage;

                                // Example: rows of 60 and 30 give 90, which fails; 60 and 40 pass.
                                if (sum != 100)
                                {
                                    error += "The sum of all method percentages does not equal to 100!\n";
                                    return false;
                                }
                            }

                            loc.BackfillMethods = methods;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures inside the loop, such as an empty method cell that cannot be cast
                    // to the enum, come back as the message and a false result.
                    error = e.Message;
                    return false;
                }
                return true;
            }

            public override void Paste(object dataObject)
            {
                BackfillRecipientLocationData loc = dataObject as BackfillRecipientLocationData;
                // Starts from a copy of the first location and takes over the pasted location's
                // delay, rock type, amount and methods. LoadData then reads only the methods from
                // it.
                BackfillRecipientLocationData locData = LocationList[0].Clone() as BackfillRecipientLocationData;
                locData.StartDelay = Cloner.Clone(loc.StartDelay) as DistributionInfoList;
                locData.SpecificAllowedRockTypeToRecieveGuid = loc.SpecificAllowedRockTypeToRecieveGuid;
                locData.AmountToRecieve = loc.AmountToRecieve;
                locData.UseStartDelay = loc.UseStartDelay;
                locData.BackfillMethods = loc.BackfillMethods;
                // Runs from the bottom up so that removing a row does not shift the rows still to
                // be visited. The add-new row is kept.
                for (int i = netFlexGridBackfillMethod.Rows.Count - 1; i >= netFlexGridBackfillMethod.Rows.Fixed; i--)
                {
                    if (!netFlexGridBackfillMethod.Rows[i].IsNew)
                        RemoveMethodRow(i);
                }
                List<BackfillRecipientLocationData> locs = new List<BackfillRecipientLocationData>();
                locs.Add(locData);
                LoadData(locs, true);
                // Set after LoadData, because LoadData clears Tags; without it SaveData would
                // ignore the pasted methods.
                netFlexGridBackfillMethod.Tag = 1;
                dirty = true;
            }

            private void LoadData(List<BackfillRecipientLocationData> locList, bool paste)
            {
                BackfillRecipientLocationData initLoc = null;
                BackfillRecipientLocationData loc = null;
                // Stops ControlValueChanged from marking the tab dirty while rows are added by
                // code.
                EnableEvents = false;
                for (int i = 0; i < locList.Count; i++)
                {
                    loc = locList[i];
                    // Only the first location fills the grid. A later location whose method list
                    // is a different object, or null where the other is not, tints the grid with
                    // ColorDifferent.
                    if (initLoc != null && !ReferenceEquals(initLoc.BackfillMethods, loc.BackfillMethods))
                    {
                        if (initLoc.BackfillMethods != null && loc.BackfillMethods != null)
                        {
                            List<BackfillMethodInfo> tmpBackfillMetods = initLoc.BackfillMethods.Except(loc.BackfillMethods).ToList();
                            if (tmpBackfillMetods != null)
                            {
                                netFlexGridBackfillMethod.BackColor = ColorDifferent;
                            }
                        }
                        else
                        {
                            netFlexGridBackfillMethod.BackColor = ColorDifferent;
                        }
                    }
                    else if (initLoc == null)
                    {
                        FillMethodTable(loc.BackfillMethods);
                    }
                    if (i == 0) initLoc = loc;
                }
                dirty = false;
                EnableEvents = true;
                // Clears the change markers, so SaveData writes the grid only after a later edit.
                ResetTAG(this.Controls);
            }

            /// <summary>
            /// Recurses through child collections and clears Tag only on controls with no children.
            /// A container keeps its own Tag, for example the grid once remove buttons have been
            /// added to it.
            /// </summary>
            private void ResetTAG(Control.ControlCollection ctr)
            {
                foreach (Control c in ctr)
                {
                    if (c.Controls.Count > 0)
                    {
                        ResetTAG(c.Controls);
                    }
                    else
                    {
                        c.Tag = null;
                    }
                }
            }
            #endregion

            /// <summary>Convert list of location types</summary>
            private static BackfillRecipientLocationData LocConverter(LocationData loc)
            {
                return loc as BackfillRecipientLocationData;
            }

            /// <summary>Fill the method table</summary>
            private void FillMethodTable(List<BackfillMethodInfo> methods)
            {
                // Appends rows after any that already exist. A null list gives one default row of
                // waste fill at 100; an empty list adds no rows.
                Row row = null;

                if (methods != null)
                {
                    for (int i = 0; i < methods.Count; i++)
                    {
                        row = netFlexGridBackfillMethod.Rows.Add();
                        row[0] = methods[i].Method;
                        row[1] = methods[i].Percentage;
                        row[2] = methods[i].AutoFill;
                    }
                }
                else
                {
                    row = netFlexGridBackfillMethod.Rows.Add();
                    row[0] = BackfillMethodEnum.WasteFill;
                    row[1] = 100;
                }
            }

            /// <summary>Save Backfill Method</summary>
            private List<BackfillMethodInfo> SaveMethods()
            {
                List<BackfillMethodInfo> methods = null;

                // Needs more than the fixed rows plus the add-new row. For example, with one fixed
                // row, one method row and the add-new row, Count is 3 and passes. With no method
                // rows the result is null.
                if (netFlexGridBackfillMethod.Rows.Count > netFlexGridBackfillMethod.Rows.Fixed + 1)
                {
                    methods = new List<BackfillMethodInfo>();
                    BackfillMethodInfo method = null;
                    BackfillMethodEnum methodEnum;
                    Row row = null;
                    for (int i = netFlexGridBackfillMethod.Rows.Fixed; i < netFlexGridBackfillMethod.Rows.Count; i++)
                    {
                        row = netFlexGridBackfillMethod.Rows[i];

                        // The add-new row at the bottom holds no method and is skipped.
                        if (!row.IsNew)
                        {
                            methodEnum = (BackfillMethodEnum)row[0];
                            method = new BackfillMethodInfo(methodEnum);
                            // Convert.ToInt16 turns an empty cell into 0; the value then counts
                            // toward the 100 checked in SaveData.
                            method.Percentage = Convert.ToInt16(row[1]);
                            // The auto fill cell is read only for paste fill; other methods keep
                            // whatever the BackfillMethodInfo constructor sets.
                            if (method.Method == BackfillMethodEnum.PasteFill)
                                method.AutoFill = Convert.ToBoolean(row[2]);

                            methods.Add(method);
                        }
                    }
                }
                return methods;
            }

            #region Event handlers
            /// <summary>Generic method for notifying this control that some data was changed</summary>
            private void ControlValueChanged(object sender, EventArgs e)
            {
                if (EnableEvents)
                {
                    ((Control)sender).Tag = 1;
                    dirty = true;
                }
            }

            private void netFlexGridBackfillMethod_RowColChange(object sender, EventArgs e)
            {
                buttonMoveUp.Enabled = netFlexGridBackfillMethod.Row > netFlexGridBackfillMethod.Rows.Fixed + 1;
                // The last index is the add-new row, so the last method row (Count - 2) cannot
                // move down. Example: with Count 5 only rows up to 2 enable the button.
                buttonMoveDown.Enabled = netFlexGridBackfillMethod.Row >= netFlexGridBackfillMethod.Rows.Fixed &&
                                         netFlexGridBackfillMethod.Row < netFlexGridBackfillMethod.Rows.Count - 2;
            }

            private void netFlexGridBackfillMethod_AfterEdit(object sender, RowColEventArgs e)
            {
                ControlValueChanged(sender, e);
            }

            private void netFlexGridBackfillMethod_AfterAddRow(object sender, RowColEventArgs e)
            {
                ControlValueChanged(sender, e);
            }

            private void netFlexGridBackfillMethod_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
            {
                // Column 3 is drawn by default first, then given a remove button the first time
                // each method row is painted; the add-new row gets none.
                if (e.Row > 0 && e.Col == 3)
                {
                    e.DrawCell();
                    if (!netFlexGridBackfillMethod.Rows[e.Row].IsNew)
                    {
                        RowInfo userData = null;
                        if (netFlexGridBackfillMethod.Rows[e.Row].UserData != null)
                            userData = (RowInfo)netFlexGridBackfillMethod.Rows[e.Row].UserData;
                        if (userData == null)
                        {
                            userData = new RowInfo(null);
                            userData.RemoveButton = new Button();
                            userData.RemoveButton.Text = "";
                            userData.RemoveButton.Image = imageList1.Images[0];
                            // The RowInfo on the row and the button's Tag point to each other, so
                            // a click can find its row even after rows have moved.
                            netFlexGridBackfillMethod.Rows[e.Row].UserData = userData;
                            ((C1FlexGrid)sender).Controls.Add(userData.RemoveButton);
                            userData.RemoveButton.BackColor = System.Drawing.SystemColors.Control;
                            userData.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
                            Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                            userData.RemoveButton.Location = new Point(r.Left, r.Top);
                            // The button is placed and sized only once, from the cell's rectangle
                            // at creation, covering the left half of the cell.
                            userData.RemoveButton.Size = new Size(r.Width / 2, r.Height);
                            userData.RemoveButton.Tag = userData;
                        }
                    }
                    // Marks the cell as drawn, so the grid skips its own drawing of it.
                    e.Handled = true;
                }
            }

            private void RemoveButton_Click(object sender, EventArgs e)
            {
                RowInfo userData = (RowInfo)((Button)sender).Tag;
                // Looks the row up by its RowInfo reference because row indices change after moves
                // and removals.
                for (int i = netFlexGridBackfillMethod.Rows.Fixed; i < netFlexGridBackfillMethod.Rows.Count; i++)
                {
                    if (!netFlexGridBackfillMethod.Rows[i].IsNew && netFlexGridBackfillMethod.Rows[i].UserData == userData)
                    {
                        RemoveMethodRow(i);
                        ControlValueChanged(netFlexGridBackfillMethod, e);
                        break;
                    }
                }
            }

            /// <summary>
            /// The row's button is detached from the grid and disposed before the row is removed,
            /// so no orphan button stays on the grid.
            /// </summary>
            private void RemoveMethodRow(int i)
            {
                RowInfo userData = netFlexGridBackfillMethod.Rows[i].UserData as RowInfo;
                if (userData != null && userData.RemoveButton != null)
                {
                    netFlexGridBackfillMethod.Controls.Remove(userData.RemoveButton);
                    userData.RemoveButton.Dispose();
                }
                netFlexGridBackfillMethod.Rows.Remove(i);
            }


            private void buttonMoveUp_Click(object sender, EventArgs e)
            {
                // Moves the current row one place. The RowColChange bounds decide when this button
                // is enabled.
                netFlexGridBackfillMethod.Rows.Move(netFlexGridBackfillMethod.Row, netFlexGridBackfillMethod.Row - 1);
                ControlValueChanged(netFlexGridBackfillMethod, e);
            }

            private void buttonMoveDown_Click(object sender, EventArgs e)
            {
                netFlexGridBackfillMethod.Rows.Move(netFlexGridBackfillMethod.Row, netFlexGridBackfillMethod.Row + 1);
                ControlValueChanged(netFlexGridBackfillMethod, e);
            }
            #endregion

            /// <summary>Clean up any resources being used.</summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code

            /// <summary>
            /// OwnerDraw mode is what makes OwnerDrawCell fire for the remove buttons. AllowAddNew
            /// supplies the trailing new row that the code skips through IsNew. Column layout and
            /// styles come from the resource file.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackfillRecipientMethod));
                this.imageList1 = new System.Windows.Forms.ImageList(this.components);
                this.labelMethod = new System.Windows.Forms.Label();
                this.netFlexGridBackfillMethod = new NETFlexGrid.NETFlexGrid();
                this.buttonMoveUp = new System.Windows.Forms.Button();
                this.buttonMoveDown = new System.Windows.Forms.Button();
                this.panelMain.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBackfillMethod)).BeginInit();
                this.SuspendLayout();
                // 
                // panelMain
                // 
                this.panelMain.Controls.Add(this.netFlexGridBackfillMethod);
                this.panelMain.Controls.Add(this.labelMethod);
                this.panelMain.Controls.Add(this.buttonMoveUp);
                this.panelMain.Controls.Add(this.buttonMoveDown);
                // 
                // imageList1
                // 
                this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
                this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
                this.imageList1.Images.SetKeyName(0, "delete.ico");
                this.imageList1.Images.SetKeyName(1, "Properties.ico");
                // 
                // labelMethod
                // 
                this.labelMethod.Location = new System.Drawing.Point(17, 19);
                this.labelMethod.Name = "labelMethod";
                this.labelMethod.Size = new System.Drawing.Size(161, 20);
                this.labelMethod.TabIndex = 8;
                this.labelMethod.Text = "Backfill method(s):";
                // 
                // netFlexGridBackfillMethod
                // 
                this.netFlexGridBackfillMethod.AllowAddNew = true;
                this.netFlexGridBackfillMethod.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
                this.netFlexGridBackfillMethod.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
                this.netFlexGridBackfillMethod.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
                this.netFlexGridBackfillMethod.AutoAdjustSize = false;
                this.netFlexGridBackfillMethod.AutoClipboard = true;
                this.netFlexGridBackfillMethod.ColumnInfo = resources.GetString("netFlexGridBackfillMethod.ColumnInfo");
                this.netFlexGridBackfillMethod.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
                this.netFlexGridBackfillMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
                this.netFlexGridBackfillMethod.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
                this.netFlexGridBackfillMethod.Location = new System.Drawing.Point(20, 42);
                this.netFlexGridBackfillMethod.Name = "netFlexGridBackfillMethod";
                this.netFlexGridBackfillMethod.Rows.Count = 1;
                this.netFlexGridBackfillMethod.Rows.DefaultSize = 19;
                this.netFlexGridBackfillMethod.Size = new System.Drawing.Size(338, 224);
                this.netFlexGridBackfillMethod.StyleInfo = resources.GetString("netFlexGridBackfillMethod.StyleInfo");
                this.netFlexGridBackfillMethod.TabIndex = 9;
                this.netFlexGridBackfillMethod.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBackfillMethod_AfterAddRow);
                this.netFlexGridBackfillMethod.RowColChange += new System.EventHandler(this.netFlexGridBackfillMethod_RowColChange);
                this.netFlexGridBackfillMethod.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridBackfillMethod_OwnerDrawCell);
                this.netFlexGridBackfillMethod.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBackfillMethod_AfterEdit);
                // 
                // buttonMoveUp
                // 
                this.buttonMoveUp.Enabled = false;
                this.buttonMoveUp.Location = new System.Drawing.Point(364, 42);
                this.buttonMoveUp.Name = "buttonMoveUp";
                this.buttonMoveUp.Size = new System.Drawing.Size(75, 23);
                this.buttonMoveUp.TabIndex = 10;
                this.buttonMoveUp.Text = "Move up";
                this.buttonMoveUp.UseVisualStyleBackColor = true;
                this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
                // 
                // buttonMoveDown
                // 
                this.buttonMoveDown.Enabled = false;
                this.buttonMoveDown.Location = new System.Drawing.Point(364, 71);
                this.buttonMoveDown.Name = "buttonMoveDown";
                this.buttonMoveDown.Size = new System.Drawing.Size(75, 23);
                this.buttonMoveDown.TabIndex = 10;
                this.buttonMoveDown.Text = "Move down";
                this.buttonMoveDown.UseVisualStyleBackColor = true;
                this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
                // 
                // BackfillRecipientMethod
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Name = "BackfillRecipientMethod";
                this.panelMain.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBackfillMethod)).EndInit();
                this.ResumeLayout(false);
            }

            #endregion
        }
    }
}
