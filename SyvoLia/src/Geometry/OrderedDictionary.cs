/*
 * Keeps values in a hash map for lookup and their keys in a list for order, so entries can be read
 * by key or by position. Every change updates both, and each key must stay in both or neither.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses.Collections
{
	/// <summary>
	/// A dictionary that keeps its entries in the order they were added, so they can also be read by position.
	/// </summary>
	[Serializable]
	public class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		private readonly Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>();
		private readonly List<TKey> order = new List<TKey>();

		public int Count
		{
			get { return order.Count; }
		}

		public TValue this[int index]
		{
			get { return map[order[index]]; }
		}

		public TValue this[TKey key]
		{
			get { return map[key]; }
			// Assigning a new key appends it at the end, while an existing key keeps its position.
			set
			{
				if (!map.ContainsKey(key))
					order.Add(key);
				map[key] = value;
			}
		}

		public void Add(TKey key, TValue value)
		{
			map.Add(key, value);
			order.Add(key);
		}

		public void Insert(int index, TKey key, TValue value)
		{
			// The map is updated first, so a duplicate key throws before the order list changes.
			map.Add(key, value);
			order.Insert(index, key);
		}

		public int IndexOf(TKey key)
		{
			return order.IndexOf(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return map.TryGetValue(key, out value);
		}

		public bool ContainsKey(TKey key)
		{
			return map.ContainsKey(key);
		}

		public bool Remove(TKey key)
		{
			// The order list is searched only when the key was in the map; that search takes
			// linear time.
			return map.Remove(key) && order.Remove(key);
		}

		public void RemoveAt(int index)
		{
			map.Remove(order[index]);
			order.RemoveAt(index);
		}

		public void Clear()
		{
			map.Clear();
			order.Clear();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			foreach (TKey key in order)
				yield return new KeyValuePair<TKey, TValue>(key, map[key]);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
