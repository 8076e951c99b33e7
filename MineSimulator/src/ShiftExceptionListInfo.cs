/*
 * Wraps a ShiftExceptions list that may be null, so ToString shows its Name or "None" and GUID
 * returns its id or Guid.Empty.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class ShiftExceptionListInfo
    {
        public ShiftExceptions List;

        public ShiftExceptionListInfo(ShiftExceptions list)
        {
            this.List = list;
        }

        public override string ToString()
        {
            if (List != null)
            {
                return List.Name;
            }
            else
                return "None";
        }

        /// <summary>
        /// Guid.Empty marks a missing list, matching the "None" text from ToString.
        /// </summary>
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
