/*
 * Orders grid rows by comparing the names in each row's attached node, using the sort mode fixed
 * at construction.
 */
using C1.Win.C1FlexGrid;
using SimDataStorage;
using System;
using System.Collections;

namespace MineSimulator
{
    public class PlanPartObjectComparer : IComparer
    {
        public enum SortEnum
        {
            Name,
            Predecessor,
        }
        private SortEnum SortValue;
        public PlanPartObjectComparer(SortEnum sort)
        {
            SortValue = sort;
        }
        int IComparer.Compare(Object x, Object y)
        {
            // Each argument must be a grid Row whose UserData holds an ItemInfoNode, or a cast
            // throws.
            ItemInfoNode NodeA = (ItemInfoNode)((RowCol)((Row)x)).UserData;
            ItemInfoNode NodeB = (ItemInfoNode)((RowCol)((Row)y)).UserData;
            switch (SortValue)
            {
                case SortEnum.Name:
                    // string.Compare orders a null name before any other name.
                    return string.Compare(NodeA.Data.Name, NodeB.Data.Name);
                case SortEnum.Predecessor:
                    return 0;
                default:
                    return 0;
            }
        }
    }
}
