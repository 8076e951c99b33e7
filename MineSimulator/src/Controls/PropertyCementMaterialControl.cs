/*
 * Shows and edits one cement material and its water-cement number. The base class supplies the
 * name and type labels, the dirty flag and the event switch. The constructor calls
 * InitializeComponent, Init, sets TheMaterial, calls LoadData and clears dirty, in that order.
 * LoadData copies the material into the fields with events off. SaveData copies the edit box back
 * into WaterCement and clears dirty. Verify adds no check beyond the base.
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
	/// Summary description for PropertyCementMaterialControl.
	/// </summary>
	public class PropertyCementMaterialControl : PropertyMaterialControl
	{
		private System.Windows.Forms.Label labelMaterialTypeCaption;
		private System.Windows.Forms.Label labelMaterialNameCaption;
		private System.Windows.Forms.Label labelWC;
		private C1.Win.C1Input.C1NumericEdit textBoxWC;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertyCementMaterialControl(CementMaterialInfo gmi, DirtyDelegate callback, C1SuperTooltip toolTip) : base(gmi, callback, toolTip)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Init(toolTip);
			TheMaterial = gmi;
			LoadData();
			// Cleared after LoadData, because setting textBoxWC.Value raises ValueChanged.
			dirty = false;
		}

        /// <summary>
        /// Leaves TheMaterial unset, so LoadData and SaveData cannot be used on an instance built
        /// here.
        /// </summary>
        protected PropertyCementMaterialControl()
        {
            //
            // Required for Windows Form Designer support
            //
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
			// Guards against attaching the tooltip twice.
			if (!initialized) 
			{
				// Set tooltip
				toolTip.SetToolTip(textBoxWC, MineSim.textBoxWC_Tooltip_Text);
				initialized = true;
			}
		}

		/// <summary>
		/// Verify the input data
		/// </summary>
		public override bool Verify(out string error)
		{
			error = "";
			// error is overwritten by the base, so only the base decides the result.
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
			((CementMaterialInfo) TheMaterial).WaterCement = Convert.ToDouble(textBoxWC.Value);
			dirty=false;
		}

		private void LoadData()
		{
			// Events stay off until every field holds the material's values.
			this.EnableEvents = false;
			this.PrintMaterialInfo();
			this.labelMaterialName.Text = TheMaterial.Name;
			this.labelMaterialType.Text = MainForm.rm.GetString("Material_" + TheMaterial.Type + "_Name");
			// The edit box is assigned last, while EnableEvents is still false.
			textBoxWC.Value = ((CementMaterialInfo) TheMaterial).WaterCement;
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
            this.labelWC = new System.Windows.Forms.Label();
            this.textBoxWC = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWC)).BeginInit();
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
            // labelWC
            // 
            this.labelWC.Location = new System.Drawing.Point(8, 42);
            this.labelWC.Name = "labelWC";
            this.labelWC.Size = new System.Drawing.Size(152, 16);
            this.labelWC.TabIndex = 7;
            this.labelWC.Text = "Water-Cement number:";
            // 
            // textBoxWC
            // 
            this.textBoxWC.Location = new System.Drawing.Point(152, 40);
            this.textBoxWC.Name = "textBoxWC";
            this.textBoxWC.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), new decimal(new int[] {
                                1,
                                0,
                                0,
                                0}), false, true)});
            this.textBoxWC.Size = new System.Drawing.Size(80, 20);
            this.textBoxWC.TabIndex = 8;
            this.textBoxWC.Tag = null;
            this.textBoxWC.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxWC.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyCementMaterialControl
            // 
            this.Controls.Add(this.textBoxWC);
            this.Controls.Add(this.labelWC);
            this.Controls.Add(this.labelMaterialTypeCaption);
            this.Controls.Add(this.labelMaterialNameCaption);
            this.Name = "PropertyCementMaterialControl";
            this.Size = new System.Drawing.Size(256, 80);
            this.Controls.SetChildIndex(this.labelMaterialNameCaption, 0);
            this.Controls.SetChildIndex(this.labelMaterialTypeCaption, 0);
            this.Controls.SetChildIndex(this.labelWC, 0);
            this.Controls.SetChildIndex(this.textBoxWC, 0);
            this.Controls.SetChildIndex(this.labelMaterialName, 0);
            this.Controls.SetChildIndex(this.labelMaterialType, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWC)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
