/*
 * Keeps material statistics in an untyped ArrayList and looks them up by material id or by
 * material type, reading each item through a casting indexer.
 */
using System;
using System.Collections;

namespace SyvoLia.Baseclasses {

	[Serializable]
	public class MaterialStatisticsList : ArrayList
	{
		
		public MaterialStatisticsList()
		{
		}

		public MaterialStatistics FindMaterialStatistics(int materialID)
		{
			int pos = 0;

			// Linear scan that stops at the first match, so with duplicate ids the earliest entry
			// wins.
			while ((pos < this.Count) && (this[pos].MaterialID != materialID))
			{
				pos = pos + 1;
			}

			if (pos < this.Count)
			{
				return this[pos];
			}
			else
			{
				// Reached when no id matches, including on an empty list.
				return null;
			}
		}

		/// <summary>
		/// Returns null rather than an empty list when nothing matches.
		/// </summary>
		public MaterialStatisticsList FindMaterialStatistics(MaterialInfo.MaterialType type)
		{
			MaterialStatisticsList res = new MaterialStatisticsList();
			for (int i = 0; i < Count; i++)
			{
				if (this[i].MaterialType == type)
				{
					res.Add(this[i]);
				}
			}

			if (res.Count == 0)
			{
				return null;
			}
			else
			{
				return res;
			}
		}

		/// <summary>
		/// Hides the base indexer, so reads through this type cast to MaterialStatistics, and an
		/// item of another type throws on read.
		/// </summary>
		public new MaterialStatistics this[int index]
		{
			get
			{
				return (MaterialStatistics)base[index];
			}
		}
	}
}
