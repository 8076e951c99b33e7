/*
 * Edits one rod material setting, its life length in drill meters, inside a material property
 * panel, and also defines a small feature record whose text form is its name. The constructor
 * builds the controls, then Init registers the tooltip and LoadData fills the edit from the
 * material. SaveData writes the edited value back before the base class saves the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using SimCore;
namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Pairs a feature type with a display name; ToString returns that name, so list controls
    /// holding these items show the name.
    /// </summary>
    public class FeatureInfo
    {
        public ActivityFeaturesEnum FeatureType;
        private string FeatureName = "";
        public FeatureInfo(ActivityFeaturesEnum type, string name)
        {
            FeatureType = type;
            FeatureName = name;
        }
        public override string ToString()
        {
            return FeatureName;
        }
    }

    public class PropertyRodMaterial : PropertyMaterialControl
    {
        private System.Windows.Forms.Label labelLifeLength;
        /// <summary>
        /// The designer sets an inclusive lower bound of 1 and no upper bound on this edit, so a
        /// life length below 1 fails validation.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxLifeLength;
        private System.ComponentModel.IContainer components;

        public PropertyRodMaterial(GraphicRodMaterialInfo gmi, DirtyDelegate dirtyCallback,
            ToolTip toolTip) : base(gmi, dirtyCallback, toolTip)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            Init(toolTip);
            LoadData();
            dirty = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Add tooltips
        /// </summary>
        private void Init(ToolTip toolTip)
        {
            // The initialized flag keeps the tooltip from being registered more than once on the
            // same instance.
            if (!initialized)
            {
                toolTip.SetToolTip(this.textBoxLifeLength, DataStorageResource.textBoxLifeLength_Tooltip_Text);
                initialized = true;
            }
        }

        /// <summary>
        /// Save all attributes to object
        /// </summary>
        public override void SaveData()
        {
            GraphicRodMaterialInfo gmo = (GraphicRodMaterialInfo) TheMaterial;
            // Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5
            // becomes 2 and 3.5 becomes 4.
            gmo.LifeLengthDRM = Convert.ToInt32(this.textBoxLifeLength.Value);
            base.SaveData();
        }

        /// <summary>
        /// Load data for object
        /// </summary>
        private void LoadData()
        {
            // ValueChanged is wired to ControlValueChanged, so events stay off while the edit is
            // filled, and dirty is reset before they are turned back on.
            EnableEvents = false;
            PrintMaterialInfo();
            this.textBoxLifeLength.Value = ((GraphicRodMaterialInfo)TheMaterial).LifeLengthDRM;
            dirty = false;
            EnableEvents = true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelLifeLength = new System.Windows.Forms.Label();
            this.textBoxLifeLength = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).BeginInit();
            this.SuspendLayout();
            // 
            // labelLifeLength
            // 
            this.labelLifeLength.Location = new System.Drawing.Point(8, 50);
            this.labelLifeLength.Name = "labelLifeLength";
            this.labelLifeLength.Size = new System.Drawing.Size(136, 16);
            this.labelLifeLength.TabIndex = 7;
            this.labelLifeLength.Text = "Life length (drill meter):";
            // 
            // textBoxLifeLength
            // 
            this.textBoxLifeLength.Location = new System.Drawing.Point(152, 48);
            this.textBoxLifeLength.Name = "textBoxLifeLength";
            this.textBoxLifeLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
                                        1,
                                        0,
                                        0,
                                        0}))), ((object)(null)), true, true)});
            this.textBoxLifeLength.Size = new System.Drawing.Size(80, 20);
            this.textBoxLifeLength.TabIndex = 8;
            this.textBoxLifeLength.Tag = null;
            this.textBoxLifeLength.VisibleButtons = ((C1.Win.C1Input.DropDownControlButtonFlags)(1));
            this.textBoxLifeLength.ValueChanged += new System.EventHandler(ControlValueChanged);
            // 
            // PropertyRodMaterial
            // 
            this.Controls.Add(this.textBoxLifeLength);
            this.Controls.Add(this.labelLifeLength);
            this.Name = "PropertyRodMaterial";
            this.Size = new System.Drawing.Size(256, 72);
            this.Controls.SetChildIndex(this.labelLifeLength, 0);
            this.Controls.SetChildIndex(this.textBoxLifeLength, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
