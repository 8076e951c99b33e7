/*
 * A property tab that shows and edits the minerals of a list of sections through one
 * MineralsControl. The constructor loads the grid from the first section and colors it when other
 * sections hold different mineral lists. SaveData writes the grid's list into every section plus a
 * clone of the first. Paste reloads from a clone of the first section, taking only the visibility
 * flags from the pasted header. SetTabState switches between the editor panel and an info label
 * depending on whether ore rock exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class SectionMinerals : PropertyTab
	{
		private System.ComponentModel.IContainer components;
		private ImageList imageList1;
		private MineralsControl minerals;
		private List<SectionData> SectionList;
        private Label labelInfo;

		private Color ColorDifferent = DataStorage.ColorDifferent;



        public SectionMinerals(List<SectionData> secList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Minerals, modelData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			Init();

			SectionList = secList;

            LoadData(SectionList, false);
		}


		private void Init()
		{
            Caption = MineSim.Mineral_Text;
            Visible = false;
		}

		/// <summary>
		/// Lists are written only when the grid is dirty. Each call to minerals.SaveData builds a
		/// separate list, so every section gets its own list object. A failed save assigns null to
		/// that section, collects the message in error and still returns true.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";


            List<SectionData> SectionList2 = new List<SectionData>();
			// Only the list is copied; the sections are the same objects, so the assignments below
			// change the entries of SectionList.
			SectionList2.AddRange(this.SectionList.GetRange(0, this.SectionList.Count));

			// Add a copy of header at index 0 when editing, that copy should not be saved.
            SectionList2.Insert(0, (SectionData)SectionList[0].Clone());
			
			//
			// Save new data as entered by the user.
			//
            SectionData data = null;

            try
            {
                for (int i = 0; i < SectionList2.Count; i++)
                {
                    data = SectionList2[i];
                    if (minerals.Dirty)
                    {
                        string err;
                        data.MineralAmounts = minerals.SaveData(out err);
                        if (err != "")
                            error = error + string.Format("Error when saving mineral info: {0}\n", err);
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
				
			return true;
		}

		public override void Paste(object dataObject)
		{
            SectionData header = (SectionData)dataObject;
			
			// Make sure we do not overwrite the section data of our section
			SectionData sec = (SectionData)SectionList[0].Clone();

			// Copy visibility info only, leave the rest
			sec.Visible = header.Visible;
			sec.VisibleByUser = header.VisibleByUser;
            

            List<SectionData> secList = new List<SectionData>();
			secList.Add(sec);

			LoadData(secList, true);
			dirty = true;
		}


		/// <summary>
		/// Method for setting the tab states depending on the scene element states
		/// </summary>
		/// <param name="state"></param>
		public override void SetTabState(TabStateEnum state)
		{
			// Any other state leaves the panel and label as they are.
			switch(state)
			{
				case TabStateEnum.OreRockExist:
                    panelMain.Visible = true;
                    labelInfo.Visible = false;
					break;
				case TabStateEnum.OreRockNonExisting:
                    panelMain.Visible = false;
                    labelInfo.Visible = true;
					break;
			}
		}

		/// <summary>
		/// Only the first section fills the grid. Every later section is compared with it, and any
		/// difference turns the grid background to ColorDifferent.
		/// </summary>
		private void LoadData(List<SectionData> secList, bool paste)
		{
			EnableEvents = false;

            //
            // set info for minerals
            //
            SectionData prevSec = null;
            SectionData sd = null;
            for (int i = 0; i < secList.Count; i++)
            {
                sd = (SectionData)secList[i];
                // Lists that are the same object count as equal; otherwise a null first list, or
                // IsEqual returning false, marks a difference.
                if ((prevSec != null) && (prevSec.MineralAmounts != sd.MineralAmounts))
                {
                    // check for Equal
                    if (prevSec.MineralAmounts == null || !prevSec.MineralAmounts.IsEqual(sd.MineralAmounts))
                    { // it's different
                        minerals.GridBackColor = ColorDifferent;
                    }
                }
                if (prevSec == null)
                {
                    minerals.LoadData(this.ModelData.Settings,sd.MineralAmounts, false);
                }
                // prevSec stays fixed on the first section. Example: with sections A, B and C, B
                // is compared with A and so is C, never C with B.
                if (i == 0)
                {
                    prevSec = sd;
                }
            }
			dirty = false;
			
			EnableEvents = true;

			// Clear tags to avoid unwanted changes

			ResetTAG(Controls);
		}
		/// <summary>
		/// Recurses into containers and clears the Tag only on controls that have no children; a
		/// control that has children keeps its own Tag.
		/// </summary>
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

		private static SectionData LocConverter(SectionData sec)
		{
			return sec;
		}
		
		/// <summary>
		/// True when either the grid control or this tab has recorded a change.
		/// </summary>
		public override bool Dirty
		{
			get
			{
				return  minerals.Dirty || dirty;
			}
		}
		
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			if (this.EnableEvents)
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
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionMinerals));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.minerals = new MineralsControl();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.minerals);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // minerals
            // 
            this.minerals.BackColor = System.Drawing.Color.White;
            this.minerals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.minerals.GridBackColor = System.Drawing.Color.White;
            this.minerals.Location = new System.Drawing.Point(0, 0);
            this.minerals.Name = "minerals";
            this.minerals.Size = new System.Drawing.Size(442, 282);
            this.minerals.TabIndex = 1;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(114, 134);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(225, 13);
            this.labelInfo.TabIndex = 2;
            this.labelInfo.Text = "No ore exist. Select ore if minerals shall be set!";
            // 
            // SectionMinerals
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelInfo);
            this.Name = "SectionMinerals";
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.labelInfo, 0);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
