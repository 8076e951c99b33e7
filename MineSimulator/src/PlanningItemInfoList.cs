/*
 * Keeps, for each sort field, a list of PlanningItemInfo entries (one per item type), each holding
 * a sorted copy of a registered item tree, and builds a flattened visible list for the current
 * sort field and direction. The hashtable itself maps FieldTypeEnum keys to
 * List<PlanningItemInfo>. Resort, expand and update requests go into a static queue shared by
 * every instance and are drained by one static background thread, woken through the static mre
 * event; its Sort case calls back into Sort on the owning instance. Readers bracket access with
 * GetAndLockSortedList and ReleaseSortedList, while mreLocked and mreWait let callers wait for
 * locks and running sorts. AddObjectList must register an item type before Sort touches it,
 * because Sort reads ObjectLists by item type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using SimDataStorage;

namespace MineSimulator
{
    public class PlanningItemInfoList : Hashtable
    {
        /// <summary>
        /// Maps item type to the source tree registered by AddObjectList; it stays null until the
        /// first registration, and Sort indexes it directly.
        /// </summary>
        Dictionary<int, ItemInfoNode> ObjectLists;
        /// <summary>
        /// Maps item type to an ItemInfoNode holding the current sort field's children, reversed
        /// when the order is descending; rebuilt by CreateCurrentVisibleList.
        /// </summary>
        public Hashtable FlattenedVisibleItems = new Hashtable();
        /// <summary>
        /// Set by SortingDone when a sort finishes; waiters in Sort and GetAndLockSortedList reset
        /// it before waiting so an earlier signal is not taken as theirs.
        /// </summary>
        private ManualResetEvent mreWait = new ManualResetEvent(false);
        /// <summary>
        /// Reset while an entry is locked by GetAndLockSortedList and set by ReleaseSortedList;
        /// Sort waits on it before resorting a locked entry.
        /// </summary>
        private ManualResetEvent mreLocked = new ManualResetEvent(false);
        /// <summary>
        /// Pulsed by the worker thread when no queued request for this instance remains;
        /// WaitUntilSorted polls it.
        /// </summary>
        public ManualResetEvent mreProcessWaiting = new ManualResetEvent(false);

        /// <summary>
        /// CURRENT_SORT arguments resolve to this field and the order below; both are updated only
        /// by CreateCurrentVisibleList.
        /// </summary>
        private FieldTypeEnum CurrentSortField = FieldTypeEnum.Total;
        /// <summary>
        /// True keeps the ascending sort as is; false makes CreateCurrentVisibleList reverse the
        /// flattened children.
        /// </summary>
        private bool CurrentSortOrder = true;
        /// <summary>
        /// The first instance starts the shared worker thread; the check is repeated inside the
        /// type lock so two constructors running at once start only one thread.
        /// </summary>
        public PlanningItemInfoList()
        {
            if (SortThread == null)
            {
                lock (typeof(PlanningItemInfoList))
                if (SortThread == null)
                {
                    SortThread = new Thread(WorkProcess);
                    SortThread.Priority = ThreadPriority.BelowNormal;
                    SortThread.Start();
                }
            }
        }
        /// <summary>
        /// Looks up the entry for the field and item type, adding an empty list for the field if it
        /// has none. An existing unsorted entry is either sorted here or, when another call is
        /// already sorting it, waited for through the SortingDone callback. The tree is always
        /// sorted with the ascending flag true; direction is applied later in
        /// CreateCurrentVisibleList.
        /// </summary>
        public void Sort(FieldTypeEnum sortField, int itemType, bool up)
        {
            if (sortField == FieldTypeEnum.CURRENT_SORT)
            {
                sortField = CurrentSortField;
                up = CurrentSortOrder;
            }
            ////GET OR CREATE PlanningItemInfo
            PlanningItemInfo pii = null;
            // A Hashtable indexer returns null for a missing key, which selects the else branch.
            object obj = this[sortField];
            List<PlanningItemInfo> piiList = null;
            if (obj != null)
            {
                piiList = (List<PlanningItemInfo>)obj;
                int i = 0;
                while (i < piiList.Count && piiList[i].ItemType != itemType)
                    i++;
                if (i < piiList.Count)
                    pii = piiList[i];
            }
            else
            {
                piiList = new List<PlanningItemInfo>();
                // After this an empty list exists for the field, so FindInfo returns null for it
                // instead of finding no key.
                this.Add(sortField, piiList);
            }
            if (pii != null && !pii.Sorted)
            {
                //RESORT IF REQUESTED
                if (!pii.CurrentlySorting)
                {
                    // Blocks until ReleaseSortedList sets mreLocked, so a reader holding the list
                    // does not see VisibleItems cleared under it.
                    if (pii.Locked)
                        mreLocked.WaitOne();
                    pii.CurrentlySorting = true;
                    pii.VisibleItems.Clear();
                    ItemInfoNode sortCopy = null;
                    // Requires the item type to have been registered by AddObjectList.
                    obj = ObjectLists[itemType];
                    if (obj != null)
                    {
                        sortCopy = (ItemInfoNode)obj;
                    }
                    else
                    {
                        return;
                    }
                    // Sorts the registered tree by the field; SetNode then builds a fresh
                    // VisibleItems root with the tree's Data and its children in sorted order.
                    sortCopy.Sort(sortField, true);
                    pii.SetNode(sortCopy);
                    // Both flags change before the callback runs, so a thread woken by SortingDone
                    // already sees the entry as sorted and idle.
                    pii.CurrentlySorting = false;
                    pii.Sorted = true;
                    if (pii.SortingDoneCallback != null)
                        pii.SortingDoneCallback();
                }
                else
                {
                    // The callback is installed before CurrentlySorting is checked again; if the
                    // other sort ended in between, the wait is skipped rather than blocking on a
                    // signal that already passed.
                    mreWait.Reset();
                    pii.SortingDoneCallback = new PlanningItemInfo.SortingDoneDelegate(SortingDone);
                    if (pii.CurrentlySorting)
                    {
                        mreWait.WaitOne();
                    }
                    pii.SortingDoneCallback = null;
                }
            }
            // Only the current sort field rebuilds the flattened list; sorting any other field
            // refreshes just that entry's VisibleItems.
            if (sortField == CurrentSortField)
                CreateCurrentVisibleList(sortField, itemType, CurrentSortOrder);

        }

        /// <summary>
        /// Returns the entry for the field and item type marked Locked, or null when there is none.
        /// While the entry is unsorted or being sorted it waits in 200 ms steps, and if the queue
        /// is empty it marks the entry sorted to leave the loop. s++ == 1 is true only on the
        /// second pass (s goes 0, 1, 2), so the empty-queue break and the single extra wake of the
        /// worker through mre happen at most once.
        /// </summary>
        public PlanningItemInfo GetAndLockSortedList(FieldTypeEnum sortField, int itemType)
        {
            PlanningItemInfo pii = FindInfo(sortField, itemType);
            int s = 0;
            if (pii != null)
            {
                //RESORT IF REQUESTED
                if (!pii.Sorted || pii.CurrentlySorting)
                {
                    pii.SortingDoneCallback = new PlanningItemInfo.SortingDoneDelegate(SortingDone);
                    while (!pii.Sorted || pii.CurrentlySorting)
                    {
                        if (WorkProcessItems.Count == 0)
                        {
                            pii.sorted = true;
                        }
                        else
                        {
                            mreWait.Reset();
                            mreWait.WaitOne(200);
                            if (s++ == 1)
                            {
                                if (WorkProcessItems.Count == 0)
                                {
                                    pii.sorted = true;
                                    break;
                                }
                                else
                                {
                                    mre.Set();
                                }
                            }
                        }
                    }
                    pii.SortingDoneCallback = null;
                }

                // mreLocked is reset in both branches; the caller's matching ReleaseSortedList
                // sets it again.
                mreLocked.Reset();
                pii.Locked = true;
            }
            else
            {
                mreLocked.Reset();
            }
            return pii;

        }
        public void ReleaseSortedList(FieldTypeEnum sortField)
        {
            // Every entry under the field is unlocked here, and mreLocked is set whatever item
            // type was locked.
            List<PlanningItemInfo> piiList = (List<PlanningItemInfo>)this[sortField];
            if (piiList != null)
                foreach (PlanningItemInfo pii in piiList)
                    pii.Locked = false;
            mreLocked.Set();
        }
        /// <summary>
        /// Takes the locked entry, copies its children into the flattened node for the item type,
        /// reverses them for descending order, records the field and order as current and releases
        /// the lock. When no entry exists nothing changes, including the current field and order.
        /// </summary>
        public void CreateCurrentVisibleList(FieldTypeEnum sortField, int itemType, bool sortUp)
        {
            if (sortField == FieldTypeEnum.CURRENT_SORT)
            {
                sortField = CurrentSortField;
                sortUp = CurrentSortOrder;
            }

            PlanningItemInfo pii = this.GetAndLockSortedList(sortField, itemType);
            if (pii != null)
            {
                ItemInfoNode visibleNode = (ItemInfoNode)this.FlattenedVisibleItems[itemType];
                if (visibleNode == null)
                {
                    // The first build for an item type creates the flattened node from the same
                    // Data as the entry's root.
                    visibleNode = new ItemInfoNode(pii.VisibleItems.Data);
                    FlattenedVisibleItems.Add(itemType, visibleNode);
                }
                visibleNode.Clear();
                visibleNode.AddRange(pii.VisibleItems.Children);
                // Descending order comes from reversing the ascending sort, with no second sort.
                if (!sortUp)
                    visibleNode.Children.Reverse();
                if (pii != null)
                {
                    CurrentSortField = sortField;
                    CurrentSortOrder = sortUp;
                    this.ReleaseSortedList(sortField);
                }
            }
        }
        public void ExpandChanged(ItemInfoNode iiNode, int itemType, bool expanded)
        {
            ItemInfoNode visibleNode = (ItemInfoNode)FlattenedVisibleItems[itemType];
            int index = visibleNode.GetVisibleIndexOf(iiNode);
        }
        public void ObjectUpdated(ItemInfoNode iiNode, int itemType, int oldCount)
        {
            ItemInfoNode visibleNode = (ItemInfoNode)FlattenedVisibleItems[itemType];
        }
        /// <summary>
        /// Inserts the new node into the current field's entry, rebuilds the flattened list so the
        /// node appears there, and reads its position before inserting it into the entry of every
        /// other field for that item type. Returns that visible index, or -1 when no flattened node
        /// exists for the item type.
        /// </summary>
        public int ObjectAdded(ItemInfoNode iiNode, int itemType)
        {
            PlanningItemInfo pii = GetAndLockSortedList(CurrentSortField, itemType);
            if (pii != null)
                pii.VisibleItems.InsertSorted(iiNode, CurrentSortField);
            CreateCurrentVisibleList(CurrentSortField, itemType, CurrentSortOrder);
            ItemInfoNode visibleNode = (ItemInfoNode)FlattenedVisibleItems[itemType];
            int visibleIndex = visibleNode != null ? visibleNode.GetVisibleIndexOf(iiNode) : -1;
            FieldTypeEnum sortField = FieldTypeEnum.Total;
            // The keys enumerated here are every sort field that has a list in the hashtable.
            IDictionaryEnumerator ie = GetEnumerator();
            while (ie.MoveNext())
            {
                sortField = (FieldTypeEnum)ie.Key;
                pii = FindInfo(sortField, itemType);
                if (pii != null && sortField != CurrentSortField)
                {
                    pii.VisibleItems.InsertSorted(iiNode, sortField);
                }
            }
            // Unlocks the entries under the current field taken by the first GetAndLockSortedList.
            ReleaseSortedList(CurrentSortField);
            return visibleIndex;

        }
        /// <summary>
        /// Removes the node from the current field's entry, rebuilds the flattened list, then
        /// removes it from every other field's entry that contains it; the return value is always
        /// 0.
        /// </summary>
        public int ObjectRemoved(ItemInfoNode iiNode, int itemType)
        {
            PlanningItemInfo pii = GetAndLockSortedList(CurrentSortField, itemType);
            int i = pii.VisibleItems.Children.IndexOf(iiNode);
            pii.VisibleItems.Children.RemoveAt(i);
            ItemInfoNode visibleNode = (ItemInfoNode)FlattenedVisibleItems[itemType];
            CreateCurrentVisibleList(CurrentSortField, itemType, CurrentSortOrder);

            FieldTypeEnum sortField = FieldTypeEnum.Total;
            IDictionaryEnumerator ie = GetEnumerator();
            while (ie.MoveNext())
            {
                sortField = (FieldTypeEnum)ie.Key;
                pii = FindInfo(sortField, itemType);
                if (pii != null && sortField != CurrentSortField)
                {
                    i = pii.VisibleItems.Children.IndexOf(iiNode);
                    // Other fields' entries may not hold the node, so a missing index (-1) is
                    // skipped.
                    if (i >= 0)
                    {
                        pii.VisibleItems.Children.RemoveAt(i);
                    }
                }
            }
            ReleaseSortedList(CurrentSortField);
            return 0;
        }
        /// <summary>
        /// Queues one Sort request for this instance and item type and marks the entries for the
        /// given fields unsorted, then wakes the worker. A null array means every field in
        /// PossibleSortFields.
        /// </summary>
        public void RequestResort(FieldTypeEnum[] sortFields, int itemType)
        {
            lock (WorkProcessItems)
            {
                // If a sort request for this list and item type is already queued, it is moved to
                // the end of the queue and the method returns without touching SortFields or any
                // Sorted flag. Example: [Sort, Expand] becomes [Expand, Sort].
                for (int i = 0; i < WorkProcessItems.Count; i++)
                {
                    if (WorkProcessItems[i].RequestType == RequestInfo.RequestTypeEnum.Sort && WorkProcessItems[i].ItemList == this && WorkProcessItems[i].ItemType == itemType)
                    {
                        WorkProcessItems.Add(WorkProcessItems[i]);
                        WorkProcessItems.RemoveAt(i);
                        return;
                    }
                }
            }
            PlanningItemInfo pii = null;
            if (sortFields == null)
                sortFields = PossibleSortFields;
            // SortFields is static, so this replaces the field set the worker uses for every
            // instance's queued sorts.
            SortFields = sortFields;
            lock (WorkProcessItems)
                WorkProcessItems.Add(new RequestInfo(this, FieldTypeEnum.CURRENT_SORT, itemType));
            for (int i = 0; i < sortFields.Length; i++)
            {
                pii = FindInfo(sortFields[i], itemType);
                if (pii != null)
                    pii.Sorted = false;
            }

            mre.Set();
        }
        /// <summary>
        /// Queues an Expand request carrying the expanded flag in Value and wakes the worker.
        /// </summary>
        public void RequestExpand(ItemInfoNode iiNode, bool expand, FieldTypeEnum notThis)
        {
            lock (WorkProcessItems)
                WorkProcessItems.Add(new RequestInfo(this, notThis, iiNode, expand));
            mre.Set();
        }
        /// <summary>
        /// Queues an Update request carrying the old count in Value and wakes the worker.
        /// </summary>
        public void RequestUpdate(ItemInfoNode iiNode, int oldCount, FieldTypeEnum notThis)
        {
            lock (WorkProcessItems)
                WorkProcessItems.Add(new RequestInfo(this, notThis, iiNode, oldCount));
            mre.Set();
        }
        /// <summary>
        /// Keeps every sort-field key and entry but empties each entry's visible children and marks
        /// it sorted so no waiter blocks on it. The flattened map is emptied and rebuilt for item
        /// type -1, which has an entry only when AddObjectList was called with -1. Registered trees
        /// lose their children but stay registered under their item types.
        /// </summary>
        public override void Clear()
        {
            IDictionaryEnumerator ie = this.GetEnumerator();
            List<PlanningItemInfo> list = null;
            while (ie.MoveNext())
            {
                list = (List<PlanningItemInfo>)ie.Value;
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].VisibleItems.Children.Clear();
                    list[i].Sorted = true;
                }
            }
            FlattenedVisibleItems.Clear();
            this.CreateCurrentVisibleList(CurrentSortField, -1, CurrentSortOrder);
            if (ObjectLists != null)
            {
                foreach (KeyValuePair<int, ItemInfoNode> items in ObjectLists)
                {
                    if (items.Value.Children != null)
                    {
                        items.Value.Children.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Returns once the shared queue is empty, counting requests from every instance. Every 100
        /// ms it wakes the worker and resets this instance's event before checking again.
        /// </summary>
        public void  WaitUntilSorted()
        {
            while (WorkProcessItems.Count > 0)
            {
                mreProcessWaiting.WaitOne(100);
                mre.Set();
                mreProcessWaiting.Reset();
            }
        }
        /// <summary>
        /// Aborts the single shared worker, which stops queued sorting for every instance; the
        /// outer catch in WorkProcess writes the message as the thread ends.
        /// </summary>
        public static void StopSorting()
        {
            if (SortThread != null)
            {
                SortThread.Abort();
            }
        }
        /// <summary>
        /// Linear scan returning the first entry with the item type, or null when the field has no
        /// list or no entry matches.
        /// </summary>
        public PlanningItemInfo FindInfo(FieldTypeEnum sortField, int itemType)
        {
            object obj = this[sortField];
            if (obj != null)
            {
                List<PlanningItemInfo> piiList = (List<PlanningItemInfo>)obj;
                int i = 0;
                while (i < piiList.Count && piiList[i].ItemType != itemType)
                    i++;
                if (i < piiList.Count)
                    return piiList[i];
            }
            return null;
        }
        /// <summary>
        /// Installed as SortingDoneCallback by waiting callers; Sort invokes it after marking the
        /// entry sorted.
        /// </summary>
        private void SortingDone()
        {
            mreWait.Set();
        }
        static Thread SortThread = null;
        /// <summary>
        /// Static wake event for the worker: set by the request methods and waiters, reset by the
        /// worker after it drains the queue.
        /// </summary>
        private static ManualResetEvent mre = new ManualResetEvent(false);

        /// <summary>
        /// The full field set used when AddObjectList gets item type -1 or RequestResort gets a
        /// null array.
        /// </summary>
        private static FieldTypeEnum[] PossibleSortFields = new FieldTypeEnum[]{
    FieldTypeEnum.Monday
    ,FieldTypeEnum.EndDate
    ,FieldTypeEnum.Destination
    ,FieldTypeEnum.StartDate
    ,FieldTypeEnum.Type
    ,FieldTypeEnum.Status
    ,FieldTypeEnum.StartLocation
    ,FieldTypeEnum.ReadyTime
    ,FieldTypeEnum.Total
    ,FieldTypeEnum.TotalString
    ,FieldTypeEnum.Description
    ,FieldTypeEnum.CalendarItems
    ,FieldTypeEnum.Id
        };
        /// <summary>
        /// Holds the field set from the latest RequestResort; the worker walks it for each queued
        /// request, whatever fields the request was queued with.
        /// </summary>
        static FieldTypeEnum[] SortFields = null;
        enum WorkTypeEnum
        {
            Sort = 0,
            Expand
        }
        /// <summary>
        /// One queued unit of work; the constructor chosen sets RequestType. Value is null for
        /// Sort, the expanded flag for Expand and the old count for Update, and ItemType is -1 for
        /// Expand and Update.
        /// </summary>
        public class RequestInfo
        {
            public enum RequestTypeEnum
            {
                Sort = 0,
                Expand,
                Update
            }
            public PlanningItemInfoList ItemList;
            public RequestTypeEnum RequestType;
            public FieldTypeEnum NotThis;
            public ItemInfoNode Item;
            public object Value;
            public int ItemType;
            public RequestInfo(PlanningItemInfoList piiList, FieldTypeEnum notThis, int itemInfo)
            {
                ItemList = piiList;
                RequestType = RequestTypeEnum.Sort;
                NotThis = notThis;
                Item = null;
                Value = null;
                ItemType = itemInfo;
            }
            public RequestInfo(PlanningItemInfoList piiList, FieldTypeEnum notThis, ItemInfoNode iiNode, bool expanded)
            {
                ItemList = piiList;
                RequestType = RequestTypeEnum.Expand;
                NotThis = notThis;
                Item = iiNode;
                Value = expanded;
                ItemType = -1;
            }
            public RequestInfo(PlanningItemInfoList piiList, FieldTypeEnum notThis, ItemInfoNode iiNode, int oldCount)
            {
                ItemList = piiList;
                RequestType = RequestTypeEnum.Update;
                NotThis = notThis;
                Item = iiNode;
                Value = oldCount;
                ItemType = -1;
            }



        }

        static List<RequestInfo> WorkProcessItems = new List<RequestInfo>();
        /// <summary>
        /// Body of the shared worker thread: waits on mre, then handles requests from the head of
        /// the queue. The head is read under the lock but handled outside it, so request methods
        /// can enqueue meanwhile, and it is removed only after handling. The loop runs until the
        /// thread is aborted or an exception escapes the inner try.
        /// </summary>
        private static void WorkProcess()
        {
            PlanningItemInfo pii = null;
            List<PlanningItemInfo> piiList = null;
            try
            {
                while (true)
                {
                    mre.WaitOne();
                    while (WorkProcessItems.Count > 0)
                    {
                        RequestInfo ri;
                        lock (WorkProcessItems)
                            ri = WorkProcessItems[0];
                        // An exception from one request is written to the console and the request
                        // is still removed, so the queue keeps moving.
                        try
                        {
                        switch (ri.RequestType)
                        {
                            case RequestInfo.RequestTypeEnum.Sort:
                                // For each field in SortFields, finds the request's item type
                                // entry and sorts it only if it is unsorted and not already being
                                // sorted, always with the ascending flag.
                                for (int i = 0; i < SortFields.Length; i++)
                                {
                                    // A field in SortFields that has no list in this hashtable
                                    // is skipped.
                                    piiList = (List<PlanningItemInfo>)ri.ItemList[SortFields[i]];
                                    if (piiList == null)
                                        continue;
                                    int j = 0;
                                    while (j < piiList.Count && piiList[j].ItemType != ri.ItemType)
                                        j++;
                                    if (j < piiList.Count)
                                    {
                                        pii = piiList[j];
                                        if (pii != null && !pii.CurrentlySorting && !pii.Sorted)
                                        {
                                            ri.ItemList.Sort(SortFields[i], ri.ItemType, true);
                                        }

                                    }
                                }
                                break;
                            case RequestInfo.RequestTypeEnum.Expand:
                                for (int i = 0; i < SortFields.Length; i++)
                                {
                                    piiList = (List<PlanningItemInfo>)ri.ItemList[SortFields[i]];
                                    int j = 0;
                                    //find desired sort type
                                    while (j < piiList.Count && piiList[j].ItemType != ri.ItemType)
                                        j++;
                                    if (j < piiList.Count)
                                    {
                                        pii = piiList[j];
                                    }
                                }
                                break;
                            case RequestInfo.RequestTypeEnum.Update:
                                for (int i = 0; i < SortFields.Length; i++)
                                {
                                    piiList = (List<PlanningItemInfo>)ri.ItemList[SortFields[i]];
                                    int j = 0;
                                    //find desired sort type
                                    while (j < piiList.Count && piiList[j].ItemType != ri.ItemType)
                                        j++;
                                    if (j < piiList.Count)
                                    {
                                        pii = piiList[j];
                                    }
                                }
                                break;
                        }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                        // After removal, if no other queued request belongs to the same instance,
                        // that instance's mreProcessWaiting is held set for about 10 ms so a
                        // WaitUntilSorted poll can see it.
                        lock (WorkProcessItems)
                        {
                            WorkProcessItems.RemoveAt(0);
                            RequestInfo ri1 = WorkProcessItems.Find(r => { return r.ItemList == ri.ItemList; });
                            if (ri1 == null)
                            {
                                ri.ItemList.mreProcessWaiting.Set();
                                Thread.Sleep(10);
                                ri.ItemList.mreProcessWaiting.Reset();
                            }
                        }
                    }
                    // Reset only after the queue is empty; the next request method call sets it
                    // again.
                    mre.Reset();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Item type -1 registers under every possible sort field; any other type uses only Total,
        /// Destination and Description. Each of those fields gets a list and an unsorted entry for
        /// the item type if missing, the tree is registered once per item type (a later tree for
        /// the same type is ignored) and a resort is queued. Errors are logged through
        /// MainForm._logger.
        /// </summary>
        public void AddObjectList(ItemInfoNode items, int itemType)
        {
            try
            {
                FieldTypeEnum[] sortFields = null;
                if (itemType == -1) //ALL SORT FIELDS
                    sortFields = PossibleSortFields;
                else
                    sortFields = new FieldTypeEnum[] { FieldTypeEnum.Total, FieldTypeEnum.Destination, FieldTypeEnum.Description };
                object obj = null;
                List<PlanningItemInfo> pii = null;
                for (int i = 0; i < sortFields.Length; i++)
                {
                    obj = this[sortFields[i]];
                    if (obj == null)
                    {
                        pii = new List<PlanningItemInfo>();
                        this.Add(sortFields[i], pii);
                    }
                    else
                    {
                        pii = (List<PlanningItemInfo>)obj;
                    }
                    int j = 0;
                    //find desired sort type
                    while (j < pii.Count && pii[j].ItemType != itemType)
                        j++;
                    if (j >= pii.Count)
                    {
                        PlanningItemInfo pii1 = new PlanningItemInfo(itemType);
                        pii.Add(pii1);
                        pii1.Sorted = false;
                    }
                }
                if (ObjectLists == null || !ObjectLists.ContainsKey(itemType))
                {
                    if (ObjectLists == null)
                        ObjectLists = new Dictionary<int, ItemInfoNode>();
                    ObjectLists.Add(itemType, items);
                }
                // Queues a resort for just these fields, for example the three fields when item
                // type 3 is added.
                RequestResort(sortFields, itemType);
            }
            catch (Exception ex)
            {
                MainForm._logger.ErrorFormat("Error in AddObjectList function:{0}", ex.Message);
            }
        }

    }
    /// <summary>
    /// State for one sort field and item type: lock and sort flags, the sorted VisibleItems copy,
    /// arrows and the callback run when a sort completes.
    /// </summary>
    public class PlanningItemInfo
    {
        public bool Locked;
        public bool sorted;
        public bool CurrentlySorting;
        public SortingDoneDelegate SortingDoneCallback;

        /// <summary>
        /// Root node whose children are the sorted items; SetNode replaces it with a new root after
        /// each sort.
        /// </summary>
        public ItemInfoNode VisibleItems = new ItemInfoNode((new ItemInfo(Guid.Empty, "-", 0)));
        public List<Arrow> ArrowList = new List<Arrow>();
        public int ItemType = -1;
        public PlanningItemInfo(int itemType)
        {
            ItemType = itemType;
        }
        /// <summary>
        /// Wraps the public sorted field; GetAndLockSortedList writes the field directly with the
        /// same effect.
        /// </summary>
        public bool Sorted
        {
            get
            {
                return sorted;
            }
            set
            {
                sorted = value;
            }
        }
        public delegate void SortingDoneDelegate();
        /// <summary>
        /// Builds a new root with the source node's Data and appends the source's children in their
        /// current order.
        /// </summary>
        public void SetNode(ItemInfoNode iiNode)
        {
            VisibleItems = new ItemInfoNode(iiNode.Data);
            VisibleItems.AddRange(iiNode.Children);
        }
    }
}
