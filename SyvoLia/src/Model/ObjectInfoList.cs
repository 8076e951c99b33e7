/*
 * Holds a two-level tree of entries for display: an ObjectInfoList keeps only EntryInfo items, and
 * each EntryInfo can carry its own ObjectInfoList of sub-entries, created on its first Add.
 * TotalVisibleItems counts the rows the tree shows from the Visible and Expanded flags.
 * Sort(SortEnum) orders the top-level entries through InfoListSorter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    public class ObjectInfoList : ArrayList
    {
        public enum SortEnum
        {
            Name
        }
        /// <summary>
        /// Records the kind last passed to Sort(SortEnum).
        /// </summary>
        SortEnum SortType;

        public int TotalVisibleItems
        {
            get
            {
                // Counts each visible entry, plus all of its sub-entries when it is expanded.
                // Example: a visible expanded entry with 3 sub-entries and a visible collapsed one
                // with 2 give 1 + 3 + 1 = 5.
                int count = 0;
                for (int i = 0; i < base.Count; i++)
                {
                    if (this[i].Visible)
                    {
                        count++;
                        // A hidden entry adds nothing, even when expanded. Sub-entries count
                        // through SubCount, so their own Visible flags and deeper levels are not
                        // looked at.
                        if (this[i].Expanded)
                        {
                            count += this[i].SubCount;
                        }
                    }
                }
                return count;
            }
        }

        public EntryInfo this[int index]
        {
            get
            {
                // The stored element is cast to EntryInfo, so callers read the entry's fields
                // without casting.
                return (EntryInfo)base[index];
            }
        }

        /// <summary>
        /// Only EntryInfo values are stored; any other value is dropped and -1 is returned instead
        /// of an exception.
        /// </summary>
        public override int Add(object value)
        {
            if (value is EntryInfo)
            {
                return base.Add(value);
            }
            return -1;
        }

        public class InfoListSorter : IComparer
        {
            SortEnum SortType;

            public InfoListSorter(SortEnum sort)
            {
                SortType = sort;
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                // The direct casts throw on a null element or on one that is not an EntryInfo.
                EntryInfo info1 = (EntryInfo)x;
                EntryInfo info2 = (EntryInfo)y;
                switch (SortType)
                {
                    case SortEnum.Name:
                        // Sorting by name assumes every entry's Object is a SectionData
                        // with a non-null description; anything else throws during the sort.
                        return ((SectionData)info1.Object).description.CompareTo(((SectionData)info2.Object).description);
                    default:
                        throw new System.NotSupportedException();
                }
            }

            #endregion
        }

        public void Sort(SortEnum sortType)
        {
            SortType = sortType;
            // ArrayList.Sort may reorder entries that compare equal, so entries with the same
            // description can swap places.
            Sort(new InfoListSorter(sortType));
        }
    }

    public class EntryInfo
    {
        public double TotalCost = 0;
        public object Object = null;

        public ObjectInfoList SubEntries = null;
        public Guid SmallID = Guid.Empty;
        public Guid BigID = Guid.Empty;
        public int LevelOverride = -1;

        // Variables for visual aid
        public bool Expanded = true;
        public bool Visible = true;

        public EntryInfo(Guid smallID, Guid bigID, object obj)
        {
            SmallID = smallID;
            BigID = bigID;
            Object = obj;
        }

        /// <summary>
        /// Entries without a SmallID (Guid.Empty) are big sections.
        /// </summary>
        public bool IsBigSection
        {
            get { return SmallID == Guid.Empty; }
        }

        public void Add(EntryInfo ei)
        {
            // SubEntries is created only here, which is why SubCount reports 0 until the first
            // sub-entry is added.
            if (SubEntries == null)
            {
                SubEntries = new ObjectInfoList();
            }
            SubEntries.Add(ei);
        }

        public int SubCount
        {
            get
            {
                if (SubEntries == null)
                {
                    return 0;
                }
                return SubEntries.Count;
            }
        }

        /// <summary>
        /// Throws when no sub-entries were ever added, because SubEntries stays null until Add is
        /// called.
        /// </summary>
        public EntryInfo GetSubEntry(int index)
        {
            return SubEntries[index];
        }
    }
}
