/*
 * Shows a modal choice of one model resource pool for a row of a pool list. The constructor builds
 * the controls and sets the title from whether an existing row is passed. It then applies the
 * shared colors and icon and fills the combo box from ModelData.ResourcePools. Only pools the list
 * does not already hold, plus the edited row's own pool, are offered, and with none OK is
 * disabled. Clicking OK stores the chosen pool in SelectedResourcePool before the button's OK
 * result closes the dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;

using SyvoLia.Baseclasses;


namespace SimDataStorage.PropertyBoxes	
{
	/// <summary>
	/// Summary description for NewEditResourcePoolForm.
	/// </summary>
	public class NewEditResourcePoolForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source of every pool the combo box can offer.
		/// </summary>
		protected ModelDataHolder ModelData;
		public ResourcePoolData SelectedResourcePool;

		/// <summary>
		/// Wraps a pool so the combo box shows its Name through ToString.
		/// </summary>
		public class ResourcePoolInfo
		{
			public ResourcePoolData Pool;

			public ResourcePoolInfo(ResourcePoolData pool)
			{
				Pool = pool;
			}
			public override string ToString()
			{
				return Pool.Name;
			}
		}

		private ExtendedPanel.ExtendedPanel panelMain;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ComboBox comboBoxResourcePool;
		private System.Windows.Forms.Label labelResourcePool;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A null rpi means a new row. list is searched for every pool other than rpi's own, so it
		/// must not be null.
		/// </summary>
		public NewEditResourcePoolForm(ModelDataHolder modelData, 
			ResourcePoolInformation rpi, ResourcePoolInformationList list)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ModelData = modelData;

			// Must run after InitializeComponent, which sets the title to "New resource pool".
			if (rpi != null)
				this.Text = "Edit resource pool";
			else
				this.Text = "New resource pool";
			Init();
			LoadData(rpi, list);
		}
		private void Init()
		{
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			if (DataStorage.DialogIcon != null)
				Icon = DataStorage.DialogIcon;
		}
		private void LoadData(ResourcePoolInformation rpi, ResourcePoolInformationList list)
		{
			for (int i = 0; i < ModelData.ResourcePools.Count; i++)
			{
				// For example, with model pools A, B and C and a list holding A and B, editing the
				// A row offers A and C, while a new row offers only C.
				if ((rpi != null && rpi.ResourcePoolGuid == ModelData.ResourcePools[i].GUID) ||
					list.FindPool(ModelData.ResourcePools[i].GUID) == null)
				{
					comboBoxResourcePool.Items.Add(new ResourcePoolInfo(ModelData.ResourcePools[i]));
				}
			}
			// Starts on the first offered pool. When editing, that is not necessarily the row's
			// current pool.
			if (comboBoxResourcePool.Items.Count > 0)
				comboBoxResourcePool.SelectedIndex = 0;
			else
				buttonOK.Enabled = false;
		}
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The combo box is a DropDownList, so the selection is always one of the listed
			// ResourcePoolInfo items.
			ResourcePoolInfo rpi = (ResourcePoolInfo)(comboBoxResourcePool.Items[comboBoxResourcePool.SelectedIndex]);
			// Only set on OK. After Cancel it stays null, so callers read it only when ShowDialog
			// returns OK.
			SelectedResourcePool = rpi.Pool;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMain = new ExtendedPanel.ExtendedPanel();
			this.comboBoxResourcePool = new System.Windows.Forms.ComboBox();
			this.labelResourcePool = new System.Windows.Forms.Label();
			this.labelCaption = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BorderColor = System.Drawing.Color.Gray;
			this.panelMain.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain.Controls.Add(this.comboBoxResourcePool);
			this.panelMain.Controls.Add(this.labelResourcePool);
			this.panelMain.Controls.Add(this.labelCaption);
			this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain.Location = new System.Drawing.Point(8, 8);
			this.panelMain.Name = "panelMain";
			this.panelMain.ShowCaption = false;
			this.panelMain.Size = new System.Drawing.Size(248, 64);
			this.panelMain.TabIndex = 15;
			// 
			// comboBoxResourcePool
			// 
			this.comboBoxResourcePool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxResourcePool.Location = new System.Drawing.Point(96, 34);
			this.comboBoxResourcePool.Name = "comboBoxResourcePool";
			this.comboBoxResourcePool.Size = new System.Drawing.Size(144, 21);
			this.comboBoxResourcePool.TabIndex = 6;
			// 
			// labelResourcePool
			// 
			this.labelResourcePool.Location = new System.Drawing.Point(16, 40);
			this.labelResourcePool.Name = "labelResourcePool";
			this.labelResourcePool.Size = new System.Drawing.Size(100, 16);
			this.labelResourcePool.TabIndex = 7;
			this.labelResourcePool.Text = "Resource pool";
			// 
			// labelCaption
			// 
			this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCaption.Location = new System.Drawing.Point(16, 16);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(184, 16);
			this.labelCaption.TabIndex = 5;
			this.labelCaption.Text = "Resource pools";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(56, 80);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 23);
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(144, 80);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 23);
			this.buttonCancel.TabIndex = 16;
			this.buttonCancel.Text = "Cancel";
			// 
			// NewEditResourcePoolForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(266, 112);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewEditResourcePoolForm";
			this.ShowInTaskbar = false;
			this.Text = "New resource pool";
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
}
