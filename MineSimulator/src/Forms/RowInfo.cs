using System.Windows.Forms;

namespace MineSimulator.Forms
{
    /// <summary>
    /// User data of an editable grid row: the object the row shows and the button that removes the row.
    /// </summary>
    public class RowInfo
    {
        public object TheObject;
        public Button RemoveButton;

        public RowInfo(object theObject)
        {
            TheObject = theObject;
        }
    }
}
