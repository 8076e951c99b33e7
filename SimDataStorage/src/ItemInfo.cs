using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;


namespace SimDataStorage
{
	public class ItemInfo : IEquatable<ItemInfo>, IComparable<ItemInfo>
	{
		/// <summary>
		/// Field for the current sort
		/// </summary>
		static internal FieldTypeEnum SortField = FieldTypeEnum.Name;

		/// <summary>
		/// Sort direction. True sorts ascending.
		/// </summary>
		static public bool SortUp = true;

		/// <summary>
		/// Used when comparing info by the List.Contains method. This field holds one part of the compare
		/// </summary>
		static public Guid CompareID = Guid.Empty;

		public enum ItemTypeEnum
		{
			Group = 0,
			Item = 1,
			SubInfo = 2,
			Section = Item, Object = Item, Root = Group, GraphicsObject = Item, SubItem = SubInfo, Property = Group
		}

		public enum SubItemTypeEnum
		{
			ActivityCycle = 0,
			Activity = 1,
			Round = 2,
			StartActivityCycle = ActivityCycle, StartActivity = Activity, StartRound = Round
		}

		/// <summary>
		/// Defaults to -1 until an index is assigned.
		/// </summary>
		public int PredecessorIndex = -1;
		private string m_Name;
		private object TheObject = null;
		private Guid id = Guid.Empty;
		private Guid m_ItemID = Guid.Empty;
		public ItemTypeEnum ItemType = ItemTypeEnum.Item;
		public SubItemTypeEnum SubItemType = SubItemTypeEnum.Activity;
		public bool HasMoreDependencies = false;

		/// <summary>
		/// When used in disposition, info with other subtypes is added
		/// </summary>
		/// <param name="subItemType"></param>
		public ItemInfo(SubItemTypeEnum subItemType)
		{
			// SubInfo items carry no object, ID or name, and CompareTo treats them as equal to
			// everything.
			ItemType = ItemTypeEnum.SubInfo;
			SubItemType = subItemType;
		}

		/// <summary>
		/// Creation from an existing object
		/// </summary>
		/// <param name="theObject"></param>
		public ItemInfo(object theObject)
		{
			// A fresh ID per instance, so Equals is true only for the same wrapper, even if two
			// wrap the same section.
			id = Guid.NewGuid();
			TheObject = theObject;

			// A null object becomes an empty group named "New group" with an empty ItemID.
			if (theObject == null)
			{
				m_ItemID = Guid.Empty;
				m_Name = "New group";
				ItemType = ItemTypeEnum.Group;
			}
			else if (theObject is SectionData) //If its a SectionData object
			{
				SectionData sd = (SectionData)theObject;
				m_ItemID = sd.ID;
				m_Name = sd.Name;
				ItemType = ItemTypeEnum.Item;
			}
			else if (theObject is LocationData) //If its a LocationData object
			{
				LocationData ld = (LocationData)theObject;
				m_ItemID = ld.ID;
				m_Name = ld.Name;
				ItemType = ItemTypeEnum.Item;
			}
			else
				throw new System.Exception(string.Format("Not implemented type {0} for ItemInfo!", theObject.GetType()));
		}

		/// <summary>
		/// Create the ItemInfo
		/// </summary>
		/// <param name="itemID"></param>
		/// <param name="name"></param>
		/// <param name="length"></param>
		public ItemInfo(Guid itemID, string name, double length)
		{
			id = Guid.NewGuid();//store a unique guid until the module is saved_in case somthing tries to compare it

			if (CHelper.Instance.CheckString(name))
				m_Name = name;
			else
				throw new System.Exception("Item name is not valid!");

			m_ItemID = itemID;

			// An empty itemID marks a group; any other guid makes a plain item. No object is
			// stored, so StartMeter, EndMeter and Disabled on such an item report 0 or false.
			if (itemID == Guid.Empty)
			{
				ItemType = ItemTypeEnum.Group;
			}
			else
			{
				m_ItemID = itemID;
				ItemType = ItemTypeEnum.Item;
			}
		}

		/// <summary>
		/// Return the actuall object
		/// </summary>
		/// <returns></returns>
		public object GetGraphicObject()
		{
			return TheObject;
		}


		/// <summary>
		/// Compare this ItemInfo object to another object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool Equals(ItemInfo obj)
		{
			// Compares the per-instance ID, not ItemID, and throws on a null argument.
			return obj.ID == ID;
		}

		/// <summary>
		/// Return the unique identifier for this ItemInfo object
		/// </summary>
		public Guid ID { get { return id; } }

		/// <summary>
		/// Return the unique identifier for the SectionData
		/// </summary>
		public Guid ItemID { get { return m_ItemID; } }

		/// <summary>
		/// Return or set the item Name
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set
			{
				if (CHelper.Instance.CheckString(value))
					m_Name = value;
				else
					throw new System.Exception("Item name is not valid!");
			}
		}

		/// <summary>
		/// Return the Start meter for the ItemInfo.
		/// </summary>
		public int StartMeter
		{
			get
			{
				// Groups and SubInfo items report 0 and never touch the wrapped object.
				if (ItemType == ItemTypeEnum.Item && TheObject != null)
				{
					//This always gives status data for Dispostion or Execution
					ItemInfoStatusData status = ((IStatusDataObject)TheObject).GetStatusData<ItemInfoStatusData>();
					return status.GantStart;
				}
				return 0;
			}
		}

		/// <summary>
		/// Return the End meter for the ItemInfo
		/// </summary>
		public int EndMeter
		{
			get
			{
				if (ItemType == ItemTypeEnum.Item && TheObject != null)
				{
					ItemInfoStatusData status = ((IStatusDataObject)TheObject).GetStatusData<ItemInfoStatusData>();
					return status.GantEnd;
				}
				return 0;
			}
		}

		/// <summary>
		/// Return if the section/location is Disabled and should be gray in Dispoition.
		/// </summary>
		public bool Disabled
		{
			get
			{
				// A location also counts as disabled when its section is disabled.
				if (ItemType == ItemTypeEnum.Item && TheObject != null)
				{
					if(TheObject is SectionData)
						return ((SectionData)TheObject).Disabled;
					else
						return ((LocationData)TheObject).Disabled || ((LocationData)TheObject).DisabledDueToSectionDisabled;
				}
				return false;
			}
		}

		/// <summary>
		/// Static method used when comparing this info with another info using the Contains method.
		/// In this case it checks if the SectionID of predecessor info is the same as the CompareID.
		/// </summary>
		/// <param name="pred"></param>
		/// <returns></returns>
		public static bool PredCompare(ItemInfo pred) //check if current section is predecessor to info
		{
			// Matches on ItemID (the section or location guid), not on the per-instance ID.
			if (pred.ItemID == CompareID) //if exist as predecessor
				return true;

			return false; //Not found
		}



		/// <summary>
		/// This method is called when sorting ItemInfo objects in Disposition
		/// </summary>
		/// <param name="ii2"></param>
		/// <returns></returns>
		public int CompareTo(ItemInfo ii2)
		{
			// Order: groups first, then SubInfo short-circuits to equal, then a field compare
			// chosen by the type of this object.
			ItemInfo ii1 = this;

			//One in group and one not in group
			if (ItemType == ItemTypeEnum.Group && ii2.ItemType != ItemTypeEnum.Group)
				return -1;
			else if (ItemType == ItemTypeEnum.Item && ii2.ItemType == ItemTypeEnum.Group)
				return 1;

			//One is Subinfo an the other is not. Just say equal. We don't way then to be sorted anyway
			if (ItemType == ItemTypeEnum.SubInfo || ii2.ItemType == ItemTypeEnum.SubInfo)
				return 0;

			// The planning lists' own sort fields (Type and those after it) keep the order items come in.
			if (SortField >= FieldTypeEnum.Type)
				return 0;

			// Two groups carry no object; only their names can be compared.
			if (ItemType == ItemTypeEnum.Group && ii2.ItemType == ItemTypeEnum.Group && SortField != FieldTypeEnum.Name)
				return 0;

			// The branch follows this item's object type; both items are assumed to wrap the same
			// type, or the cast of ii2 throws.
			if (TheObject is SectionData)
			{
				SectionData sd1 = null;
				SectionData sd2 = null;

				if (ii1.ItemType == ItemTypeEnum.Item) //store section data for real section
					sd1 = (SectionData)ii1.GetGraphicObject();

				if (ii2.ItemType == ItemTypeEnum.Item) //store section data for real section
					sd2 = (SectionData)ii2.GetGraphicObject();

				// Apart from the group checks, only Name, ActivityCycle, FaceProfile and RockType
				// test for null; Length, Prio, Area, Development and the date fields assume both
				// are real sections.
				switch (SortField)
				{
					case FieldTypeEnum.Name:
						{
							if (sd1 != null && sd2 != null)
							{
								if (SortUp)
									return string.Compare(sd1.Name, sd2.Name);
								else
									return string.Compare(sd2.Name, sd1.Name);
							}

							//One is first group or Location group
							if (SortUp)
								return string.Compare(Name, ii2.Name);
							else
								return string.Compare(ii2.Name, Name);
						}

					case FieldTypeEnum.Length:
						{
							// SortUp gives ascending; for example lengths 10 and 20 give -1 up and
							// 1 down.
							if (sd1.Length < sd2.Length)
							{
								if (!SortUp)
									return 1;
								else
									return -1;
							}
							else if (sd1.Length > sd2.Length)
							{
								if (!SortUp)
									return -1;
								else
									return 1;
							}
							else
								return 0;
						}
					case FieldTypeEnum.Prio:
						{
							if (sd1.UserPrio < sd2.UserPrio)
							{
								if (!SortUp)
									return 1;
								else
									return -1;
							}
							else if (sd1.UserPrio > sd2.UserPrio)
							{
								if (!SortUp)
									return -1;
								else
									return 1;
							}
							else
								return 0;
						}
					case FieldTypeEnum.Area:
						{
							if (sd1.Area < sd2.Area)
							{
								if (!SortUp)
									return 1;
								else
									return -1;
							}
							else if (sd1.Area > sd2.Area)
							{
								if (!SortUp)
									return -1;
								else
									return 1;
							}
							else
								return 0;
						}
					case FieldTypeEnum.Development:
						{
							// Non-development sections come first when sorting up.
							if (sd1.DevelopmentSection != sd2.DevelopmentSection)
							{
								if (!SortUp)
								{
									if (!sd1.DevelopmentSection)
										return 1;
									else
										return -1;
								}
								else
								{
									if (!sd1.DevelopmentSection)
										return -1;
									else
										return 1;
								}
							}
							else
								return 0;
						}
					case FieldTypeEnum.Predecessor:
						{
							// Both branches sort by name ascending and ignore SortUp.
							if (sd1 != null && sd2 != null)
							{
								//Sort on Predecessors not implemented yet
								return string.Compare(Name, ii2.Name);
							}

							//One is first group or Location group
							return string.Compare(Name, ii2.Name);
						}

					case FieldTypeEnum.ActivityCycle:
						{
							if (sd1 != null && sd2 != null)
							{
								// Sections with no activity cycle come first when sorting up.
								if (sd1.ActivityCycle == null && sd2.ActivityCycle == null)
									return 0;
								else if (sd1.ActivityCycle == null && sd2.ActivityCycle != null)
								{
									if (!SortUp)
										return 1;
									else
										return -1;
								}
								else if (sd2.ActivityCycle == null && sd1.ActivityCycle != null)
								{
									if (!SortUp)
										return -1;
									else
										return 1;
								}

								// Before the names are compared, non-development sections always
								// come first, whatever SortUp is.
								if (sd2.DevelopmentSection != sd1.DevelopmentSection)
								{
									if (sd1.DevelopmentSection)
										return 1;
									else
										return -1;
								}

								int res = sd1.ActivityCycle.Name.CompareTo(sd2.ActivityCycle.Name);

								if (SortUp)
									return res;
								else
									return -res;
							}
							return 0;
						}

					case FieldTypeEnum.FaceProfile:
						{
							if (sd1 != null && sd2 != null)
							{
								//check id guid is empty
								if (sd1.FaceProfileGuid.Equals(Guid.Empty) && sd2.FaceProfileGuid.Equals(Guid.Empty))
									return 0;
								else if (sd1.FaceProfileGuid.Equals(Guid.Empty) && !sd2.FaceProfileGuid.Equals(Guid.Empty))
								{
									if (!SortUp)
										return 1;
									else
										return -1;
								}
								else if (sd2.FaceProfileGuid.Equals(Guid.Empty) && !sd1.FaceProfileGuid.Equals(Guid.Empty))
								{
									if (!SortUp)
										return -1;
									else
										return 1;
								}

								//Check namne
								FaceProfile fp1 = ModelDataHolder.DefinedFaceProfiles.FindProfile(sd1.FaceProfileGuid);
								FaceProfile fp2 = ModelDataHolder.DefinedFaceProfiles.FindProfile(sd2.FaceProfileGuid);
								int res = 0;

								// A guid that has no defined profile sorts before a named one.
								if (fp1 == null && fp2 == null)
									return 0;

								if (fp1 == null)
									res = -1;
								else if (fp2 == null)
									res = 1;
								else
									res = fp1.Name.CompareTo(fp2.Name);

								if (SortUp)
									return res;
								else
									return -res;
							}
							return 0;
						}

					case FieldTypeEnum.RockType:
						{
							if (sd1 != null && sd2 != null)
							{
								//check id guid is empty
								if (sd1.RockPropertyGUID.Equals(Guid.Empty) && sd2.RockPropertyGUID.Equals(Guid.Empty))
									return 0;
								else if (sd1.RockPropertyGUID.Equals(Guid.Empty) && !sd2.RockPropertyGUID.Equals(Guid.Empty))
								{
									if (!SortUp)
										return 1;
									else
										return -1;
								}
								else if (sd2.RockPropertyGUID.Equals(Guid.Empty) && !sd1.RockPropertyGUID.Equals(Guid.Empty))
								{
									if (!SortUp)
										return -1;
									else
										return 1;
								}

								//Check namne
								RockProfile rp1 = ModelDataHolder.DefinedRockProperties.FindProfile(sd1.RockPropertyGUID);
								RockProfile rp2 = ModelDataHolder.DefinedRockProperties.FindProfile(sd2.RockPropertyGUID);

								// A guid that has no defined profile sorts before a named one.
								if (rp1 == null && rp2 == null)
									return 0;

								int res = 0;
								if (rp1 == null)
									res = -1;
								else if (rp2 == null)
									res = 1;
								else
									res = rp1.Name.CompareTo(rp2.Name);

								if (SortUp)
									return res;
								else
									return -res;
							}
							return 0;
						}

					case FieldTypeEnum.EndDate:
						{
							// When exactly one uses the date, the one with it comes last when
							// sorting up; when neither does, they are equal and the dates are not
							// compared.
							if (sd1.UseEnddate != sd2.UseEnddate || (!sd1.UseEnddate && !sd2.UseEnddate))
							{
								if (sd1.UseEnddate)
								{
									if (!SortUp)
										return -1;
									else
										return 1;
								}
								else if (sd2.UseEnddate)
								{
									if (!SortUp)
										return 1;
									else
										return -1;
								}
								else
									return 0;
							}

							if (SortUp)
								return (sd1.EndDate).CompareTo(sd2.EndDate);
							else
								return (sd2.EndDate).CompareTo(sd1.EndDate);
						}

					case FieldTypeEnum.StartDate:
						{
							if (sd1.UseStartdate != sd2.UseStartdate || (!sd1.UseStartdate && !sd2.UseStartdate))
							{
								if (sd1.UseStartdate)
								{
									if (!SortUp)
										return -1;
									else
										return 1;
								}
								else if (sd2.UseStartdate)
								{
									if (!SortUp)
										return 1;
									else
										return -1;
								}
								else
									return 0;
							}

							if (SortUp)
								return (sd1.StartDate).CompareTo(sd2.StartDate);
							else
								return (sd2.StartDate).CompareTo(sd1.StartDate);
						}

					// Activity and LengthDone leave the order unchanged.
					case FieldTypeEnum.Activity:
						return 0;
					case FieldTypeEnum.LengthDone:
						return 0;
					default:
						throw new System.Exception("Sorting not correctly implemented!");
				}
			}
			else //If its a LocationData object
			{
				//This code never runs if its a compare about predecessor (Contains method). About SubInfo only Disposition currently uses SubInfo.
				LocationData ld1 = null;
				LocationData ld2 = null;

				if (ii1.ItemType == ItemTypeEnum.Item)
					ld1 = (LocationData)ii1.GetGraphicObject(); //store section data for real object

				if (ii2.ItemType == ItemTypeEnum.Item) //store section data for real object
					ld2 = (LocationData)ii2.GetGraphicObject();

				// Locations sort only by Name, Prio, Area and Predecessor; any other field throws.
				switch (SortField)
				{
					case FieldTypeEnum.Name:
						{
							if (ld1 != null && ld2 != null)
							{
								if (SortUp)
									return string.Compare(ld1.Name, ld2.Name);
								else
									return string.Compare(ld2.Name, ld1.Name);
							}
							//One is first group or Location group
							if (SortUp)
								return string.Compare(Name, ii2.Name);
							else
								return string.Compare(ii2.Name, Name);
						}
					case FieldTypeEnum.Prio:
						{
							if (ld1.UserPriority < ld2.UserPriority)
							{
								if (!SortUp)
									return 1;
								else
									return -1;
							}
							else if (ld1.UserPriority > ld2.UserPriority)
							{
								if (!SortUp)
									return -1;
								else
									return 1;
							}
							else
								return 0;
						}
					case FieldTypeEnum.Area:
						{
							if (ld1.Area < ld2.Area)
							{
								if (!SortUp)
									return 1;
								else
									return -1;
							}
							else if (ld1.Area > ld2.Area)
							{
								if (!SortUp)
									return -1;
								else
									return 1;
							}
							else
								return 0;
						}
					case FieldTypeEnum.Predecessor:
						{
							return 0;
						}
					default:
						throw new System.Exception("Sorting not correctly implemented!");
				}
			}
		}


	}
}
