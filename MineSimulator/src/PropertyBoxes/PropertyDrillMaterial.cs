/*
 * Edits a drill material's life length, grinding interval and diameter in a property box built on
 * PropertyMaterialControl. The constructor builds the controls, attaches tooltips and fills the
 * fields from the material with events off, then clears dirty so opening the box is not an edit.
 * Each field's ValueChanged goes to the shared ControlValueChanged handler. SaveData reads the
 * fields back as whole numbers, caps the grinding interval at the life length and then calls the
 * base SaveData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using SimDataStorage;
using MineSimulator;


using C1.Win.C1SuperTooltip;

namespace MineSimulator.PropertyBoxes
{
    /// <summary>
    /// Summary description for PropertyDrillMaterial.
    /// </summary>
    public class PropertyDrillMaterial: MineSimulator.PropertyBoxes.PropertyMaterialControl
    {
        private System.Windows.Forms.Label labelLifeLength;
        
        /// <summary>
        /// Hidden together with its label, yet still loaded and saved like the visible fields.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxDiameter;
        private System.Windows.Forms.Label labelDiameter;
        private System.Windows.Forms.Label labelGrindingInterval;
        private C1.Win.C1Input.C1NumericEdit textBoxGrindingInterval;
        private C1.Win.C1Input.C1NumericEdit textBoxLifeLength;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the material
        /// </summary>
        /// <param name="gmi">
        /// The new material information
        /// </param>
        /// <param name="dirtyCallback">
        /// Delegate called to indicate that data hasn't been saved 
        /// to the data collection
        /// </param>
        public PropertyDrillMaterial(
               MaterialDrillInfo gmi,
               DirtyDelegate dirtyCallback,
               C1SuperTooltip toolTip):
            base(gmi, dirtyCallback, toolTip)
        {
            // Must run first, because Init and LoadData use the controls it creates.
            InitializeComponent();

            // The tooltip component comes from the caller, so several property boxes can share
            // one.
            Init(toolTip);
            LoadData();
            dirty=false;
        }
        
        /// <summary>
        /// Overrided
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void Init(C1SuperTooltip toolTip)
        {
            // Tooltips are attached only once per instance.
            if (!initialized)
            {

                //Load text contents from resource files
                toolTip.SetToolTip(this.textBoxDiameter, MineSimulator.MineSim.textBoxDiameter_Tooltip_Text);
                toolTip.SetToolTip(this.textBoxGrindingInterval, MineSimulator.MineSim.textBoxGrindingInterval_Tooltip_Text);
                toolTip.SetToolTip(this.textBoxLifeLength, MineSimulator.MineSim.textBoxLifeLength_Tooltip_Text);

                initialized = true;
            }
        }

        public override void SaveData()
        {
            // The cast needs TheMaterial to be a MaterialDrillInfo, which the constructor's
            // parameter type ensures for the material passed in.
            MaterialDrillInfo theMaterialInfo =
                (MaterialDrillInfo)this.TheMaterial;
            
            // Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5 is
            // stored as 2. The controls only accept values of 1 or more.
            theMaterialInfo.LifeLengthDRM =
                Convert.ToInt32(textBoxLifeLength.Value);

            // Rounded the same way before the comparison below; a life length of 7.5 and an
            // interval of 8 both become 8, so no capping happens.
            theMaterialInfo.GrindingInterval =
                Convert.ToInt32(textBoxGrindingInterval.Value);

            // The diameter field is hidden but still saved, so the loaded value is written back
            // unchanged.
            theMaterialInfo.Diameter =
                Convert.ToInt32(textBoxDiameter.Value);

            // Runs after both values are read, so the saved grinding interval never exceeds the
            // life length; e.g. a life length of 500 with an interval of 800 stores 500 for both.
            if (theMaterialInfo.GrindingInterval > 
                theMaterialInfo.LifeLengthDRM)
                theMaterialInfo.GrindingInterval = 
                    theMaterialInfo.LifeLengthDRM;
            // Called after the clamp, so the base class sees the final values.
            base.SaveData();
        }

        /// <summary>
        /// Only copies values from the material into the fields; the material itself is not changed
        /// until SaveData.
        /// </summary>
        private void LoadData()
        {
            // Events stay off while the fields are filled and dirty is cleared afterwards, so
            // loading is not counted as an unsaved edit.
            this.EnableEvents=false;

            // the two material type labels
            base.PrintMaterialInfo();

            // material
            textBoxLifeLength.Value=
                ((MaterialDrillInfo)this.TheMaterial).LifeLengthDRM;
            
            textBoxDiameter.Value = 
                ((MaterialDrillInfo)this.TheMaterial).Diameter;

            textBoxGrindingInterval.Value = 
                ((MaterialDrillInfo)this.TheMaterial).GrindingInterval;

            this.dirty=false;
            // Turned back on only after every field is filled, so that later edits by the user are
            // handled as changes again.
            this.EnableEvents=true;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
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
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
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
        #endregion
    }
}
