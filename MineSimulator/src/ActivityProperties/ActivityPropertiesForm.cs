/*
 * A modal dialog that edits a copy of an activity through an embedded ActivityControl and hands
 * the copy back in ModifiedActivity. The constructor clones the activity and applies colors, icon
 * and title. The Load handler then caps the control's height to the screen and loads the clone
 * together with the cycle, location and model data. OK saves pending edits through the control and
 * keeps the dialog open if saving fails. Cancel, and any other close that is not an OK, asks
 * whether to save dirty edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SimDataStorage;
using SyvoLia.Baseclasses;


namespace MineSimulator.ActivityProperties
{
	/// <summary>
	/// Summary description for ActivityPropertiesForm.
	/// </summary>
	public class ActivityPropertiesForm : System.Windows.Forms.Form
	{
		#region Public fields
		/// <summary>
		/// Set by the OK handler or by a save from the close prompt, and null otherwise. It refers to the edited clone, not to the
		/// activity passed in.
		/// </summary>
		public Activity ModifiedActivity;
		#endregion

		#region Private members

        private bool GlobalEdit;

        private Activity TheActivity;
        private ActivityCycle TheActivityCycle;
        private LocationData TheLocation;
        protected ModelDataHolder ModelData;

        private IWin32Window WndHandle;
        private bool CancelClicked;
        #endregion

        #region GUI

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private ActivityControl activityControl1;
        private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.activityControl1 = new MineSimulator.ActivityProperties.ActivityControl();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(51, 6);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(155, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 490);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(287, 32);
            this.panelBottom.TabIndex = 4;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.activityControl1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(287, 490);
            this.panelMain.TabIndex = 5;
            // 
            // activityControl1
            // 
            this.activityControl1.ActivityTypeToShow = SyvoLia.Baseclasses.ActivityTypeEnum.Delay;
            this.activityControl1.GlobalEdit = false;
            this.activityControl1.Location = new System.Drawing.Point(0, 0);
            this.activityControl1.MaximumHeight = -1;
            this.activityControl1.MinimumSize = new System.Drawing.Size(288, 0);
            this.activityControl1.Name = "activityControl1";
            this.activityControl1.PanelColor = System.Drawing.SystemColors.Control;
            this.activityControl1.RoundCornersForPanels = true;
            this.activityControl1.RoundedCorners = true;
            this.activityControl1.ShowMode = MineSimulator.ActivityProperties.ActivityControl.ShowModeEnum.Normal;
            this.activityControl1.ShowNothing = false;
            this.activityControl1.Size = new System.Drawing.Size(288, 490);
            this.activityControl1.TabIndex = 3;
            this.activityControl1.Resize += new System.EventHandler(this.activityControl1_Resize);
            // 
            // ActivityPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(287, 522);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "ActivityPropertiesForm";
            this.Text = "Activity properties";
            this.Load += new System.EventHandler(this.ActivityPropertiesForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActivityPropertiesForm_FormClosing);
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Constructors etc...
        public ActivityPropertiesForm(IWin32Window wndHandle, ActivityCycle al, Activity act, LocationData loc, bool globalEdit, ModelDataHolder modelData)
        {
            InitializeComponent();
            ModelData = modelData;
            WndHandle = wndHandle;
            // Edits go into this clone, so the caller's activity stays unchanged unless the caller
            // takes ModifiedActivity.
            TheActivity = (Activity)SyvoLia.Baseclasses.Cloner.Clone(act);
            // Init reads only TheActivity and DataStorage, so it can run before the remaining
            // fields are set. LoadData needs those fields and therefore waits for the Load event.
            Init();

            GlobalEdit = globalEdit;
            TheActivityCycle = al;
            TheLocation = loc;
		}

        private void Init()
        {
            BackColor = DataStorage.Instance.BackgroundColor;
            activityControl1.PanelColor = DataStorage.Instance.FrameBackgroundColor;
            activityControl1.BackColor = DataStorage.Instance.BackgroundColor;

            Text = String.Format("{0} properties", TheActivity.ActivityName);
            if (DataStorage.DialogIcon != null)
            {
                this.Icon =  DataStorage.DialogIcon;
            }

        }

		private void LoadData(LocationData loc)
		{
            if(TheActivity.Type == ActivityTypeEnum.None)
            {
                // Activities of type None get no round-interval section.
                activityControl1.ShowRoundInterval = false;
            }

            // GlobalEdit is handed to the control ahead of LoadData so it is already in place when
            // the data loads.
            activityControl1.GlobalEdit = GlobalEdit;
			activityControl1.LoadData(TheActivityCycle, TheActivity, loc, ModelData);
		}

        private bool ShallActivateVehicleNeeded()
        {
            // Only Work returns true; every other type, None included, falls through to false.
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.Work:
                    return true;
            }

            return false;
        }

        #endregion

        #region Public and private methods
        public bool Dirty  
        {
            get
            {
                return activityControl1.Dirty;
            }
        }

        /// <summary>
        /// Reads and writes the control's ShowMode.
        /// </summary>
        public ActivityControl.ShowModeEnum OnlyWithoutVehicles
        {
            get
            {
                return activityControl1.ShowMode;
            }
            set
            {
                activityControl1.ShowMode = value;
            }
        }

        public bool ShowNothing
        {
            get
            {
                return activityControl1.ShowNothing;
            }
            set
            {
                activityControl1.ShowNothing = value;
            }
        }

        public bool RoundedCorners
        {
            get
            {
                return activityControl1.RoundedCorners;
            }
            set
            {
                activityControl1.RoundedCorners = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// buttonOK carries DialogResult.OK, so the form closes after this handler unless the
        /// handler resets DialogResult.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (activityControl1.Dirty)
            {
                string errmsg = "";
                if (!activityControl1.SaveData(TheActivity, out errmsg))
                {
                    MessageBox.Show(errmsg, "Activity error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // None keeps the dialog open so the user can correct what the error box
                    // reported.
                    DialogResult = DialogResult.None;
                }
            }
            // This runs whether or not a save happened, so with no edits the unchanged clone is
            // returned.
            ModifiedActivity = TheActivity;
        }


        private void activityControl1_Resize(object sender, System.EventArgs e)
        {
            // The form is sized from the control. For example, a 288 by 490 control gives a client
            // area of 288 by 523 once 33 pixels are added below it for the bottom panel.
            Size cs = activityControl1.Size;
            ClientSize = cs;
            
            if (cs.Height == activityControl1.Height)
            {
                Console.WriteLine("");
                ClientSize = new Size(activityControl1.Width, activityControl1.Height + 33);
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Ask for saving if not saved
            CancelClicked = false;
            // With no pending edits nothing happens here, and the button's DialogResult.Cancel
            // closes the form.
            if (activityControl1.Dirty)
            {
                DialogResult dr = MessageBox.Show(String.Format("The activity isn't saved yet. Do you want to save it?"), "Activity", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dr)
                {
                    case DialogResult.Yes:
                        string errmsg = "";
                        if (!activityControl1.SaveData(TheActivity, out errmsg))
                        {
                            MessageBox.Show(errmsg, "Activity error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // The save failed, so None keeps the dialog open after the error box.
                            DialogResult = DialogResult.None;
                        }
                        else
                        {
                            ModifiedActivity = TheActivity;
                            // A successful save turns the Cancel click into an OK close, so the
                            // caller receives the saved clone.
                            DialogResult = DialogResult.OK;
                        }
                        break;
                    case DialogResult.No:
                        // Records the answer so that FormClosing does not call this method and ask
                        // a second time.
                        CancelClicked = true;
                        break;
                    case DialogResult.Cancel:
                        // Backing out of the question keeps the dialog open with its edits.
                        DialogResult = DialogResult.None;
                        break;
                }
            }
        }

        private void ActivityPropertiesForm_Load(object sender, System.EventArgs e)
        {
            // This is the height of the title bar and borders, the part of the window outside its
            // client area.
            int bottomMargins = this.Height - ClientSize.Height;
            Screen s = Screen.FromPoint(this.Location);
            // Keeps 43 pixels of the working area free. For example, a 1040-pixel working area
            // with 30 pixels of borders caps the control at 967.
            int wHeight = s.WorkingArea.Height - 33 - 10;
            this.activityControl1.MaximumHeight = wHeight - bottomMargins;
            // The data loads only after MaximumHeight is set, so the control is filled under the
            // screen-based cap.
            this.LoadData(TheLocation);
        }

        private void ActivityPropertiesForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Closes that are neither an OK nor a Cancel answered with No, such as the title-bar
            // close, go through the same save prompt.
            if(!CancelClicked && DialogResult != DialogResult.OK)
            {
                buttonCancel_Click(buttonCancel, null);
            }
        }

        #endregion
    }

}
