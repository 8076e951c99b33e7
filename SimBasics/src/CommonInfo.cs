/*
 * Describes named simulation values as CommonInfo entries that carry a kind, a direction, a
 * category, optional numeric limits and chart captions. Entries of kind Sub nest further entries
 * in a CommonInfoList, and CommonInfoList.Clone copies such a tree. DataConfiguration holds the
 * identifiers of a stored simulation.
 */
using System;
using System.Collections.Generic;

// This class is used in order to keep track of the common
// objects. These object are used as pointers to the internal variables


namespace SimBasics
{
    public enum DirectionEnum
    {
        In,
        Out,
        InOut,
        /// <summary>
        /// A value the optimisation should decrease, as the older bolt vehicle in SimDataStorage reports its bolting times.
        /// </summary>
        Decrease
    }
    public enum CategoryEnum
    {
        None,
        Development,
        Production

    }
    /// <summary>
    /// A value type, so assignment copies every field; calling SetMinLimit or SetMaxLimit on a copy
    /// taken from a list leaves the stored element unchanged until the copy is written back.
    /// </summary>
    [Serializable]
    public struct CommonInfo
	{
		public InfoEnum InfoType;
        public string Name;
        public Guid GUID;
        public DirectionEnum InData;
        public Object ExtraValue;
        public object MinLimit;
        public object MaxLimit;
        public bool IncludeMin;
        public bool IncludeMax;
        public bool UseMin;
        public bool UseMax;
        public string DefaultXCaption;
        public string DefaultYCaption;
        public CommonInfoList SubItems; 
        public CategoryEnum Category;

        public CommonInfo(InfoEnum t, string s, Guid guid, DirectionEnum inData, Object extraValue)
		{
			InfoType = t;
			Name =s;
            InData = inData;
            GUID = guid;
			ExtraValue = extraValue;
            UseMin = false;
            UseMax = false;
            IncludeMin=true;
            IncludeMax=true;
            // The defaults are boxed ints 0 and 1, while SetMinLimit and SetMaxLimit store boxed
            // doubles, so readers must not assume one boxed type.
            MinLimit = 0;
            MaxLimit = 1;
            // Only Sub entries get a child list; every other kind leaves SubItems null, which lets
            // Clone skip recursion for them.
            if (t == InfoEnum.Sub) SubItems = new CommonInfoList();
            else SubItems = null;
            Category = CategoryEnum.None;
            DefaultXCaption = null;
            DefaultYCaption = null;
		}
        public CommonInfo(CategoryEnum category,InfoEnum t, string s, Guid guid, DirectionEnum inData, Object extraValue, string xCaption,string yCaption)
        {
            InfoType = t;
            Name = s;
            InData = inData;
            GUID = guid;
            ExtraValue = extraValue;
            UseMin = false;
            UseMax = false;
            IncludeMin = true;
            IncludeMax = true;
            MinLimit = 0;
            MaxLimit = 1;
            if (t == InfoEnum.Sub) SubItems = new CommonInfoList();
            else SubItems = null;
            Category = category;
            DefaultXCaption = xCaption;
            DefaultYCaption = yCaption;
        }
        public void SetMinLimit(double minValue, bool include)
        {
            UseMin = true;
            // Replaces the default boxed int with the given double.
            MinLimit = minValue;
            IncludeMin = include;   
        }

        public void SetMaxLimit(double maxValue , bool include)
        {
            UseMax = true;
            MaxLimit = maxValue;
            IncludeMax = include;
        }
    }


    [Serializable]
    public class CommonInfoList : List<CommonInfo>
    {

        // returns a deep copy of the list
        public CommonInfoList Clone()
        {
            CommonInfoList newList = new CommonInfoList();

            foreach (CommonInfo info in this)
            {
                // Copying the struct duplicates value fields and references; the steps below then
                // replace the shared child list and, when possible, the extra value.
                CommonInfo copy = info;
                if (info.SubItems != null)
                    copy.SubItems = info.SubItems.Clone();
                // ExtraValue objects that do not implement ICloneable stay shared between original
                // and copy.
                ICloneable cloneable = info.ExtraValue as ICloneable;
                if (cloneable != null)
                    copy.ExtraValue = cloneable.Clone();
                newList.Add(copy);
            }
            return newList;
        }

        #region IList<CommonInfo> Members

        /// <summary>
        /// Hides the base indexer with a getter only, so elements cannot be replaced through a
        /// CommonInfoList reference, though a List&lt;CommonInfo&gt; reference to the same object
        /// still allows it.
        /// </summary>
        public new CommonInfo this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }

    public class DataConfiguration
    {
        // simulations that exist in a database may be offered to a software
        // the storage implementation will then send a list of these
        public string DataBaseLocation;
        public int SaveID;
        public int DatabaseOrderID;
        public string Name;

        public DataConfiguration(string name, string dataBaseLocation, int saveID, int orderID)
        {
            DataBaseLocation = dataBaseLocation;
            SaveID = saveID;
            DatabaseOrderID = orderID;
            Name = name;

        }
    }
}
