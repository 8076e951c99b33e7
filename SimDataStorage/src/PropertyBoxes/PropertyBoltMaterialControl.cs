/*
 * Shows and edits a bolt material by adding a diameter field to the base material property panel.
 * The constructor builds the controls, attaches the diameter tooltip, stores the material, loads
 * its values and then marks the panel unchanged. SaveData writes the base fields first and then
 * the diameter, converted to an integer. Verify succeeds only when the base check leaves no error
 * text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1Input; 

using SimDataStorage;

namespace SimDataStorage.PropertyBoxes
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

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyBoltMaterialControl(GraphicBoltMaterialInfo gmi,DirtyDelegate callback,ToolTip toolTip) : base(gmi,callback,toolTip)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize...
			Init(toolTip);

			// Setup...
			TheMaterial = gmi;
			LoadData();

			// Filling the fields happens with events off, so resetting here makes a freshly loaded
			// panel count as unchanged.
			dirty=false;
		}

		/// <summary>
		/// Only builds the controls, with no tooltip, material or loaded data.
		/// </summary>
		protected PropertyBoltMaterialControl()
		{
			InitializeComponent();
		}
		

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#endregion

		private void Init(ToolTip toolTip)
		{
			// The shared initialized flag keeps the tooltip from being attached more than once.
			if(!initialized)
			{
				toolTip.SetToolTip(textBoxDiameter,DataStorageResource.textBoxDiameter_Tooltip_Text);
				initialized=true;
			}
		}


		/// <summary>
		/// Function for verifying info.
		/// </summary>
		/// <param name="error">Returned error text.</param>
		/// <returns>True if successful. False if not.</returns>
		public override bool Verify(out string error)
		{
			error="";

			base.Verify(out error);
			// The outcome depends only on whether the base check left error text.
			if (error!="")
				return false;
						
			return true;
		}

		
		public override void SaveData()
		{
			// Save material data...
			base.SaveData();

            ((GraphicBoltMaterialInfo)TheMaterial).Diameter = Convert.ToInt32(textBoxDiameter.Value);

			// Clearing the flag after saving marks the panel as unchanged again.
			dirty=false;
		}

		private void LoadData()
		{
			// Change handling stays off while fields are filled, so loading is not taken for an
			// edit.
			EnableEvents=false; 
			
			PrintMaterialInfo();
		
			labelMaterialName.Text = TheMaterial.Name;
			// Looks up the display name under the key "Material.<Type>.Name".
			labelMaterialType.Text = DataStorage.LanguageResource.GetString(
				String.Format("Material.{0}.Name",TheMaterial.Type));

            // This cast relies on TheMaterial holding the bolt material set by the constructor.
            textBoxDiameter.Value = ((GraphicBoltMaterialInfo)TheMaterial).Diameter;

			EnableEvents=true;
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
																							 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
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
