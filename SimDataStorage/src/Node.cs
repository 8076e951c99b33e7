using System;
using System.Collections.Generic;

namespace SimDataStorage
{
    /// <summary>
    /// A tree node holding one item; children are ordered and know their parent. Nodes compare by
    /// their items.
    /// </summary>
    public class Node<T> : IComparable<Node<T>> where T : IComparable<T>
    {
        protected T mData;
        public Node<T> Parent;
        public NodeCollection<T> Children;
        public bool Expanded = true;

        public Node()
        {
            Children = new NodeCollection<T>(this);
        }

        public Node(T data)
            : this()
        {
            mData = data;
        }

        public T Data
        {
            get { return mData; }
            set { mData = value; }
        }

        /// <summary>
        /// 1 for a root, one more for each level below it.
        /// </summary>
        public int Depth
        {
            get { return Parent == null ? 1 : Parent.Depth + 1; }
        }

        /// <summary>
        /// This node and every node below it that an expanded parent shows.
        /// </summary>
        public int TotalVisibleNodes
        {
            get
            {
                int count = 1;
                if (Expanded)
                {
                    foreach (Node<T> n in Children)
                        count += n.TotalVisibleNodes;
                }
                return count;
            }
        }

        public void Clear()
        {
            Children.Clear();
        }

        public int CompareTo(Node<T> other)
        {
            return other == null ? 1 : mData.CompareTo(other.mData);
        }

        /// <summary>
        /// This node first, then each child's subtree in order.
        /// </summary>
        public IEnumerator<Node<T>> GetDepthFirstEnumerator()
        {
            yield return this;
            foreach (Node<T> child in Children)
            {
                IEnumerator<Node<T>> e = child.GetDepthFirstEnumerator();
                while (e.MoveNext())
                    yield return e.Current;
            }
        }

        /// <summary>
        /// As GetDepthFirstEnumerator, but the children of a collapsed node are skipped.
        /// </summary>
        public IEnumerator<Node<T>> GetDepthFirstEnumerator4Expanded()
        {
            yield return this;
            if (!Expanded)
                yield break;
            foreach (Node<T> child in Children)
            {
                IEnumerator<Node<T>> e = child.GetDepthFirstEnumerator4Expanded();
                while (e.MoveNext())
                    yield return e.Current;
            }
        }
    }

    /// <summary>
    /// The children of a node; a node added here gets the owner as parent.
    /// </summary>
    public class NodeCollection<T> : List<Node<T>> where T : IComparable<T>
    {
        Node<T> Owner;

        public NodeCollection(Node<T> owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Adds the node under the owner; setParent false leaves the node's parent as it is.
        /// </summary>
        public void Add(Node<T> node, bool setParent)
        {
            if (setParent)
                node.Parent = Owner;
            base.Add(node);
        }

        public new void Add(Node<T> node)
        {
            Add(node, true);
        }

        /// <summary>
        /// Adds a node that keeps its own parent, so it can show in more than one tree.
        /// </summary>
        public void AddWithoutControl(Node<T> node)
        {
            base.Add(node);
        }

        public new void Insert(int index, Node<T> node)
        {
            node.Parent = Owner;
            base.Insert(index, node);
        }
    }
}
