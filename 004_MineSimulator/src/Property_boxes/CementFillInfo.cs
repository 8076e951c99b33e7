using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// The user data of a fill time row of a cement station: the cement info shown and the row's remove button.
    /// </summary>
    public class CementFillInfo
    {
        public CementInfo CementInfo;
        public Button RemoveButton;

        public CementFillInfo(CementInfo cementInfo)
        {
            CementInfo = cementInfo;
        }
    }
}
