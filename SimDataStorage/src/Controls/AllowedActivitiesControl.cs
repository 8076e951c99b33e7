using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage.Controls
{
    /// <summary>
    /// One check box per activity a vehicle can do; the checked ones are its allowed activities.
    /// </summary>
    public class AllowedActivitiesControl : UserControl
    {
        public delegate void AllowedActivitiesChangedDelegate(List<ActivityTypeEnum> allowedActivities);
        public event AllowedActivitiesChangedDelegate AllowedActivitiesChangedEvent;

        /// <summary>
        /// Set when the user changes a box after LoadData.
        /// </summary>
        public bool Dirty;

        private DirtyDelegate DirtyCallback;
        private ActivityTypeEnum[] PossibleActivities = new ActivityTypeEnum[0];
        private readonly List<CheckBox> Boxes = new List<CheckBox>();
        private bool EnableEvents = true;

        /// <summary>
        /// Shows a box for each possible activity, checked when it is allowed (a null list allows all).
        /// </summary>
        public void LoadData(DirtyDelegate dirtyCallback, ActivityTypeEnum[] possibleActivities, List<ActivityTypeEnum> allowedActivities)
        {
            EnableEvents = false;
            DirtyCallback = dirtyCallback;
            PossibleActivities = possibleActivities ?? new ActivityTypeEnum[0];
            Controls.Clear();
            Boxes.Clear();
            for (int i = 0; i < PossibleActivities.Length; i++)
            {
                CheckBox box = new CheckBox();
                box.Text = DataStorage.LanguageResource.GetString("Activity_" + PossibleActivities[i] + "_Name");
                box.Checked = allowedActivities == null || allowedActivities.Contains(PossibleActivities[i]);
                box.Location = new System.Drawing.Point(0, i * 21);
                box.Width = Width;
                box.CheckedChanged += new EventHandler(OnCheckedChanged);
                Boxes.Add(box);
                Controls.Add(box);
            }
            Height = Boxes.Count * 21;
            Dirty = false;
            EnableEvents = true;
        }

        /// <summary>
        /// The activities whose boxes are checked.
        /// </summary>
        public List<ActivityTypeEnum> AllowedActivities
        {
            get
            {
                List<ActivityTypeEnum> allowed = new List<ActivityTypeEnum>();
                for (int i = 0; i < Boxes.Count; i++)
                {
                    if (Boxes[i].Checked)
                        allowed.Add(PossibleActivities[i]);
                }
                return allowed;
            }
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (!EnableEvents)
                return;
            Dirty = true;
            if (DirtyCallback != null)
                DirtyCallback();
            if (AllowedActivitiesChangedEvent != null)
                AllowedActivitiesChangedEvent(AllowedActivities);
        }
    }
}
