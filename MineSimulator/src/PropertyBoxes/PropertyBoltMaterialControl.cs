/*
 * Edits a bolt material in a property panel: the constructor attaches a one-time tooltip, stores
 * the material, copies its name, type and diameter into the controls through LoadData, then clears
 * dirty. SaveData lets the base class save first and then writes the diameter box back into the
 * material as an integer, while Verify reports only what the base check finds. The diameter label
 * and box are created hidden, and nothing here shows them.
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
	/// Summary description for PropertyBoltMaterialControl.
	/// </summary>
	public class PropertyBoltMaterialControl : PropertyMaterialControl
	{
		private System.Windows.Forms.Label labelMaterialTypeCaption;
		private System.Windows.Forms.Label labelMaterialNameCaption;
		private System.Windows.Forms.Label labelDiameter;
		private C1.Win.C1Input.C1NumericEdit textBoxDiameter;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertyBoltMaterialControl(SyvoLia.Baseclasses.MaterialBoltInfo gmi, SimDataStorage.DirtyDelegate callback, C1.Win.C1SuperTooltip.C1SuperTooltip toolTip) : base (gmi, callback, toolTip)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Init (toolTip);
			TheMaterial = gmi;
			LoadData();
			// LoadData assigns textBoxDiameter.Value, and ValueChanged is wired to
			// ControlValueChanged, so dirty is cleared afterwards to start from the freshly loaded
			// state.
			dirty = false;
		}


		protected PropertyBoltMaterialControl() 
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
																										   new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																											  0,
																																											  0,
																																											  0,
																																											  0}), null, false, true)});
			this.textBoxDiameter.Size = new System.Drawing.Size(80, 20);
			this.textBoxDiameter.TabIndex = 8;
			this.textBoxDiameter.Tag = null;
			this.textBoxDiameter.Visible = false;
			this.textBoxDiameter.VisibleButtons = ((C1.Win.C1Input.DropDownControlButtonFlags)(0));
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
		
		private void Init (C1.Win.C1SuperTooltip.C1SuperTooltip toolTip)
		{
			if (!initialized)
			{
				toolTip.SetToolTip (textBoxDiameter, MineSim.textBoxDiameter_Tooltip_Text);
				initialized = true;
			}
		}

		public override bool Verify (out string error)
		{
			error = "";
			// The result depends only on whether base.Verify leaves error non-empty; the empty
			// string set above is replaced by the out argument.
			base.Verify(out error);
			if (error != "")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Convert.ToInt32 rounds a fractional numeric value to the nearest integer, with halves
		/// going to the even neighbour, so 12.5 becomes 12 and 13.5 becomes 14.
		/// </summary>
		public override void SaveData()
		{
			// save in material
			base.SaveData ();
			((MaterialBoltInfo) TheMaterial).Diameter = Convert.ToInt32 (textBoxDiameter.Value);
			dirty = false;
		}
		
		/// <summary>
		/// load data from material to form
		/// </summary>
		private void LoadData()
		{
			EnableEvents = false;
			PrintMaterialInfo ();
			// now, load values into TextBoxes
			labelMaterialName.Text = TheMaterial.Name; 
			labelMaterialType.Text = MainForm.rm.GetString(string.Format ("Material_{0}_Name", TheMaterial.Type));
			textBoxDiameter.Value = ((MaterialBoltInfo) TheMaterial).Diameter;	
			EnableEvents = true;

		}

	}
}
