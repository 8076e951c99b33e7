using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace SimCore
{
	/// <summary>
	/// This class contains several layouts and is serializable.
	/// The currentLayout is the current link to one of the layouts.
	/// </summary>
	[Serializable]
	public class CBaseLayoutCollection :ISerializable	
	{
		#region AddingRemovingLayout event - used events to update all graphical presentations.
		public delegate void LayoutChangeDelegate(CBaseLayout bl);
		private static LayoutChangeDelegate LayoutDeletedListeners=null;
		private static LayoutChangeDelegate LayoutAddedListeners=null;
		public static event LayoutChangeDelegate LayoutDeleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				LayoutDeletedListeners+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				LayoutDeletedListeners-=value;
			}
		}
		public static event LayoutChangeDelegate LayoutAdded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				LayoutAddedListeners+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				LayoutAddedListeners-=value;
			}
		}
		#endregion

		#region member
		private static CBaseLayoutCollection m_Instance=new CBaseLayoutCollection();
		
		private CBaseLayout m_CurrentLayout;
		private System.Collections.Generic.List<CBaseLayout> Layouts=new System.Collections.Generic.List<CBaseLayout>();
		
		#endregion

		#region constructor
		private CBaseLayoutCollection()
		{
			
		}
		protected CBaseLayoutCollection(SerializationInfo info,StreamingContext context)
		{
			Layouts=new System.Collections.Generic.List<CBaseLayout>();

			int LayoutCount=info.GetInt32("Layouts");
			CBaseLayout bl=null;
			
			for(int i=0;i<LayoutCount;i++)
			{
				// Keys are "Layout0", "Layout1" and so on, matching the order written by
				// GetObjectData.
				bl=(CBaseLayout)info.GetValue(String.Format("{0}{1}","Layout",i),typeof(CBaseLayout));
				Layouts.Add(bl);
				if(!bl.m_IsSublayout)
				{
					// trigger an event that a layout has been added
					if(LayoutAddedListeners!=null)
						LayoutAddedListeners(bl);
				}
			}

			// The current layout is restored by ID after all layouts are read, so it must be one
			// of the layouts just loaded; otherwise it becomes null.
			int LayoutID=(int)info.GetValue(String.Format("{0}{1}","CurrentLayoutID",0),typeof(int));
			m_CurrentLayout=FindLayout(LayoutID);

			// Deserializing replaces the static singleton, so every later call to Instance sees
			// the loaded collection.
			CBaseLayoutCollection.m_Instance=this;
		}
		#endregion
		#region methods

		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// serialize all objects this class contains
			info.AddValue("Layouts",Layouts.Count);
			int i=0;
			foreach(CBaseLayout bl in Layouts)
			{
				info.AddValue(String.Format("{0}{1}","Layout",i),bl);
				i++;
			}
			// With no current layout -1 is stored, so loading it restores no current layout.
			info.AddValue(String.Format("{0}{1}","CurrentLayoutID",0),m_CurrentLayout!=null ? m_CurrentLayout.ID : -1);
		}

		/// <summary>
		/// Create a layout with a certain name.
		/// </summary>
		public virtual CBaseLayout CreateLayout(string layoutName)
		{
			// Names are compared case-sensitively; a duplicate name throws before anything is
			// added.
			for(int i=0;i<Layouts.Count;i++)
			{
				if(Layouts[i].Name.Equals(layoutName))
				{
					throw new Exception(String.Format("En layout med namnet {0} finns redan!",layoutName));
				}
			}
			CBaseLayout bl=new CBaseLayout(false);
			bl.Name=layoutName;
			// The first layout added becomes current; later ones leave the current layout
			// unchanged.
			if(Layouts.Count==0)
			{
				m_CurrentLayout=bl;
			}
			Layouts.Add(bl);
			// trigger an event that a layout has been added
			if(LayoutAddedListeners!=null && !bl.m_IsSublayout)
				LayoutAddedListeners(bl);
			return bl;
		}
		/// <summary>
		/// Gets a layout with a specified name, returns null if not exist.
		/// </summary>
		public virtual CBaseLayout FindLayout(string name)
		{
			int i=0;
			while(i<Layouts.Count && Layouts[i].Name!=name)
				i++;
			if(i<Layouts.Count)
				return (CBaseLayout)Layouts[i];
			return null;
		}
		/// <summary>
		/// Gets a layout with a specified ID, returns null if not exist.
		/// </summary>
		public virtual CBaseLayout FindLayout(int ID)
		{
			int i=0;
			while(i<Layouts.Count && Layouts[i].ID!=ID)
				i++;
			if(i<Layouts.Count)
				return (CBaseLayout)Layouts[i];
			return null;
		}
		/// <summary>
		/// Gets an array of all layouts, null if no layout exist.
		/// </summary>
		public CBaseLayout[] GetLayouts()
		{
			CBaseLayout[] list=null;
			// Sublayouts are skipped, so the result can be null even when the collection holds
			// only sublayouts.
			if(Layouts.Count>0)
			{
				int count =0;
				for(int i=0;i<Layouts.Count;i++)
					if(!Layouts[i].IsSublayout)
						count++;
				
				if(count>0)
				{
					list=new CBaseLayout[count];
					count=0;
					for(int i=0;i<Layouts.Count;i++)
						if(!Layouts[i].IsSublayout)			
							list[count++]=(CBaseLayout)Layouts[i];
				}
			}
			return list;
		}
		/// <summary>
		/// Set the current layout by using the name of a layout.
		/// </summary>
		public bool SetCurrentLayout(string layoutName)
		{
			CBaseLayout bl=FindLayout(layoutName);
			if(bl!=null)
			{
				m_CurrentLayout=bl;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Set current layout by using its ID.
		/// </summary>
		public bool SetCurrentLayout(int ID)
		{
			CBaseLayout bl=FindLayout(ID);
			if(bl!=null)
			{
				m_CurrentLayout=bl;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Removes all layouts, stored segments etc.
		/// </summary>
		public void ClearAll()
		{
			// The list is swapped before listeners run, so a listener that queries the collection
			// already sees it empty.
			System.Collections.Generic.List<CBaseLayout> OldLayouts=Layouts;
			Layouts=new System.Collections.Generic.List<CBaseLayout> ();
			m_CurrentLayout=null;
			
			for(int i=0;i<OldLayouts.Count;i++)
			{
				if(!OldLayouts[i].m_IsSublayout)
				{
					// trigger an event that a layout has been deleted
					if(LayoutDeletedListeners!=null)
						LayoutDeletedListeners(OldLayouts[i]);
				}
			}
		}
		/// <summary>
		/// Support function for adding a sublayout to a MAIN layout.
		/// </summary>
		public void AddLayout(CBaseLayout layout)
		{
			// A layout whose ID is -1 or already taken gets a fresh ID after being added; a free
			// ID is kept.
			bool bAssignID=true;
			if(layout.ID==-1)
				bAssignID=false;
			else
			{
				for(int i=0;i<Layouts.Count;i++)
				{
					if(Layouts[i].ID==layout.ID)
					{
						bAssignID=false;
					}
				}
			}
			// Layouts added here are marked as sublayouts, so they raise no added event and are
			// hidden from GetLayouts.
			layout.m_IsSublayout=true;
			Layouts.Add(layout);
			if(!bAssignID)
				layout.ID=CUniqueID.Instance.GetID();
			if(Layouts.Count==1)
			{
				m_CurrentLayout=layout;
			}
		}
		/// <summary>
		/// Support function for a main-layout.
		/// </summary>
		public void AddMainLayout(CBaseLayout layout)
		{
			bool bAssignID=true;
			if(layout.ID==-1)
				bAssignID=false;
			else
			{
				for(int i=0;i<Layouts.Count;i++)
				{
					if(Layouts[i].ID==layout.ID)
					{
						bAssignID=false;
					}
				}
			}
			// A main layout with ID -1 or an ID already in the list is not added at all and raises
			// no event.
			if(bAssignID)
			{
				Layouts.Add(layout);
				if(Layouts.Count==1)
				{
					m_CurrentLayout=layout;
				}
				// trigger an event that a layout has been added
				if(LayoutAddedListeners!=null)
					LayoutAddedListeners(layout);
			}
		}
		/// <summary>
		/// Support function, removes a layout.
		/// </summary>
		public void RemoveLayout(CBaseLayout layout)
		{
			for(int i=0;i<Layouts.Count;i++)
			{
				if(Layouts[i].ID==layout.ID)
				{
					Layouts.RemoveAt(i);
					if(!layout.m_IsSublayout)
					{		
						// trigger an event that a layout has been deleted
						if(LayoutDeletedListeners!=null)
							LayoutDeletedListeners(layout);
					}
					break;
				}
			}
			// If the removed layout was current, the first remaining layout becomes current, or
			// null if none remain.
			if(m_CurrentLayout==layout)
			{
				m_CurrentLayout=null;
				if(Layouts.Count>0)
				{
					m_CurrentLayout=(CBaseLayout)Layouts[0];
				}
			}
			// Clearing the ID afterwards lets the same object be added again later and get a new
			// ID.
			layout.ID=-1;
		}
		/// <summary>
		/// Given a proposed name the function returns a unique name.
		/// </summary>
		public string GetUniqueName(string ProposedName)
		{
			int i=0;
			int idx;
			int ID=-1;
			if(ProposedName==null)
				ProposedName="Layout1";
			for(i=0;i<Layouts.Count;i++)
			{
				// Only names that start with the proposed name count; the rest of the name is read
				// as a number.
				idx=((CBaseLayout)Layouts[i]).Name.IndexOf(ProposedName);
				if(idx==0)
				{
					string str=((CBaseLayout)Layouts[i]).Name.Substring(ProposedName.Length);
					int IDNbr=ID;
					// A matching name with no numeric suffix counts as 0, so the next name gets
					// suffix 1.
					if(IDNbr<0)
						IDNbr=0;
					try
					{
						IDNbr=Convert.ToInt32(str);
					}
					catch{}
					if(IDNbr>ID)
						ID=IDNbr;
				}
			}
			// Example: with "Layout" and "Layout3" present the highest suffix is 3, so "Layout4"
			// is returned; with no match ID ends at 0 and the name is returned unchanged.
			ID++;
			if(ID==0)
				return ProposedName;
			return String.Format("{0}{1}",ProposedName,ID);
		}

		public void reset()
		{
			for(int i=0;i<Layouts.Count;i++)
			{
				((CBaseLayout)Layouts[i]).reset();
			}
		}
		#endregion
		#region properties
		public static CBaseLayoutCollection Instance
		{
			get{return CBaseLayoutCollection.m_Instance;}
		}
		public CBaseLayout CurrentLayout
		{
			get{return m_CurrentLayout;}
		}
		#endregion
	}
}
