/*
 * Shows and edits one bolt material. The base class receives the material, callback and tooltip
 * and supplies the name and type labels, the dirty flag and the event switch. The constructor
 * builds the controls, attaches the tooltip once, stores the material and fills the fields, then
 * clears dirty. SaveData writes the diameter back to the material.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
	/// <summary>
	/// Summary description for PropertyBoltMaterialControl.
	/// </summary>
	public class PropertyBoltMaterialControl : PropertyMaterialControl
	{
		private Label labelMaterialTypeCaption;
		private Label labelMaterialNameCaption;
		private Label labelDiameter;
		private C1NumericEdit textBoxDiameter;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public PropertyBoltMaterialControl(BoltMaterialInfo gmi, DirtyDelegate callback, C1SuperTooltip toolTip) : base(gmi, callback, toolTip)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Init runs before LoadData, so the tooltip is attached before any value is shown.
			Init(toolTip);
			TheMaterial = gmi;
			LoadData();
			// Filling the fields can raise ValueChanged, so dirty is cleared last to show an
			// unedited control.
			dirty = false;
		}

        /// <summary>
        /// Only builds the child controls, leaving TheMaterial unset, so LoadData and SaveData must
        /// not be called on an instance made this way.
        /// </summary>
        protected PropertyBoltMaterialControl()
        {
            InitializeComponent();
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		private void Init(C1SuperTooltip toolTip)
		{
			// The initialized flag makes a second call add nothing.
			if (!initialized) 
			{
				// Set tooltip
				toolTip.SetToolTip(textBoxDiameter, MineSim.textBoxDiameter_Tooltip_Text);
				initialized = true;
			}
		}

		/// <summary>
		/// Verify the input data
		/// </summary>
		public override bool Verify(out string error)
		{
			error = "";
			// The out value from the base replaces the empty string set above, so any non-empty
			// message from the base makes this return false.
			base.Verify(out error);
			if (error != "")
			{
				return false;
			}

			return true;
		}
		public override void SaveData()
		{
			base.SaveData();
			((BoltMaterialInfo) TheMaterial).Diameter = Convert.ToInt32(textBoxDiameter.Value);
			dirty=false;
		}

		private void LoadData()
		{
			// EnableEvents is off while fields are filled and is turned back on only after the
			// last field is set.
			this.EnableEvents = false;
			this.PrintMaterialInfo();
			this.labelMaterialName.Text = TheMaterial.Name;
			// The type caption is looked up in resources under a key built from the type, so type
			// X reads "Material_X_Name".
			this.labelMaterialType.Text = MainForm.rm.GetString("Material_" + TheMaterial.Type + "_Name");
			textBoxDiameter.Value = ((BoltMaterialInfo) TheMaterial).Diameter;
			this.EnableEvents = true;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelMaterialTypeCaption = new System.Windows.Forms.Label();
            this.labelMaterialNameCaption = new System.Windows.Forms.Label();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.textBoxDiameter = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMaterialTypeCaption
            // 
            this.labelMaterialTypeCaption.Location = new System.Drawing.Point(8, 24);
            this.labelMaterialTypeCaption.Name = "labelMaterialTypeCaption";
            this.labelMaterialTypeCaption.Size = new System.Drawing.Size(100, 16);
            this.labelMaterialTypeCaption.TabIndex = 5;
            this.labelMaterialTypeCaption.Text = "Material type:";
            // 
            // labelMaterialNameCaption
            // 
            this.labelMaterialNameCaption.Location = new System.Drawing.Point(8, 8);
            this.labelMaterialNameCaption.Name = "labelMaterialNameCaption";
            this.labelMaterialNameCaption.Size = new System.Drawing.Size(100, 16);
            this.labelMaterialNameCaption.TabIndex = 2;
            this.labelMaterialNameCaption.Text = "Material name:";
            // 
            // labelDiameter
            // 
            this.labelDiameter.Location = new System.Drawing.Point(8, 42);
            this.labelDiameter.Name = "labelDiameter";
            this.labelDiameter.Size = new System.Drawing.Size(100, 16);
            this.labelDiameter.TabIndex = 7;
            this.labelDiameter.Text = "Diameter (mm):";
            this.labelDiameter.Visible = false;
            // 
            // textBoxDiameter
            // 
            this.textBoxDiameter.Location = new System.Drawing.Point(152, 40);
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, false, true)});
            this.textBoxDiameter.Size = new System.Drawing.Size(80, 20);
            this.textBoxDiameter.TabIndex = 8;
            this.textBoxDiameter.Tag = null;
            this.textBoxDiameter.Visible = false;
            this.textBoxDiameter.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDiameter.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyBoltMaterialControl
            // 
            this.Controls.Add(this.textBoxDiameter);
            this.Controls.Add(this.labelDiameter);
            this.Controls.Add(this.labelMaterialTypeCaption);
            this.Controls.Add(this.labelMaterialNameCaption);
            this.Name = "PropertyBoltMaterialControl";
            this.Controls.SetChildIndex(this.labelMaterialNameCaption, 0);
            this.Controls.SetChildIndex(this.labelMaterialTypeCaption, 0);
            this.Controls.SetChildIndex(this.labelDiameter, 0);
            this.Controls.SetChildIndex(this.textBoxDiameter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
