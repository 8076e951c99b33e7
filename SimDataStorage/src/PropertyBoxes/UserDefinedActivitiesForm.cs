/*
 * A dialog that lists user-defined activity types for allowing or disallowing. On load it shows
 * the passed-in entries with their settings, followed by each other type from
 * ModelDataHolder.UserDefinedActivities marked not allowed. On OK, only the allowed entries are
 * kept in ConfiguredUserDefinedActivities; Cancel leaves that field as it was passed in.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage.Controls;
using System.Collections.Generic;

namespace SimDataStorage.PropertyBoxes
{
  public partial class UserDefinedActivitiesForm : Form
  {
    public UserDefinedActivitiesForm(List<ActivityInfoForUserActivity> configuredUserDefinedActivities)
    {
      InitializeComponent();
      ConfiguredUserDefinedActivities = configuredUserDefinedActivities;
    }
    public List<ActivityInfoForUserActivity> ConfiguredUserDefinedActivities;

    private void LoadData(List<ActivityInfoForUserActivity> configuredUserDefinedActivities)
    {
      // Height before loading, used to grow the form by however much the control's display height
      // changes.
      int exH = allowedActivitiesControl1.Height;

      List<ActivityInfoForUserActivity> userDefActList = new List<ActivityInfoForUserActivity>(5);
      if (configuredUserDefinedActivities != null)
      {
        userDefActList.AddRange(configuredUserDefinedActivities);
      }

      if (ModelDataHolder.UserDefinedActivities != null)
      {
        for (int i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i++)
        {
          // Types already configured are skipped, matching TypeID against ActivityTypeID, so each
          // type is listed once.
          if (configuredUserDefinedActivities != null &&
            configuredUserDefinedActivities.Find(a => a.TypeID == ModelDataHolder.UserDefinedActivities[i].ActivityTypeID) != null)
          {
            continue;
          }
          userDefActList.Add(new ActivityInfoForUserActivity(ModelDataHolder.UserDefinedActivities[i].ActivityTypeID, false));
        }
        configuredUserDefinedActivities = userDefActList;
        // The control is loaded only when the model has a user-defined list; otherwise it stays
        // empty.
        allowedActivitiesControl1.LoadData(null, null, configuredUserDefinedActivities);
      }

      // For example, if the control was 30 high and HeightDisplay is 90, the form grows by 60.
      exH = allowedActivitiesControl1.HeightDisplay - exH;
      this.Height += exH;
    }

    private bool SaveData(out string error)
    {
      error = "";
      List<ActivityInfoForUserActivity> configuredUserDefinedActivities = allowedActivitiesControl1.ConfiguredUserDefinedActivities;
      // RemoveAll changes the control's own list in place before it is stored here.
      configuredUserDefinedActivities.RemoveAll(a => { return !a.Allowed; });
      ConfiguredUserDefinedActivities = configuredUserDefinedActivities;
      return true;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      string error = "";
      SaveData(out error);
    }

    private void UserDefinedActivitiesForm_Load(object sender, EventArgs e)
    {
      LoadData(ConfiguredUserDefinedActivities);
    }
  }
}
