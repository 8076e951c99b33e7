/*
 * Holds a named group of graph elements that is visible or hidden, and saves membership as element
 * Numbers rather than the elements themselves. Saving turns the collected elements into Numbers
 * and clears them; loading restores only the Numbers, and SetReferences must be called afterwards
 * with the element list to hand each found element to SetLayer. Layers compare by name.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class Layer : ISerializable, IComparable 
	{
		private string name;
		private bool visible;
		/// <summary>
		/// Elements gathered through AddElementID; turned into Numbers and cleared on each save.
		/// </summary>
		private ArrayList elements;
		/// <summary>
		/// Numbers read on load or built during a save; null once resolved or written.
		/// </summary>
		private int[] elementIDs;

		public Layer() 
		{
			SetName("New layer");
			SetVisible(true);
		}

		#region ISerializable members 

		protected Layer(SerializationInfo info, StreamingContext context)
		{
			int version	= info.GetInt32("lyrVersion");

			// Fields are read before the version is checked, so an unsupported version throws only
			// after reading.
			SetObjectData(version, info, context);
			
			switch(version) 
			{
				case 1: 
				{
				}
					break; 
				default:
				{
					throw new Exception("Unsupported version of Layer class!");
				}
			}
		}

		private void SetObjectData(int version, SerializationInfo info, StreamingContext context)
		{
			// Recursion applies each version's fields from 1 upward; only version 1 has fields.
			if (version > 1)
			{
				SetObjectData(version-1, info, context);
			}

			switch(version) 
			{
				case 1:
				{
					name = info.GetString("lyrName");
					visible = info.GetBoolean("lyrVisible");
					elementIDs = (int[])info.GetValue("elmtIDs", typeof(int[]));
				}
					break; 
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("lyrVersion", 1);
			info.AddValue("lyrName", name);
			info.AddValue("lyrVisible", visible);

			if (elements != null) 
			{
				int count = elements.Count;

				// With no collected elements, whatever elementIDs holds is written, for example
				// Numbers loaded but not yet resolved, or null.
				if (count > 0) 
				{
					elementIDs = new int[elements.Count];

					for (int i=0; i < count; ++i) 
					{
						elementIDs[i] = ((Graph) elements[i]).Number;
					}

					elements.Clear();
				} 
			}

			info.AddValue("elmtIDs", elementIDs);

			elementIDs = null;
		}

		/// <summary>
		/// Resolves stored IDs against the list after loading and skips IDs that are not found. The
		/// list must be sorted by ID. The IDs are dropped then, so a later save writes the elements
		/// the layer has by then.
		/// </summary>
		public virtual void SetReferences(ElementList list) 
		{
			if (elementIDs != null) 
			{
				int count = elementIDs.Length;

				Graph g;
				for (int i=0; i < count; ++i) 
				{
					g = (Graph) list.FindElement(elementIDs[i]);
					if (g != null) 
					{
						g.SetLayer(this);
					}
				}
				elementIDs = null;
			}
		}

		#endregion

		public void AddElementID(Graph element) 
		{
			if (elements == null) 
			{
				elements = new ArrayList();
			}

			elements.Add(element);
		}
	

		public string GetName() 
		{
			return name;
		}

		public bool IsVisible()
		{
			return visible; 
		}

		public void SetName(string name) 
		{
			this.name = name;
		}

		public void SetVisible(bool visible)
		{
			this.visible = visible;
		}

		#region IComparable member 
		public int CompareTo(object obj)
		{
			// Culture-sensitive comparison of names; obj must be a Layer.
			return this.name.CompareTo(((Layer) obj).name);
		}
		#endregion
	}
}
