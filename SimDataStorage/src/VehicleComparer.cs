/*
 * Orders GraphicVehicle objects for non-generic sorts such as ArrayList.Sort. The sort field is
 * fixed once in the constructor, and each Compare call casts both arguments and switches on that
 * field, so one instance applies one ordering rule for a whole sort. Results are ascending for
 * every field.
 */
using System;
using System.Collections;


namespace SimDataStorage
{
    /// <summary>
    /// Sorts vehicles by name, utilization or ID; both items must be GraphicVehicle or the cast
    /// throws.
    /// </summary>
    public class VehicleComparer : IComparer
    {
        #region Public attributes
        /// <summary>
        /// Set only by the constructor, so the ordering cannot change in the middle of a sort.
        /// </summary>
        private FieldTypeEnum sortType;
        #endregion

        #region Constructor
        public VehicleComparer(FieldTypeEnum fieldType)
        {
            sortType = fieldType;
        }
        #endregion

        #region IComparer Members
        public int Compare(Object x, Object y)
        {
            GraphicVehicle g1 = (GraphicVehicle)x;
            GraphicVehicle g2 = (GraphicVehicle)y;

            switch (sortType)
            {
                case FieldTypeEnum.Name:
                    // A null name throws here.
                    return g1.Name.CompareTo(g2.Name);
                case FieldTypeEnum.Utilization:
                    // Explicit less and greater tests give -1, 1 or 0. A NaN utilization fails
                    // both tests and so compares equal to any value.
                    if (g1.StatisticUtilization < g2.StatisticUtilization)
                    {
                        return -1;
                    }
                    else if (g1.StatisticUtilization > g2.StatisticUtilization)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                case FieldTypeEnum.ID:
                    // The ID's own CompareTo result is folded to exactly -1, 1 or 0; CompareTo is
                    // called a second time when the first result is not negative.
                    if (g1.ID.CompareTo(g2.ID) < 0)
                    {
                        return -1;
                    }
                    else if (g1.ID.CompareTo(g2.ID) > 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
            }

            // Any other sort field treats all vehicles as equal.
            return 0;
        }
        #endregion

    }
}
