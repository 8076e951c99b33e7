/*
 * Shows and edits production activity times for vehicles, with one collapsible header and one
 * hosted activity editor per activity in a C1InputPanel. ShowActivityTimes records an activity in
 * the Activities list and, once loading is complete, AddActivityControls builds its header and
 * editor, both tagged with the same ActivityTypeInfoForPresentation. Activities are matched
 * everywhere by activity type and type ID through those tags. SaveData pushes each dirty editor
 * into the work copy vehicle, then copies flagged activities into the real vehicle or vehicles. An
 * ActivityPrintStatus object kept in each activity's UserData links these steps by recording
 * whether its controls exist and whether it was edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MineSimulator.Controls;
using SyvoLia.Baseclasses;
using C1.Win.C1InputPanel;
using C1.Win.C1Command;

namespace MineSimulator.Vehicle_Property_controls
{
    public class VehicleActivityTimesProductionPropertyControl : VehiclePropertyPageBaseControl
    {
        private IContainer components;
        private Panel panelMain;
        private C1CommandHolder c1CommandHolder1;
        private C1InputPanel c1InputPanelTimes;
        private InputGroupHeader inputGroupHeader1;
        private GridHost gridHost1;
        private InputGroupHeader inputGroupHeader2;

        /// <summary>
        /// Activities currently shown on this page; ShowActivityTimes adds at most one entry per
        /// activity type and type ID, and CopyValues walks this list to find edited entries.
        /// </summary>
        private List<ActivityTypeInfoForPresentation> Activities = new List<ActivityTypeInfoForPresentation> ();

        public VehicleActivityTimesProductionPropertyControl ()
        {
            InitializeComponent ();
        }

        public VehicleActivityTimesProductionPropertyControl ( string tabName ) : base ( tabName )
        {
            // PageType is set before the designer code runs, so it is already in place while the
            // child controls are being built.
            this.PageType = PageTypeEnum.ActivityTimesProduction;
            InitializeComponent ();
        }

        /// <summary>
        /// Suspends redraw and layout of the panel and every activity host; AddActivityControls
        /// checks updateInProgress so that hosts created during an update also start suspended and
        /// are resumed by EndUpdate.
        /// </summary>
        public override void BeginUpdate ()
        {
            base.BeginUpdate ();
            this.c1InputPanelTimes.BeginUpdate ();
            this.c1InputPanelTimes.SuspendLayout ();
            foreach ( InputComponent item in this.c1InputPanelTimes.Items )
            {
                if ( item is ActivityInfoControlHost )
                {
                    ( (ActivityInfoControlHost) item ).BeginUpdate ();
                }
            }
        }

        public override void EndUpdate ()
        {
            base.EndUpdate ();
            this.c1InputPanelTimes.EndUpdate ();
            this.c1InputPanelTimes.ResumeLayout ();
            foreach ( InputComponent item in this.c1InputPanelTimes.Items )
            {
                if ( item is ActivityInfoControlHost )
                {
                    ( (ActivityInfoControlHost) item ).EndUpdate ();
                }
            }

            // Passing true also invalidates every child control, so all hosts repaint together
            // after the batch of changes.
            this.Invalidate ( true );
        }

        public override void PrintData ()
        {
            // Events are switched off while the tags are reset so that handlers gated by
            // EnableEvents do not react to the reset.
            EnableEvents = false;

            ResetTAG ( Controls );

            EnableEvents = true;
        }

        /// <summary>
        /// Writes edited activity values back to the vehicles; nothing is saved until LoadComplete
        /// is set.
        /// </summary>
        public override void SaveData ()
        {
            base.SaveData ();

            if ( this.LoadComplete )
            {
                ActivityTimesControl tc = null;
                ActivityTypeInfoForPresentation ati = null;

                foreach ( InputComponent item in this.c1InputPanelTimes.Items )
                {
                    if ( item is ActivityInfoControlHost )
                    {
                        tc = ( ( (ActivityInfoControlHost) item ).TheActivityControl );

                        // Only editors that report changes are saved, so untouched activities are
                        // never copied into any vehicle.
                        if ( tc.Dirty )
                        {
                            ati = (ActivityTypeInfoForPresentation) item.Tag;

                            // Marking the status dirty is what makes CopyValues include this
                            // activity in the copy that follows.
                            if ( ati != null && ati.UserData != null )
                            {
                                ((ActivityPrintStatus) ati.UserData).Dirty = true;
                            }

                            if ( HostControl.Vehicles.Count > 1 )
                            {
                                // for multiple vehicles we need to collect all changes done by the user and then save 
                                // it to the corresponding vehicles
                                string errorMessage;
                                ( (ActivityInfoControlHost) item ).TheActivityControl.SaveData ( out errorMessage );
                                
                                MineVehicle veh = null;

                                for ( int i = 0; i < HostControl.Vehicles.Count; i++ )
                                {
                                    veh = HostControl.Vehicles [ i ];

                                    // A vehicle receives the values only if it has the same Type
                                    // as the work copy and allows this activity; for example, with
                                    // three selected vehicles of which two share that type and
                                    // allow the activity, CopyValues runs for those two only.
                                    if ( HostControl.WorkCopyVehicle.Type == veh.Type && veh.ActivityInfoList.IsActivityAllowed ( ati.ActivityCategory, ati.ActivityType, ati.ActivityTypeID ) )
                                    {
                                        CopyValues ( HostControl.WorkCopyVehicle, veh );
                                    }
                                }
                            }
                            else
                            {
                                string errorMessage;
                                ( (ActivityInfoControlHost) item ).TheActivityControl.SaveData ( out errorMessage );
                                // With a single vehicle the values go straight to the first entry
                                // in Vehicles, without the type and allowance checks.
                                CopyValues ( HostControl.WorkCopyVehicle, HostControl.Vehicles [ 0 ] );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items and hosted controls are removed before the list is emptied; afterwards
        /// ShowActivityTimes fetches activity times from the work copy vehicle again.
        /// </summary>
        public override void Clear ()
        {
            this.c1InputPanelTimes.Items.Clear ();
            this.c1InputPanelTimes.Controls.Clear ();
            this.Activities.Clear ();
            base.Clear ();
        }

        public void ShowActivityTimes ( ActivityCategoryEnum actCategory, ActivityTypeEnum actType, Guid typeID, ValueBasisEnum valueBasis, string activityName )
        {
            // The lookup ignores the category, so the same activity type and type ID passed with a
            // different category still counts as already shown.
            ActivityTypeInfoForPresentation ati = this.Activities.Find ( 
                                                        delegate( ActivityTypeInfoForPresentation a )
                                                        { 
                                                            return a.ActivityType  == actType && a.ActivityTypeID == typeID; 
                                                        } );
            
            if ( ati == null )
            {
                // activity times are added to an activity type 
                ati = HostControl.WorkCopyVehicle.GetActivityTimes ( actCategory, actType, typeID );
                ati.ActivityName = activityName;
                this.Activities.Add ( ati );

                // Before loading completes the activity is only recorded in the list, and no
                // header or editor is built here.
                if ( this.LoadComplete && HostControl.WorkCopyVehicle != null )
                {
                    AddActivityControls ( HostControl.WorkCopyVehicle, ati );
                }
            }
        }

        /// <summary>
        /// Removes an activity from the list and takes its header and editor out of the panel;
        /// nothing happens if no entry matches the type and ID.
        /// </summary>
        public void RemoveActivityTimes ( ActivityTypeEnum actType, Guid typeID )
        {
            ActivityTypeInfoForPresentation ati = null;

            int index = this.Activities.FindIndex (
                                                        delegate( ActivityTypeInfoForPresentation a )
                                                        {
                                                            return a.ActivityType == actType && a.ActivityTypeID == typeID;
                                                        } );
            // The panel is searched only after a list entry was found and removed.
            if ( index >= 0 )
            {
                // remove from list
                this.Activities.RemoveAt ( index );

                // remove from panel
                List<InputComponent> itemsToRemove = new List<InputComponent> ();
                foreach ( InputComponent item in this.c1InputPanelTimes.Items )
                {
                    // Items from the designer have no Tag, so this check keeps them from being
                    // cast and removed.
                    if ( item.Tag != null )
                    {
                        ati = (ActivityTypeInfoForPresentation) item.Tag; 
                        if ( ati.ActivityType == actType && ati.ActivityTypeID == typeID )
                        {
                            itemsToRemove.Add ( item );
                        }
                    }
                }

                // Matches are removed in a second pass, after the enumeration of Items has ended,
                // rather than while it is running.
                for ( int i = 0; i < itemsToRemove.Count; i++ )
                {
                    this.c1InputPanelTimes.Items.Remove ( itemsToRemove [ i ] );
                    if ( itemsToRemove [ i ] is InputGroupHeader )
                    {
                        ( (InputGroupHeader) itemsToRemove [ i ] ).CollapsedChanged += new EventHandler ( header_CollapsedChanged );
                    }
                    if ( itemsToRemove [ i ] is ActivityInfoControlHost )
                    {
                        // The editor control sits in the panel's Controls collection apart from
                        // its InputComponent, so it has to be removed there as well.
                        this.c1InputPanelTimes.Controls.Remove ( ( (ActivityInfoControlHost) itemsToRemove [ i ] ).TheActivityControl );
                    }
                }
            }
        }

        private void SetHeight ()
        {
        }

        /// <summary>
        /// For every activity flagged dirty, looks up the destination vehicle's production times
        /// with the same type and ID and copies the shown values onto them.
        /// </summary>
        private void CopyValues ( MineVehicle source, MineVehicle dest )
        {
            ActivityTypeInfoForPresentation destActTimes = null;

            for ( int i = 0; i < this.Activities.Count; i++ )
            {
                if ( this.Activities [ i ].UserData != null && ((ActivityPrintStatus) this.Activities [ i ].UserData).Dirty )
                {
                    // The category is always Production here, whatever category was passed to
                    // ShowActivityTimes.
                    destActTimes = dest.GetActivityTimes ( ActivityCategoryEnum.Production, this.Activities [ i ].ActivityType, this.Activities [ i ].ActivityTypeID );

                    // Destinations that have no matching activity times are skipped.
                    if ( destActTimes != null )
                    {
                        this.Activities [ i ].CopyProperties ( destActTimes );
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header and editor pair for one activity and loads its data into the editor.
        /// </summary>
        private void AddActivityControls ( MineVehicle veh, ActivityTypeInfoForPresentation actInfo )
        {
            // The Added flag stops a second header and editor pair from being built for the same
            // activity object.
            if ( actInfo.UserData != null && ((ActivityPrintStatus) actInfo.UserData).Added )
            {
                return;
            }

            // Events stay off until LoadData has filled the editor, so loading values does not run
            // handlers gated by EnableEvents.
            this.EnableEvents = false;

            // header first
            InputGroupHeader header = null;

            header = new InputGroupHeader ();
            // Both header and editor carry the same activity object as Tag, which is how SaveData,
            // RemoveActivityTimes and the collapse handler find the items that belong together.
            header.Tag = actInfo;
            if ( actInfo.UserData == null )
            {
                actInfo.UserData = new ActivityPrintStatus ();
            }
            ((ActivityPrintStatus) actInfo.UserData).Added = true;
            header.Text = actInfo.ActivityName;
            header.Collapsible = true;

            // Collapsing or expanding this header detaches or resizes the editor for the same
            // activity.
            header.CollapsedChanged += new EventHandler ( header_CollapsedChanged );

            this.c1InputPanelTimes.Items.Add ( header );

            // now the control
            ActivityInfoControlHost ctrl = null;

            ctrl = new ActivityInfoControlHost ();

            if ( this.updateInProgress )
            {
                ctrl.BeginUpdate ();
            }

            ctrl.Tag = actInfo;
            // The editor is added right after its header, so each activity appears as a header
            // followed by its editor.
            this.c1InputPanelTimes.Items.Add ( ctrl );

            ctrl.TheActivityControl.LoadData ( HostControl.ModelData, veh, actInfo );

            EnableEvents = true;
        }

        /// <summary>
        /// True as soon as any activity editor reports changes; otherwise the base page decides.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                foreach ( InputComponent item in this.c1InputPanelTimes.Items )
                {
                    if ( item is ActivityInfoControlHost && ( (ActivityInfoControlHost) item ).Dirty )
                    {
                        return true;
                    }
                }
                return base.Dirty;
            }
        }

        private void VehicleGeneralPropertyControl_Resize ( object sender, EventArgs e )
        {

        }

        /// <summary>
        /// Runs when an activity header is collapsed or expanded and applies the change to every
        /// editor with the same activity type and type ID.
        /// </summary>
        private void header_CollapsedChanged ( object sender, EventArgs e )
        {
            InputGroupHeader header = (InputGroupHeader) sender;

            if ( header.Tag != null )
            {
                ActivityTypeInfoForPresentation type = null;
                type = (ActivityTypeInfoForPresentation) header.Tag;
                ActivityTypeInfoForPresentation inputType = null;

                if ( header.Collapsed )
                {
                    foreach ( InputComponent item in this.c1InputPanelTimes.Items )
                    {
                        if ( item is ActivityInfoControlHost && item.Tag != null )
                        {
                            inputType = (ActivityTypeInfoForPresentation) item.Tag;
                            if ( inputType.ActivityType == type.ActivityType && inputType.ActivityTypeID == type.ActivityTypeID )
                            {
                                // On collapse the editor control leaves the panel's Controls
                                // collection, while its host item stays in Items.
                                this.c1InputPanelTimes.Controls.Remove ( ((ActivityInfoControlHost) item).TheActivityControl );
                            }
                        }
                    }
                }
                else
                {
                    // On expand each matching host recomputes its size.
                    foreach ( InputComponent item in this.c1InputPanelTimes.Items )
                    {
                        if ( item is ActivityInfoControlHost && item.Tag != null )
                        {
                            inputType = (ActivityTypeInfoForPresentation) item.Tag;
                            if ( inputType.ActivityType == type.ActivityType && inputType.ActivityTypeID == type.ActivityTypeID )
                            {
                                ( (ActivityInfoControlHost) item ).ReadjustSize ();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container when disposing, then lets the base control
        /// release its own resources.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose ();
            }
            base.Dispose ( disposing );
        }

        /// <summary>
        /// Designer layout: the panel fills a docked host panel and starts with two group headers
        /// and a grid host, which carry no Tag and so are passed over by the tag-based searches.
        /// </summary>
        private void InitializeComponent ()
        {
            this.panelMain = new Panel ();
            this.c1InputPanelTimes = new C1InputPanel ();
            this.inputGroupHeader1 = new InputGroupHeader ();
            this.gridHost1 = new GridHost ();
            this.inputGroupHeader2 = new InputGroupHeader ();
            this.c1CommandHolder1 = new C1CommandHolder ();
            this.panelMain.SuspendLayout ();
            ( (ISupportInitialize) this.c1InputPanelTimes ).BeginInit ();
            ( (ISupportInitialize) this.c1CommandHolder1 ).BeginInit ();
            this.SuspendLayout ();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add ( this.c1InputPanelTimes );
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point ( 0, 0 );
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size ( 496, 244 );
            this.panelMain.TabIndex = 11;
            // 
            // c1InputPanelTimes
            // 
            this.c1InputPanelTimes.Dock = DockStyle.Fill;
            this.c1InputPanelTimes.Font = new Font ( "Segoe UI", 9F );
            this.c1InputPanelTimes.Items.Add ( this.inputGroupHeader1 );
            this.c1InputPanelTimes.Items.Add ( this.gridHost1 );
            this.c1InputPanelTimes.Items.Add ( this.inputGroupHeader2 );
            this.c1InputPanelTimes.Location = new Point ( 0, 0 );
            this.c1InputPanelTimes.Name = "c1InputPanelTimes";
            this.c1InputPanelTimes.Size = new Size ( 496, 244 );
            this.c1InputPanelTimes.TabIndex = 3;
            this.c1InputPanelTimes.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Windows7;
            // 
            // inputGroupHeader1
            // 
            this.inputGroupHeader1.Name = "inputGroupHeader1";
            this.inputGroupHeader1.Text = "Group";
            // 
            // gridHost1
            // 
            this.gridHost1.BackColor = Color.Yellow;
            this.gridHost1.ElementHeight = 26;
            this.gridHost1.ElementWidth = 35;
            this.gridHost1.Font = new Font ( "Segoe UI", 9F );
            this.gridHost1.ForeColor = SystemColors.WindowText;
            this.gridHost1.Name = "gridHost1";
            // 
            // inputGroupHeader2
            // 
            this.inputGroupHeader2.Name = "inputGroupHeader2";
            this.inputGroupHeader2.Text = "Group2";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // VehicleActivityTimesProductionPropertyControl
            // 
            this.AutoScaleDimensions = new SizeF ( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add ( this.panelMain );
            this.Name = "VehicleActivityTimesProductionPropertyControl";
            this.Size = new Size ( 496, 244 );
            // The resize handler is empty, so resizing does nothing beyond the default layout.
            this.Resize += new EventHandler ( this.VehicleGeneralPropertyControl_Resize );
            this.panelMain.ResumeLayout ( false );
            ( (ISupportInitialize) this.c1InputPanelTimes ).EndInit ();
            ( (ISupportInitialize) this.c1CommandHolder1 ).EndInit ();
            this.ResumeLayout ( false );
        }

        /// <summary>
        /// Holds a DistributionInfo together with its list, a face profile and a flag set from the
        /// createdNow argument.
        /// </summary>
        private struct ActivityTimesRowInfo
        {
            public DistributionInfo DI;
            public DistributionInfoList List;
            public FaceProfile Face;
            public bool CreatedNow;

            public ActivityTimesRowInfo ( DistributionInfo di, FaceProfile face, DistributionInfoList list, bool createdNow )
            {
                DI = di;
                List = list;
                Face = face;
                CreatedNow = createdNow;
            }
        }

        /// <summary>
        /// Kept in an activity's UserData: Added is set once AddActivityControls has built its
        /// controls, and Dirty is set by SaveData when its editor changed, which makes CopyValues
        /// copy that activity.
        /// </summary>
        private class ActivityPrintStatus
        {
            public bool Added;
            public bool Dirty;

            public ActivityPrintStatus ()
            {
            }
        }
    }
}
