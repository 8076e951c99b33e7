/*
 * Wraps a possibly null control object: ToString, ID and GUID pass through its name, ID and GUID,
 * and a null object yields "None", -1 and Guid.Empty instead, so callers need no null check of
 * their own.
 */
using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public class ControlObjectInfo
    {
        IControlObject TheObject;

        public ControlObjectInfo(IControlObject obj)
        {
            TheObject = obj;
        }

        public override string ToString()
        {
            return TheObject == null ? "None" : TheObject.Name;
        }

        public int ID
        {
            get { return TheObject == null ? -1 : TheObject.ID; }
        }

        public Guid GUID
        {
            get { return TheObject == null ? Guid.Empty : TheObject.GUID; }
        }
    }
}
