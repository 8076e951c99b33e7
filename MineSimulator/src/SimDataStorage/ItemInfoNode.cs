/*
 * Tree node over ItemInfo with depth-first lookups used by the planning grid. The object and ID
 * searches match only Object-type items and return the first match in pre-order, or null.
 */
using System;

namespace SimDataStorage
{
	public class ItemInfoNode : Node<ItemInfo>
	{
		#region Constructors

		public ItemInfoNode() : base()
		{ }

		public ItemInfoNode(ItemInfo info) : base(info)
		{ }

		#endregion

		/// <summary>
		/// Returns this node when item compares equal to its own data; otherwise searches the
		/// subtree by the item's graphic object.
		/// </summary>
		public ItemInfoNode FindItem(ItemInfo item)
		{
			if (item.CompareTo(mData) == 0)
				return this;

			return FindItem(item.GetGraphicObject());
		}

		public ItemInfoNode FindItem(object theObject)
		{
			// Objects are compared with Equals on the graphic object.
			if (mData.ItemType == ItemInfo.ItemTypeEnum.Object && mData.GetGraphicObject().Equals(theObject))
				return this;

			ItemInfoNode tmpNode = null;
			for (int i = 0; i < Children.Count; i++)
			{
				tmpNode = ((ItemInfoNode)Children[i]).FindItem(theObject);
				if (tmpNode != null)
					return tmpNode;
			}

			return null;
		}

		public ItemInfoNode FindItem(Guid ID)
		{
			if (mData.ItemType == ItemInfo.ItemTypeEnum.Object && ID.Equals(mData.ItemID))
				return this;

			ItemInfoNode tmpNode = null;
			for (int i = 0; i < Children.Count; i++)
			{
				tmpNode = ((ItemInfoNode)Children[i]).FindItem(ID);
				if (tmpNode != null)
					return tmpNode;
			}

			return null;
		}
	}
}
