/*
 * Edits a TimeSchedule inside a WinForms user control. The control has an enable flag, a
 * percentage chance, a grid of periods and a grid of four-value interval rows. LoadData must run
 * first: it stores the schedule, fills every field with EnableEvents off, makes sure a period
 * exists and then clears Dirty. After that, each edit handler writes straight into the schedule or
 * one of its periods and sets Dirty. The interval grid shows either the current period's data or
 * the data of period 0, as UseDataPerPeriod decides. Adding or removing grid rows changes the
 * control's Height and moves the controls below the grids, so the layout follows the content.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;

using System.Drawing.Drawing2D;

using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Summary description for TimeSchedulerControl.
    /// </summary>
    public class TimeScheduleControl : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Set to true by the edit handlers and reset to false at the end of LoadData, so callers can
      /// tell whether the user changed anything since the last load.
      /// </summary>
      public bool Dirty;

      // The schedule
      private TimeSchedule Schedule;

      // The current period
      private TimeSchedulePeriod CurrentPeriod;

      // Tells if only the period is editable
      private bool usePeriodOnly;

      // Tells if user should input chans to succeed or chans to be cancelled
      private bool chansIs2Succeed = true;

      // Tells if events should be handled or if just field should be filled
      private bool EnableEvents = true;

      // Tells if value should be presented with period also
      private bool useValueWithPeriod;

      // Defines the factor of which the value should be presented
      private double valueFactor = 1.0;

      // Defines the value caption
      private string valueCaption = "Value";

      private C1.Win.C1Input.C1NumericEdit textBoxChansToSucceed;
      private System.Windows.Forms.Label labelChans;
      private System.Windows.Forms.Button buttonAddPeriod;
      private System.Windows.Forms.Button buttonDeletePeriod;
      private System.Windows.Forms.Button buttonAddMethod2;
      private System.Windows.Forms.Button buttonDeleteMethod2;
      public NETFlexGrid.NETFlexGrid netFlexGridMethod2Data;
      private System.Windows.Forms.Label labelCaption;
      public NETFlexGrid.NETFlexGrid netFlexGridPeriods;
      private System.Windows.Forms.Label labelPeriods;
      private System.Windows.Forms.CheckBox checkBoxEnable;
      private System.Windows.Forms.CheckBox checkBoxDataPerPeriod;
      private System.Windows.Forms.Panel panelMethod2;

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Only the child controls are built here; Schedule stays null until LoadData, so LoadData
      /// must be called before the user can interact with the control.
      /// </summary>
      public TimeScheduleControl()
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
      }
      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeScheduleControl));
         this.buttonAddMethod2 = new System.Windows.Forms.Button();
         this.buttonDeleteMethod2 = new System.Windows.Forms.Button();
         this.netFlexGridMethod2Data = new NETFlexGrid.NETFlexGrid();
         this.labelCaption = new System.Windows.Forms.Label();
         this.netFlexGridPeriods = new NETFlexGrid.NETFlexGrid();
         this.labelPeriods = new System.Windows.Forms.Label();
         this.textBoxChansToSucceed = new C1.Win.C1Input.C1NumericEdit();
         this.labelChans = new System.Windows.Forms.Label();
         this.checkBoxEnable = new System.Windows.Forms.CheckBox();
         this.checkBoxDataPerPeriod = new System.Windows.Forms.CheckBox();
         this.panelMethod2 = new System.Windows.Forms.Panel();
         this.buttonAddPeriod = new System.Windows.Forms.Button();
         this.buttonDeletePeriod = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMethod2Data)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBoxChansToSucceed)).BeginInit();
         this.panelMethod2.SuspendLayout();
         this.SuspendLayout();
         // 
         // buttonAddMethod2
         // 
         this.buttonAddMethod2.Location = new System.Drawing.Point(112, 11);
         this.buttonAddMethod2.Name = "buttonAddMethod2";
         this.buttonAddMethod2.Size = new System.Drawing.Size(56, 20);
         this.buttonAddMethod2.TabIndex = 0;
         this.buttonAddMethod2.Text = "Add";
         this.buttonAddMethod2.Click += new System.EventHandler(this.buttonAddMethod2_Click);
         // 
         // buttonDeleteMethod2
         // 
         this.buttonDeleteMethod2.Enabled = false;
         this.buttonDeleteMethod2.Location = new System.Drawing.Point(176, 11);
         this.buttonDeleteMethod2.Name = "buttonDeleteMethod2";
         this.buttonDeleteMethod2.Size = new System.Drawing.Size(56, 20);
         this.buttonDeleteMethod2.TabIndex = 1;
         this.buttonDeleteMethod2.Text = "Delete";
         this.buttonDeleteMethod2.Click += new System.EventHandler(this.buttonDeleteMethod2_Click);
         // 
         // netFlexGridMethod2Data
         // 
         this.netFlexGridMethod2Data.AllowToolTip = ((C1.Win.C1FlexGrid.AllowDraggingEnum)(C1.Win.C1FlexGrid.AllowDraggingEnum.None));
         this.netFlexGridMethod2Data.AutoAdjustSize = false;
         this.netFlexGridMethod2Data.ColumnInfo = resources.GetString("netFlexGridMethod2Data.ColumnInfo");
         this.netFlexGridMethod2Data.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
         this.netFlexGridMethod2Data.Location = new System.Drawing.Point(0, 32);
         this.netFlexGridMethod2Data.Name = "netFlexGridMethod2Data";
         this.netFlexGridMethod2Data.Rows.Count = 1;
         this.netFlexGridMethod2Data.Rows.DefaultSize = 17;
         this.netFlexGridMethod2Data.Size = new System.Drawing.Size(232, 21);
         this.netFlexGridMethod2Data.StyleInfo = resources.GetString("netFlexGridMethod2Data.StyleInfo");
         this.netFlexGridMethod2Data.TabIndex = 2;
         this.netFlexGridMethod2Data.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridMethod2Data_AfterRowColChange);
         this.netFlexGridMethod2Data.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMethod2Data_CellChanged);
         // 
         // labelCaption
         // 
         this.labelCaption.Location = new System.Drawing.Point(0, 13);
         this.labelCaption.Name = "labelCaption";
         this.labelCaption.Size = new System.Drawing.Size(144, 16);
         this.labelCaption.TabIndex = 9;
         this.labelCaption.Text = "Interval times";
         // 
         // netFlexGridPeriods
         // 
         this.netFlexGridPeriods.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.netFlexGridPeriods.AllowToolTip = ((C1.Win.C1FlexGrid.AllowDraggingEnum)(C1.Win.C1FlexGrid.AllowDraggingEnum.None));
         this.netFlexGridPeriods.AutoAdjustSize = false;
         this.netFlexGridPeriods.ColumnInfo = resources.GetString("netFlexGridPeriods.ColumnInfo");
         this.netFlexGridPeriods.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
         this.netFlexGridPeriods.Location = new System.Drawing.Point(0, 72);
         this.netFlexGridPeriods.Name = "netFlexGridPeriods";
         this.netFlexGridPeriods.Rows.Count = 1;
         this.netFlexGridPeriods.Rows.DefaultSize = 17;
         this.netFlexGridPeriods.ScrollBars = System.Windows.Forms.ScrollBars.None;
         this.netFlexGridPeriods.Size = new System.Drawing.Size(240, 21);
         this.netFlexGridPeriods.StyleInfo = resources.GetString("netFlexGridPeriods.StyleInfo");
         this.netFlexGridPeriods.TabIndex = 4;
         this.netFlexGridPeriods.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridPeriods_AfterRowColChange);
         this.netFlexGridPeriods.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPeriods_CellChanged);
         // 
         // labelPeriods
         // 
         this.labelPeriods.Location = new System.Drawing.Point(0, 56);
         this.labelPeriods.Name = "labelPeriods";
         this.labelPeriods.Size = new System.Drawing.Size(100, 16);
         this.labelPeriods.TabIndex = 9;
         this.labelPeriods.Text = "Times";
         // 
         // textBoxChansToSucceed
         // 
         this.textBoxChansToSucceed.CustomFormat = "P1";
         this.textBoxChansToSucceed.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
         this.textBoxChansToSucceed.Increment = ((object)(new decimal(new int[] {
                                                                                   1,
                                                                                   0,
                                                                                   0,
                                                                                   131072})));
         this.textBoxChansToSucceed.Label = this.labelChans;
         this.textBoxChansToSucceed.Location = new System.Drawing.Point(168, 18);
         this.textBoxChansToSucceed.Name = "textBoxChansToSucceed";
         this.textBoxChansToSucceed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                             new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0}))), ((object)(new decimal(new int[] {
                                                                                                                                                                                                                                                                                    1,
                                                                                                                                                                                                                                                                                    0,
                                                                                                                                                                                                                                                                                    0,
                                                                                                                                                                                                                                                                                    0}))), true, true)});
         this.textBoxChansToSucceed.Size = new System.Drawing.Size(72, 20);
         this.textBoxChansToSucceed.TabIndex = 1;
         this.textBoxChansToSucceed.Tag = null;
         this.textBoxChansToSucceed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
         this.textBoxChansToSucceed.ValueChanged += new System.EventHandler(this.textBoxChansToBeCancelled_ValueChanged);
         // 
         // labelChans
         // 
         this.labelChans.Location = new System.Drawing.Point(0, 24);
         this.labelChans.Name = "labelChans";
         this.labelChans.Size = new System.Drawing.Size(176, 16);
         this.labelChans.TabIndex = 4;
         this.labelChans.Text = "Chans to succeed (%):";
         // 
         // checkBoxEnable
         // 
         this.checkBoxEnable.Location = new System.Drawing.Point(0, 0);
         this.checkBoxEnable.Name = "checkBoxEnable";
         this.checkBoxEnable.Size = new System.Drawing.Size(152, 16);
         this.checkBoxEnable.TabIndex = 0;
         this.checkBoxEnable.Text = "Enable time schedule";
         this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
         // 
         // checkBoxDataPerPeriod
         // 
         this.checkBoxDataPerPeriod.Location = new System.Drawing.Point(0, 96);
         this.checkBoxDataPerPeriod.Name = "checkBoxDataPerPeriod";
         this.checkBoxDataPerPeriod.Size = new System.Drawing.Size(200, 16);
         this.checkBoxDataPerPeriod.TabIndex = 5;
         this.checkBoxDataPerPeriod.Text = "Use different data per period";
         this.checkBoxDataPerPeriod.CheckedChanged += new System.EventHandler(this.checkBoxDataPerPeriod_CheckedChanged);
         // 
         // panelMethod2
         // 
         this.panelMethod2.Controls.Add(this.buttonAddMethod2);
         this.panelMethod2.Controls.Add(this.netFlexGridMethod2Data);
         this.panelMethod2.Controls.Add(this.labelCaption);
         this.panelMethod2.Controls.Add(this.buttonDeleteMethod2);
         this.panelMethod2.Location = new System.Drawing.Point(0, 112);
         this.panelMethod2.Name = "panelMethod2";
         this.panelMethod2.Size = new System.Drawing.Size(232, 56);
         this.panelMethod2.TabIndex = 15;
         // 
         // buttonAddPeriod
         // 
         this.buttonAddPeriod.Location = new System.Drawing.Point(120, 50);
         this.buttonAddPeriod.Name = "buttonAddPeriod";
         this.buttonAddPeriod.Size = new System.Drawing.Size(56, 20);
         this.buttonAddPeriod.TabIndex = 2;
         this.buttonAddPeriod.Text = "Add";
         this.buttonAddPeriod.Click += new System.EventHandler(this.buttonAddPeriod_Click);
         // 
         // buttonDeletePeriod
         // 
         this.buttonDeletePeriod.Enabled = false;
         this.buttonDeletePeriod.Location = new System.Drawing.Point(184, 50);
         this.buttonDeletePeriod.Name = "buttonDeletePeriod";
         this.buttonDeletePeriod.Size = new System.Drawing.Size(56, 20);
         this.buttonDeletePeriod.TabIndex = 3;
         this.buttonDeletePeriod.Text = "Delete";
         this.buttonDeletePeriod.Click += new System.EventHandler(this.buttonDeletePeriod_Click);
         // 
         // TimeScheduleControl
         // 
         this.Controls.Add(this.buttonAddPeriod);
         this.Controls.Add(this.buttonDeletePeriod);
         this.Controls.Add(this.panelMethod2);
         this.Controls.Add(this.textBoxChansToSucceed);
         this.Controls.Add(this.netFlexGridPeriods);
         this.Controls.Add(this.labelChans);
         this.Controls.Add(this.checkBoxEnable);
         this.Controls.Add(this.checkBoxDataPerPeriod);
         this.Controls.Add(this.labelPeriods);
         this.Name = "TimeScheduleControl";
         this.Size = new System.Drawing.Size(240, 168);
         ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMethod2Data)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBoxChansToSucceed)).EndInit();
         this.panelMethod2.ResumeLayout(false);
         this.ResumeLayout(false);
      }
   #endregion

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            // components holds only designer-created components, so it can be null when none were
            // created.
            if( components != null )
               components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Loads the data from the specified time schedule
      /// </summary>
      /// <param name="schedule"></param>
      public void LoadData(TimeSchedule schedule)
      {
         // The handlers check EnableEvents, so setting Checked and Value below fills the fields
         // without writing back into the schedule or marking the control dirty.
         EnableEvents = false;

         // Save the schedule
         Schedule = schedule;
        
         // Show if schedule should be used or not
         checkBoxEnable.Checked = schedule.Enabled;

         // Fill in the chans
         if (chansIs2Succeed)
         {
            // The schedule stores the chance to cancel, but this mode shows its complement: for
            // example, ChansToCancelTurn 0.25 is shown as 0.75, which the "P1" format displays as
            // a percentage.
            textBoxChansToSucceed.Value = 1.0 - schedule.ChansToCancelTurn;
         }
         else
         {
            textBoxChansToSucceed.Value = schedule.ChansToCancelTurn;
         }

         // A schedule with no periods gets one new period, so the periods grid always has a row
         // and Schedule[0], used for shared interval data, exists; the passed schedule is changed
         // here, yet Dirty still ends false.
         TimeSchedulePeriod[] periods = schedule.GetAllPeriods();
         if(periods.Length == 0)
         {
            schedule.Add(new TimeSchedulePeriod(true));
            periods = schedule.GetAllPeriods();
         }

         // Show periods
         PrintPeriods(periods);

         // Select first period
         netFlexGridPeriods_AfterRowColChange(netFlexGridPeriods, null);

         // Show method 2 values
         PrintMethod2Values(CurrentPeriod);

         // This is set while EnableEvents is still false, so checkBoxDataPerPeriod_CheckedChanged
         // does not save or reprint interval data during loading.
         checkBoxDataPerPeriod.Checked = Schedule.UseDataPerPeriod;
         
         EnableEvents = true;
         // Cleared last, so that neither the field filling nor an added default period counts as a
         // user change.
         Dirty = false;
      }

      /// <summary>
      /// Print all periods
      /// </summary>
      /// <param name="periods"></param>
      void PrintPeriods(TimeSchedulePeriod[] periods)
      {
         // Bottom of the last row before printing; the difference from the bottom after printing
         // tells how far the controls below must move.
         int srcTop = netFlexGridPeriods.Rows[netFlexGridPeriods.Rows.Count-1].Bottom;
         int i = 0;
         for (; i < periods.Length; i++)
         {
            // Row 0 is the header and period i goes into row i + 1; rows are added only when
            // missing, and surplus rows are cut off by the count set after the loop.
            if(netFlexGridPeriods.Rows.Count <= (i + 1))
               netFlexGridPeriods.Rows.Add();
            // The period object itself is kept on the row, so later handlers cast UserData back
            // and edit that period in place.
            netFlexGridPeriods.Rows[i + 1].UserData = periods[i];
            netFlexGridPeriods[i + 1, "AlwaysRun"] = periods[i].AlwaysRun;
            netFlexGridPeriods[i + 1, "StartDate"] = periods[i].StartDate;
            netFlexGridPeriods[i + 1, "EndDate"] = periods[i].EndDate;
            if(UseValueWithPeriod)
            {
               // Column 3 exists only while UseValueWithPeriod has set four columns; the stored
               // value is multiplied by valueFactor for display only.
               netFlexGridPeriods[i + 1, 3] = periods[i].Value*valueFactor;
            }
         }
         netFlexGridPeriods.Rows.Count = i + 1;
         int dstTop = netFlexGridPeriods.Rows[netFlexGridPeriods.Rows.Count-1].Bottom;
         // With 17-pixel rows, going from two periods to three gives heightDif 17; removing a
         // period gives a negative value that moves things up.
         int heightDif = dstTop - srcTop;

         netFlexGridPeriods.SetMaximumSize(new Size(netFlexGridPeriods.Width, dstTop + 10));

         // The panel and the checkbox sit below the periods grid, so both shift by the same
         // difference, and the control's own Height follows.
         panelMethod2.Location = new Point(panelMethod2.Left, panelMethod2.Top + heightDif);

         checkBoxDataPerPeriod.Location = new Point(checkBoxDataPerPeriod.Left, checkBoxDataPerPeriod.Top + heightDif);
         netFlexGridPeriods.OnRowColChanged();
         this.Height += heightDif;
      }

      /// <summary>
      /// Print values of one row in method 2 flex grid.
      /// </summary>
      /// <param name="values"></param>
      /// <param name="row"></param>
      void PrintMethod2(double[] values, Row row)
      {
         // A null array, as passed for a newly added row, gets 3600 in all four slots, which shows
         // as 1 in each cell.
         if(values == null)
         {
            values = new double[]{3600.0, 3600.0, 3600.0, 3600.0};
         }
         row[0] = row.SafeIndex;
         // Stored values are divided by 3600 for display; SaveMethod2Data and the cell handler
         // multiply by 3600 again, so 7200 shows as 2. Column 1 and the named Min, Average and Max
         // columns must sit at indices 1 to 4, because the save code reads them by index.
         row[1] = values[0] / 3600.0;
         row["Min"] = values[1] / 3600.0;
         row["Average"] = values[2] / 3600.0;
         row["Max"] = values[3] / 3600.0;
      }

      /// <summary>
      /// Print method 2 values (All intervals)
      /// </summary>
      /// <param name="period"></param>
      void PrintMethod2Values(TimeSchedulePeriod period)
      {
         // CurrentPeriod is set to whatever period is printed, including Schedule[0] when the
         // shared data is shown.
         CurrentPeriod = period;

         Row row = null;
         int srcTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
         double[][] velocities = period.Method2IntervalData;
         // Row count becomes one header row plus one row per interval, so a period with no
         // intervals shows only the header.
         if(netFlexGridMethod2Data.Rows.Count != (velocities.Length + 1))
         {
            netFlexGridMethod2Data.Rows.Count = velocities.Length + 1;
         }
         int i = 0;
         for(; i < velocities.Length; i++)
         {
            row = netFlexGridMethod2Data.Rows[i+1];
            PrintMethod2(velocities[i], row);
         }
         int dstTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
         int heightDif = dstTop - srcTop;
         netFlexGridMethod2Data.SetMaximumSize(new Size(netFlexGridMethod2Data.Width, dstTop + 10));
        
         netFlexGridMethod2Data.OnRowColChanged();

         // The panel grows or shrinks with its grid, so the panel bottom, which UsePeriodOnly uses
         // for Height, stays in step.
         panelMethod2.Height += heightDif;
         this.Height += heightDif;
      }

      /// <summary>
      /// Save velocities
      /// </summary>
      /// <param name="period"></param>
      void SaveMethod2Data(TimeSchedulePeriod period)
      {
         // A null period is ignored, so nothing is saved before a current period exists.
         if(period != null)
         {
            // Make a copy of the truck velocities because we can not change the original array reference.
            double[][] velocities = new double[netFlexGridMethod2Data.Rows.Count-1][];
            for(int i = 0; i < velocities.Length; i++)
            {
               velocities[i] = new double[4];
               velocities[i][0] = Convert.ToDouble(netFlexGridMethod2Data[i+1, 1])*3600.0;
               velocities[i][1] = Convert.ToDouble(netFlexGridMethod2Data[i+1, 2])*3600.0;
               velocities[i][2] = Convert.ToDouble(netFlexGridMethod2Data[i+1, 3])*3600.0;
               velocities[i][3] = Convert.ToDouble(netFlexGridMethod2Data[i+1, 4])*3600.0;
            }
            // Save changes in time schedule.
            period.Method2IntervalData = velocities;
         }
      }

      #region Properties

      /// <summary>
      /// When true only periods are shows, not the truck data
      /// </summary>
      public bool UsePeriodOnly
      {
         set
         {
            // Acts only on a real change: it hides or shows the checkbox and interval panel
            // together and cuts Height to the bottom of the last visible control plus one pixel.
            if(value != usePeriodOnly)
            {
               usePeriodOnly = value;
               checkBoxDataPerPeriod.Visible = panelMethod2.Visible = !usePeriodOnly;
               if(usePeriodOnly)
               {
                  this.Height = netFlexGridPeriods.Bottom + 1;
               }
               else
               {
                  this.Height = panelMethod2.Bottom + 1;
               }
            }
         }
         get
         {
            return usePeriodOnly;
         }
      }

      /// <summary>
      /// True/false depending on if user shall enter chans to succeed or chans to be cancelled
      /// </summary>
      public bool ChansIs2Succeed
      {
         set
         {
            // Only the flag and the label change; the value already shown is not converted until
            // the next LoadData, while later edits are read with the new meaning.
            chansIs2Succeed = value;
            if(chansIs2Succeed)
            {
               labelChans.Text = "Chans to succeed (%):";
            }
            else
            {
               labelChans.Text = "Chans to be cancelled (%):";
            }
         }
         get
         {
            return chansIs2Succeed;
         }
      }

      /// <summary>
      /// Chans string
      /// </summary>
      public string ChansLabel
      {
         set
         {
            // A null or empty text restores the default label for the current mode instead of
            // blanking it.
            if(value == null || value == "")
            {
               if(chansIs2Succeed)
               {
                  labelChans.Text = "Chans to succeed (%):";
               }
               else
               {
                  labelChans.Text = "Chans to be cancelled (%):";
               }
            }
            else
            {
               labelChans.Text = value;
            }
         }
         get
         {
            return labelChans.Text;
         }
      }

      /// <summary>
      /// True/false depending on if value should be included or not
      /// </summary>
      public bool UseValueWithPeriod
      {
         set
         {
            useValueWithPeriod = value;
            // Adds a fourth column and fills it from the period in each row's UserData, so every
            // non-header row must already carry a period, as PrintPeriods ensures.
            if(useValueWithPeriod)
            {
               // Add columns
               netFlexGridPeriods.Cols.Count = 4;
               // Set caption
               netFlexGridPeriods.Cols[3].Caption = valueCaption;
               // Loop all rows
               TimeSchedulePeriod period = null;
               for(int i = 1; i < netFlexGridPeriods.Rows.Count; i++)
               {
                  // Get the users data
                  period = (TimeSchedulePeriod)netFlexGridPeriods.Rows[i].UserData;
                  // Fill with data
                  netFlexGridPeriods[i, 3] = period.Value*valueFactor;
               }
               netFlexGridPeriods.AutoSizeCol(3);
               netFlexGridPeriods.OnRowColChanged();
            }
            else
            {
               // Dropping the column removes only the display; the Value stored in each period is
               // left as it is.
               netFlexGridPeriods.Cols.Count = 3;
               netFlexGridPeriods.OnRowColChanged();
            }
         }
         get
         {
            return useValueWithPeriod;
         }
      }

      /// <summary>
      /// The caption for value that will be in last element in period flex grid
      /// </summary>
      public string ValueCaption
      {
         set
         {
            valueCaption = value;
            // The caption is only written, and the column autosized, when the value column exists.
            if(netFlexGridPeriods.Cols.Count == 4)
            {
               netFlexGridPeriods.Cols[3].Caption = ValueCaption;
               netFlexGridPeriods.AutoSizeCol(3);
            }
            netFlexGridPeriods.OnRowColChanged();
         }
         get
         {
            return valueCaption;
         }
      }

      /// <summary>
      /// The factor that multiply values (The value is still saved without beeing multiplied, just the displayed value)
      /// </summary>
      public double ValueFactor
      {
         set
         {
            // Zero is ignored, so the division by valueFactor in the cell handler never divides by
            // zero; with factor 100, a stored 0.05 shows as 5 and an entered 5 is stored as 0.05.
            if(value != 0.0)
               valueFactor = value;
            // Loop all rows
            TimeSchedulePeriod period = null;
            // Rows are refreshed only while the value column exists; otherwise only the factor is
            // stored.
            for(int i = 1; i < netFlexGridPeriods.Rows.Count && netFlexGridPeriods.Cols.Count == 4; i++)
            {
               // Get the users data
               period = (TimeSchedulePeriod)netFlexGridPeriods.Rows[i].UserData;
               // Fill with data
               netFlexGridPeriods[i, 3] = period.Value*valueFactor;
            }

         }
         get
         {
            return valueFactor;
         }
      }

      #endregion


      #region Event handlers
      private void netFlexGridPeriods_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
      {
         // Delete is allowed only while a period row, not the header, is selected.
         buttonDeletePeriod.Enabled = netFlexGridPeriods.Row >= netFlexGridPeriods.Rows.Fixed;
         // Runs only when the selection moves to a different period. In per-period mode the grid
         // is saved into the old period and the new period's data is shown; in shared mode the
         // grid is saved into Schedule[0] and stays on screen. CurrentPeriod follows the selection
         // in both cases.
         if(netFlexGridPeriods.Row >= netFlexGridPeriods.Rows.Fixed)
         {
            TimeSchedulePeriod period = (TimeSchedulePeriod)netFlexGridPeriods.Rows[netFlexGridPeriods.Row].UserData;
            if(period != CurrentPeriod)
            {
               if(Schedule.UseDataPerPeriod)
               {
                  // Save current data
                  SaveMethod2Data(CurrentPeriod);
                  // Show new data
                  PrintMethod2Values(period);
               }
               else
               {
                  // Save current data
                  if(EnableEvents)
                     SaveMethod2Data(Schedule[0]);
               }
               CurrentPeriod = period;
            }
         }
      }
      /// <summary>
      /// Shared by the handlers that change schedule-level fields; any of them marks unsaved
      /// changes.
      /// </summary>
      private void ControlValueChanged(object sender, System.EventArgs e)
      {
         Dirty = true;
      }

      /// <summary>
      /// The grid holds the data of the old mode, so it is saved to the old target before the other
      /// target's data is shown. Turning the mode off also sets CurrentPeriod to Schedule[0]
      /// through PrintMethod2Values. The flag is written only after this swap.
      /// </summary>
      private void checkBoxDataPerPeriod_CheckedChanged(object sender, System.EventArgs e)
      {
         if(EnableEvents)
         {
            if(checkBoxDataPerPeriod.Checked)
            {
               // Save current data
               SaveMethod2Data(Schedule[0]);
               // Show new data
               PrintMethod2Values(CurrentPeriod);
            }
            else
            {
               // Save current data
               SaveMethod2Data(CurrentPeriod);
               // Show new data
               PrintMethod2Values(Schedule[0]);
            }

            Schedule.UseDataPerPeriod = checkBoxDataPerPeriod.Checked;


            ControlValueChanged(sender, e);
         }
      }

      /// <summary>
      /// Wired to the ValueChanged event of textBoxChansToSucceed. In succeed mode it stores 1 -
      /// value, so an entry of 0.8 is stored as 0.2; any exception is caught and leaves the
      /// schedule and Dirty unchanged.
      /// </summary>
      private void textBoxChansToBeCancelled_ValueChanged(object sender, System.EventArgs e)
      {
         try
         {
            if(EnableEvents)
            {
               double value = Convert.ToDouble(textBoxChansToSucceed.Value);
               if(chansIs2Succeed)
               {
                  Schedule.ChansToCancelTurn = 1.0 - value;
               }
               else
               {
                  Schedule.ChansToCancelTurn = value;
               }
               ControlValueChanged(sender, null);
            }
         }
         catch
         {;}
      }

      /// <summary>
      /// The new row is printed with events off, because the cell handler writes into
      /// velocities[e.Row - 1], and the stored array has no slot for this row yet. SaveMethod2Data
      /// then rebuilds the array, including the new row, for the period shown by the checkbox mode.
      /// </summary>
      private void buttonAddMethod2_Click(object sender, System.EventArgs e)
      {
         int srcTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
         // Add a row
         Row row = netFlexGridMethod2Data.Rows.Add();
         EnableEvents = false;
         PrintMethod2(null, row);
         EnableEvents = true;
         SaveMethod2Data(checkBoxDataPerPeriod.Checked ? CurrentPeriod : Schedule[0]);
         int dstTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
         int heightDif = dstTop - srcTop;
         netFlexGridMethod2Data.SetMaximumSize(new Size(netFlexGridMethod2Data.Width, dstTop + 10));
         
         panelMethod2.Height += heightDif;
         netFlexGridMethod2Data.OnRowColChanged();
         this.Height += heightDif;
         // We changed the data
         Dirty = true;
      }

      /// <summary>
      /// The dialog defaults to No; the selected grid row is removed, and the array is rebuilt from
      /// the remaining rows for the target of the active mode.
      /// </summary>
      private void buttonDeleteMethod2_Click(object sender, System.EventArgs e)
      {
         if(MessageBox.Show("Do you want to delete the selected row?", "Delete row", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
         {         
            int srcTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;

            // Remove a row
            netFlexGridMethod2Data.Rows.Remove(netFlexGridMethod2Data.Row);
            SaveMethod2Data(checkBoxDataPerPeriod.Checked ? CurrentPeriod : Schedule[0]);

            int dstTop = netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
            int heightDif = dstTop - srcTop;
            netFlexGridMethod2Data.OnRowColChanged();

            panelMethod2.Height += heightDif;
            this.Height += heightDif;

            Dirty = true;
         }
      }

      /// <summary>
      /// The delete button works only on a data cell, not on the header row or the fixed column,
      /// which keeps Rows.Remove on an interval row.
      /// </summary>
      private void netFlexGridMethod2Data_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
      {
         if(netFlexGridMethod2Data.Row >= netFlexGridMethod2Data.Rows.Fixed && netFlexGridMethod2Data.Col >= netFlexGridMethod2Data.Cols.Fixed)
         {
            buttonDeleteMethod2.Enabled = true;
         }
         else
         {
            buttonDeleteMethod2.Enabled = false;
         }
      }

      /// <summary>
      /// A new period is appended and all periods are reprinted, which adds the grid row and moves
      /// the layout; any exception is caught and leaves Dirty unchanged.
      /// </summary>
      private void buttonAddPeriod_Click(object sender, System.EventArgs e)
      {
         try
         {
            TimeSchedulePeriod period = null;

            period = new TimeSchedulePeriod(false);
            Schedule.Add(period);
            PrintPeriods(Schedule.GetAllPeriods());
            Dirty = true;
         }
         catch
         {;}
      }

      private void buttonDeletePeriod_Click(object sender, System.EventArgs e)
      {
         try
         {
            // The grid row minus the single header row gives the schedule index, so grid row 2
            // removes the period at index 1.
            int index = netFlexGridPeriods.Row - 1;           
            Schedule.RemoveAt(index);
            PrintPeriods(Schedule.GetAllPeriods());
            Dirty = true;
         }
         catch
         {;}
      }

      /// <summary>
      /// Ignored during LoadData; otherwise the enable flag goes straight into the schedule.
      /// </summary>
      private void checkBoxEnable_CheckedChanged(object sender, System.EventArgs e)
      {
         if(EnableEvents)
         {
            Schedule.Enabled = checkBoxEnable.Checked;
            ControlValueChanged(sender, e);
         }
      }
      private void netFlexGridPeriods_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
      {
         if(EnableEvents)
         {
            if(e.Row >= netFlexGridPeriods.Rows.Fixed && e.Col >= netFlexGridPeriods.Cols.Fixed)
            {
               // The edit goes into the period kept in the row's UserData; column 3 is divided by
               // valueFactor, so the period keeps the unscaled value.
               TimeSchedulePeriod period = (TimeSchedulePeriod)netFlexGridPeriods.Rows[e.Row].UserData;
               switch(e.Col)
               {
                  case 0:
                     period.AlwaysRun = Convert.ToBoolean(netFlexGridPeriods[e.Row, e.Col]);
                     break;
                  case 1:
                     period.StartDate = Convert.ToDateTime(netFlexGridPeriods[e.Row, e.Col]);
                     break;
                  case 2:
                     period.EndDate = Convert.ToDateTime(netFlexGridPeriods[e.Row, e.Col]);
                     break;
                  case 3:
                     period.Value = Convert.ToDouble(netFlexGridPeriods[e.Row, e.Col])/valueFactor;
                     break;
               }
               Dirty = true;
            }
         }
      }

      private void netFlexGridMethod2Data_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
      {
         if(EnableEvents && e.Row >= netFlexGridMethod2Data.Rows.Fixed && e.Col >= netFlexGridMethod2Data.Cols.Fixed)
         {
            // Unlike SaveMethod2Data, this writes into the existing array in place: grid row r and
            // column c map to velocities[r - 1][c - 1], times 3600. An entered 0.5 in column 3
            // becomes 1800 in slot 2.
            double[][] velocities = null;
            if(checkBoxDataPerPeriod.Checked)
            {
               velocities = CurrentPeriod.Method2IntervalData;
            }
            else
            {
               velocities = Schedule[0].Method2IntervalData;
            }
            switch(e.Col)
            {
               case 1:
                  velocities[e.Row-1][0] = Convert.ToDouble(netFlexGridMethod2Data[e.Row, e.Col])*3600.0;
                  break;
               case 2:
                  velocities[e.Row-1][1] = Convert.ToDouble(netFlexGridMethod2Data[e.Row, e.Col])*3600.0;
                  break;
               case 3:
                  velocities[e.Row-1][2] = Convert.ToDouble(netFlexGridMethod2Data[e.Row, e.Col])*3600.0;
                  break;
               case 4:
                  velocities[e.Row-1][3] = Convert.ToDouble(netFlexGridMethod2Data[e.Row, e.Col])*3600.0;
                  break;
            }
            Dirty = true;
         }
      }
      #endregion
   }
}
