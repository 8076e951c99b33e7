/*
 * Wraps a ShiftExceptions list for display, labelling it by its Name, or "None" when no list is
 * held, and exposing its GUID, with Guid.Empty returned when the list is null.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    public class ShiftExceptionListInfo
    {
        public ShiftExceptions List;
        public ShiftExceptionListInfo(ShiftExceptions list)
        {
            List = list;
        }
        public override string ToString()
        {
            if (List != null)
                return List.Name;
            else
                return "None";
        }
        public Guid GUID
        {
            get
            {
                if (List != null)
                    return List.GUID;
                else
                    return Guid.Empty;
            }
        }

    }
}
