/*
 * Shows the activities of an ActivityList as list box entries and lets the user open a properties
 * dialog for one of them. An accepted and changed edit is written straight back into the list at
 * the same index. The matching ActivityInfo entry is updated as well, and the per-index and
 * overall dirty flags are set. When OK is clicked, the current activities are copied into the
 * public Activities array, in list box order, for the caller to read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace SimDataStorage.PropertyBoxes
{
	public class ActivityListForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Becomes true once any activity edit is accepted; reset to false whenever the list is
        /// reloaded.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// One flag per list position, so flag i tells whether activity i was replaced.
        /// </summary>
        public bool[] ActivityDirtyFlags;
        /// <summary>
        /// Edits are written into this list by index as soon as the properties dialog accepts them,
        /// before this form's own OK or Cancel.
        /// </summary>
        private ActivityList Cycle;
        /// <summary>
        /// Stays null unless OK is clicked.
        /// </summary>
        public IActivity[] Activities;

        private ExtendedPanel.ExtendedPanel panelActivityCycle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBoxActivities;
        private System.Windows.Forms.Button buttonActivityProperties;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region init

        public ActivityListForm(ActivityList list)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            Cycle = list;
            ShowActivityCycle(list);

            // Runs after InitializeComponent so the panel exists when the shared colors and corner
            // style are applied.
            Init();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private void Init()
        {
            panelActivityCycle.CornerStyle = DataStorage.Instance.RoundedCorners ? ExtendedPanel.CornerStyle.Rounded : ExtendedPanel.CornerStyle.Rectangular;
            BackColor = DataStorage.Instance.BackgroundColor;
            panelActivityCycle.BackColor = DataStorage.Instance.FrameBackgroundColor;
            
            if (DataStorage.DialogIcon != null)
            {
                Icon = DataStorage.DialogIcon;
            }
        }
        #endregion

        #region private methods

        private void ShowActivityCycle(ActivityList list)
        {
            // clear lists
            listBoxActivities.Items.Clear();

            // initialize activity cycle

            for (int i = 0; i < list.Count; i++)
            {
                listBoxActivities.Items.Add(new ActivityInfo(list[i]));
            }
            // Rebuilt at the same length as the list box, all false, so indexes in both stay
            // aligned.
            ActivityDirtyFlags = new bool[list.Count];
            Dirty = false;
        }
        /// <summary>
        /// Show the properties of the activity
        /// </summary>
        /// <param name="act">activity to show</param>
        private void ShowProperties(IActivity act, int index)
        {
            ActivityPropertiesForm form = new ActivityPropertiesForm(this, null, act, false, false);
            form.RoundedCorners = DataStorage.Instance.RoundedCorners;
            // An activity whose type equals the current simulation type gets a properties form
            // with ShowNothing set.
            if (DataStorage.Instance.Settings.SimulationType == act.Type)
                form.ShowNothing = true;


            form.OnlyWithoutVehicles = true;
            // Cancelled or unchanged dialogs leave the list, the flags and Dirty untouched.
            if(form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                Cycle[index] = form.ModifiedActivity;
                ActivityDirtyFlags[index] = true;
                ActivityInfo info = (ActivityInfo)listBoxActivities.Items[listBoxActivities.SelectedIndex];
                info.Activity = form.ModifiedActivity;
                act = form.ModifiedActivity;
                Dirty = true;
            }
        }

        #endregion

        #region Event Handlers
        private void buttonActivityProperties_Click(object sender, System.EventArgs e)
        {
            ActivityInfo info = (ActivityInfo)listBoxActivities.Items[listBoxActivities.SelectedIndex];
            ShowProperties((GraphicActivity)info.Activity, listBoxActivities.SelectedIndex);
        }


        private void listBoxActivities_DoubleClick(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so a double-click on empty space opens
            // nothing.
            if (listBoxActivities.SelectedIndex >= 0)
            {
                ActivityInfo info = (ActivityInfo)listBoxActivities.Items[listBoxActivities.SelectedIndex];
                ShowProperties(info.Activity, listBoxActivities.SelectedIndex);
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this.panelActivityCycle = new ExtendedPanel.ExtendedPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.listBoxActivities = new System.Windows.Forms.ListBox();
            this.buttonActivityProperties = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelActivityCycle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelActivityCycle
            // 
            this.panelActivityCycle.BorderColor = System.Drawing.Color.Gray;
            this.panelActivityCycle.CaptionColorOne = System.Drawing.Color.White;
            this.panelActivityCycle.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelActivityCycle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelActivityCycle.CaptionTextColor = System.Drawing.Color.Black;
            this.panelActivityCycle.Controls.Add(this.label2);
            this.panelActivityCycle.Controls.Add(this.listBoxActivities);
            this.panelActivityCycle.Controls.Add(this.buttonActivityProperties);
            this.panelActivityCycle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelActivityCycle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelActivityCycle.Location = new System.Drawing.Point(8, 8);
            this.panelActivityCycle.Name = "panelActivityCycle";
            this.panelActivityCycle.ShowCaption = false;
            this.panelActivityCycle.Size = new System.Drawing.Size(216, 336);
            this.panelActivityCycle.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Activity cycle";
            // 
            // listBoxActivities
            // 
            this.listBoxActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.listBoxActivities.Location = new System.Drawing.Point(16, 40);
            this.listBoxActivities.Name = "listBoxActivities";
            this.listBoxActivities.Size = new System.Drawing.Size(184, 251);
            this.listBoxActivities.TabIndex = 0;
            this.listBoxActivities.DoubleClick += new System.EventHandler(this.listBoxActivities_DoubleClick);
            // 
            // buttonActivityProperties
            // 
            this.buttonActivityProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonActivityProperties.Enabled = false;
            this.buttonActivityProperties.Location = new System.Drawing.Point(16, 304);
            this.buttonActivityProperties.Name = "buttonActivityProperties";
            this.buttonActivityProperties.Size = new System.Drawing.Size(75, 23);
            this.buttonActivityProperties.TabIndex = 1;
            this.buttonActivityProperties.Text = "Properties";
            this.buttonActivityProperties.Click += new System.EventHandler(this.buttonActivityProperties_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(32, 352);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 16;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(128, 352);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            // 
            // ActivityListForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(232, 382);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelActivityCycle);
            this.Name = "ActivityList";
            this.Text = "Activity cycle";
            this.panelActivityCycle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs before the form closes through the button's DialogResult.OK. With three items
            // in the list box, Activities gets three entries in the same order.
            Activities = new IActivity[listBoxActivities.Items.Count];
            for (int i = 0; i < listBoxActivities.Items.Count;i++)
            {
                Activities[i] = ((ActivityInfo)listBoxActivities.Items[i]).Activity;
            }
        }
	}
}
