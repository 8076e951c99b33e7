using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
	public partial class FunctionsForm : System.Windows.Forms.Form
	{
		// state if the user has changed anythiong in the data
		public bool Dirty;
		// list to hold the selected functions
		public FunctionList Functions;
		// list of the chceckboxes created for the different functions
		private List<CheckBox> CheckBoxes = new List<CheckBox>();
		// list of the comboboxes created for the functions that are not fixed, but can differ
		// i.e. when in some cases they operate only the loading unit and in other they can handle data from both units
		private List<ComboBox> ComboBoxes = new List<ComboBox>();
		// makes it possible to disable the setting of the dirty flag when iniciallizing the form
		private bool EnableDirtyFlag = true;

		private ExtendedPanel.ExtendedPanel panelMain;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Form used to allow or prevent the vehicles from performing different functions
		/// </summary>
		public FunctionsForm(FunctionList functions, ActivityCycle activities)
		{
			InitializeComponent();

			Init();
			LoadData( functions, activities );
		}

		/// <summary>
		/// Intiailizes the form and loads strings and data
		/// </summary>
		public void Init()
		{
		}

		/// <summary>
		/// Loads the saved data into the dialog, i.e.creates the check boxes with labels and the comboboxes,
		/// and sets the values
		/// </summary>
		/// <param name="functions"></param>
		/// <param name="activities"></param>
		private void LoadData( FunctionList functions, ActivityCycle activities )
		{
			// Loading sets SelectedIndex on combos whose SelectedIndexChanged handler is already
			// attached, so the flag is off until the end to keep Dirty false after loading.
			EnableDirtyFlag = false;

			// the offset for the first check button
			int top = labelCaption.Bottom + 8;
			// loop trhough all possible activities
			
			int i;
			// counts the number of check-boxes created
			int numHandled = 0;
			// the check-box
			CheckBox cb = null;
			// the combo boxes (for the functions that can differ)
			ComboBox combo = null;
			// the size of a string
			Size sizeRef = this.CreateGraphics().MeasureString( "Thg", this.Font ).ToSize();
			// the number of different sub functions for the ativity (activities's function)
			int numSubFunctions = 0;
			FunctionInfo.SubTypeEnum[] allowedFunctionValues = (FunctionInfo.SubTypeEnum[])Enum.GetValues(typeof(FunctionInfo.SubTypeEnum));

			// loop trhough all activities in the activity list
			for( i = 0; i < activities.Count; i++ )
			{
				// Service activities get no check box and no ComboBoxes entry, so they are never
				// offered and never saved.
				if (activities[i].Type == ActivityTypeEnum.Service)
					continue;

				// gets the number of sub functions the activity can have
				numSubFunctions = Activity.SubFunctionInfo( activities[i].Type, out bool canFollowOtherActivityInfo, out bool allowLHDGroup );
				
				// create a new label for the activity named after the activity
				cb = new CheckBox();
				// SaveData reads the type, type ID and name from this tag, so each check box's tag
				// must be its ActivityTypeInfo.
				ActivityTypeInfo activityinfo = new ActivityTypeInfo( activities[i] );
				activityinfo.ActivityName = activities[i].ActivityName;//done in the Constructor anyways
				cb.Tag = activityinfo; // just set the activity as the tag, since we do not need any data from the FunctionInfo contained in the SubFunctionInfo
				cb.Text = activities[i].ActivityName;
				cb.Height = sizeRef.Height + 4;
				cb.Location = new Point( labelCaption.Left, top );

				// if the number of sub functioins for the activity is 1 there is only one function associated
				// when there are more we need a combo box for the sub functions defined for the function
				if( numSubFunctions > 1 )
				{
					// create a combo box
					combo = new ComboBox();
					string[] subFunctionNames = Activity.GetSubFunctionNames( activities[i].Type );
						// add the sub functions to the values to choose from plus the option to include both
						// loading and haulage unit. I.e. the last value is 2
						for( int j = 0; j < subFunctionNames.Length; j++ )
							combo.Items.Add( subFunctionNames[j] );
						// add the both option as the last alternative
						combo.Items.Add( "Both" );
					combo.DropDownStyle = ComboBoxStyle.DropDownList;
					combo.Location = new Point( 130, top );
					// The item order must follow SubTypeEnum, because SaveData casts SelectedIndex
					// to SubTypeEnum and loading sets it from (int)fi.SubFunctions.
					combo.SelectedIndex = 0;
					combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);

					// add the combo to the list of comboboxes and add it to the panel
					ComboBoxes.Add( combo );
					panelMain.Controls.Add( combo );
				}
				else
					// since there is only one function associated, there is no need for a combo box
					ComboBoxes.Add( null );

				// add the check button to the list of check box's and to the panel
				CheckBoxes.Add( cb );
				// Each row is the text height plus 6 while the check box is text height plus 4,
				// leaving 2 pixels between rows.
				top += sizeRef.Height + 6;

				// if the previous data set checked this value, then check it
				if( functions.CanPerformActivity( activities[i].Type, activities[i].ActivityTypeID ) == true )
				{
					cb.Checked = true;
					FunctionInfo fi = functions.GetFunction( activities[i].Type, activities[i].ActivityTypeID );
					// Every activity that is not skipped adds exactly one ComboBoxes entry (a
					// combo or null), so numHandled indexes the entry for this row and both lists
					// stay parallel.
					if( ComboBoxes[numHandled] != null )
						ComboBoxes[numHandled].SelectedIndex = (int)fi.SubFunctions;
				}

				cb.CheckedChanged += new EventHandler(cb_CheckedChanged);
				panelMain.Controls.Add( cb );
				numHandled++;
			}
			
			// adjust the size of the panel and the form
			panelMain.Height += top - (labelCaption.Bottom) + 8;
			// Grows by the rows' height plus 8. With a label bottom of 32 and text height 13,
			// three rows give top = 40 + 3 * 19 = 97, so the form grows by 97 - 32 + 8 = 73.
			this.Height += top - (labelCaption.Bottom) + 8;

			EnableDirtyFlag = true;
		}

		/// <summary>
		/// Saves the properties into the Vehicle data
		/// </summary>
		private void SaveData()
		{
			ActivityTypeInfo ati = null;
			FunctionInfo fi = null;

			// This is a new list holding only the checked activities. Functions stays null unless
			// this runs, and the caller reads it only when Dirty is set.
			Functions = new FunctionList();

			for( int i = 0; i < CheckBoxes.Count; i ++ )
			{
				if( CheckBoxes[i].Checked == true )
				{
					ati = (ActivityTypeInfo)CheckBoxes[i].Tag;
					FunctionInfo.SubTypeEnum subType;
					// An activity without a combo has a single function, stored as
					// LoadingAndHaulageUnit.
					if( ComboBoxes[i] != null )
						subType = (FunctionInfo.SubTypeEnum)ComboBoxes[i].SelectedIndex;
					else
						subType = FunctionInfo.SubTypeEnum.LoadingAndHaulageUnit;
					fi = Functions.CreateFunction( ati.ActivityType, ati.ActivityTypeID, ati.ActivityName, subType );
					// sets the basic time type's default value basis
					fi.ActivityTimeType = Activity.GetDefaultValueBasis( ActivityCategoryEnum.Time, fi.FunctionType );
					Functions.Add( fi );
				}
			}
		}

		void cb_CheckedChanged(object sender, EventArgs e)
		{
			if( EnableDirtyFlag )
				Dirty = true;
		}

		void combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( EnableDirtyFlag )
				Dirty = true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The OK button's DialogResult closes the form; the data is rebuilt only when
			// something changed.
			if( Dirty )
				SaveData();
		}
	}
}
