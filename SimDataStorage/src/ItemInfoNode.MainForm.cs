namespace SimDataStorage
{
    public partial class ItemInfoNode
    {
        /// <summary>
        /// Whether the node's row is selected in the planning lists.
        /// </summary>
        public bool Selected;

        /// <summary>
        /// The row of the node among the visible rows below this node; -1 when it is not shown.
        /// </summary>
        public int GetVisibleIndexOf(ItemInfoNode node)
        {
            return node == null ? -1 : GetVisibleIndexOf(node.Data.ItemID);
        }

        /// <summary>
        /// The node shown at the visible row index below this node, rows counted depth first; null
        /// past the last row. The index is counted down by the rows passed.
        /// </summary>
        public Node<ItemInfo> GetVisibleItemAtIndex(ref int index)
        {
            if (Expanded)
            {
                foreach (Node<ItemInfo> n in Children)
                {
                    if (index-- == 0)
                        return n;
                    Node<ItemInfo> found = ((ItemInfoNode)n).GetVisibleItemAtIndex(ref index);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the node out of its parent; null does nothing.
        /// </summary>
        public void RemoveItem(ItemInfoNode node)
        {
            if (node != null && node.Parent != null)
                node.Parent.Children.Remove(node);
        }

        public bool IsDescendantOf(ItemInfoNode ancestor)
        {
            for (Node<ItemInfo> p = Parent; p != null; p = p.Parent)
                if (p == ancestor)
                    return true;
            return false;
        }
    }
}
