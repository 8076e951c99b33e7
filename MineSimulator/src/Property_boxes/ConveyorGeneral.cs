/*
 * Shows and edits the area, maximum vehicle wait time and dump-spot count for one or more conveyor
 * locations at once. The constructor casts the given locations, and LoadData fills the controls,
 * highlighting any field whose value differs between locations. When a user edits a control,
 * ControlValueChanged marks it through its Tag and sets dirty. SaveData then writes back only the
 * marked fields, into every location. LoadData clears all Tags at its end, so anything that must
 * count as edited has to be marked after it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;
using System.Drawing;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Summary description for ConveyorGeneral.
	/// </summary>
	public partial class ConveyorGeneral : PropertyTab
	{
        private List<ConveyorLocationData> LocationList;
        private Color ColorDifferent = DataStorage.ColorDifferent;

        public ConveyorGeneral( List<LocationData> locList, ModelDataHolder modelData ) : base( PropertyTabTypeEnum.General, modelData )
        {
            InitializeComponent();
            Init();
            // The cast throws InvalidCastException if any element is not a ConveyorLocationData.
            LocationList = locList.ConvertAll<ConveyorLocationData>( LocConverter );
            LoadData( LocationList, false );
        }

        private void Init()
        {
            Caption = MineSim.LoadingBayGeneral_Caption;
            BackColor = DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            Visible = true;
        }

        /// <summary>
        /// The minutes entered are stored as seconds. A dump-spot entry that is not a number, or is
        /// zero or less, is stored as -1, which LoadData shows as the unlimited word. Returns false
        /// with the exception message if any conversion throws.
        /// </summary>
        public override bool SaveData( out string error )
        {
            error = "";
            // GetRange copies only references, so the assignments below change the objects held in
            // LocationList.
            List<ConveyorLocationData> saveList = new List<ConveyorLocationData>();
            saveList.AddRange(LocationList.GetRange(0, LocationList.Count));
            saveList.Insert(0, (ConveyorLocationData)LocationList[0].Clone() );
            ConveyorLocationData loc = null;
            try
            {
                for(int j=0; j< saveList.Count; j++)
                {
                    loc = saveList[j];
                    // A null Tag means the control was not edited, so locations that showed
                    // different values keep their own.
                    if(textBoxMineArea.Tag != null)
                    {
                        loc.Area = Convert.ToInt32(textBoxMineArea.Value);
                    }
                    if(textBoxMaxWaitTime.Tag != null)
                    {
                        loc.MaxWaitTimeForVehicles = Convert.ToInt32(textBoxMaxWaitTime.Value) * 60;    // Minutes -> Seconds.
                    }
                    if (textBoxDumpSpots.Tag != null)
                    {
                        int spots = 0;
                        if (!int.TryParse(textBoxDumpSpots.Text, out spots))
                        {
                            loc.DumpLocations = -1;
                        }
                        else
                        {
                            if (spots <= 0)
                                loc.DumpLocations = -1;
                            else
                                loc.DumpLocations = spots;
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                error = exc.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a clone of the first location with five fields taken from the pasted object, then
        /// shows it.
        /// </summary>
        public override void Paste(object dataObject)
        {
            ConveyorLocationData loc = (ConveyorLocationData)dataObject;
            ConveyorLocationData locationClone = (ConveyorLocationData)LocationList[0].Clone();
            locationClone.Name = loc.Name;
            locationClone.MaximumCapacityKilo = loc.MaximumCapacityKilo;
            locationClone.Area = loc.Area;
            locationClone.VisibleByUser = loc.VisibleByUser;
            locationClone.Visible = loc.Visible;

            List<ConveyorLocationData> locList = new List<ConveyorLocationData>();
            locList.Add(locationClone);
            LoadData(locList, true);

            // Set after LoadData, because LoadData clears Tags and resets dirty. Marking the area
            // box makes SaveData write the pasted area.
            textBoxMineArea.Tag = 1;
            dirty = true;
        }

        private void LoadData( List<ConveyorLocationData> locList, bool paste )
        {
            ConveyorLocationData sameValue = null;
            ConveyorLocationData loc = null;

            // Turned off so that filling the controls does not tag them as user edits.
            EnableEvents = false;
            for( int i=0; i < locList.Count; i++)
            {
                loc = locList[i];
                // Every location is compared with the first one. For areas 5, 5, 7 the box shows 5
                // and is colored as different.
                if (sameValue != null && sameValue.Area != loc.Area)
                {
                    textBoxMineArea.BackColor = ColorDifferent;  // Different values.
                }
                else
                {
                    textBoxMineArea.Value = loc.Area;
                }
                if (sameValue != null && sameValue.MaxWaitTimeForVehicles != loc.MaxWaitTimeForVehicles)
                {
                    textBoxMaxWaitTime.BackColor = ColorDifferent;  // Different values.
                }
                else
                {
                    // Integer division, so 150 seconds shows as 2 minutes.
                    textBoxMaxWaitTime.Value = loc.MaxWaitTimeForVehicles / 60;  // Seconds -> Minutes.
                }

                if (sameValue != null && sameValue.DumpLocations != loc.DumpLocations)
                {
                    textBoxDumpSpots.BackColor = ColorDifferent;
                }
                else
                {
                    if (loc.DumpLocations <= 0)
                        textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
                    else
                        textBoxDumpSpots.Text = Convert.ToString(loc.DumpLocations);
                }

                if (i == 0)
                {
                    sameValue = loc;
                }
            }
            dirty = false;
            EnableEvents = true;
            // Clears the Tags left by earlier edits, so SaveData only writes changes made after
            // this load.
            ResetTAG( this.Controls );
        }

        /// <summary>
        /// Recurses into containers and clears the Tag only on controls with no children.
        /// Containers keep their own Tags.
        /// </summary>
        private void ResetTAG( Control.ControlCollection ctr )
        {
            foreach( Control control in ctr )
            {
                if ( control.Controls.Count > 0 )
                {
                    ResetTAG( control.Controls );
                }
                else
                {
                    control.Tag = null;
                }
            }
        }

        private static ConveyorLocationData LocConverter( LocationData loc )
        {
            return (ConveyorLocationData)loc;
        }

        #region Event handling.
        private void ControlValueChanged( object sender, EventArgs e )
        {
            if( EnableEvents )
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }
        #endregion

        /// <summary>
        /// Normalizes the box on leave: text like "abc" or "0" becomes the unlimited word. Setting
        /// Text raises TextChanged, which tags the box, and SaveData then stores -1.
        /// </summary>
        private void textBoxDumpSpots_Leave(object sender, EventArgs e)
        {
            int spots = 0;
            if (!int.TryParse(textBoxDumpSpots.Text, out spots))
            {
                textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
                return;
            }
            else
            {
                if (spots <= 0)
                    textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
            }
        }
	}
}
