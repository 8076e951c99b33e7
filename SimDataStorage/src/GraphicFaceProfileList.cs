using System;
using System.Collections.Generic;
using SyvoLia;
using SyvoLia.Baseclasses;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

namespace SimDataStorage
{
    /// <summary>
    /// Used only for graphical representations of face profiles within the MiningControl.
    /// Contains all info needed for a GraphicFaceProfile and some more.
    /// </summary>
    [Serializable]
    public class GraphicFaceProfileList : FaceProfileList
    {
        /// <summary>
        /// A static flag shared by all lists. While false, adds and removes raise no events.
        /// </summary>
        public static bool EventsEnabled = true;

        #region Delegates & Events
        public delegate void FaceProfileDelegate(GraphicFaceProfile face);
        /// <summary>
        /// The handlers are static, so subscribers hear adds and removes from every instance of the
        /// list.
        /// </summary>
        private static FaceProfileDelegate FaceProfileAdded = null;
        private static FaceProfileDelegate FaceProfileRemoved = null;
        public static event FaceProfileDelegate FaceProfileAddedEvent
        {
            add
            {
                FaceProfileAdded += value;
            }
            remove
            {
                FaceProfileAdded -= value;
            }
        }
        public static event FaceProfileDelegate FaceProfileRemovedEvent
        {
            add
            {
                FaceProfileRemoved += value;
            }
            remove
            {
                FaceProfileRemoved -= value;
            }
        }
        #endregion

        public System.Guid useAsDefaultGUID = System.Guid.Empty;
        public GraphicFaceProfileList()
            : base()
        {
        }

        #region Override List methods to be able to generate events too
        /// <summary>
        /// The added event is raised before the profile is inserted, so handlers do not yet see it
        /// in the list.
        /// </summary>
        public void Add(GraphicFaceProfile value)
        {
            if(EventsEnabled)
            if (FaceProfileAdded != null) FaceProfileAdded(value);
            base.Add(value);
        }
        public void Remove(GraphicFaceProfile obj)
        {
            // Removing the default profile clears the default GUID before the removal.
            if (obj.GUID.Equals(this.useAsDefaultGUID)) this.useAsDefaultGUID = System.Guid.Empty;
            int count = this.Count;
            base.Remove(obj);
            // The removed event is raised only if the count changed, so removing an absent profile
            // raises nothing.
            if ((this.Count != count) && EventsEnabled)
            {
                if (FaceProfileRemoved != null) FaceProfileRemoved(obj);
            }
        }
        /// <summary>
        /// The profile is fetched before removal so it can be passed to the removed event; an index
        /// outside the list throws before any change.
        /// </summary>
        public new void RemoveAt(int index)
        {
            if (this[index].GUID.Equals(this.useAsDefaultGUID)) this.useAsDefaultGUID = System.Guid.Empty;
            GraphicFaceProfile obj = (GraphicFaceProfile)base[index];
            base.RemoveAt(index);
            if (EventsEnabled)
            {
                if (FaceProfileRemoved != null) FaceProfileRemoved(obj);
            }
        }

        /// <summary>
        /// Deep copy made by a binary round trip through a memory stream. Returns null on failure.
        /// The static events are not part of the copy.
        /// </summary>
        public GraphicFaceProfileList Clone()
        {
            GraphicFaceProfileList cloneObject = null;
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(ms, this);

                ms.Position = 0;
                cloneObject = (GraphicFaceProfileList)bf.Deserialize(ms);

                ms.Close();
            }
            catch (Exception ex)
            {
                if (ms != null && ms.CanRead) ms.Close();
                Console.WriteLine(ex.Message);
            }
            return cloneObject;
        }

        /// <summary>
        /// Set Active = true for all of the FaceProfiles in the list.
        /// </summary>
        public void SetAllActive()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Active = true;
            }
        }

        /// <summary>
        /// Sort the list
        /// </summary>
        public GraphicFaceProfileList Sort()
        {
            // Sorts in place and returns this same list so calls can be chained.
            base.Sort();
            return this;
        }

        /// <summary>
        /// Finds and returns the first profile matching the GUID. Otherwise returns null.
        /// </summary>
        /// <param name="guid">The GUID to search for.</param>
        /// <returns>Otherwise returns null.</returns>
        public GraphicFaceProfile FindProfile(System.Guid guid)
        {
            int index = 0;
            while (index < Count && !this[index].GUID.Equals(guid)) index++;
            if (index < this.Count)
            {
                return (GraphicFaceProfile)this[index];
            }
            return null;
        }

        /// <summary>
        /// If GUID is not defined or not found the useAsDefaultGUID is clear (set to Guid.Empty). 
        /// In this case always use first item in a list or generate a new default if the list is empty.
        /// </summary>
        public System.Guid UseAsDefaultGUID
        {
            get
            {
                return this.useAsDefaultGUID;
            }
            // Only Guid.Empty or the GUID of a profile in the list is stored; any other value
            // clears the default.
            set
            {
                if (value.Equals(System.Guid.Empty))
                {
                    this.useAsDefaultGUID = value;
                    return;
                }
                if (Count == 0) this.useAsDefaultGUID = Guid.Empty;
                int index = 0;
                for (index = 0; index < this.Count; index++)
                {
                    if (this[index].GUID.Equals(value)) break;
                }
                if (index < this.Count) this.useAsDefaultGUID = value;
                else this.useAsDefaultGUID = Guid.Empty;
            }
        }
        #endregion
        public new GraphicFaceProfile this[int index]
        {
            get
            {
                return (GraphicFaceProfile)base[index];
            }
        }
    }
}
