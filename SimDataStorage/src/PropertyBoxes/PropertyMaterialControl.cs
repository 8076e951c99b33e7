using System;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Base of the material panels of a GraphicMaterialInfo: shows the material's name and type;
	/// the rod, bolt and drill panels add their own fields.
	/// </summary>
	public class PropertyMaterialControl : UserControl
	{
		protected GraphicMaterialInfo TheMaterial;

		protected bool dirty;

		protected DirtyDelegate Callback;

		protected bool initialized;

		protected Label labelMaterialType;
		protected Label labelMaterialName;

		// a variable to enable/disable data event
		protected bool EnableEvents = true;

		public PropertyMaterialControl(GraphicMaterialInfo gmi, DirtyDelegate callback, ToolTip toolTip)
		{
			InitializeComponent();
			TheMaterial = gmi;
			Callback = callback;
			EnableEvents = false;
			PrintMaterialInfo();
			EnableEvents = true;
			dirty = false;
		}

		protected PropertyMaterialControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Derived panels override this to check their input; the base panel always passes.
		/// </summary>
		public virtual bool Verify(out string error)
		{
			error = "";
			return true;
		}

		public virtual void SaveData()
		{
			dirty = false;
		}

		public bool Dirty
		{
			get { return dirty; }
		}

		protected void PrintMaterialInfo()
		{
			labelMaterialName.Text = TheMaterial.Name;
			// The type name comes from the resource key "Material.<Type>.Name".
			labelMaterialType.Text = DataStorage.LanguageResource.GetString(
				String.Format("Material.{0}.Name", TheMaterial.Type));
		}

		protected void ControlValueChanged(object sender, System.EventArgs e)
		{
			if (EnableEvents)
			{
				dirty = true;
				Callback();
			}
		}

		private void InitializeComponent()
		{
			this.labelMaterialType = new System.Windows.Forms.Label();
			this.labelMaterialName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.labelMaterialType.Location = new System.Drawing.Point(152, 24);
			this.labelMaterialType.Name = "labelMaterialType";
			this.labelMaterialType.Size = new System.Drawing.Size(104, 16);
			this.labelMaterialType.Text = "Material type";
			this.labelMaterialName.Location = new System.Drawing.Point(152, 8);
			this.labelMaterialName.Name = "labelMaterialName";
			this.labelMaterialName.Size = new System.Drawing.Size(104, 16);
			this.labelMaterialName.Text = "Material name";
			this.Controls.Add(this.labelMaterialType);
			this.Controls.Add(this.labelMaterialName);
			this.Name = "PropertyMaterialControl";
			this.Size = new System.Drawing.Size(264, 80);
			this.ResumeLayout(false);
		}
	}
}
