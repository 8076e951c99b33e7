using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A cement info shown in a grid row (fill times of a cement station, cement of a shotcrete activity) and the row's remove button.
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
