/*
 * A WinForms user control that shows a material's name and localized type, and tracks unsaved
 * edits. The public constructor builds the labels, stores the material and callback, fills the
 * labels with events switched off, then clears the dirty flag. ControlValueChanged is a shared
 * handler that marks the control dirty and notifies the callback, but only while EnableEvents is
 * true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;

using SyvoLia.Baseclasses;
using MineSimulator;

namespace MineSimulator.Controls
{
	public class PropertyMaterialControl : System.Windows.Forms.UserControl
	{

        protected MaterialInfo TheMaterial;

		protected bool dirty;

		protected DirtyDelegate Callback;
		
		protected bool initialized;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.Label labelMaterialType;
		private System.Windows.Forms.Label labelMaterialTypeCaption;
		protected System.Windows.Forms.Label labelMaterialName;
		private System.Windows.Forms.Label labelMaterialNameCaption;
        
		// a variable to enable/disable data event
		protected bool EnableEvents = true;

		public PropertyMaterialControl(MaterialInfo gmi, DirtyDelegate callback, C1SuperTooltip toolTip)
		{
			InitializeComponent();

            TheMaterial = gmi;
			Callback = callback;
			LoadData();

            // Cleared after loading so a freshly filled control starts unedited.
            dirty = false;
        }
		/// <summary>
		/// Builds only the labels, so TheMaterial and Callback stay null until a caller sets them
		/// before PrintMaterialInfo or an enabled ControlValueChanged runs.
		/// </summary>
		protected PropertyMaterialControl()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		public virtual bool Verify(out string error)
		{
			error = "";
			return true;
		}

		public virtual void SaveData()
		{
      dirty = false;
		}

    public void UpdateValues()
    {
    }
		// load all values and set the default values to the boxes
		private void LoadData()
		{
			EnableEvents = false;
			PrintMaterialInfo();
			EnableEvents = true;
		}

        protected void PrintMaterialInfo()
        {
            labelMaterialName.Text = TheMaterial.Name;
            // The resource key is built from the material type, giving "Material_" + type +
            // "_Name".
            labelMaterialType.Text = MainForm.rm.GetString(String.Format("Material_{0}_Name", TheMaterial.Type));
        }
        
        public bool Dirty
		{
			get{return dirty;}
		}

		protected void ControlValueChanged(object sender, System.EventArgs e)
		{
			// Skipped while LoadData fills the labels, so changes made by code do not count as
			// user edits.
			if(EnableEvents)
		    {
				dirty = true;
				Callback();
		    }
		}

		private void InitializeComponent()
		{
			this.labelMaterialType = new System.Windows.Forms.Label();
			this.labelMaterialTypeCaption = new System.Windows.Forms.Label();
			this.labelMaterialName = new System.Windows.Forms.Label();
			this.labelMaterialNameCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMaterialType
			// 
			this.labelMaterialType.Location = new System.Drawing.Point(152, 24);
			this.labelMaterialType.Name = "labelMaterialType";
			this.labelMaterialType.Size = new System.Drawing.Size(104, 16);
			this.labelMaterialType.TabIndex = 4;
			this.labelMaterialType.Text = "Material type";
			// 
			// labelMaterialTypeCaption
			// 
			this.labelMaterialTypeCaption.Location = new System.Drawing.Point(8, 24);
			this.labelMaterialTypeCaption.Name = "labelMaterialTypeCaption";
			this.labelMaterialTypeCaption.Size = new System.Drawing.Size(100, 16);
			this.labelMaterialTypeCaption.TabIndex = 5;
			this.labelMaterialTypeCaption.Text = "Material type:";
			// 
			// labelMaterialName
			// 
			this.labelMaterialName.Location = new System.Drawing.Point(152, 8);
			this.labelMaterialName.Name = "labelMaterialName";
			this.labelMaterialName.Size = new System.Drawing.Size(104, 16);
			this.labelMaterialName.TabIndex = 6;
			this.labelMaterialName.Text = "Material name";
			// 
			// labelMaterialNameCaption
			// 
			this.labelMaterialNameCaption.Location = new System.Drawing.Point(8, 8);
			this.labelMaterialNameCaption.Name = "labelMaterialNameCaption";
			this.labelMaterialNameCaption.Size = new System.Drawing.Size(100, 16);
			this.labelMaterialNameCaption.TabIndex = 2;
			this.labelMaterialNameCaption.Text = "Material name:";
			// 
			// PropertyMaterialControl
			// 
			this.Controls.Add(this.labelMaterialType);
			this.Controls.Add(this.labelMaterialTypeCaption);
			this.Controls.Add(this.labelMaterialName);
			this.Controls.Add(this.labelMaterialNameCaption);
			this.Name = "PropertyMaterialControl";
			this.Size = new System.Drawing.Size(264, 80);
			this.ResumeLayout(false);

		}
	}
}
