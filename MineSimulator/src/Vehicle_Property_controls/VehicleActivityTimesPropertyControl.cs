/*
 * Shows and edits per-activity time settings for the selected vehicles, using one collapsible
 * header and one ActivityInfoControlHost per activity inside c1InputPanelTimes. ShowActivityTimes
 * fetches an activity's times from the host's work-copy vehicle and caches them in Activities.
 * Once LoadComplete is set, it builds the controls through AddActivityControls, and
 * RemoveActivityTimes takes both away again. The header and host share one
 * ActivityTypeInfoForPresentation as Tag, whose UserData holds an ActivityPrintStatus. SaveData
 * writes dirty hosts back to the work copy and copies the result onto the real vehicles, while
 * BeginUpdate and EndUpdate bracket bulk changes for the panel and every host.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using MineSimulator.Controls;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
    public partial class VehicleActivityTimesPropertyControl : VehiclePropertyPageBaseControl
    {
        private struct ActivityTimesRowInfo
        {
            public DistributionInfo DI;
            public DistributionInfoList List;
            public FaceProfile Face;
            public bool CreatedNow;

            public ActivityTimesRowInfo(DistributionInfo di, FaceProfile face, DistributionInfoList list, bool createdNow)
            {
                DI = di;
                List = list;
                Face = face;
                CreatedNow = createdNow;
            }
        }

        /// <summary>
        /// Kept in an activity's UserData. Added is set by AddActivityControls, which returns early
        /// for an activity whose Added flag is already set. Dirty is set by SaveData and makes
        /// CopyValues push that activity to a destination vehicle.
        /// </summary>
        private class ActivityPrintStatus
        {
            public bool Added; 
            public bool Dirty; 

            public ActivityPrintStatus()
            { 
            }
        }
        
        public VehicleActivityTimesPropertyControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor sets PageType to ActivityTimes; the parameterless one just builds
        /// the designer controls.
        /// </summary>
        public VehicleActivityTimesPropertyControl(string tabName) : base(tabName)
        {
            PageType = PageTypeEnum.ActivityTimes;
            InitializeComponent();
        }

        /// <summary>
        /// Order is base first, then the panel's update and layout suspension, then each activity
        /// host, so nothing repaints halfway through a bulk change.
        /// </summary>
        public override void BeginUpdate()
        {
            base.BeginUpdate();
            c1InputPanelTimes.BeginUpdate();
            c1InputPanelTimes.SuspendLayout();
            foreach (InputComponent ic in this.c1InputPanelTimes.Items)
            {
                if (ic is ActivityInfoControlHost)
                {
                    ((ActivityInfoControlHost) ic).BeginUpdate();
                }
            }
        }

        /// <summary>
        /// Resumes in the same order as BeginUpdate, then invalidates the control and its children
        /// so all hosts repaint once.
        /// </summary>
        public override void EndUpdate()
        {
            base.EndUpdate();
            c1InputPanelTimes.EndUpdate();
            c1InputPanelTimes.ResumeLayout();

            foreach (InputComponent ic in this.c1InputPanelTimes.Items)
            {
                if (ic is ActivityInfoControlHost)
                {
                    ((ActivityInfoControlHost)ic).EndUpdate();
                }
            }

            Invalidate(true);
        }

        public override void PrintData()
        {
            // EnableEvents is switched off only for the duration of ResetTAG and switched back on
            // right after.
            EnableEvents = false;
            ResetTAG(Controls);
            EnableEvents = true;
        }

        public override void SaveData()
        {
            base.SaveData();
            // Nothing is written until LoadComplete is set.
            if (this.LoadComplete)
            {
                ActivityTimesControl atc;
                ActivityTypeInfoForPresentation ati;
                ActivityInfoForUserActivity actVeh = null;

                foreach (InputComponent ic in this.c1InputPanelTimes.Items)
                {
                    if (ic is ActivityInfoControlHost)
                    {
                        atc = ((ActivityInfoControlHost)ic).TheActivityControl;
                        // Only hosts whose activity control reports Dirty are saved; a host that
                        // reports clean leaves every vehicle's activities as they are.
                        if (atc.Dirty)
                        {
                            ati = (ActivityTypeInfoForPresentation)(((ActivityInfoControlHost) ic).Tag);
                            if (ati != null && ati.UserData != null)
                            {
                                ((ActivityPrintStatus)(ati.UserData)).Dirty = true;
                            }
                            // With several vehicles selected, the host first saves into the work
                            // copy, and every vehicle of the same Type that already has the
                            // activity's TypeID in its UserDefinedActivities receives the result.
                            if (this.HostControl.Vehicles.Count > 1)
                            {
                                string errorMessage;
                                ((ActivityInfoControlHost) ic).TheActivityControl.SaveData(out errorMessage);
                                MineVehicle mv = null;
                                for (int i = 0; i < this.HostControl.Vehicles.Count; i++)
                                {
                                    mv = this.HostControl.Vehicles[i];
                                    if (this.HostControl.WorkCopyVehicle.Type == mv.Type && 
                                        mv.UserDefinedActivities != null)
                                    {
                                        // only update the rest if they have the same source type!
                                        List<ActivityInfoForUserActivity> actList = mv.UserDefinedActivities;
                                        actVeh = actList.Find(
                                            delegate(ActivityInfoForUserActivity a)
                                            {
                                                return a.TypeID == ati.ActivityTypeID;
                                            }
                                            );
                                        if (actVeh != null)
                                        {
                                            // Vehicle at index 0 takes the work copy's list object
                                            // itself, while every other matching vehicle gets its
                                            // own Cloner copy. For example, with three vehicles,
                                            // index 1 and index 2 each get a separate copy.
                                            if (i == 0)
                                            {
                                                // we update veh one as the reference!
                                                mv.UserDefinedActivities = this.HostControl.WorkCopyVehicle.UserDefinedActivities;
                                            }
                                            else
                                            {
                                            mv.UserDefinedActivities =
                                                (List<ActivityInfoForUserActivity>)
                                                Cloner.Clone(this.HostControl.WorkCopyVehicle.UserDefinedActivities);
                                            }
                                            // After the lists are replaced, CopyValues pushes the
                                            // properties of each activity marked Dirty onto this
                                            // vehicle.
                                            CopyValues(this.HostControl.WorkCopyVehicle, mv);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With a single vehicle there is no Type check; Vehicles[0] always
                                // takes the work copy's list and values.
                                string errorMessage;
                                ((ActivityInfoControlHost)ic).TheActivityControl.SaveData(out errorMessage);

                                this.HostControl.Vehicles[0].UserDefinedActivities = 
                                    this.HostControl.WorkCopyVehicle.UserDefinedActivities;
                                CopyValues(this.HostControl.WorkCopyVehicle, this.HostControl.Vehicles[0]);

                            }
                        }
                    }
                }
            }
        }

        public override void Clear()
        {
            c1InputPanelTimes.Items.Clear();
            c1InputPanelTimes.Controls.Clear();
            // Clearing Activities as well as the panel means a later ShowActivityTimes call
            // fetches fresh times from the work copy instead of reusing a cached entry.
            Activities.Clear();
            base.Clear();
        }

        // added to hold a list of current userdefined activities so we can update them all
        List<ActivityTypeInfoForPresentation> Activities = new List<ActivityTypeInfoForPresentation>();

        public void ShowActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, Guid typeID, ValueBasisEnum valueBasis, string activityName)
        {
            // Activities are matched by the pair ActivityType and type ID, so a second call for
            // the same pair does nothing.
            ActivityTypeInfoForPresentation ati = Activities.Find(
                delegate(ActivityTypeInfoForPresentation a)
                    {
                        return a.ActivityType == actType && a.ActivityTypeID == typeID;
                    }
                );
            if (ati == null)
            {
                // GetActivityTimes can return null, and then nothing is recorded or shown.
                ati = HostControl.WorkCopyVehicle.GetActivityTimes(actCategory, actType, typeID);
                if (ati != null)
                {
                    ati.ActivityName = activityName;
                    Activities.Add(ati);
                    // if already all set then show them 
                    if (this.LoadComplete && HostControl.WorkCopyVehicle != null)
                    {
                        AddActivityControls(HostControl.WorkCopyVehicle, ati);
                    }
                }
            }
        }

        public void RemoveActivityTimes(ActivityTypeEnum actType, Guid typeID)
        {
            ActivityTypeInfoForPresentation ati = null;
            int i = Activities.FindIndex(
                delegate(ActivityTypeInfoForPresentation a)
                {
                    return a.ActivityType == actType && a.ActivityTypeID == typeID;
                }
            );
            if (i >= 0)
            {
                // remove from the activity list 
                Activities.RemoveAt(i);
                // Matches are gathered first and removed in a second loop, so the panel's Items
                // collection is not changed while it is being enumerated.
                List<InputComponent> icts = new List<InputComponent>();

                foreach (InputComponent ic in this.c1InputPanelTimes.Items)
                {
                    if (ic.Tag != null)
                    {
                        ati = (ActivityTypeInfoForPresentation) ic.Tag;
                        if (ati.ActivityType == actType && ati.ActivityTypeID == typeID)
                        {
                            icts.Add(ic);
                        }
                    }
                }

                for (int j = 0; j < icts.Count; j++ )
                {
                    // remove from the input panel 
                    c1InputPanelTimes.Items.Remove(icts[j]);
                    if (icts[j] is InputGroupHeader)
                    {
                        ((InputGroupHeader)icts[j]).CollapsedChanged += new EventHandler(header_CollapsedChanged);
                    }
                    // remove the activity control from the panel controls
                    if (icts[j] is ActivityInfoControlHost)
                    {
                        // The host's activity control is a separate child of the panel's Controls,
                        // so it has to be removed on its own as well as through Items.
                        c1InputPanelTimes.Controls.Remove(((ActivityInfoControlHost)icts[j]).TheActivityControl);
                    }
                }
            }
        }

        private void SetHeight()
        {
    }
        private void CopyValues(MineVehicle source, MineVehicle dest)
        {
            ActivityTypeInfoForPresentation ativp = null;
            // Goes through the cached Activities rather than the panel, so activities without
            // controls are included if they are marked Dirty.
            for (int i = 0; i < Activities.Count; i++)
            {
                if (Activities[i].UserData != null &&
                    ((ActivityPrintStatus) (Activities[i].UserData)).Dirty)
                {
                    // The destination's entry is always looked up in the Infrastructure category.
                    // When dest has no such entry, that activity is skipped.
                    ativp = dest.GetActivityTimes(ActivityCategoryEnum.Infrastructure,
                                                    Activities[i].ActivityType,
                                                    Activities[i].ActivityTypeID);
                    if (ativp != null)
                    {
                        // Copies from the cached activity object into the destination vehicle's
                        // object, so the destination takes the edited values.
                        Activities[i].CopyProperties(ativp);
                    }
                }
            }
        }

        private void AddActivityControls(MineVehicle veh, ActivityTypeInfoForPresentation actInfo)
        {
            // Returns early when the activity's ActivityPrintStatus has Added set, so repeated
            // calls do not stack duplicate header and host pairs.
            if (actInfo.UserData != null && ((ActivityPrintStatus) (actInfo.UserData)).Added)
            {
                return;
            }
            EnableEvents = false;
            InputGroupHeader ig = null;
            ig = new InputGroupHeader();
            // The header and the host get the same object as Tag, which is how RemoveActivityTimes
            // and header_CollapsedChanged find the matching pair.
            ig.Tag = actInfo;
            if (actInfo.UserData == null)
            {
                actInfo.UserData = new ActivityPrintStatus();
            }
            ((ActivityPrintStatus)(actInfo.UserData)).Added = true;
            ig.Text = actInfo.ActivityName;
            ig.Collapsible = true;
            ig.CollapsedChanged += new EventHandler(header_CollapsedChanged);
            c1InputPanelTimes.Items.Add(ig);

            ActivityInfoControlHost aich = null;
            aich = new ActivityInfoControlHost();
            // A host created while an update is in progress starts in update mode, so the
            // EndUpdate loop over the panel's items can resume it together with the others.
            if (this.updateInProgress)
            {
                aich.BeginUpdate();
            }
            aich.Tag = actInfo; 
            // Loads with the vehicle passed in, which ShowActivityTimes supplies as the work copy,
            // so edits go to the work copy until SaveData runs.
            aich.TheActivityControl.LoadData(HostControl.ModelData, veh, actInfo);
            c1InputPanelTimes.Items.Add(aich);

            EnableEvents = true;
        }

        /// <summary>
        /// True as soon as any activity host is dirty, otherwise falls back to the base page's own
        /// dirty state.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                foreach (InputComponent ic in this.c1InputPanelTimes.Items)
                {
                    if (ic is ActivityInfoControlHost)
                    {
                        if (((ActivityInfoControlHost)ic).Dirty)
                        {
                            return true;
                        }
                    }
                }
                return base.Dirty;
            }
        }

        private void VehicleGeneralPropertyControl_Resize(object sender, EventArgs e)
        {

        }

        private void header_CollapsedChanged(object sender, EventArgs e)
        {
            InputGroupHeader igh = (InputGroupHeader)sender;

            // Only acts when a tagged header collapses; expanding a header does nothing here.
            if (igh.Tag != null && igh.Collapsed)
            {
                ActivityTypeInfoForPresentation atip = null;
                ActivityTypeInfoForPresentation atimp = null;
                atip = (ActivityTypeInfoForPresentation) igh.Tag;
                foreach (InputComponent ic in this.c1InputPanelTimes.Items)
                {
                    if (ic is ActivityInfoControlHost)
                    {
                        if (ic.Tag != null)
                        {
                            atimp = (ActivityTypeInfoForPresentation) ic.Tag;
                            if (atimp.ActivityType == atip.ActivityType &&
                                atimp.ActivityTypeID == atip.ActivityTypeID)
                            {
                                // Removes the activity control of every host whose Tag has the
                                // same ActivityType and type ID as the collapsed header. The host
                                // itself stays in Items.
                                c1InputPanelTimes.Controls.Remove(((ActivityInfoControlHost)ic).TheActivityControl);
                            }
                        }
                    }
                }
            }
     }
    }
}
