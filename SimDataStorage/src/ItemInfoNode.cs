/*
 * A tree node that wraps an ItemInfo for a Gantt-style item view. Each node links itself into the
 * status data of its graphic object, so the object can reach its row. Nodes offer lookup by ID,
 * visible-row indexing, bar-extent calculation and sorted insertion among their children. Sorting
 * and sorted insertion work through static sort settings on ItemInfo that every node shares, so
 * both take the single static LockObject before changing them.
 */
using SimCore;
using SyvoLia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public partial class ItemInfoNode : Node<ItemInfo>
    {
        public static object LockObject = new object();
        public object UserData;
        /// <summary>
        /// The back-link is set only when the item's graphic object exists and implements
        /// IStatusDataObject; otherwise the node is built without it.
        /// </summary>
        public ItemInfoNode(ItemInfo ii)
            : base(ii)
        {
            object go = ii.GetGraphicObject();

            if (go != null)
            {
                if (go is IStatusDataObject)
                {
                    ItemInfoStatusData isda = ((IStatusDataObject)go).GetStatusData<ItemInfoStatusData>();
                    isda.ItemLink = this;
                }
            }
        }

        /// <summary>
        /// A non-null object must implement IStatusDataObject, or the cast below throws
        /// InvalidCastException. Null still yields a node, with an ItemInfo built from null and no
        /// back-link.
        /// </summary>
        public ItemInfoNode(object theObject)
        {
            this.mData = new ItemInfo(theObject);
            if (theObject != null)
            {
                ItemInfoStatusData isd = ((IStatusDataObject)theObject).GetStatusData<ItemInfoStatusData>();
                isd.ItemLink = this;
            }
        }

        /// <summary>
        /// Returns this item's own GantEnd (0 for non-Item nodes) plus the largest positive result
        /// among Item-type children, and children count only while the node is expanded. For
        /// example, an own end of 30 with children returning 12 and 25 gives 55.
        /// </summary>
        public int GetMaximumMeter()
        {
            int returnValue = 0;
            int childEnd = 0;

            ItemInfo.ItemTypeEnum type = this.Data.ItemType;
            if (type == ItemInfo.ItemTypeEnum.Item)
            {
                ItemInfoStatusData isd = ((IStatusDataObject)this.Data.GetGraphicObject()).GetStatusData<ItemInfoStatusData>();
                returnValue = isd.GantEnd;
            }

            if (this.Expanded)
            {
                for (int i = 0; i < this.Children.Count; i++)
                {
                    ItemInfo.ItemTypeEnum childType = this.Children[i].Data.ItemType;
                    if (childType == ItemInfo.ItemTypeEnum.Item)
                    {
                        int newEnd = ((ItemInfoNode)this.Children[i]).GetMaximumMeter();
                        if (newEnd > 0 && newEnd > childEnd)
                        {
                            childEnd = newEnd;
                        }
                    }
                }
            }
            returnValue += childEnd;

            return returnValue;
        }

        /// <summary>
        /// Returns the 0-based row offset of the item among this node's visible descendants, or -1
        /// if it is absent or this node is collapsed. A child's own row is checked before its
        /// subtree, and a miss in a subtree skips that child's TotalVisibleNodes. Example: with
        /// children A (a leaf) and B holding C, searching for C counts A as 1, then returns 1 + 1 +
        /// 0 = 2.
        /// </summary>
        public int GetVisibleIndexOf(Guid itemID)
        {
            int x = 0;
            if (this.Expanded)
            {
                foreach (Node<ItemInfo> n in this.Children)
                {
                    if (n.Data.ItemID == itemID)
                        return x;
                    if (n.Children.Count > 0)
                    {
                        int idx = ((ItemInfoNode)n).GetVisibleIndexOf(itemID);
                        if (idx == -1)
                        {
                            x += n.TotalVisibleNodes;
                        }
                        else
                        {
                            return x + 1 + idx;
                        }
                    }
                    else
                        x++;
                }
            }
            return -1;
        }

        public void AddRange(NodeCollection<ItemInfo> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                this.Children.AddWithoutControl(list[i]);
            }
        }

        /// <summary>
        /// Searches for a certain Item based on an ID.
        /// </summary>
        /// <param name="itemID">ID of the item to search for as a Guid.</param>
        /// <returns>An ItemInfoNode.</returns>
        public ItemInfoNode FindItem(Guid itemID)
        {
            // Returns the first match in depth-first order, or null.
            IEnumerator<Node<ItemInfo>> e = this.GetDepthFirstEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Data.ItemID == itemID)
                {
                    return (ItemInfoNode)e.Current;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches for a certain Item based on an Object object.
        /// </summary>
        /// <param name="obj">Object to search for.</param>
        /// <returns>An ItemInfoNode.</returns>
        public ItemInfoNode FindItem(Object obj)
        {
            IEnumerator<Node<ItemInfo>> e = this.GetDepthFirstEnumerator();
            // Only SectionData and LocationData supply a key; for any other object the key stays
            // Guid.Empty.
            Guid toFind = Guid.Empty;
            if (obj is SectionData)
                toFind = ((SectionData)obj).GUID;
            else if (obj is LocationData)
                toFind = ((LocationData)obj).ID;

            while (e.MoveNext())
            {
                if (e.Current.Data.ItemID == toFind)
                {
                    return (ItemInfoNode)e.Current;
                }
            }
            return null;
        }

        public void Sort(FieldTypeEnum sort, bool up)
        {
            // Children.Sort compares through the static SortField and SortUp, so they are set and
            // used under the shared lock to keep another sort or insert from changing them midway.
            lock (LockObject)
            {
                ItemInfo.SortField = sort;
                ItemInfo.SortUp = up;

                this.Children.Sort();
            }
        }

        /// <summary>
        /// Checks direct children only, not deeper descendants.
        /// </summary>
        public bool Contains(ItemInfo.SubItemTypeEnum subType)
        {
            int i = 0;
            for (; i < this.Children.Count; i++)
            {
                if (this.Children[i].Data.SubItemType == subType)
                    break;
            }

            if (i < this.Children.Count)
                return true;

            return false;
        }

        /// <summary>
        /// Assumes the children are already ordered by sortField; SortUp is not set here and keeps
        /// its last value. Appends if the list is empty or the last child is not greater, inserts
        /// at 0 if the first child is not smaller, and otherwise binary searches.
        /// </summary>
        public void InsertSorted(ItemInfoNode iiNode, FieldTypeEnum sortField)
        {
            int lo;
            int hi;
            int mid;
            int candid;

            lock (LockObject)
            {
                ItemInfo.SortField = sortField;

                if (this.Children.Count == 0 || this.Children[this.Children.Count - 1].CompareTo(iiNode) <= 0)
                {
                    this.Children.Add(iiNode, true);
                    return;
                }

                // Check the position of the first item.
                if (this.Children[0].CompareTo(iiNode) >= 0)
                {
                    this.Children.Insert(0, iiNode);
                    return;
                }

                lo = 1;
                hi = this.Children.Count;
                mid = 0;
                candid = 0;

                // candid records whether the last probe was smaller than the new node, so the slot
                // is after mid (1) or at mid (0). Example with keys 1,3,5,7 inserting 4: mid 2
                // (key 5) moves hi to 1, then mid 1 (key 3) sets candid to 1, so the node goes in
                // at index 2. An equal key stops the loop and places the node next to it.
                while (lo <= hi)
                {
                    mid = (lo + hi) / 2;

                    if (this.Children[mid].CompareTo(iiNode) < 0)
                    {
                        candid = 1;
                        lo = mid + 1;
                    }
                    else
                    {
                        if (this.Children[mid].CompareTo(iiNode) <= 0)
                        {
                            break;
                        }
                        else
                        {
                            candid = 0;
                            hi = mid - 1;
                        }
                    }
                }
                mid += candid;
                this.Children.Insert(mid, iiNode);
            }
        }

        /// <summary>
        /// Removes only the first direct child with this ID; nothing happens if none matches.
        /// </summary>
        public void RemoveItem(Guid itemID)
        {
            int i = 0;

            for (; i < this.Children.Count; i++)
            {
                if (this.Children[i].Data.ItemID == itemID)
                    break;
            }

            if (i < this.Children.Count)
            {
                this.Children.RemoveAt(i);
            }
        }


        /// <summary>
        /// True for an Item whose parent exists and is not an Item, meaning the top item of a
        /// nested chain.
        /// </summary>
        public bool IsMainObject
        {
            get { return (this.Data.ItemType == ItemInfo.ItemTypeEnum.Item && this.Parent != null && !(this.Parent.Data.ItemType == ItemInfo.ItemTypeEnum.Item)); }
        }
    }
}
