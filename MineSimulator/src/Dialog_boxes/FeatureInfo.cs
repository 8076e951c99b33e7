/*
 * Presents a licensed Feature as a list entry, deriving its display text, active state and text
 * colour from the feature's license type and expiry date; the setters discard their values.
 */
using System.Drawing;
using System.Windows.Forms;
using CodeSupport;

namespace MineSimulator.Dialog_boxes {

  public class FeatureInfo : IListItem {

    public Feature Feature;
    CheckBox chactive;

    public FeatureInfo(Feature feature) {
      Feature = feature;
    }

    public override string ToString() {
      return Name;
    }

    #region Implementation of IListItem
    public string Name {
      set {
      }
      get {
        // FeatureNames and FeaturesToCheck are read as parallel lists, so the position of the
        // FeatureID in one picks the name from the other.
        string name = LicenseForm.FeatureNames[LicenseForm.FeaturesToCheck.IndexOf(Feature.FeatureID)];
        if (Feature.LicenseType == Feature.LicenseTypeEnum.Expiration)
          name += string.Format(" [Expiry:{0}]", Feature.ExpDate.ToShortDateString());
        return name;
      }
    }

    public System.Guid GUID {
      get { return System.Guid.Empty; }
    }

    public bool Active {
      get {
        // Any license type other than Unknown counts as active.
        return Feature.LicenseType != Feature.LicenseTypeEnum.Unknown;
      }
      set {
      }

    }

    public CheckBox chActive {
      get { return chactive; }
      set { chactive = value; }
    }

    public bool Bold {
      get {
        return false;
      }
      set {
      }
    }

    public Color TextColor {
      get {
        // Red marks an expiring license whose date falls before today plus the warning limit, e.g.
        // with a limit of 30, any expiry before 30 days from today, past dates included.
        if (Feature.LicenseType == Feature.LicenseTypeEnum.Expiration)
          if (Feature.ExpDate < System.DateTime.Today.AddDays(MainForm.Settings.LicenseExpireWarningLimit))
            return Color.Red;
        return SystemColors.WindowText;
      }
    }
    #endregion
  }
}
