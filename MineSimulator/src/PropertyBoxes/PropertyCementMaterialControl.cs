/*
 * Edits a cement material in a property panel: the constructor attaches a one-time tooltip to the
 * water-cement box, stores the material, loads its name, type and water-cement value into the
 * controls, then clears dirty. SaveData lets the base class save first and then copies the box
 * back into the material as a double, while Verify reports only what the base check finds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using SyvoLia;
using SyvoLia.Core;
using SyvoLia.Baseclasses;


namespace MineSimulator.PropertyBoxes
{
	/// <summary>
	/// Summary description for PropertyCementMaterialControl.
	/// </summary>
	public class PropertyCementMaterialControl : PropertyMaterialControl
	{
		private System.Windows.Forms.Label labelMaterialTypeCaption;
		private System.Windows.Forms.Label labelMaterialNameCaption;
		private System.Windows.Forms.Label labelWC;
		/// <summary>
		/// Post-validation in InitializeComponent limits this box to the interval from 0 to 1.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxWC;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertyCementMaterialControl(SyvoLia.Baseclasses.MaterialCementInfo gmi, SimDataStorage.DirtyDelegate callback, C1.Win.C1SuperTooltip.C1SuperTooltip toolTip) : base (gmi, callback, toolTip)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Init (toolTip);
			TheMaterial = gmi;
			LoadData();
			dirty = false;
		}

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
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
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
																									 new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																									   0,
																																									   0,
																																									   0,
																																									   0}), new System.Decimal(new int[] {
																																																			 1,
																																																			 0,
																																																			 0,
																																																			 0}), false, true)});
			this.textBoxWC.Size = new System.Drawing.Size(80, 20);
			this.textBoxWC.TabIndex = 8;
			this.textBoxWC.Tag = null;
			this.textBoxWC.VisibleButtons = ((C1.Win.C1Input.DropDownControlButtonFlags)(0));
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
		
		private void Init (C1.Win.C1SuperTooltip.C1SuperTooltip toolTip)
		{
			if (!initialized)
			{
				toolTip.SetToolTip (textBoxWC, MineSim.textBoxWC_Tooltip_Text);
				initialized = true;
			}
		}

		public override bool Verify (out string error)
		{
			error = "";
			// Only whether base.Verify leaves error non-empty decides the result.
			base.Verify(out error);
			if (error != "")
			{
				return false;
			}
			return true;
		}

		public override void SaveData()
		{
			// save in material
			base.SaveData ();
			((MaterialCementInfo) TheMaterial).WaterCement = Convert.ToDouble (textBoxWC.Value);
			dirty = false;
		}
		
		/// <summary>
		/// load data from material to form
		/// </summary>
		private void LoadData()
		{
			// EnableEvents is off while values are written; assigning textBoxWC.Value below raises
			// ValueChanged, which is wired to ControlValueChanged.
			EnableEvents = false;
			PrintMaterialInfo ();
			// now, load values into TextBoxes
			labelMaterialName.Text = TheMaterial.Name; 
			// The type label is read from a resource key built from the type, so a type whose
			// string form is X looks up Material_X_Name.
			labelMaterialType.Text = MainForm.rm.GetString(string.Format ("Material_{0}_Name", TheMaterial.Type));
			textBoxWC.Value = ((MaterialCementInfo) TheMaterial).WaterCement;	
			EnableEvents = true;

		}

	}
}
