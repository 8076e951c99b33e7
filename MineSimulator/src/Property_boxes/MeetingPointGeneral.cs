using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using log4net;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for the general settings of meeting points.
	/// </summary>
	public class MeetingPointGeneral : PropertyTab
	{
		private List<MeetingLocationData> LocationList;

		private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private Label labelMineArea;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private Label labelMineAreaInfo;

		public MeetingPointGeneral() : base(PropertyTabTypeEnum.General, null)
		{         
			// Required designer variable.
			//
			InitializeComponent();
			
		}

		public MeetingPointGeneral(List<LocationData> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.General, modelData)
		{
			// Required designer variable.
			//
			InitializeComponent();

			Init();

			// Every location in locList must be a MeetingLocationData, otherwise the cast in
			// LocConverter throws and the tab is not created.
			LocationList = locList.ConvertAll(LocConverter);
			LoadData(LocationList, false); 
		}

		private void Init()
		{
			Caption = MineSim.LoadingBayGeneral_Caption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage .Instance.FrameBackgroundColor;

			// add text to controls
			labelMineArea.Text = MineSim.General_MineArea;

			// add tooltip
			toolTip1.SetToolTip(textBoxMineArea, MineSim.MeetingPointGeneral_MineArea_Tooltip_Text);

			this.Visible = true;
		}
		
		public override bool SaveData(out string error)
		{
			error = "";

			// Add the meeting points to the list of data to be saved
			List<MeetingLocationData> locListToBeSaved = new List<MeetingLocationData>(); 
			// Every selected meeting point is saved, and LocationList must hold at least one
			// entry, because LocationList[0] is read below with no check.
			locListToBeSaved.AddRange(LocationList.GetRange(0, LocationList.Count));

			// if there is only one meeting point which is actually consisted of more than one 
			// locations, it happens if more than one location is selcted, add the cloned
			// meeting point to the list
			locListToBeSaved.Insert(0, (MeetingLocationData)LocationList[0].Clone());

			MeetingLocationData loc = null;

			try
			{
				for (int i = 0; i < locListToBeSaved.Count;i++)
				{
					loc = locListToBeSaved[i];
					// Area is written only when Tag is set; an edit or Paste sets
					// textBoxMineArea.Tag.
					if (textBoxMineArea.Tag != null)
					{
						loc.Area = Convert.ToInt32(textBoxMineArea.Value);
					}
				} // next locationdata used
			}
			catch(Exception ex)
			{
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
			MeetingLocationData locationDataToPaste = (MeetingLocationData)dataObject;
			// The pasted values are shown on a clone of the first selected meeting point, and only
			// Area reaches a control here.
			MeetingLocationData loc = (MeetingLocationData)LocationList[0].Clone();

			// update the current selected location with data from the locationDataToPaste
			loc.Name = locationDataToPaste.Name;
			loc.MaximumCapacityKilo = locationDataToPaste.MaximumCapacityKilo;
			loc.Area = locationDataToPaste.Area;
			loc.CheckForNewWorkWhenDone = locationDataToPaste.CheckForNewWorkWhenDone;
			loc.RockAtStart = (RockAtStartInfo)Cloner.Clone( locationDataToPaste.RockAtStart);
			loc.Visible = locationDataToPaste.Visible;
			loc.VisibleByUser = locationDataToPaste.VisibleByUser;

			List<MeetingLocationData> list = new List<MeetingLocationData>();
			list.Add(loc);
			LoadData(list, true);
			textBoxMineArea.Tag = 1;
			// The tab is set dirty after LoadData, because LoadData itself sets dirty to false.
			this.dirty = true;
		}
        
		private void LoadData(List<MeetingLocationData> locList, bool paste)
		{
			MeetingLocationData locFirst = null;
			MeetingLocationData loc = null;
			EnableEvents = false;
			for (int i = 0; i < locList.Count;i++)
			{
				loc = locList[i];
				//Mine area textbox 
                if (locFirst != null && locFirst.Area != loc.Area)
				{
					textBoxMineArea.BackColor = ColorDifferent;
				}
				else
				{
					textBoxMineArea.Value = loc.Area;
				}
    
                if (i == 0)
                {
                    locFirst = loc;
                }
			}
			// Loading clears the dirty flag and every Tag, so any earlier edit no longer counts as
			// a change.
			dirty = false;
			EnableEvents = true;
			ResetTAG(Controls); // reset all the tag to null
		}

		// recursively reset all tags
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control ctlCurrent in ctr) 
			{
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

		private static MeetingLocationData LocConverter(LocationData loc)
		{
			return (MeetingLocationData)loc;
		}

		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineSimulator.Property_boxes.MeetingPointGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelMineArea = new System.Windows.Forms.Label();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelMineAreaInfo = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelMineAreaInfo);
            this.panelMain.Controls.Add(this.labelMineArea);
            this.panelMain.Size = new System.Drawing.Size(442, 47);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // labelMineArea
            // 
            this.labelMineArea.AutoSize = true;
            this.labelMineArea.Location = new System.Drawing.Point(22, 14);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(57, 13);
            this.labelMineArea.TabIndex = 1;
            this.labelMineArea.Text = "Mine area:";
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(107, 11);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 4;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineAreaInfo
            // 
            this.labelMineAreaInfo.AutoSize = true;
            this.labelMineAreaInfo.Location = new System.Drawing.Point(179, 14);
            this.labelMineAreaInfo.Name = "labelMineAreaInfo";
            this.labelMineAreaInfo.Size = new System.Drawing.Size(246, 13);
            this.labelMineAreaInfo.TabIndex = 1;
            this.labelMineAreaInfo.Text = "This is used when a truck load location is specified";
            // 
            // MeetingPointGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MeetingPointGeneral";
            this.Size = new System.Drawing.Size(460, 65);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
