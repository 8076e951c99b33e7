/*
 * Edits one activity in a modal dialog built around an ActivityControl. The constructor clones the
 * given activity and sets colours, title and icon, and the Load handler then hands the clone, the
 * activity cycle list and the two edit flags to the control. OK saves pending edits into the clone
 * through the control's SaveData, while Cancel first asks whether to save. A failed save shows the
 * error and resets DialogResult to None so the form stays open. The caller reads the edited clone
 * from ModifiedActivity, and whenever the control's height settles after a resize, the form's
 * client area is fitted to it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimDataStorage.Controls;

namespace SimDataStorage.PropertyBoxes
{
	public class ActivityPropertiesForm : Form
	{
        bool GlobalEdit;
        bool Production;

        /// <summary>
        /// The clone being edited; SaveData writes into this object and ModifiedActivity ends up
        /// pointing at it.
        /// </summary>
        private IActivity TheActivity;
        private ActivityList TheActivityCycle;

        /// <summary>
        /// Set only by OK and by a successful Yes-save from the Cancel prompt; it then refers to
        /// the same object as TheActivity.
        /// </summary>
        public IActivity ModifiedActivity;

        private ActivityControl activityControl1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.IWin32Window WndHandle;

        public ActivityPropertiesForm(
            System.Windows.Forms.IWin32Window wndHandle,
            ActivityList al,
            IActivity ga,
            bool globalEdit,
            bool production
            )
		{
			InitializeComponent();

            // Kept only to be passed on to ActivityControl.LoadData.
            WndHandle = wndHandle;
            // The activity is edited on a clone, so Cancel or a failed save leaves the caller's
            // object unchanged; the caller reads the result from ModifiedActivity.
            TheActivity = (IActivity)ga.Clone();
            // Init must run after the clone is stored because it reads TheActivity.ActivityName
            // for the title.
            Init();
            // GlobalEdit and Production are only stored here; the control is filled in the Load
            // handler, after the constructor has finished.
            GlobalEdit = globalEdit;
            Production = production;
            TheActivityCycle = al;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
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
            BackColor = DataStorage.Instance.BackgroundColor;

            activityControl1.PanelColor = DataStorage.Instance.FrameBackgroundColor;
            activityControl1.BackColor = DataStorage.Instance.BackgroundColor;

            // For an activity named Drill this gives the title "Drill properties", replacing the
            // designer's "Activity properties".
            Text = String.Format("{0} properties", TheActivity.ActivityName);

            if (DataStorage.DialogIcon != null)
            {
                 Icon = DataStorage.DialogIcon;
            }

        }
        
        private void LoadData(bool globalEdit, bool production)
        {
            // The null argument and the two flags are passed through unchanged to
            // ActivityControl.LoadData.
            activityControl1.LoadData(WndHandle, TheActivityCycle, TheActivity, null, globalEdit, production);
        }

        #region Property actions

        /// <summary>
        /// Only LOAD activities return true; every other type returns false.
        /// </summary>
        private bool ShallActivateVehicleNeeded()
        {
            ActivityTypeEnum activityType = TheActivity.Type;

            switch (activityType)
            {
                case ActivityTypeEnum.LOAD:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads the control's flag at the time of the call; the form keeps no dirty state of its
        /// own.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return activityControl1.Dirty;
            }
        }

        /// <summary>
        /// This and the next two properties only forward to the control and hold no state on the
        /// form.
        /// </summary>
        public bool OnlyWithoutVehicles
        {
            get
            {
                return activityControl1.OnlyWithoutVehicles;
            }
            set
            {
                activityControl1.OnlyWithoutVehicles = value;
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

        /// <summary>
        /// The button's DialogResult of OK is already applied when this runs, so the dialog closes
        /// unless the save fails. With no edits nothing is saved and ModifiedActivity is the
        /// unchanged clone.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
		{
            if (activityControl1.Dirty)
            {
                string errorMessage = "";

                if (!activityControl1.SaveData(TheActivity, out errorMessage))
                {
                    MessageBox.Show(errorMessage, "Activity error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Resetting DialogResult to None keeps the dialog open after a failed save, so
                    // the user can correct the input.
                    DialogResult = DialogResult.None;
                }

            } 

            // This is set even when the save failed and the dialog stays open; a later OK
            // overwrites it.
            ModifiedActivity = TheActivity;
		}

        private void activityControl1_Resize(object sender, EventArgs e)
        {
            // The height before SetHeight is kept to tell whether SetHeight changed it.
            Size s = activityControl1.Size;

            // SetHeight can resize the control, which raises this handler again; the form is only
            // resized once the height no longer changes.
            activityControl1.SetHeight();

            // For the designer size of 288 by 297 this gives a client area of 288 by 330.
            if (s.Height == activityControl1.Height)
            {
                activityControl1.Print();

                Console.WriteLine("");
                // The extra 33 pixels leave room for the OK and Cancel buttons under the control.
                ClientSize = new Size(activityControl1.Width, activityControl1.Height + 33);
            }

        }

        /// <summary>
        /// Cancel's own DialogResult already applies, so without edits, or on No, the dialog
        /// closes, the edited clone is dropped and ModifiedActivity is left as it was.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (activityControl1.Dirty)
            {
                DialogResult dr = MessageBox.Show(
                    String.Format("The activity isn't saved yet. Do you want to save it?"),
                    "Activity",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

			    switch (dr)
			    {
                    case DialogResult.Cancel:

                        // Choosing Cancel in the prompt keeps the dialog open with the edits
                        // intact.
                        DialogResult = DialogResult.None;
                        break;

                    case DialogResult.Yes:

                        string errorMessage = "";

                        if (!activityControl1.SaveData(TheActivity, out errorMessage))
                        {
                            MessageBox.Show(errorMessage, "Activity error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // A failed save on "Yes" also keeps the dialog open.
                            // ModifiedActivity is only set once a save succeeds.
                            DialogResult = DialogResult.None;
                        }
                        else
                        {
                            ModifiedActivity = TheActivity;
                            // Switching from Cancel to OK lets the caller treat a saved Cancel
                            // like OK.
                            DialogResult = DialogResult.OK;
                        }

                        break;

                    case DialogResult.No:

                        break;
			    }
            }                
        }

        /// <summary>
        /// Both buttons sit below the 297-pixel control and carry DialogResult values, and
        /// AcceptButton and CancelButton tie Enter and Esc to them, so those keys run the same
        /// Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.activityControl1 = new SimDataStorage.Controls.ActivityControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point( 48, 299 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 152, 299 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // activityControl1
            // 
            this.activityControl1.CurrentType = SyvoLia.Baseclasses.ActivityTypeEnum.Idle;
            this.activityControl1.GlobalEdit = false;
            this.activityControl1.Location = new System.Drawing.Point( 0, 0 );
            this.activityControl1.MinimumSize = new System.Drawing.Size( 288, 0 );
            this.activityControl1.Name = "activityControl1";
            this.activityControl1.OnlyWithoutVehicles = false;
            this.activityControl1.PanelColor = System.Drawing.SystemColors.Control;
            this.activityControl1.RoundedCorners = true;
            this.activityControl1.ShowLTBackfill = true;
            this.activityControl1.ShowNothing = false;
            this.activityControl1.ShowRound = true;
            this.activityControl1.Size = new System.Drawing.Size( 288, 297 );
            this.activityControl1.ShowLTOreWaste = true;
            this.activityControl1.TabIndex = 3;
            this.activityControl1.Resize += new System.EventHandler( this.activityControl1_Resize );
            // 
            // ActivityPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size( 288, 329 );
            this.Controls.Add( this.activityControl1 );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.buttonCancel );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "ActivityPropertiesForm";
            this.Text = "Activity properties";
            this.Load += new System.EventHandler( this.ActivityPropertiesForm_Load );
            this.ResumeLayout( false );

        }   

		private System.ComponentModel.Container components = null;

        private void ActivityPropertiesForm_Load( object sender, EventArgs e )
        {
            LoadData( GlobalEdit, Production );
        }
    }
}
