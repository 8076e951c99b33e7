/*
 * Provides a property tab that edits production settings of one or more production locations: mine
 * area, rock type, unlimited production, amount per interval and interval length. LoadData shows
 * the first location's values and turns a control's background to ColorDifferent when a later
 * location differs in that field. The Tag on each control marks an edit, set by
 * ControlValueChanged or Paste. SaveData copies only tagged fields into the locations, converting
 * tonnes to kilos and hours to seconds. EnableEvents is switched off while loading so that setting
 * values does not count as editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class ProductionEasyGeneral : PropertyTab
	{
		/// <summary>
		/// Filled by casting each incoming LocationData, so the constructor throws
		/// InvalidCastException if any entry is not a ProductionLocationData.
		/// </summary>
		private List<ProductionLocationData> LocationList;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private C1.Win.C1Input.C1NumericEdit textBoxTimeBetweenProduction;
		private System.Windows.Forms.Label labelTimeBetweenProduction;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedProduction;
		private C1.Win.C1Input.C1NumericEdit textBoxProducedAmount;
		private System.Windows.Forms.Label labelProductionAmount;
		private System.Windows.Forms.ComboBox comboBoxRockTypes;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.Label labelMineArea;
		private System.Windows.Forms.Label labelRockType;
		private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;

		public ProductionEasyGeneral(List<LocationData> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.General, modelData)
		{
			InitializeComponent();
			this.Init();
			this.LocationList = locList.ConvertAll<ProductionLocationData>(
				new Converter<LocationData, ProductionLocationData>(LocConverter));
			LoadData(LocationList, false);
		}
		private void Init()
		{
			this.Caption = MineSim.LoadingBayGeneral_Caption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.Visible = true;
		}

		public override bool SaveData(out string error)
		{
			error = "";
			List<ProductionLocationData> saveLocList = new List<ProductionLocationData>();
			saveLocList.AddRange(this.LocationList.GetRange(0, LocationList.Count));
			// to avoid crossreferences in the clone!
			saveLocList.Insert(0, (ProductionLocationData)this.LocationList[0].Clone());
			ProductionLocationData loc = null;
			try
			{

				for (int i = 0; i < saveLocList.Count; i++)
				{
					loc = (ProductionLocationData)saveLocList[i];

					// Each field is written only when its control's Tag is set, so untouched
					// fields keep each location's own value even when locations differ.
					if (this.textBoxMineArea.Tag != null)
						loc.Area = Convert.ToInt32(this.textBoxMineArea.Value);


					if (this.comboBoxRockTypes.Tag != null)
					{
						// Items hold RockProfileInfo wrappers, and the selected rock's GUID is
						// what gets stored.
						RockProfileInfo entry =
							(RockProfileInfo)this.comboBoxRockTypes.Items[comboBoxRockTypes.SelectedIndex];
						loc.RockToProduceGUID = entry.Rock.GUID;
					}

					if (this.checkBoxUnlimitedProduction.Tag != null)
						loc.UnlimitedProduction = checkBoxUnlimitedProduction.Checked;

					if (this.textBoxProducedAmount.Tag != null)
						loc.AmountPerTimeInKilos = ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(this.textBoxProducedAmount.Value));

					if (this.textBoxTimeBetweenProduction.Tag != null)
						loc.TimeBetweenAmountInSeconds = (int)(Convert.ToDouble(this.textBoxTimeBetweenProduction.Value) * 3600);
				}
			}
			catch(Exception ex)
			{
				error = ex.Message;
				return false;
			}
			return true;
		}
		public override void Paste(object dataObject)
		{
			ProductionLocationData data = (ProductionLocationData)dataObject;
			// Only the five production fields are taken from the pasted object, and the rest comes
			// from a clone of the first location.
			ProductionLocationData loc = (ProductionLocationData)this.LocationList[0].Clone();
			loc.Area = data.Area;
			loc.RockToProduceGUID = data.RockToProduceGUID;
			loc.UnlimitedProduction = data.UnlimitedProduction;
			loc.AmountPerTimeInKilos = data.AmountPerTimeInKilos;
			loc.TimeBetweenAmountInSeconds = data.TimeBetweenAmountInSeconds;

			List<ProductionLocationData> pasteList = new List<ProductionLocationData>();
			pasteList.Add(loc);
			LoadData(pasteList, true);
			// Tags are set after LoadData, because LoadData clears them; all five fields will then
			// be written to every location on save.
			this.checkBoxUnlimitedProduction.Tag = 1;
			this.textBoxProducedAmount.Tag = 1;
			this.textBoxTimeBetweenProduction.Tag = 1;
			this.textBoxMineArea.Tag = 1;
			this.comboBoxRockTypes.Tag = 1;
			dirty = true;
		}

		private void LoadData(List<ProductionLocationData> locList, bool paste)
		{
			// Setting values below raises change events. With EnableEvents off,
			// ControlValueChanged ignores them, while checkBoxUnlimitedProduction_CheckedChanged
			// still toggles the dependent controls.
			this.EnableEvents = false;
			ProductionLocationData prevLoc = null;
			ProductionLocationData loc = null;
			
			for (int i = 0; i < locList.Count; i++)
			{
				loc = (ProductionLocationData)locList[i];
				if (prevLoc != null)
				{
					if (prevLoc.Area != loc.Area)
						this.textBoxMineArea.BackColor = this.ColorDifferent;
					else
						this.textBoxMineArea.Value = loc.Area;
				}
				else
				{
					this.textBoxMineArea.Value = loc.Area;
				}

				if (prevLoc != null)
				{
					if (!prevLoc.RockToProduceGUID.Equals(loc.RockToProduceGUID))
						this.comboBoxRockTypes.BackColor = this.ColorDifferent;
				}
				else
				{
					// The combo is filled only for the first location, listing every defined rock
					// except WASTE and selecting the one whose GUID matches; with no match,
					// nothing is selected.
					Int32 id = 0;
					this.comboBoxRockTypes.Items.Clear();
					for (int j = 0; j < ModelDataHolder.DefinedRockProperties.Count; j++)
					{
						if(ModelDataHolder.DefinedRockProperties[j].Rocktype != RockTypeEnum.WASTE)
						{
							id = this.comboBoxRockTypes.Items.Add(new RockProfileInfo(ModelDataHolder.DefinedRockProperties[j]));
							if (loc.RockToProduceGUID == ModelDataHolder.DefinedRockProperties[j].GUID)
								this.comboBoxRockTypes.SelectedIndex = id;
						}
					}
				}

				if (prevLoc != null)
				{
					if (prevLoc.UnlimitedProduction != loc.UnlimitedProduction)
						this.checkBoxUnlimitedProduction.BackColor = this.ColorDifferent;
					else
						this.checkBoxUnlimitedProduction.Checked = loc.UnlimitedProduction;
				}
				else
				{
					this.checkBoxUnlimitedProduction.Checked = loc.UnlimitedProduction;
				}

				if (prevLoc != null)
				{
					if (prevLoc.AmountPerTimeInKilos != loc.AmountPerTimeInKilos)
						this.textBoxProducedAmount.BackColor = this.ColorDifferent;
					else
					{
						// Kilos are shown as tonnes, truncated to int by the cast.
						this.textBoxProducedAmount.Value = (int)ModelData.Settings.Convert2TonneFromKilos(loc.AmountPerTimeInKilos);
					}
				}
				else
				{
					this.textBoxProducedAmount.Value = (int)ModelData.Settings.Convert2TonneFromKilos(loc.AmountPerTimeInKilos);
				}

				if (prevLoc != null)
				{
					if (prevLoc.TimeBetweenAmountInSeconds != loc.TimeBetweenAmountInSeconds)
						this.textBoxTimeBetweenProduction.BackColor = this.ColorDifferent;
					else
						this.textBoxTimeBetweenProduction.Value = loc.TimeBetweenAmountInSeconds / 3600;
				}
				else
				{
					// Integer division shows whole hours only: 5400 s is shown as 1.
					this.textBoxTimeBetweenProduction.Value = loc.TimeBetweenAmountInSeconds / 3600;
				}
				// prevLoc stays the first location, so each later location is compared with it.
				if (i == 0) prevLoc = loc;
			}
			this.dirty = false;
			EnableEvents = true;
			ResetTAG(this.Controls);
		}

		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0)
				{
					ResetTAG(c.Controls);
				}
				else
				{
					c.Tag = null;
				}
			}
		}

		private static ProductionLocationData LocConverter(LocationData loc)
		{
			return (ProductionLocationData)loc;
		}

		/// <summary>
		/// Marks the sending control as edited through Tag; this mark is the only thing that makes
		/// SaveData write that field.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			if(!(this.EnableEvents))
				return;
			((Control)sender).Tag = 1;
			dirty = true;
		}

		private void checkBoxUnlimitedProduction_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unlimited production hides the amount and interval inputs by disabling them together
			// with their labels.
			labelProductionAmount.Enabled =
				labelTimeBetweenProduction.Enabled =
				textBoxProducedAmount.Enabled =
				textBoxTimeBetweenProduction.Enabled =
				(checkBoxUnlimitedProduction.Checked == false);

			ControlValueChanged(sender, e);
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionEasyGeneral));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.textBoxTimeBetweenProduction = new C1.Win.C1Input.C1NumericEdit();
			this.labelTimeBetweenProduction = new System.Windows.Forms.Label();
			this.checkBoxUnlimitedProduction = new System.Windows.Forms.CheckBox();
			this.textBoxProducedAmount = new C1.Win.C1Input.C1NumericEdit();
			this.labelProductionAmount = new System.Windows.Forms.Label();
			this.comboBoxRockTypes = new System.Windows.Forms.ComboBox();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.labelMineArea = new System.Windows.Forms.Label();
			this.labelRockType = new System.Windows.Forms.Label();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeBetweenProduction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProducedAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.textBoxTimeBetweenProduction);
			this.panelMain.Controls.Add(this.labelTimeBetweenProduction);
			this.panelMain.Controls.Add(this.checkBoxUnlimitedProduction);
			this.panelMain.Controls.Add(this.textBoxProducedAmount);
			this.panelMain.Controls.Add(this.labelProductionAmount);
			this.panelMain.Controls.Add(this.comboBoxRockTypes);
			this.panelMain.Controls.Add(this.textBoxMineArea);
			this.panelMain.Controls.Add(this.labelMineArea);
			this.panelMain.Controls.Add(this.labelRockType);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// textBoxTimeBetweenProduction
			// 
			this.textBoxTimeBetweenProduction.DataType = typeof(int);
			this.textBoxTimeBetweenProduction.Location = new System.Drawing.Point(180, 103);
			this.textBoxTimeBetweenProduction.Name = "textBoxTimeBetweenProduction";
			this.textBoxTimeBetweenProduction.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																														new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxTimeBetweenProduction.Size = new System.Drawing.Size(88, 20);
			this.textBoxTimeBetweenProduction.TabIndex = 4;
			this.textBoxTimeBetweenProduction.Tag = null;
			this.textBoxTimeBetweenProduction.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTimeBetweenProduction.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTimeBetweenProduction.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTimeBetweenProduction
			// 
			this.labelTimeBetweenProduction.Location = new System.Drawing.Point(28, 107);
			this.labelTimeBetweenProduction.Name = "labelTimeBetweenProduction";
			this.labelTimeBetweenProduction.Size = new System.Drawing.Size(152, 16);
			this.labelTimeBetweenProduction.TabIndex = 22;
			this.labelTimeBetweenProduction.Text = "Time between production (h):";
			// 
			// checkBoxUnlimitedProduction
			// 
			this.checkBoxUnlimitedProduction.Location = new System.Drawing.Point(12, 63);
			this.checkBoxUnlimitedProduction.Name = "checkBoxUnlimitedProduction";
			this.checkBoxUnlimitedProduction.Size = new System.Drawing.Size(136, 16);
			this.checkBoxUnlimitedProduction.TabIndex = 2;
			this.checkBoxUnlimitedProduction.Text = "Unlimited production";
			this.checkBoxUnlimitedProduction.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedProduction_CheckedChanged);
			// 
			// textBoxProducedAmount
			// 
			this.textBoxProducedAmount.DataType = typeof(int);
			this.textBoxProducedAmount.Location = new System.Drawing.Point(180, 79);
			this.textBoxProducedAmount.Name = "textBoxProducedAmount";
			this.textBoxProducedAmount.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													  new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxProducedAmount.Size = new System.Drawing.Size(88, 20);
			this.textBoxProducedAmount.TabIndex = 3;
			this.textBoxProducedAmount.Tag = null;
			this.textBoxProducedAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxProducedAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxProducedAmount.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelProductionAmount
			// 
			this.labelProductionAmount.Location = new System.Drawing.Point(28, 84);
			this.labelProductionAmount.Name = "labelProductionAmount";
			this.labelProductionAmount.Size = new System.Drawing.Size(144, 16);
			this.labelProductionAmount.TabIndex = 21;
			this.labelProductionAmount.Text = "Production amount:";
			// 
			// comboBoxRockTypes
			// 
			this.comboBoxRockTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockTypes.Location = new System.Drawing.Point(148, 36);
			this.comboBoxRockTypes.Name = "comboBoxRockTypes";
			this.comboBoxRockTypes.Size = new System.Drawing.Size(121, 21);
			this.comboBoxRockTypes.TabIndex = 1;
			this.comboBoxRockTypes.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.DataType = typeof(int);
			this.textBoxMineArea.Location = new System.Drawing.Point(212, 15);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
			this.textBoxMineArea.TabIndex = 0;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMineArea
			// 
			this.labelMineArea.Location = new System.Drawing.Point(12, 15);
			this.labelMineArea.Name = "labelMineArea";
			this.labelMineArea.Size = new System.Drawing.Size(96, 16);
			this.labelMineArea.TabIndex = 17;
			this.labelMineArea.Text = "Mine area:";
			// 
			// labelRockType
			// 
			this.labelRockType.Location = new System.Drawing.Point(12, 39);
			this.labelRockType.Name = "labelRockType";
			this.labelRockType.Size = new System.Drawing.Size(96, 16);
			this.labelRockType.TabIndex = 16;
			this.labelRockType.Text = "Rock type:";
			// 
			// ProductionEasyGeneral
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ProductionEasyGeneral";
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeBetweenProduction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProducedAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
