using System;

namespace SimDataStorage
{
    /// <summary>
    /// An item of a list or combo box: shows its name and carries the id (a Guid or a number) of what it stands for.
    /// </summary>
    public class ListItemInfo
    {
        public Guid GUID = Guid.Empty;
        public int ID;
        public string Name;

        public ListItemInfo(Guid guid, string name)
        {
            GUID = guid;
            Name = name;
        }

        public ListItemInfo(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
