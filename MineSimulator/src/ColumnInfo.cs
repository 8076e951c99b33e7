/*
 * Describes one column by an object Guid, an integer id, or an area and value pair. Each
 * constructor sets only its own fields, leaving the others at their defaults, and Active starts
 * true.
 */
using System;

namespace MineSimulator
{
    public class ColumnInfo
    {
        public Guid ObjectID;
        public int OptionalID;
        public bool Active = true;
        public int MineArea;
        public int Value;
        public string Name;
        public ColumnInfo(Guid id,string name)
        {
            ObjectID = id;
            Name = name;
        }
        public ColumnInfo(int optionalId,string name,bool extra)
        {
            OptionalID = optionalId;
            Name = name;
        }
        public ColumnInfo(int area,int val)
        {
            MineArea = area;
            Value = val;
        }
    }
}
