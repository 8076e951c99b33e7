using System.Windows.Forms;

namespace SimDataStorage
{
    /// <summary>
    /// The user data of a grid row: the object the row shows and the buttons placed over its cells.
    /// </summary>
    public class RowInfo
    {
        public object TheObject;
        public Button RemoveButton;
        public Button EditButton;

        public CementFillInfo CementInfo
        {
            get { return TheObject as CementFillInfo; }
        }

        public SyvoLia.Baseclasses.ResourcePoolInformation PoolInfo
        {
            get { return TheObject as SyvoLia.Baseclasses.ResourcePoolInformation; }
        }

        public RowInfo(object theObject)
        {
            TheObject = theObject;
        }
    }
}
