/*
 * Shows a dialog with one checkbox per activity, skipping VideoKeepAlive, and a combo box beside
 * it when the activity type has more than one sub-function. The constructor fills these controls
 * from the given function list. Any later user change sets Dirty and invokes the callback.
 * Pressing OK rebuilds Functions from the checked boxes, but only if something changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes {
    public partial class FunctionsForm : Form {
        /// <summary>
        /// Set only by user changes after loading. buttonOK_Click runs SaveData only when this is
        /// true.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// CheckBoxes and ComboBoxes are parallel lists: index i in both belongs to the same shown
        /// activity. ComboBoxes holds null where the activity has no sub-function choice, so
        /// SaveData can pair the two lists by index.
        /// </summary>
        private List<CheckBox> CheckBoxes = new List<CheckBox>();
        private List<ComboBox> ComboBoxes = new List<ComboBox>();
        /// <summary>
        /// Stays null until OK is pressed with changes; a new list is built rather than editing the
        /// one passed in.
        /// </summary>
        public GraphicFunctionList Functions;
        private DirtyDelegate Callback;
        /// <summary>
        /// Cleared during LoadData because the combo handler is attached before SelectedIndex is
        /// set in code, and those assignments must not mark the form dirty.
        /// </summary>
        private bool EnableDirtyFlag = true;

        public FunctionsForm(GraphicFunctionList functions, ActivityList activities, DirtyDelegate callback) {
            InitializeComponent();
            Callback = callback;
            Init();
            LoadData(functions, activities);
        }

        public void Init() {
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
        }

        private void LoadData(GraphicFunctionList functions, ActivityList activities) {

            EnableDirtyFlag = false;
            int ypos = labelCaption.Bottom + 8;

            int i;
            // count counts only activities that get a row, so it indexes ComboBoxes. i indexes
            // activities and can run ahead of it when VideoKeepAlive entries are skipped.
            int count = 0;
            CheckBox cb = null;
            ComboBox combo = null;

            // The row height is measured from a sample text. Rows are placed textSize.Height + 6
            // apart, and checkbox height is textSize.Height + 4.
            Size textSize = this.CreateGraphics().MeasureString("Thg", this.Font).ToSize();
            SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum[] types = (SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum[])Enum.GetValues(typeof(SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum));

            int subFunctionCount;
            bool multi;
            bool gr;
            string[] subFunctionNames;
            int j;
            for (i = 0; i < activities.Count; i++) {

                if (activities[i].Type == SyvoLia.Baseclasses.ActivityTypeEnum.VideoKeepAlive)
                    continue;
                subFunctionCount = SyvoLia.Baseclasses.Activity.SubFunctionInfo(activities[i].Type, out multi, out gr);

                cb = new CheckBox();
                cb.Tag = new ActivityInfo(activities[i]);
                cb.Text = ((GraphicActivity)activities[i]).ActivityName;
                cb.Height = textSize.Height + 4;
                cb.Location = new Point(labelCaption.Left, ypos);
                if (subFunctionCount > 1) {
                    combo = new ComboBox();
                    subFunctionNames = SyvoLia.Baseclasses.Activity.GetSubFunctionNames(activities[i].Type);

                    for (j = 0; j < subFunctionNames.Length; j++) {
                        combo.Items.Add(subFunctionNames[j]);                            
                    }
                    // SaveData casts SelectedIndex straight to SubTypeEnum, so the sub-function
                    // names followed by "Both" must line up with the enum's value order.
                    combo.Items.Add("Both");
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Location = new Point(130, ypos);                    
                    combo.SelectedIndex = 0;
                    combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
                    ComboBoxes.Add(combo);
                    panelMain.Controls.Add(combo);
                } else {
                    ComboBoxes.Add(null);
                }
                CheckBoxes.Add(cb);
                ypos += textSize.Height + 6;

                // For an activity that is already a function, tick it and restore its sub-function
                // by casting SubFunctions back to a combo index.
                if (functions.CanPerformActivity(activities[i].Type, activities[i].ActivityTypeID)) {
                    cb.Checked = true;

                    SyvoLia.Baseclasses.FunctionInfo fct = functions.GetFunction(activities[i].Type, activities[i].ActivityTypeID);
                    if (ComboBoxes[count] != null)
                        ComboBoxes[count].SelectedIndex = (int)fct.SubFunctions;
                }

                cb.CheckedChanged += new EventHandler(cb_CheckedChanged);
                panelMain.Controls.Add(cb);
                count++;
            }
            // Grows panel and form by the space the rows use plus 8 px. For example, with a text
            // height of 13 and three rows, ypos ends 8 + 3·19 = 65 below the caption, so both grow
            // by 73.
            panelMain.Height += ypos - labelCaption.Bottom + 8;
            this.Height += ypos - labelCaption.Bottom + 8;
            EnableDirtyFlag = true;
        }

        private void SaveData() {

            ActivityInfo act = null;
            SyvoLia.Baseclasses.FunctionInfo fct = null;
            // A fresh list is built from the checked rows, so unchecked activities simply drop
            // out.
            Functions = new GraphicFunctionList();

            SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum subType;
            for (int i = 0; i < CheckBoxes.Count; i++) {
                if (CheckBoxes[i].Checked) {
                    act = (ActivityInfo)CheckBoxes[i].Tag;
                    // An activity with no combo box is saved as Both.
                    if (ComboBoxes[i] != null)
                        subType = (SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum)ComboBoxes[i].SelectedIndex;
                    else
                        subType = SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum.Both;
                    fct = Functions.CreateFunction((GraphicActivity)act.Activity, subType);
                    Functions.Add(fct);
                }
            }
        }

        private void cb_CheckedChanged(object sender, EventArgs e) {
            if (EnableDirtyFlag) {
                Dirty = true;
                if (Callback != null)
                    Callback();
            }
        }

        private void combo_SelectedIndexChanged(object sender, EventArgs e) {
            if (EnableDirtyFlag) {
                Dirty = true;
                if (Callback != null)
                    Callback();
            }
        }

        /// <summary>
        /// If nothing changed, Functions stays null and the caller keeps the original list.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e) {
            if (Dirty)
                SaveData();
        }
    }
}
