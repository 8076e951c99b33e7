/*
 * Shows one grid row per simulation run, with a name, a status and a simulation time, plus a left
 * toolbar button that toggles a log window. Each row's UserData holds a SimulationStatusInfo keyed
 * by the simulation GUID, and every method finds its row by scanning the rows below the fixed
 * header for that GUID. AddSimulation creates or refreshes a row. SimulationStatusChanged rewrites
 * the status and, on Finished, shows elapsed days and makes the row deletable. AddLogEntry stores
 * entries per simulation and recolors the row by the worst severity seen. Mouse clicks on columns
 * 0 and 1 delete a finished row or show its info text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using log4net;
using MineSimulator.Forms;
using NETFlexGrid;
using SimDataStorage;

namespace MineSimulator
{
    public class SimulationStatusControl : UserControl
    {
        /// <summary>
        /// Per-row state kept in the grid row's UserData. The scans cast UserData and read GUID
        /// without a null check, so every data row must carry one of these objects.
        /// </summary>
        class SimulationStatusInfo
        {
            public System.Guid GUID;
            public string Info;
            public bool Finished;
            public DateTime SimulationStartDate;
            public SyvoLia.Baseclasses.LogList Log;
            /// <summary>
            /// Stays at the enum's default value until AddLogEntry raises it. It only ever
            /// increases because AddLogEntry compares with &lt;, so it relies on the enum's numeric
            /// order from Info up to Error.
            /// </summary>
            public SyvoLia.Baseclasses.MessageTypeEnum MostSevereLogEntryType;
            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="gd">GUID of simulation</param>
            /// <param name="info">Info string</param>
            /// <param name="simStartDate">Simulation start date</param>
            public SimulationStatusInfo(Guid gd, string info, DateTime simStartDate)
            {
                GUID = gd;
                Info = info;
                SimulationStartDate = simStartDate;
            }

            /// <summary>
            /// Returns the background color of the row belonging to the status info
            /// </summary>
            public Color RowColor
            {
                // Picks a lighter shade while the run is active and a stronger one once Finished
                // is set. For example, Warning gives Orange while running and OrangeRed after
                // finishing. A severity outside the three cases keeps White.
                get
                {
                    Color rowColor = Color.White;
                    switch (MostSevereLogEntryType)
                    {
                        case SyvoLia.Baseclasses.MessageTypeEnum.Info:
                            rowColor = Finished == true ? Color.Green : Color.White;
                            break;
                        case SyvoLia.Baseclasses.MessageTypeEnum.Warning:
                            rowColor = Finished == true ? Color.OrangeRed : Color.Orange;
                            break;
                        case SyvoLia.Baseclasses.MessageTypeEnum.Error:
                            rowColor = Finished == true ? Color.Red : Color.LightCoral;
                            break;
                    }
                    return rowColor;
                }
            }
        }

        /// <summary>
        /// Stays null until the toolbar command first runs. It is reset to null when the window
        /// closes, so the next click builds a new one.
        /// </summary>
        LogWindow logWindow;

        private System.ComponentModel.IContainer components;
        private NETFlexGrid.NETFlexGrid netFlexGridSimulations;
        private System.Windows.Forms.ImageList imageList1;
        private C1.Win.C1Command.C1ToolBar c1ToolBarControls;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1Command c1CommandLogWindows;
        private C1.Win.C1Command.C1Command c1CommandLogWindow;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkLogWindow;

        /// <summary>
        /// Taken by the row scans in AddSimulation and SimulationStatusChanged. AddLogEntry,
        /// FindSimulation and the UI handlers run without it.
        /// </summary>
        object LockObject = new object();

        /// <summary>
        /// Used only for the finished-status message, and only when the DebugLevel bit with value 2
        /// is set.
        /// </summary>
        log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(SimulationStatusControl));

        public SimulationStatusControl()
        {

            InitializeComponent();
            
        }
        /// <summary>
        /// Adds a new simulation into the grid
        /// </summary>
        /// <param name="simulationId">GUID of simulation</param>
        /// <param name="simulationName">Name of simulation</param>
        /// <param name="simulationStartDate">Date/time of simulation start</param>
        public void AddSimulation(Guid simulationID, string simulationName, DateTime simulationStartDate)
        {
            Row row = null;
            bool found = false;
            SimulationStatusInfo info = null;
            //search row of simulation
            lock (LockObject)
            {
                // Rows below Rows.Fixed are header rows that carry no SimulationStatusInfo, so the
                // scan starts after them.
                for (int row_i = netFlexGridSimulations.Rows.Fixed; row_i < netFlexGridSimulations.Rows.Count; row_i++)
                {
                    info = (SimulationStatusInfo)netFlexGridSimulations.Rows[row_i].UserData;
                    if (info.GUID.Equals(simulationID))
                    {
                        found = true;
                        // A GUID that is already present keeps its row, name and status; only its
                        // start date is replaced. Adding the same simulation twice therefore never
                        // duplicates a row.
                        info.SimulationStartDate = simulationStartDate;
                        break;
                    }
                }
                if (!found)
                {
                    //if the simulation does not exist yet the add a new row to the grid and setup it's contents
                    row = netFlexGridSimulations.Rows.Add();
                    // Info starts null, so clicking column 1 does nothing until a finished status
                    // supplies info text.
                    row.UserData = new SimulationStatusInfo(simulationID, null, simulationStartDate);
                    row["Name"] = simulationName;
                    // Falls back to the Busy enum name when no resource manager exists. Otherwise
                    // the text comes from the resource key "ClientState_Busy".
                    string statusText = SyvoLia.Baseclasses.SimulationStateEnum.Busy.ToString();
                    if (MainForm.rm != null)
                        statusText = MainForm.rm.GetString(string.Format("ClientState_{0}", ClientStatusEnum.Busy));
                    row["Status"] = statusText;
                }
            }
        }
        /// <summary>
        /// Updates the status  of a simulation in the grid
        /// </summary>
        /// <param name="simulationId">GUID of simulation</param>
        /// <param name="status">new status</param>
        /// <param name="simulationTime">Date/time of current simulation time</param>
        /// <param name="info">Info string (optional)</param>
        /// <param name="extra">Additional info</param>
        public void SimulationStatusChanged(Guid simulationID, ClientStatusEnum status, DateTime simulationTime, String info, string extra)
        {
            Row row = null;
            SimulationStatusInfo simulationInfo = null;
            //search row of simulation
            lock (LockObject)
            {
                for (int row_i = netFlexGridSimulations.Rows.Fixed; row_i < netFlexGridSimulations.Rows.Count; row_i++)
                {
                    simulationInfo = (SimulationStatusInfo)netFlexGridSimulations.Rows[row_i].UserData;
                    if (simulationInfo.GUID.Equals(simulationID))
                    {
                        if (status == ClientStatusEnum.Finished)
                        {
                            //the simulation is finished
                            if (Logger != null && MainForm.DebugLevel != 0 && ((int)MainForm.DebugLevel & 2) != 0)
                                Logger.InfoFormat("simulation status finished for simulation {0}", simulationID);

                            // The delete icon only marks the cell; MouseUp removes a row only
                            // after Finished has been set further down.
                            netFlexGridSimulations.SetCellImage(row_i, 0, imageList1.Images[1]); //the image belonging to the "Delete" column
                            string statusText = null;
                            
                            if (string.IsNullOrEmpty(statusText))
                            {
                                // Example: simulationTime lies 60 hours after the start date, so
                                // TotalDays is 2.5. With extra "12s" the status reads "Simulation
                                // finished. Time:2.5 days (runtime:12s)". The #0.## format keeps
                                // at most two decimals.
                                string info2 = extra == null ? null : string.Format("(runtime:{0})", extra);
                                statusText = string.Format("Simulation finished. Time:{0:#0.##} days {1}",( simulationTime - simulationInfo.SimulationStartDate).TotalDays, info2);
                            }
                            netFlexGridSimulations.Rows[row_i]["Status"] = statusText;
                            
                            // The info text is stored only when it is non-empty, and only on
                            // finish. It is what the column-1 click later shows.
                            if (!string.IsNullOrEmpty(info))
                            {
                                //store the info string and show the info image, so that it can be displayed by clicking the "Info" column
                                simulationInfo.Info = info;
                                netFlexGridSimulations.SetCellImage(row_i, 1, imageList1.Images[0]); //the image belonging to the "Info" column
                            }
                            // DateTime.MinValue means no time was supplied, so the SimulationTime
                            // cell keeps its last value.
                            if (simulationTime != DateTime.MinValue)
                            {
                                //update the simulation time
                                netFlexGridSimulations.Rows[row_i]["SimulationTime"] = simulationTime;
                            }
                            // Finished must be set before RowColor is read so the finished palette
                            // is used. It also enables deletion through column 0.
                            simulationInfo.Finished = true;
                            //change row color according the severity of the most severe log entry
                            SetRowColor(netFlexGridSimulations.Rows[row_i], simulationInfo.RowColor);
                            break;
                        }
                        // For a status other than Finished, only the status text and the optional
                        // time change. The resource string "ClientState_<status>" is used when
                        // available, otherwise the enum name.
                        row = netFlexGridSimulations.Rows[row_i];
                        string statusString = null;
                        if (MainForm.rm != null)
                            statusString = MainForm.rm.GetString(string.Format("ClientState_{0}", status));
                        if (string.IsNullOrEmpty(statusString))
                            statusString = status.ToString();
                        row["Status"] = statusString;
                        if (simulationTime != DateTime.MinValue)
                            row["SimulationTime"] = simulationTime;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a log entry to a simulation to be displayed in the log window. The row color of the simulation
        /// in the grid changes according to the severity of the most severe log entry
        /// </summary>
        /// <param name="simulationId">GUID of simulation</param>
        /// <param name="simTime">Simulation time where the log entry occured. Minutes since start data</param>
        /// <param name="eventType">Severety of the log entryy</param>
        /// <param name="message">Message string</param>
        public void AddLogEntry(Guid simulationID, double simTime, SyvoLia.Baseclasses.MessageTypeEnum eventType, string message)
        {
            Row row = null;
            // An unknown GUID returns null, and the entry is then dropped without error.
            SimulationStatusInfo simulationInfo = FindSimulation(simulationID, out row);
            if (simulationInfo != null)
            {
                SyvoLia.Baseclasses.LogEntry logEntry = new SyvoLia.Baseclasses.LogEntry(simTime, eventType, message);
                // The list is created on the first entry, with its origin date copied from the
                // start date known at that moment. A later AddSimulation that changes the start
                // date does not update it.
                if (simulationInfo.Log == null)
                {
                    simulationInfo.Log = new SyvoLia.Baseclasses.LogList();
                    simulationInfo.Log.OriginDate = simulationInfo.SimulationStartDate;
                }
                // The row is recolored only when severity rises. Warning followed by Info keeps
                // the Warning color, but every entry is still added to the list.
                if (simulationInfo.MostSevereLogEntryType < eventType)
                {
                    //store the severity of the most severe log in the simulation
                    simulationInfo.MostSevereLogEntryType = eventType;
                    //change grid color according the severity of log
                    SetRowColor(row, simulationInfo.RowColor);
                }
                //and store the log entries in a list
                simulationInfo.Log.AddEntry(logEntry);
            }

        }
        /// <summary>
        /// Finds a simulation with a specific GUID in the grid
        /// </summary>
        /// <param name="simulationId">GUID of simulation</param>
        /// <param name="row">returns row in grid. null of simulation not found.</param>
        /// <returns>SimulationStatusInfo object. Null of threre is no simulation with the specified GUID</returns>
        private SimulationStatusInfo FindSimulation(Guid simulationId, out Row row)
        {
            SimulationStatusInfo simulationInfo = null;
            row = null;
            // Returns the first row whose GUID matches, together with that row through the out
            // parameter.
            for (int row_i = netFlexGridSimulations.Rows.Fixed; row_i < netFlexGridSimulations.Rows.Count; row_i++)
            {
                simulationInfo = (SimulationStatusInfo)netFlexGridSimulations.Rows[row_i].UserData;
                if (simulationInfo.GUID.Equals(simulationId))
                {
                    row = netFlexGridSimulations.Rows[row_i];
                    return simulationInfo;
                }

            }
            return null;
        }
        /// <summary>
        /// Sets the background color of a row in grid
        /// </summary>
        /// <param name="row">Grid row</param>
        /// <param name="c">Color</param>
        private void SetRowColor(Row row, Color c)
        {
            // StyleNew gives the row its own style, so changing BackColor affects only this row
            // and not the grid's shared styles.
            row.StyleNew.BackColor = c;

        }

        private void SimulationStatusControl_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Event handler for mouse click on grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void netFlexGridSimulations_MouseUp(object sender, MouseEventArgs e)
        {
            int colNum = netFlexGridSimulations.MouseCol;
            int rowNum = netFlexGridSimulations.MouseRow;
            // MouseRow is -1 or a header index when the click misses the data rows, so this range
            // check excludes those clicks before UserData is read.
            if (rowNum >= netFlexGridSimulations.Rows.Fixed && rowNum < netFlexGridSimulations.Rows.Count)
            {
                SimulationStatusInfo info = (SimulationStatusInfo)netFlexGridSimulations.Rows[rowNum].UserData;
                // Column 0 deletes a row only once it is finished. Column 1 opens a message box
                // only when info text is stored.
                if (colNum == 0 && info.Finished)
                    netFlexGridSimulations.Rows.Remove(rowNum); //remove simulation from grid if it has been clicked in the "Delete" column
                else if (colNum == 1 && !string.IsNullOrEmpty(info.Info))
                    MessageBox.Show(info.Info); //display the info string in a message box
            }
        }

        private void logWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            logWindow = null;
        }

        private void c1CommandLogWindow_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // A second click on a visible window only hides it and keeps the instance for reuse. A
            // null or hidden window falls through and is shown again.
            if (logWindow != null && logWindow.Visible) 
            { 
                logWindow.Hide();
                return;
            }
            if (logWindow == null)
            {
                logWindow = new LogWindow();
                logWindow.FormClosed += logWindow_FormClosed;
            }
            // The window is shown with this control as its owner.
            logWindow.Show(this);

            // The log comes from the grid's current selected row, not the clicked cell. Log can
            // still be null when that simulation has no entries yet.
            if (netFlexGridSimulations.Row >= netFlexGridSimulations.Rows.Fixed && netFlexGridSimulations.Row < netFlexGridSimulations.Rows.Count)
            {
                //if a simulation is selected in the grid then display its log
                SimulationStatusInfo simulationInfo = (SimulationStatusInfo)netFlexGridSimulations.Rows[netFlexGridSimulations.Row].UserData;
                logWindow.FillEvents(simulationInfo.Log);
            }
            else
                logWindow.FillEvents(null); //clear the log window
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns imageList1, so disposing it releases the images too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the designer layout. The grid starts with one row, the fixed header, and takes
        /// its column layout and styles from resources. Image index 0 is the info icon and index 1
        /// the delete icon, matching the SetCellImage calls. The vertical toolbar docked left holds
        /// one link to c1CommandLogWindow, whose CheckAutoToggle flips its checked state on each
        /// click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimulationStatusControl));
            this.netFlexGridSimulations = new NETFlexGrid.NETFlexGrid();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.c1ToolBarControls = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1CommandLogWindows = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkLogWindow = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLogWindow = new C1.Win.C1Command.C1Command();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridSimulations
            // 
            this.netFlexGridSimulations.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridSimulations.AllowEditing = false;
            this.netFlexGridSimulations.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridSimulations.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridSimulations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridSimulations.AutoAdjustSize = false;
            this.netFlexGridSimulations.AutoClipboard = true;
            this.netFlexGridSimulations.ColumnInfo = resources.GetString("netFlexGridSimulations.ColumnInfo");
            this.netFlexGridSimulations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.netFlexGridSimulations.EnableContextMenu = true;
            this.netFlexGridSimulations.ExtendLastCol = true;
            this.netFlexGridSimulations.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.netFlexGridSimulations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridSimulations.Location = new System.Drawing.Point(48, 0);
            this.netFlexGridSimulations.Name = "netFlexGridSimulations";
            this.netFlexGridSimulations.Rows.Count = 1;
            this.netFlexGridSimulations.Rows.DefaultSize = 20;
            this.netFlexGridSimulations.Size = new System.Drawing.Size(450, 209);
            this.netFlexGridSimulations.StyleInfo = resources.GetString("netFlexGridSimulations.StyleInfo");
            this.netFlexGridSimulations.TabIndex = 1;
            this.netFlexGridSimulations.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridSimulations_MouseUp);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "info.png");
            this.imageList1.Images.SetKeyName(1, "deleteico.png");
            // 
            // c1ToolBarControls
            // 
            this.c1ToolBarControls.AccessibleName = "Tool Bar";
            this.c1ToolBarControls.AutoSize = false;
            this.c1ToolBarControls.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarControls.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkLogWindow});
            this.c1ToolBarControls.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1ToolBarControls.Horizontal = false;
            this.c1ToolBarControls.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBarControls.MinButtonSize = 48;
            this.c1ToolBarControls.Movable = false;
            this.c1ToolBarControls.Name = "c1ToolBarControls";
            this.c1ToolBarControls.Size = new System.Drawing.Size(48, 209);
            this.c1ToolBarControls.Text = "c1ToolBar1";
            this.c1ToolBarControls.VisualStyleBase = C1.Win.C1Command.VisualStyle.WindowsXP;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1CommandLogWindows);
            this.c1CommandHolder1.Commands.Add(this.c1CommandLogWindow);
            this.c1CommandHolder1.Owner = this;
            // 
            // c1CommandLogWindows
            // 
            this.c1CommandLogWindows.Image = MineSim.Document;
            this.c1CommandLogWindows.Name = "c1CommandLogWindows";
            this.c1CommandLogWindows.ShortcutText = "";
            this.c1CommandLogWindows.Text = "Log window";
            // 
            // c1CommandLinkLogWindow
            // 
            this.c1CommandLinkLogWindow.Command = this.c1CommandLogWindow;
            // 
            // c1CommandLogWindow
            // 
            this.c1CommandLogWindow.CheckAutoToggle = true;
            this.c1CommandLogWindow.Image = MineSim.Document;
            this.c1CommandLogWindow.Name = "c1CommandLogWindow";
            this.c1CommandLogWindow.ShortcutText = "";
            this.c1CommandLogWindow.Text = "Log window";
            this.c1CommandLogWindow.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandLogWindow_Click);
            // 
            // SimulationStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.netFlexGridSimulations);
            this.Controls.Add(this.c1ToolBarControls);
            this.Name = "SimulationStatusControl";
            this.Size = new System.Drawing.Size(498, 209);
            this.Load += new System.EventHandler(this.SimulationStatusControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
