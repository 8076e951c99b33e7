/*
 * Holds an activity info object together with the name of the list it came from; the constructor
 * overwrites the empty default of FromListName.
 */
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Forms
{
    public class DragdropInfo
    {

        public ActivityInfoForuGUI ActInfo;
        public string FromListName = "";

        public DragdropInfo(ActivityInfoForuGUI ai, string fromListName)
        {
            ActInfo = ai;
            FromListName = fromListName;
        }


    }
}
