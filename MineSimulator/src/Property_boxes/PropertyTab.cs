/*
 * Serves as the base tab for property boxes. It holds the tab's type, model data and state flags,
 * and offers virtual hooks (Initialize, SaveData, Paste, SetTabState, Dirty) whose defaults do
 * nothing or report success, so a derived tab overrides only what it needs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using MineSimulator.Property_boxes;
using SimDataStorage;
using ExtendedPanel;

namespace MineSimulator.Property_boxes
{
	public class PropertyTab : UserControl
	{
		public string Caption = "";
		public ActivityCycle CurrentShownActivityCycle = null;
		public PropertyTabTypeEnum PropertyType = PropertyTabTypeEnum.General;
		public IPropertyForm PropertyForm = null;

        /// <summary>
        /// This starts as null, and nothing in this class fills it.
        /// </summary>
        public bool[] ActivityDirtyFlags = null;


        protected bool dirty = false;
        
		protected bool EnableEvents = true;

        protected ModelDataHolder ModelData = null;
		protected bool Loaded = false;

        private IContainer components;
        protected ExtendedPanel.ExtendedPanel panelMain;
        protected C1.Win.C1SuperTooltip.C1SuperTooltip toolTip1;

        /// <summary>
        /// The parameterless constructor leaves ModelData null and PropertyType General, and it
        /// does not apply the DataStorage colours.
        /// </summary>
        public PropertyTab()
        {
            InitializeComponent();
        }

        public PropertyTab(PropertyTabTypeEnum type, ModelDataHolder modelData)
        {
            InitializeComponent();

			PropertyType = type;
			ModelData = modelData;

			BackColor = DataStorage.Instance.BackgroundColor;

			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
		}


		public virtual void Initialize()
		{
            
        }

		/// <summary>
		/// A tab that doesn't override this method always saves successfully, with an empty error.
		/// </summary>
		public virtual bool SaveData(out string error)
		{
			error = "";

			return true;
		}

		public virtual void Paste(object dataObject)
		{
            
        }

		public virtual void SetTabState(TabStateEnum state)
        {
            
        }

	    /// <summary>
	    /// The base property only reads and writes the dirty field. Because it is virtual, a
	    /// derived tab can add work when the flag changes.
	    /// </summary>
	    public virtual bool Dirty
	    {
            get
		    {
                return dirty;
            }

            set
		    {
                dirty = value;
            }
        }

		
		/// <summary>
		/// Loaded stays false until the control's Load event fires.
		/// </summary>
		private void PropertyTab_Load(object sender, EventArgs e)
		{
            Loaded = true;
		}

		#region VISUAL STUDIO VIRTUAL FUNCTIONS

		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // toolTip1 was created with this container, so disposing the container here also
                // covers it.
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        //required by the Visual Studio designer
        // use the Visual Studio designer to modify this method
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMain = new ExtendedPanel.ExtendedPanel();
            this.toolTip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.panelMain.BorderColor = System.Drawing.Color.Gray;
            this.panelMain.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain.Location = new System.Drawing.Point(8, 8);
            this.panelMain.Name = "panelMain";
            this.panelMain.ShowCaption = false;
            this.panelMain.Size = new System.Drawing.Size(442, 282);
            this.panelMain.TabIndex = 23;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // PropertyTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "PropertyTab";
            this.Size = new System.Drawing.Size(460, 300);
            this.Load += new System.EventHandler(this.PropertyTab_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
