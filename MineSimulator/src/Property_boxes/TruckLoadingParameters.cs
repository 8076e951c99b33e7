/*
 * Edits the truck loading parameters of one or several selected locations at once: load spots, the
 * load speed and extra time distributions, and availability per load spot. The constructor hands
 * the list to LoadData, which shows the first location's values, paints a control with
 * ColorDifferent when a later location disagrees, and then clears the Tags. Edits made while
 * EnableEvents is true set a control's Tag to 1 and mark the tab dirty. SaveData writes only the
 * tagged fields and the dirty distributions onto every location. Paste fills the controls from
 * clipboard data and leaves LocationList unchanged until SaveData runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using NETFlexGrid;
using SimCore;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using MineSimulator.Controls;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for the truck loading parameters of locations.
	/// </summary>
	public class TruckLoadingParameters : PropertyTab
	{
		/// <summary>
		/// The selected locations being edited; SaveData writes the shared control values into
		/// these objects, and SaveData and Paste read index 0, so the list needs at least one
		/// entry.
		/// </summary>
		private List<LocationData> LocationList;

		/// <summary>
		/// Back color that marks a control whose value is not the same for all selected locations.
		/// </summary>
		private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private C1.Win.C1Input.C1NumericEdit textBoxLoadSpots;
		private Label labelLoadSpots;
		private Label labelInfo;
		private DistributionControl distributionControlLoadSpeed;
		private DistributionControl distributionControlExtraLoadTime;
		private Label labelLoadSpeed;
		private Label labelExtraTime;
		private NETFlexGrid.NETFlexGrid netFlexGridLoadSpotAvailability;
		private Label labelLoadSpotAvailability;

		public TruckLoadingParameters()
		{         
			// Required designer variable.
			//
			InitializeComponent();
			
		}

		/// <summary>
		/// Init runs before LoadData so the caption and colors are set; LoadData then clears every
		/// Tag, so nothing counts as edited until the user changes a value.
		/// </summary>
		public TruckLoadingParameters(List<LocationData> locList, ModelDataHolder modelData) 
            : base(PropertyTabTypeEnum.TruckLoading, modelData)
		{

			// Required designer variable.
			//
			InitializeComponent();

			Init();

			LocationList = locList;
			LoadData(LocationList, false); 
		}

		private void Init()
		{
			Caption = MineSim.LocationLoading_Caption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage .Instance.FrameBackgroundColor;

			this.Visible = true;
		}
		
		public override bool SaveData(out string error)
		{
			// LocationList[0] is read before the try block, so an empty list throws here instead
			// of returning false.
			error = "";

			// Add selected locations to the list of data to be saved
			List<LocationData> locListToBeSaved = new List<LocationData>();
			locListToBeSaved.AddRange(LocationList.GetRange(0, LocationList.Count));

			// if there is only one LoadData which is actually consisted of more than one 
			// locations, it happens if more than one location is selcted, add the cloned
			// LoadData to the list
			locListToBeSaved.Insert(0, (LocationData)LocationList[0].Clone());

			LocationData loc = null;
			LocationLoadingParametersInfo locationLoadingParameters = null;

			try
			{
				// first update all the distributions
				string errorMessage;
				
				// The distributions are saved into their controls before the loop so every
				// location below gets the same TheDistribution; a failure adds to error and
				// the method returns false before any location is changed.
				if (distributionControlLoadSpeed.Dirty)
				{
					if (!distributionControlLoadSpeed.SaveData(out errorMessage))
					{
						error += "Error in load speed:" + errorMessage;
					}
					else
					{
						distributionControlLoadSpeed.Tag = 1;
					}
				}

				if (distributionControlExtraLoadTime.Dirty)
				{
					if (!distributionControlExtraLoadTime.SaveData(out errorMessage))
					{
						error += "Error in extra time:" + errorMessage;
					}
					else
					{
						distributionControlExtraLoadTime.Tag = 1;
					}
				}

				if (error.Length > 0)
				{
					return false;
				}

				// Every entry, including the clone at index 0, gets the same values, because the
				// controls hold one value per field for the whole selection.
				for (int i = 0; i < locListToBeSaved.Count;i++)
				{
					loc = (LocationData)locListToBeSaved[i];
					// A location without loading parameters gets a new
					// LocationLoadingParametersInfo, which is attached to it at the end of the
					// iteration; an existing one is changed in place.
					if (loc.LocationLoadingParameters != null)
					{
						locationLoadingParameters = loc.LocationLoadingParameters;
					}
					else
					{
						locationLoadingParameters = new LocationLoadingParametersInfo();
					}

					if (textBoxLoadSpots.Tag != null)
					{
						// The box holds a double, and Convert.ToInt32 rounds to the nearest
						// integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
						locationLoadingParameters.LoadSpots = Convert.ToInt32(textBoxLoadSpots.Value);
					}

					if (distributionControlLoadSpeed.Dirty)
					{
						locationLoadingParameters.LoadSpeed = distributionControlLoadSpeed.TheDistribution;

						// A distribution the user emptied is stored as null, not as an empty
						// distribution object.
						if (locationLoadingParameters.LoadSpeed != null && locationLoadingParameters.LoadSpeed.IsEmpty)
						{
							locationLoadingParameters.LoadSpeed = null;
						}
					}

					if (distributionControlExtraLoadTime.Dirty)
					{
						locationLoadingParameters.ExtraLoadTime = distributionControlExtraLoadTime.TheDistribution;

						if (locationLoadingParameters.ExtraLoadTime != null && locationLoadingParameters.ExtraLoadTime.IsEmpty)
						{
							locationLoadingParameters.ExtraLoadTime = null;
						}
					}

                    if (netFlexGridLoadSpotAvailability.Tag != null)
                    {
                        // The whole grid replaces AvailabilityPerLoadSpot, one entry per spot row.
                        List<Availability> list = SaveLoadSpotAvailabilities();
                        locationLoadingParameters.AvailabilityPerLoadSpot = list;
                    }

					loc.LocationLoadingParameters = locationLoadingParameters;

				} // next locationdata used
			}
			catch(Exception ex)
			{
				// The error is set to the exception message,
				// and locations earlier in the loop stay changed.
				error = ex.Message;
				return false;
			}
			return true;
		}
       

   
		/// <summary>
		/// Handling the press of the pastebutton of the menu in the company structure.
		/// Called by its owner to let this property box paste the clipboard.
		/// </summary>
		/// <param name="dataObject">The data to be pasted</param>
		public override void Paste(object dataObject)
		{
			LocationData locationDataToPaste = (LocationData)dataObject;
			// The clone only feeds the controls; LocationList stays unchanged until SaveData
			// copies the tagged control values onto it.
			LocationData loc = (LocationData)LocationList[0].Clone();

			// update the current selected location with data from the LoadData to paste
			loc.LocationLoadingParameters = (LocationLoadingParametersInfo)SyvoLia.Baseclasses.Cloner.Clone(locationDataToPaste.LocationLoadingParameters);
			loc.Visible = locationDataToPaste.Visible;
			loc.VisibleByUser = locationDataToPaste.VisibleByUser;
			List<LocationData> list = new List<LocationData>();
			list.Add(loc);
			LoadData(list, true);

			// make sure the load spots is dirty, it can have value 0 and 
			// in LoadData() the textbox wont be dirty then.
			textBoxLoadSpots.Tag = 1;
			this.dirty = true;
		}
        
		private void LoadData(List<LocationData> locList, bool paste)
		{
			// User-defined distributions are added only to the extra load time control, and only
			// when the manager holds at least one.
			if (UserDefinedDistributionManager.UserDefinedDistributions != null && UserDefinedDistributionManager.UserDefinedDistributions.Count > 0)
			{
				distributionControlExtraLoadTime.AddUserDefinedDistributions(UserDefinedDistributionManager.UserDefinedDistributions);
			}
			LocationData locFirst = null;
			LocationData loc = null;
			EnableEvents = false;
			LocationLoadingParametersInfo locationLoadingParameters = null;
			// Each location is compared with the first: a matching value is loaded into the
			// control again, while a differing one only recolors the control and leaves the first
			// location's value on display.
			for (int i = 0; i < locList.Count;i++)
			{
				loc = (LocationData)locList[i];
				// A location without parameters is compared through a fresh default
				// LocationLoadingParametersInfo.
				if (loc.LocationLoadingParameters != null)
				{
					locationLoadingParameters = loc.LocationLoadingParameters;
				}
				else
				{
					locationLoadingParameters = new LocationLoadingParametersInfo();
				}

				//Load spot textbox
				if (locFirst != null &&
					(locFirst.LocationLoadingParameters == null || locFirst.LocationLoadingParameters.LoadSpots != locationLoadingParameters.LoadSpots))
				{
					// If the first location has no parameters at all, any later location marks the
					// field as different.
					this.textBoxLoadSpots.BackColor = ColorDifferent;
				}
				else
				{
					this.textBoxLoadSpots.Value = locationLoadingParameters.LoadSpots;
				}

				//Load speed DistributionControl
				if (locFirst != null &&
					(locFirst.LocationLoadingParameters == null || (locFirst.LocationLoadingParameters.LoadSpeed != null && !locFirst.LocationLoadingParameters.LoadSpeed.EqualsTo(locationLoadingParameters.LoadSpeed))))
				{
					this.distributionControlLoadSpeed.BackColor = ColorDifferent;
				}
				else
				{
					// When the first location's LoadSpeed is null, the test above is false, so
					// this branch also loads each later location's distribution; the factor passed
					// is the inverse of ModelData.Settings.FactorKilos2Tonnes.
					distributionControlLoadSpeed.LoadData(locationLoadingParameters.LoadSpeed, 
                        ModelData,
                        1 / ModelData.Settings.FactorKilos2Tonnes, null, null);
				}
                
				//Extra load time DistributionControl
				if (locFirst != null &&
					(locFirst.LocationLoadingParameters == null || (locFirst.LocationLoadingParameters.ExtraLoadTime != null && !locFirst.LocationLoadingParameters.ExtraLoadTime.EqualsTo(locationLoadingParameters.ExtraLoadTime))))
				{
					this.distributionControlExtraLoadTime.BackColor = ColorDifferent;
				}
				else
				{
					// Extra load time is loaded with a factor of 1.
					distributionControlExtraLoadTime.LoadData(locationLoadingParameters.ExtraLoadTime, 
                        ModelData, 1, null, null);
				}

                // Load spot availabilities
                if (locFirst != null)
                {
                    // Availabilities are not compared: any second location only recolors the grid,
                    // so the rows show the first location's spots.
                    this.netFlexGridLoadSpotAvailability.BackColor = ColorDifferent;
                }
                else
                {
                    PrintLoadSpotAvailabilities(locationLoadingParameters.LoadSpots, locationLoadingParameters.AvailabilityPerLoadSpot);
                }
                        
                // locFirst is set after the comparisons, so the first iteration always loads its
                // own values.
                if(i==0)
                {
                    locFirst = loc;
                }
			}

			EnableEvents = true;
			ResetTAG(Controls); // reset all the tag to null
		}

		// recursively reset all tags
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control ctlCurrent in ctr) 
			{
				// Only controls with no children are cleared; a container's own Tag is left as it
				// is.
				if (ctlCurrent.Controls.Count > 0)
				{
					ResetTAG(ctlCurrent.Controls);
				}
				else
				{
					// Just reset the tag variable
					ctlCurrent.Tag = null;
				}
			}
		}

        private void PrintLoadSpotAvailabilities(int spots, List<Availability> list)
        {
            // Only rows added beyond the current count are filled, so existing rows keep their
            // labels and values, and a smaller count just drops rows. Example: a grid with only
            // its header row and spots = 3 grows to 4 rows, and rows 1 to 3 become Spot 1 to Spot
            // 3.
            int count = netFlexGridLoadSpotAvailability.Rows.Count;
            netFlexGridLoadSpotAvailability.Rows.Count = spots + 1;
            for (int i = count; i < netFlexGridLoadSpotAvailability.Rows.Count;i++)
            {
                netFlexGridLoadSpotAvailability[i, 0] = String.Format("Spot {0}", i);
                // Row i maps to list[i - 1] because row 0 is the header; a missing list, a list
                // shorter than i or a null entry gives 100. With 2 entries, row 3 gets 100.
                if (list == null || list.Count < i || list[i - 1] == null)
                {
                    netFlexGridLoadSpotAvailability[i, 1] = 100;
                }
                else
                {
                    netFlexGridLoadSpotAvailability[i, 1] = list[i - 1].EasyAvailability;
                }
            }
            netFlexGridLoadSpotAvailability.OnRowColChanged(0); // hack to make sure that changes does not get overwritten by grid
        }

        private List<Availability> SaveLoadSpotAvailabilities()
        {
            double avail = 0;
            List<Availability> list = new List<Availability>(5);
            Availability avi = null;
            // Rows start after the fixed header rows, so the list index is the spot number minus
            // one, the same mapping PrintLoadSpotAvailabilities reads.
            for (int i = netFlexGridLoadSpotAvailability.Rows.Fixed; i < netFlexGridLoadSpotAvailability.Rows.Count; i++)
            {
                // A cell that cannot be converted throws, and SaveData's catch returns false with
                // that message.
                avail = Convert.ToInt32(netFlexGridLoadSpotAvailability[i, 1]);
                avi = new Availability();
                // 100 is stored as a null entry, which PrintLoadSpotAvailabilities shows as 100
                // again, so a fully available spot round-trips as null.
                if (avail == 100)
                {
                    list.Add(null);
                }
                else
                {
                    list.Add(avi);
                    avi.EasyAvailability = (int)avail;
                }
            }

            return list;
        }

		public override bool Dirty
		{
			get 
			{
                // The distribution controls keep their own dirty state because ControlValueChanged
                // is not wired to them, so both are checked here.
                return base.Dirty || distributionControlLoadSpeed.Dirty || distributionControlExtraLoadTime.Dirty;
			}
			set 
			{
				base.Dirty = value;
			}
		}
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// for some reason a change event is thrown when the form in initialized
			// so check for this
			if (this.EnableEvents)
			{
				((Control)sender).Tag = 1;
				// The Tag of 1 is what SaveData checks to decide which fields to write.
				this.dirty = true;
			}
		}

        /// <summary>
        /// Grid edits use the same marking, which makes SaveData rewrite the whole availability
        /// list.
        /// </summary>
        private void netFlexGridLoadSpotAvailability_CellChanged(object sender, RowColEventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        private void textBoxLoadSpots_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leaving the box resizes the grid to the typed spot count at once, with new rows
                // at 100; text that is not a whole number leaves the grid unchanged.
                int spots = Convert.ToInt32(textBoxLoadSpots.Text);
                PrintLoadSpotAvailabilities(spots, null);
            }
            catch
            {
            }
        }

        private void TruckLoadingParameters_Load(object sender, EventArgs e)
        {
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

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineSimulator.Property_boxes.TruckLoadingParameters));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.textBoxLoadSpots = new C1.Win.C1Input.C1NumericEdit();
            this.labelLoadSpots = new System.Windows.Forms.Label();
            this.distributionControlLoadSpeed = new MineSimulator.Controls.DistributionControl();
            this.labelInfo = new System.Windows.Forms.Label();
            this.distributionControlExtraLoadTime = new MineSimulator.Controls.DistributionControl();
            this.labelExtraTime = new System.Windows.Forms.Label();
            this.labelLoadSpeed = new System.Windows.Forms.Label();
            this.netFlexGridLoadSpotAvailability = new NETFlexGrid.NETFlexGrid();
            this.labelLoadSpotAvailability = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLoadSpots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadSpotAvailability)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelLoadSpotAvailability);
            this.panelMain.Controls.Add(this.netFlexGridLoadSpotAvailability);
            this.panelMain.Controls.Add(this.labelLoadSpeed);
            this.panelMain.Controls.Add(this.labelExtraTime);
            this.panelMain.Controls.Add(this.distributionControlExtraLoadTime);
            this.panelMain.Controls.Add(this.distributionControlLoadSpeed);
            this.panelMain.Controls.Add(this.labelInfo);
            this.panelMain.Controls.Add(this.labelLoadSpots);
            this.panelMain.Controls.Add(this.textBoxLoadSpots);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // textBoxLoadSpots
            // 
            this.textBoxLoadSpots.DataType = typeof(double);
            this.textBoxLoadSpots.Location = new System.Drawing.Point(183, 51);
            this.textBoxLoadSpots.Name = "textBoxLoadSpots";
            this.textBoxLoadSpots.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, null, true, true)});
            this.textBoxLoadSpots.Size = new System.Drawing.Size(64, 20);
            this.textBoxLoadSpots.TabIndex = 0;
            this.textBoxLoadSpots.Tag = null;
            this.textBoxLoadSpots.VisibleButtons = DropDownControlButtonFlags.None;
            this.textBoxLoadSpots.TextChanged += new System.EventHandler(this.ControlValueChanged);
            this.textBoxLoadSpots.Leave += new System.EventHandler(this.textBoxLoadSpots_Leave);
            // 
            // labelLoadSpots
            // 
            this.labelLoadSpots.Location = new System.Drawing.Point(14, 54);
            this.labelLoadSpots.Name = "labelLoadSpots";
            this.labelLoadSpots.Size = new System.Drawing.Size(152, 16);
            this.labelLoadSpots.TabIndex = 26;
            this.labelLoadSpots.Text = "Load spots:";
            // 
            // distributionControlLoadSpeed
            // 
            this.distributionControlLoadSpeed.Location = new System.Drawing.Point(17, 99);
            this.distributionControlLoadSpeed.Name = "distributionControlLoadSpeed";
            this.distributionControlLoadSpeed.Size = new System.Drawing.Size(230, 68);
            this.distributionControlLoadSpeed.TabIndex = 28;
            this.distributionControlLoadSpeed.Title = "Load speed (ton/h):";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(14, 15);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(403, 33);
            this.labelInfo.TabIndex = 29;
            this.labelInfo.Text = "These settings applies when the transport method is truck only.";
            // 
            // distributionControlExtraLoadTime
            // 
            this.distributionControlExtraLoadTime.Location = new System.Drawing.Point(17, 197);
            this.distributionControlExtraLoadTime.Name = "distributionControlExtraLoadTime";
            this.distributionControlExtraLoadTime.Size = new System.Drawing.Size(230, 68);
            this.distributionControlExtraLoadTime.TabIndex = 30;
            this.distributionControlExtraLoadTime.Title = "Extra time (sec):";
            // 
            // labelExtraTime
            // 
            this.labelExtraTime.Location = new System.Drawing.Point(14, 178);
            this.labelExtraTime.Name = "labelExtraTime";
            this.labelExtraTime.Size = new System.Drawing.Size(152, 16);
            this.labelExtraTime.TabIndex = 31;
            this.labelExtraTime.Text = "Extra time per truck";
            // 
            // labelLoadSpeed
            // 
            this.labelLoadSpeed.Location = new System.Drawing.Point(14, 80);
            this.labelLoadSpeed.Name = "labelLoadSpeed";
            this.labelLoadSpeed.Size = new System.Drawing.Size(152, 16);
            this.labelLoadSpeed.TabIndex = 32;
            this.labelLoadSpeed.Text = "Load speed onto trucks";
            // 
            // netFlexGridLoadSpotAvailability
            // 
            this.netFlexGridLoadSpotAvailability.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridLoadSpotAvailability.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridLoadSpotAvailability.AutoAdjustSize = false;
            this.netFlexGridLoadSpotAvailability.AutoClipboard = true;
            this.netFlexGridLoadSpotAvailability.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndAllHeaders;
            this.netFlexGridLoadSpotAvailability.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:74;Caption:\"Spot\";}\t1{Width:56;Caption:\"Avail(%)\";S" +
                "tyle:\"DataType:System.Int32;TextAlign:CenterCenter;\";}\t";
            this.netFlexGridLoadSpotAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridLoadSpotAvailability.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridLoadSpotAvailability.Location = new System.Drawing.Point(253, 99);
            this.netFlexGridLoadSpotAvailability.Name = "netFlexGridLoadSpotAvailability";
            this.netFlexGridLoadSpotAvailability.Rows.Count = 1;
            this.netFlexGridLoadSpotAvailability.Rows.DefaultSize = 19;
            this.netFlexGridLoadSpotAvailability.Size = new System.Drawing.Size(164, 166);
            this.netFlexGridLoadSpotAvailability.StyleInfo = resources.GetString("netFlexGridLoadSpotAvailability.StyleInfo");
            this.netFlexGridLoadSpotAvailability.TabIndex = 33;
            this.netFlexGridLoadSpotAvailability.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridLoadSpotAvailability_CellChanged);
            // 
            // labelLoadSpotAvailability
            // 
            this.labelLoadSpotAvailability.Location = new System.Drawing.Point(250, 80);
            this.labelLoadSpotAvailability.Name = "labelLoadSpotAvailability";
            this.labelLoadSpotAvailability.Size = new System.Drawing.Size(152, 16);
            this.labelLoadSpotAvailability.TabIndex = 34;
            this.labelLoadSpotAvailability.Text = "Load spot availability";
            // 
            // TruckLoadingParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TruckLoadingParameters";
            this.Load += new System.EventHandler(this.TruckLoadingParameters_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLoadSpots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadSpotAvailability)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
