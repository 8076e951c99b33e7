/*
 * Edits a drill material's life length, grinding interval and diameter on top of the shared
 * material panel. The constructor builds the controls, sets the tooltips, then fills the boxes
 * from TheMaterial with events off. Each box raises ValueChanged into ControlValueChanged.
 * SaveData copies the boxes into the GraphicDrillMaterialInfo, caps the grinding interval at the
 * life length, then runs the base save. Both LoadData and SaveData cast TheMaterial to
 * GraphicDrillMaterialInfo.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using log4net;

#endregion Using Directives

namespace SimDataStorage.PropertyBoxes
{
    public class PropertyDrillMaterial : PropertyMaterialControl
    {
        #region Fields
        private System.Windows.Forms.Label labelLifeLength;
        private C1.Win.C1Input.C1NumericEdit textBoxDiameter;
        private System.Windows.Forms.Label labelDiameter;
        private System.Windows.Forms.Label labelGrindingInterval;
        private C1.Win.C1Input.C1NumericEdit textBoxGrindingInterval;
        /// <summary>
        /// Like the other two numeric boxes, it accepts values from 1 upward with no upper limit,
        /// as set in InitializeComponent.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxLifeLength;
        private System.ComponentModel.IContainer components;
        #endregion Fields

        #region Constructors
        public PropertyDrillMaterial(GraphicDrillMaterialInfo gmi, DirtyDelegate dirtyCallback, ToolTip toolTip) :
            base(gmi, dirtyCallback, toolTip)
        {
            // This must run before Init and LoadData, because both use the numeric boxes it
            // creates.
            InitializeComponent();

            Init(toolTip);
            LoadData();
            // Cleared after construction so a freshly opened panel is not reported as modified.
            this.dirty = false;
        }
        #endregion Constructors
        
        #region Overrides
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void Init(ToolTip toolTip)
        {
            // initialized prevents the tooltips from being set more than once.
            if (!this.initialized)
            {
                // Tooltip texts come from the resources, while the label captions are fixed in
                // InitializeComponent.
                toolTip.SetToolTip(textBoxDiameter, DataStorageResource.textBoxDiameter_Tooltip_Text);
                toolTip.SetToolTip(textBoxGrindingInterval, DataStorageResource.textBoxGrindingInterval_Tooltip_Text);
                toolTip.SetToolTip(textBoxLifeLength, DataStorageResource.textBoxLifeLength_Tooltip_Text);

                this.initialized = true;
            }
        }

        /// <summary>
        /// Save entries in the GUI
        /// </summary>
        public override void SaveData()
        {
            // The cast relies on TheMaterial still being the GraphicDrillMaterialInfo passed to
            // the constructor.
            GraphicDrillMaterialInfo gmi = (GraphicDrillMaterialInfo)TheMaterial;

            // Convert.ToInt32 rounds fractional values to the nearest whole number rather than
            // truncating them.
            gmi.LifeLengthDRM = Convert.ToInt32(textBoxLifeLength.Value);
            gmi.GrindingInterval = Convert.ToInt32(textBoxGrindingInterval.Value);
            // The diameter box is hidden, so this writes back the value LoadData put into it.
            gmi.Diameter = Convert.ToInt32(textBoxDiameter.Value);

            // A bit cannot be ground less often than its life, e.g. life 500 and grinding 800
            // saves grinding as 500. This clamp runs before base.SaveData.
            if (gmi.GrindingInterval > gmi.LifeLengthDRM)
            {
                gmi.GrindingInterval = gmi.LifeLengthDRM;
            }

            // The shared material fields are saved by the base only after the drill fields and the
            // clamp are in place.
            base.SaveData();
        }
        #endregion Overrides

        #region Methods
        /// <summary>
        /// Prints the data in the GraphicDrillMaterialInfo object to the GUI
        /// </summary>
        private void LoadData()
        {
            // Events are off so that filling the boxes does not raise ValueChanged and mark the
            // material dirty.
            this.EnableEvents = false;
            PrintMaterialInfo();
            // Life length and grinding interval are in drill meters and the diameter is in
            // millimetres, per the label captions.
            textBoxLifeLength.Value = ((GraphicDrillMaterialInfo)TheMaterial).LifeLengthDRM;
            textBoxDiameter.Value = ((GraphicDrillMaterialInfo)TheMaterial).Diameter;
            textBoxGrindingInterval.Value = ((GraphicDrillMaterialInfo)TheMaterial).GrindingInterval;
            // The constructor clears dirty once more after this method returns.
            dirty = false;
            this.EnableEvents = true; ;
        }
        #endregion Methods

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelLifeLength = new System.Windows.Forms.Label();
            this.textBoxLifeLength = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDiameter = new C1.Win.C1Input.C1NumericEdit();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.textBoxGrindingInterval = new C1.Win.C1Input.C1NumericEdit();
            this.labelGrindingInterval = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGrindingInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMaterialType
            // 
            this.labelMaterialType.Name = "labelMaterialType";
            // 
            // labelMaterialName
            // 
            this.labelMaterialName.Name = "labelMaterialName";
            // 
            // labelLifeLength
            // 
            this.labelLifeLength.Location = new System.Drawing.Point(8, 50);
            this.labelLifeLength.Name = "labelLifeLength";
            this.labelLifeLength.Size = new System.Drawing.Size(160, 16);
            this.labelLifeLength.TabIndex = 7;
            this.labelLifeLength.Text = "Life length (drill meter):";
            // 
            // textBoxLifeLength
            // 
            this.textBoxLifeLength.Location = new System.Drawing.Point(184, 48);
            this.textBoxLifeLength.Name = "textBoxLifeLength";
            this.textBoxLifeLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
            this.textBoxLifeLength.Size = new System.Drawing.Size(72, 20);
            this.textBoxLifeLength.TabIndex = 0;
            this.textBoxLifeLength.Tag = null;
            this.textBoxLifeLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxLifeLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDiameter
            // 
            this.textBoxDiameter.Location = new System.Drawing.Point(184, 96);
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
            this.textBoxDiameter.Size = new System.Drawing.Size(72, 20);
            this.textBoxDiameter.TabIndex = 2;
            this.textBoxDiameter.Tag = null;
            this.textBoxDiameter.Visible = false;
            this.textBoxDiameter.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxDiameter.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelDiameter
            // 
            this.labelDiameter.Location = new System.Drawing.Point(8, 100);
            this.labelDiameter.Name = "labelDiameter";
            this.labelDiameter.Size = new System.Drawing.Size(160, 16);
            this.labelDiameter.TabIndex = 9;
            this.labelDiameter.Text = "Diameter (mm):";
            this.labelDiameter.Visible = false;
            // 
            // textBoxGrindingInterval
            // 
            this.textBoxGrindingInterval.Location = new System.Drawing.Point(184, 72);
            this.textBoxGrindingInterval.Name = "textBoxGrindingInterval";
            this.textBoxGrindingInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
            this.textBoxGrindingInterval.Size = new System.Drawing.Size(72, 20);
            this.textBoxGrindingInterval.TabIndex = 1;
            this.textBoxGrindingInterval.Tag = null;
            this.textBoxGrindingInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGrindingInterval.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGrindingInterval
            // 
            this.labelGrindingInterval.Location = new System.Drawing.Point(8, 76);
            this.labelGrindingInterval.Name = "labelGrindingInterval";
            this.labelGrindingInterval.Size = new System.Drawing.Size(184, 16);
            this.labelGrindingInterval.TabIndex = 11;
            this.labelGrindingInterval.Text = "Grinding interval (drill meter):";
            // 
            // PropertyDrillMaterial
            // 
            this.Controls.Add(this.textBoxGrindingInterval);
            this.Controls.Add(this.labelGrindingInterval);
            this.Controls.Add(this.textBoxDiameter);
            this.Controls.Add(this.labelDiameter);
            this.Controls.Add(this.textBoxLifeLength);
            this.Controls.Add(this.labelLifeLength);
            this.Name = "PropertyDrillMaterial";
            this.Size = new System.Drawing.Size(264, 120);
            this.Controls.SetChildIndex(this.labelMaterialName, 0);
            this.Controls.SetChildIndex(this.labelMaterialType, 0);
            this.Controls.SetChildIndex(this.labelLifeLength, 0);
            this.Controls.SetChildIndex(this.textBoxLifeLength, 0);
            this.Controls.SetChildIndex(this.labelDiameter, 0);
            this.Controls.SetChildIndex(this.textBoxDiameter, 0);
            this.Controls.SetChildIndex(this.labelGrindingInterval, 0);
            this.Controls.SetChildIndex(this.textBoxGrindingInterval, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGrindingInterval)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated code
    }
}
