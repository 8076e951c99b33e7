using System.Windows.Forms;

namespace SimDataStorage
{
    /// <summary>
    /// The user data of a grid row: the object the row shows and the buttons placed over its cells.
    /// </summary>
    public class RowInfo
    {
        public object TheObject;
        public Control RemoveButton;
        public Control EditButton;

        public RowInfo(object theObject)
        {
            TheObject = theObject;
        }
    }
}
