/*
 * Holds an editable production plan: a date range split into calendar-aligned intervals, a list of
 * rock types, and one production amount per rock type in each interval, plus run periods, weekday
 * flags and date exceptions. Intervals and rock types are kept in step: each interval's Production
 * list has one slot per rock type, in the same order, and the rock-type add and remove methods,
 * the profile cleanup and the interval builder all preserve that pairing. The plan reaches the
 * simulation through CreateSimObject and is copied by a binary serialization round trip. It is
 * stored either through ISerializable, whose loader reads the gppVersion 1, 2 and 3 layouts, or
 * through a set of related DataSet tables that InitDataset must create before SaveToDatabase can
 * add rows to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using System.Data;
using System.Data.Common;
using C1.Win.C1FlexGrid;
using System.IO;
using System.Runtime.Serialization;
using log4net;

namespace SimDataStorage
{
	/// <summary>
	/// Class to hold the complete info about the production that MineSched must follow
	/// </summary>
	[Serializable]
	public class GraphicProductionPlan : ISerializable, IDatabaseStorage
	{
		/// <summary>
		/// Type used to define what should happen at the end of the of production plan
		/// </summary>
		public enum ActionAtEndOfPlanEnum
		{
			/// <summary>
			/// Do nothing at the end of the plan
			/// </summary>
			DoNothing,
			/// <summary>
			/// Let the miner run without any amount
			/// </summary>
			Unlimited,
			/// <summary>
			/// Let the miner continue with what the last period defined
			/// </summary>
			AsLastPeriod
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public GraphicProductionPlan()
		{
			// The two built-in rock types are added first, so they take Production slots 0 and 1;
			// CreateSimObject slices amounts on that assumption. ProductionPlanData is still null
			// at this point, so no interval gets a slot added.
			AddRockType(SyvoLia.Baseclasses.RockTypeEnum.Easy);
			AddRockType(SyvoLia.Baseclasses.RockTypeEnum.Hard);
			// startdate starts as today from its field initializer and is moved back to the first
			// of the month. For example, 17 March becomes 1 March and enddate becomes 1 April, one
			// whole month that matches the default OneMonth interval length.
			startdate = startdate.AddDays(-(startdate.Day - 1));
			enddate = startdate.AddMonths(1);

			// The single starting interval is sized for the two rock types added above.
			GraphicIntervalInfo data = new GraphicIntervalInfo(startdate, enddate, 2);
			ProductionPlanData = new List<GraphicIntervalInfo>();
			ProductionPlanData.Add(data);

			//use every day
			for (int i = 0; i < WeekdaysToUse.Length; i++)
			{
				// The field initializer leaves all seven flags false, so this loop is what turns
				// every weekday on.
				WeekdaysToUse[i] = true;
			}
			Enabled = true;
		}

		#region [Save and Load methods]
		/// <summary>
		/// Constructor for serialization - better way of downward compatibility
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected GraphicProductionPlan(SerializationInfo info, StreamingContext context)
		{
			// Field initializers run before this body, so any value a layout does not read keeps
			// its default, such as AlwaysRun true and a seven-element WeekdaysToUse. A gppVersion
			// other than 1, 2 or 3 matches no case and leaves those defaults in place without
			// throwing.
			int gppVersion = info.GetInt32("gppVersion");
			switch (gppVersion)
			{
				case 1:
					// Layout 1 wraps an older nested record whose own version is stored under
					// ppVersion; the same local variable is reused to hold it.
					gppVersion = info.GetInt32("ppVersion");
					switch (gppVersion)
					{
						// For ppVersion 1 and 2 nothing is read, so RockTypesInProductionPlan and
						// ProductionPlanData stay null and later callers must handle that.
						case 1:
						case 2:
							break;
						case 3:
							#region [Load from version 3]
							// Flags, interval length, dates and periods map one to one from the
							// old keys; only the rock amounts need converting into the current
							// per-rock-type lists.
							Enabled = info.GetBoolean("ppEnable");
							AlwaysRun = info.GetBoolean("ppAR");
							// The old record kept all rock amounts in one settings object, which
							// the interval loop below turns into per-slot amounts.
							SyvoLia.Baseclasses.RockAmountSettings settings = (SyvoLia.Baseclasses.RockAmountSettings)info.GetValue("ppRockInfo", typeof(SyvoLia.Baseclasses.RockAmountSettings));
							// The built-ins are added before any profile types so they take slots
							// 0 and 1, matching what the newer layouts and CreateSimObject expect.
							AddRockType(SyvoLia.Baseclasses.RockTypeEnum.Easy);
							AddRockType(SyvoLia.Baseclasses.RockTypeEnum.Hard);
							ProduceEasyRockTypes = settings.UseEasyRock;
							intervalLength = (SyvoLia.Baseclasses.ReportLengthEnum)info.GetValue("ppIVLength", typeof(SyvoLia.Baseclasses.ReportLengthEnum));
							startdate = info.GetDateTime("ppStart");
							enddate = info.GetDateTime("ppEnd");
							ArrayList al;
							al = (ArrayList)info.GetValue("ppTimes", typeof(ArrayList));
							if (al != null)
							{
								ProduceOnlyThesePeriods = new List<SyvoLia.Baseclasses.ProductionPeriod>();
								for (int i = 0; i < al.Count; i++)
									ProduceOnlyThesePeriods.Add((SyvoLia.Baseclasses.ProductionPeriod)al[i]);
							}
							// Each old interval carries one total in ProductionInfo[0], and the
							// settings object splits that total across the rock types.
							al = (ArrayList)info.GetValue("ppIVData", typeof(ArrayList));
							if (al != null)
							{
								ProductionPlanData = new List<GraphicIntervalInfo>();
								SyvoLia.Baseclasses.IntervalInfo simInfo = null;
								GraphicRockTypeInfo rt = null;
								SyvoLia.Baseclasses.RockProfileInfo rp = null;
								GraphicRockProfile prof = null;
                                double amount = 0;
								for (int i = 0; i < al.Count; i++)
								{
									simInfo = (SyvoLia.Baseclasses.IntervalInfo)al[i];
									// In easy mode a negative stored amount in the first column
									// marks a built-in type as unlimited: row 0 for the first slot
									// and row 1 for the second.
									if (settings.UseEasyRock)
									{
										if (settings.RockEasyAmounts[0, 0] < 0)
										{
											rt = RockTypesInProductionPlan[0];
											rt.Unlimited = true;
										}
										if (settings.RockEasyAmounts[1, 0] < 0)
										{
											rt = RockTypesInProductionPlan[1];
											rt.Unlimited = true;
										}
									}
									else
									{
										// Profile rock types are appended only on the first pass
										// of the interval loop, so every interval is sized by the
										// same list.
										for (int k = 0; k < settings.NumberOfRockTypes; k++)
										{
											rp = settings.RockAmounts[k];
											// Profiles are looked up by ID in the global
											// DataStorage profile list. An ID with no defined
											// profile adds no rock type and therefore no slot.
											prof = (GraphicRockProfile)((SyvoLia.Baseclasses.RockProfileList)DataStorage.Instance.DefinedRockProfiles).FindProfile(rp.ID);
											if (prof != null && i == 0)
											{
												rt = new GraphicRockTypeInfo(prof.GUID);
												RockTypesInProductionPlan.Add(rt);
											}
										}
									}
									// Every interval is sized by the rock-type count reached after
									// the first pass, so the j loop below fills each slot it
									// creates.
									GraphicIntervalInfo gdata = new GraphicIntervalInfo(simInfo.Startdate, simInfo.Enddate, RockTypesInProductionPlan.Count);
									ProductionPlanData.Add(gdata);

									for (int j = 0; j < RockTypesInProductionPlan.Count; j++)
									{
										// Negative amounts become 0, and the long cast truncates
										// fractions. For example, -5 gives 0 and 12.7 gives 12.
										amount = settings.GetAmountOfRockType(j, (double)simInfo.ProductionInfo[0]);
										if (amount < 0)
											amount = 0;
										gdata.Production[j] = (long)amount;
									}
								}
							}
							chansToCancelTurn = info.GetDouble("ppChans");
							WeekdaysToUse = (bool[])info.GetValue("ppWeekday", typeof(bool[]));
							DateExceptions = (ExceptionInfoList)info.GetValue("ppDateEx", typeof(ExceptionInfoList));
							// Sorting puts exceptions and intervals into the order their element
							// types define. ModifyPeriod's scan for the first interval ending
							// after a date depends on ProductionPlanData being in date order.
							if (DateExceptions != null)
                                DateExceptions.Sort();
                            if (ProductionPlanData != null)
                                ProductionPlanData.Sort();
                            try
                            {
                                // Older streams may lack this entry. GetBoolean then throws, and
                                // the catch keeps the field's default of false.
                                ClearRequestAmountEachPeriod = info.GetBoolean("ppClear");
                            }
                            catch
                            {}
							break;
							#endregion
						default:
							throw new Exception("Version not supported for Production plan class!");
					}
					break;
				case 2:
                    // Layout 2 stores the current fields under their own keys and is read as is;
                    // only gppDNPLD may be missing from the stream.
                    Enabled = info.GetBoolean("gppEN");
                    AlwaysRun = info.GetBoolean("gppAR");
                    ProduceEasyRockTypes = info.GetBoolean("gppPERT");
                    chansToCancelTurn = info.GetDouble("gppCCT");
                    RockTypesInProductionPlan = (List<GraphicRockTypeInfo>)info.GetValue("gppRTIPP", typeof(List<GraphicRockTypeInfo>));
                    ProductionPlanData = (List<GraphicIntervalInfo>)info.GetValue("gppPPD", typeof(List<GraphicIntervalInfo>));
                    intervalLength = (SyvoLia.Baseclasses.ReportLengthEnum)info.GetValue("gppIL", typeof(SyvoLia.Baseclasses.ReportLengthEnum));
                    startdate = info.GetDateTime("gppSD");
                    enddate = info.GetDateTime("gppED");
                    WeekdaysToUse = (bool[])info.GetValue("gppWD", typeof(bool[]));
                    DateExceptions = (ExceptionInfoList)info.GetValue("gppDEx", typeof(ExceptionInfoList));
                    ClearRequestAmountEachPeriod = info.GetBoolean("gppClear");
                    ProduceOnlyThesePeriods = (List<SyvoLia.Baseclasses.ProductionPeriod>)info.GetValue("gppPOTP", typeof(List<SyvoLia.Baseclasses.ProductionPeriod>));
                    ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)info.GetValue("gppAEOP", typeof(ActionAtEndOfPlanEnum));
                    try
                    {
                        // A missing gppDNPLD entry throws inside GetBoolean, and the empty catch
                        // leaves the field false.
                        DoNotProduceAtLastDayInInterval = info.GetBoolean("gppDNPLD");
                    }
                    catch
                    { }
                    // Versions 2 and 3 keep the enabled flag that gppEN stored.
                    break;

				case 3:
					// Layout 3 is the one GetObjectData writes. Every key is required, so a
					// missing one throws out of the constructor.
					Enabled = info.GetBoolean("gppEN");
					AlwaysRun = info.GetBoolean("gppAR");
					ProduceEasyRockTypes = info.GetBoolean("gppPERT");
					chansToCancelTurn = info.GetDouble("gppCCT");
					RockTypesInProductionPlan = (List<GraphicRockTypeInfo>)info.GetValue("gppRTIPP", typeof(List<GraphicRockTypeInfo>));
					ProductionPlanData = (List<GraphicIntervalInfo>)info.GetValue("gppPPD", typeof(List<GraphicIntervalInfo>));
					intervalLength = (SyvoLia.Baseclasses.ReportLengthEnum)info.GetValue("gppIL", typeof(SyvoLia.Baseclasses.ReportLengthEnum));
					startdate = info.GetDateTime("gppSD");
					enddate = info.GetDateTime("gppED");
					WeekdaysToUse = (bool[])info.GetValue("gppWD", typeof(bool[]));
					DateExceptions = (ExceptionInfoList)info.GetValue("gppDEx", typeof(ExceptionInfoList));
					ClearRequestAmountEachPeriod = info.GetBoolean("gppClear");
					ProduceOnlyThesePeriods = (List<SyvoLia.Baseclasses.ProductionPeriod>)info.GetValue("gppPOTP", typeof(List<SyvoLia.Baseclasses.ProductionPeriod>));
					ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)info.GetValue("gppAEOP", typeof(ActionAtEndOfPlanEnum));
					DoNotProduceAtLastDayInInterval = info.GetBoolean("gppDNPLD");
					ProduceAllFirstDay = info.GetBoolean("gppPAFD");
					break;
			}
		}

		/// <summary>
		/// Serialize method 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            //gppVersion 3 - added DNPLastDayInInterval, ProduceAllFirstDay
            info.AddValue("gppVersion", 3);
            // Each key written here is read back by case 3 of the serialization constructor, which
            // requires all of them. A key added or renamed here therefore needs a matching read
            // there.
            try
            {
                info.AddValue("gppEN", Enabled);
                info.AddValue("gppAR", AlwaysRun);
                info.AddValue("gppPERT", ProduceEasyRockTypes);
                info.AddValue("gppCCT", chansToCancelTurn);
                info.AddValue("gppRTIPP", RockTypesInProductionPlan);
                info.AddValue("gppPPD", ProductionPlanData);
                info.AddValue("gppIL", intervalLength);
                info.AddValue("gppSD", startdate);
                info.AddValue("gppED", enddate);
                info.AddValue("gppWD", WeekdaysToUse);
                info.AddValue("gppDEx", DateExceptions);
                info.AddValue("gppClear", ClearRequestAmountEachPeriod);
                info.AddValue("gppPOTP", ProduceOnlyThesePeriods);
                info.AddValue("gppAEOP", ActionAtEndOfPlan);
                info.AddValue("gppDNPLD", DoNotProduceAtLastDayInInterval);
                info.AddValue("gppPAFD", ProduceAllFirstDay);
            }
            catch
            {
            }
        }
		#endregion

		/// <summary>
		/// Creates deep copy of ProductionPlan class
		/// </summary>
		/// <returns></returns>
		public GraphicProductionPlan Clone()
		{
			GraphicProductionPlan gpp = null;
			MemoryStream ms = null;
			// The copy is made by serializing through GetObjectData and reading back through the
			// serialization constructor, so it is as deep as those two methods make it. It always
			// passes through layout 3.
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			try
			{
				ms = new MemoryStream();
				bf.Serialize(ms, this);
				// The position has to be reset to 0, or Deserialize would start reading at the end
				// of what was just written.
				ms.Position = 0;
				gpp = (GraphicProductionPlan)bf.Deserialize(ms);
				ms.Close();
			}
			catch (Exception e)
			{
				if (ms != null && ms.CanRead)
					ms.Close();
				Console.WriteLine(e.Message);
			}
			// gpp stays null when serializing or deserializing throws, so callers receive null
			// rather than an exception; the message goes only to the console.
			return gpp;
		}

		/// <summary>
		/// Remove rock profiles that do not exist anymore
		/// </summary>
		/// <param name="list"></param>
		public void UpdateRockProfiles(GraphicRockProfileList list)
		{
			GraphicRockProfile gProfile = null;
			// Only profile rock types (non-empty GUID) are checked; the built-in types are kept
			// whatever the list holds.
			if (RockTypesInProductionPlan != null)
			{
				for (int i = 0; i < RockTypesInProductionPlan.Count; i++)
				{
					if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty) == false)
					{
						gProfile = (GraphicRockProfile)list.FindProfile(RockTypesInProductionPlan[i].RockTypeGUID);
						if (gProfile == null)
						{
                            // The matching Production slot is removed from every interval together
                            // with the rock type, which keeps the slots aligned. The i-- makes the
                            // loop recheck index i, which now holds the entry that shifted down.
                            // With [Easy, Hard, P1, P2] and P1 missing, P2 moves to index 2 and is
                            // checked next.
                            RockTypesInProductionPlan.RemoveAt(i);
                            for (int j = 0; j < ProductionPlanData.Count; j++)
                                ProductionPlanData[j].Production.RemoveAt(i);
                            i--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Clear the period list
		/// </summary>
		public void Clear()
		{
			// Only the run periods are cleared; rock types, intervals and exceptions are
			// untouched. A null list leaves nothing to do.
			if (ProduceOnlyThesePeriods != null)
                ProduceOnlyThesePeriods.Clear();
		}

		/// <summary>
		/// Return all periods
		/// </summary>
		/// <returns></returns>
		public SyvoLia.Baseclasses.ProductionPeriod[] GetAllPeriods()
		{
            // Returns null rather than an empty array when no list exists. ToArray builds a new
            // array, so adding or removing entries in it does not change the plan's list.
            if (ProduceOnlyThesePeriods == null)
                return null;
			return ProduceOnlyThesePeriods.ToArray();
		}

		/// <summary>
		/// Add a production period
		/// </summary>
		/// <param name="period"></param>
		public void AddProductionPeriod(SyvoLia.Baseclasses.ProductionPeriod period)
		{
            // The list is created on first use because the serialization and database loaders can
            // leave it null.
            if (ProduceOnlyThesePeriods == null)
                ProduceOnlyThesePeriods = new List<SyvoLia.Baseclasses.ProductionPeriod>();

			ProduceOnlyThesePeriods.Add(period);
		}

		/// <summary>
		/// Remover a period at certain index
		/// </summary>
		/// <param name="index"></param>
		public void RemoveProductionPeriodAt(int index)
		{
            // There is no null check here, so the list must exist and index must be within range,
            // or List throws.
            ProduceOnlyThesePeriods.RemoveAt(index);
		}

		/// <summary>
		/// Verfiy that settings are correct
		/// </summary>
		/// <param name="error"></param>
		/// <returns></returns>
		public bool Verify(out string error)
		{
			// Messages from every failed check are appended, so one call reports all problems
			// together. The result is false whenever any message was collected.
			error = "";
			if (AlwaysRun == false)
			{
				if (ProduceOnlyThesePeriods == null || ProduceOnlyThesePeriods.Count == 0)
					error += "When always run is not set, at least 1 period must exist!\n";
			}

			if (DateExceptions != null)
			{
                // Sorting happens before the list verifies itself, and it changes the stored order
                // of DateExceptions as a side effect of verification.
                DateExceptions.Sort();

				string derror;
				if (DateExceptions.Verify(out derror) == false)
					error += derror;
			}
			if (error != "")
				return false;
			return true;
		}

		/// <summary>
		/// Add a rock type to the list
		/// </summary>
		/// <param name="rockGUID"></param>
		public void AddRockType(Guid rockGUID)
		{
			// The list can be null here after a layout 1 load with ppVersion 1 or 2.
			if (RockTypesInProductionPlan == null)
				RockTypesInProductionPlan = new List<GraphicRockTypeInfo>();
			// The loop searches for an entry with the same GUID; adding a GUID that is already
			// present changes nothing.
			int i = 0;
			for (; i < RockTypesInProductionPlan.Count; i++)
			{
				if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(rockGUID))
					break;
			}
			//insert index was not found, so we need to add it.
			if (i >= RockTypesInProductionPlan.Count)
			{
				// A zero slot is appended to every interval so each Production list keeps one
				// amount per rock type, in the same order as RockTypesInProductionPlan.
				RockTypesInProductionPlan.Add(new GraphicRockTypeInfo(rockGUID));
				if (ProductionPlanData != null)
				{
					for (int j = 0; j < ProductionPlanData.Count; j++)
						ProductionPlanData[j].Production.Add(0);
				}
			}
		}

		/// <summary>
		/// Remove rock type from the production plan
		/// </summary>
		/// <param name="rockGUID"></param>
		public void RemoveRockType(Guid rockGUID)
		{
			// If the GUID is not found, nothing changes. Removing at the same index from both
			// lists keeps the pairing: with [Easy, Hard, P1], removing P1 drops slot 2 from every
			// interval.
			int i = 0;
			for (; i < RockTypesInProductionPlan.Count; i++)
			{
				if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(rockGUID))
					break;
			}
			if (i < RockTypesInProductionPlan.Count)
			{
				RockTypesInProductionPlan.RemoveAt(i);
				for (int j = 0; j < ProductionPlanData.Count; j++)
					ProductionPlanData[j].Production.RemoveAt(i);
			}
		}

		/// <summary>
		/// creates a simulation ProductionPlan object
		/// </summary>
		/// <returns></returns>
		public SyvoLia.Baseclasses.ProductionPlan CreateSimObject()
		{
			// Returns null when the plan is disabled, and also further down when no rock type fits
			// the chosen mode.
			if (Enabled)
			{
				SyvoLia.Baseclasses.ProductionPlan sPlan = new SyvoLia.Baseclasses.ProductionPlan();
				sPlan.ProduceAllFirstDay = ProduceAllFirstDay;
				// ProduceAllFirstDay overrides the run settings: the simulation plan always runs
				// and the run periods are not passed on.
				if (ProduceAllFirstDay == false)
				{
					sPlan.AlwaysRun = AlwaysRun;
					if (!AlwaysRun)
					{
                        // When AlwaysRun is false, ProduceOnlyThesePeriods must be non-null here;
                        // Verify reports a missing or empty list as an error.
                        for (int i = 0; i < ProduceOnlyThesePeriods.Count; i++)
						    sPlan.Add(ProduceOnlyThesePeriods[i]);
					}
				}
				else
					sPlan.AlwaysRun = true;
				sPlan.ProduceEasyRockTypes = ProduceEasyRockTypes;
				sPlan.ClearRequestAmountEachPeriod = ClearRequestAmountEachPeriod;
				sPlan.ChansToCancelTurn = chansToCancelTurn;
				sPlan.DateExceptions = DateExceptions;
				sPlan.Enabled = Enabled;
				sPlan.Startdate = startdate;
				sPlan.Enddate = enddate;
				sPlan.RockTypesInProductionPlan = new List<SyvoLia.Baseclasses.RockTypeInfo>();
				sPlan.DoNotProduceAtLastDayInInterval = DoNotProduceAtLastDayInInterval;
				SyvoLia.Baseclasses.RockTypeInfo newInfo = null;
				SyvoLia.Baseclasses.RockProfile profile = null;
				// In easy mode only the built-in types (empty GUID) are passed. Otherwise only
				// profile types are passed, and each one's profile is looked up by GUID in the
				// global DataStorage list.
				for (int i = 0; i < RockTypesInProductionPlan.Count; i++)
				{
					if (ProduceEasyRockTypes)
					{
						if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty))
						{
							newInfo = new SyvoLia.Baseclasses.RockTypeInfo(RockTypesInProductionPlan[i].RockType);
							newInfo.Unlimited = RockTypesInProductionPlan[i].Unlimited;
							sPlan.RockTypesInProductionPlan.Add(newInfo);
						}
					}
					else
					{
						if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty) == false)
						{
							profile = DataStorage.Instance.DefinedRockProfiles.FindProfile(RockTypesInProductionPlan[i].RockTypeGUID);
							newInfo = new SyvoLia.Baseclasses.RockTypeInfo(profile);
							newInfo.Unlimited = RockTypesInProductionPlan[i].Unlimited;
							sPlan.RockTypesInProductionPlan.Add(newInfo);
						}
					}
				}

				if (sPlan.RockTypesInProductionPlan.Count == 0)
					return null;

				SyvoLia.Baseclasses.IntervalInfo sInfo = null;
				sPlan.ProductionData = new List<IntervalInfo>();
				List<long> amounts = null;
				for (int i = 0; i < ProductionPlanData.Count; i++)
				{
					// Amount slicing relies on the built-ins sitting at slots 0 and 1 and the
					// profiles from slot 2 onward. With [Easy, Hard, P1, P2] and Production [5, 7,
					// 10, 20], easy mode sends [5, 7] and profile mode sends [10, 20].
					if (ProduceEasyRockTypes)
						amounts = ProductionPlanData[i].Production.GetRange(0, 2);
					else
						amounts = ProductionPlanData[i].Production.GetRange(2, ProductionPlanData[i].Production.Count - 2);
					sInfo = new IntervalInfo(ProductionPlanData[i].Startdate, ProductionPlanData[i].Enddate, amounts);
					sPlan.ProductionData.Add(sInfo);
				}

				sPlan.WeekdaysToUse = WeekdaysToUse;
				// The enum is converted by its numeric value, so the members of both enums must
				// stay in the same order.
				sPlan.ActionAtEndOfPlan = (ProductionPlan.ActionAtEndOfPlanEnum)ActionAtEndOfPlan;

				return sPlan;
			}
			return null;
		}

		/// <summary>
		/// Set new dates for production plan
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public bool SetDates(DateTime start, DateTime end)
		{
			// b marks a range that grows past the current start or end. c marks a start or end
			// that moves into another month without growing the range.
			bool b = false, c = false;

			if (start < startdate)
				b = true;
			else if (start.Year != startdate.Year || start.Month != startdate.Month)
				c = true;

			// enddate is an exclusive bound, so its month is taken one second earlier. With
			// enddate 1 March, AddSeconds(-1) gives the last day of February, so a new end of 20
			// February counts as the same month and c stays false.
			if (end > enddate)
				b = true;
			else if (end.Year != enddate.Year || end.Month != enddate.AddSeconds(-1).Month)
				c = true;

			// The new dates are stored first; ModifyPeriod receives the range as arguments and
			// reads the interval length from the field.
			startdate = start;
			enddate = end;

			//Add the intervals the new dates need, keeping the data that already exist
			if (b)
				ModifyPeriod(startdate, enddate);

			// The result is true when the range grew or moved into another month, and false for a
			// range shrunk within its current months. Intervals that fall outside a shrunk range
			// are not removed.
			return b || c;
		}

		/// <summary>
		/// Get the production data for the interval that contains the date
		/// </summary>
		/// <returns></returns>
		public GraphicIntervalInfo GetProductionDataForPeriod(DateTime dt)
		{
			// Each interval covers Startdate up to but not including Enddate, so a date equal to
			// one interval's end resolves to the next interval. Returns null when no interval
			// contains dt.
			for (int i = 0; i < ProductionPlanData.Count; i++)
			{
				if (ProductionPlanData[i].Startdate <= dt && ProductionPlanData[i].Enddate > dt)
					return ProductionPlanData[i];
			}
			return null;
		}

		#region [Private methods]
		/// <summary>
		/// Add rock type information
		/// </summary>
		/// <param name="rockType"></param>
		private void AddRockType(SyvoLia.Baseclasses.RockTypeEnum rockType)
		{
			// The constructors call this before ProductionPlanData exists, so there it usually
			// changes only the rock-type list.
			if (RockTypesInProductionPlan == null)
				RockTypesInProductionPlan = new List<GraphicRockTypeInfo>();

			int i = 0;
			for (; i < RockTypesInProductionPlan.Count; i++)
			{
				// A built-in entry matches only when its GUID is empty, so a profile entry that
				// carries the same RockType value does not count as a match.
				if (RockTypesInProductionPlan[i].RockType == rockType && RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty))
					break;
			}
			//insert index was not found, so we need to add it.
			if (i >= RockTypesInProductionPlan.Count)
			{
				// As in the GUID overload, each interval gets a zero slot so the Production lists
				// stay aligned with the rock types.
				RockTypesInProductionPlan.Add(new GraphicRockTypeInfo(rockType));
				if (ProductionPlanData != null)
				{
					for (int j = 0; j < ProductionPlanData.Count; j++)
						ProductionPlanData[j].Production.Add(0);
				}
			}
		}

		/// <summary>
		/// Conver the production plan from one intervallength to another
		/// </summary>
		/// <param name="oldLength"></param>
		/// <param name="newLength"></param>
		private void ConvertIntervalLength(ReportLengthEnum oldLength, ReportLengthEnum newLength)
		{
			//to change type of interval, I need to start recreate the list
			intervalLength = newLength;
			// All existing intervals and their amounts are discarded, and ModifyPeriod rebuilds
			// the full range with new intervals of the new length. intervalLength is set before
			// this because ModifyPeriod reads it.
			if (ProductionPlanData == null)
				ProductionPlanData = new List<GraphicIntervalInfo>();
			else
				ProductionPlanData.Clear();

			ModifyPeriod(startdate, enddate);
		}

		/// <summary>
		/// Modify period
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		private void ModifyPeriod(DateTime start, DateTime end)
		{
			int index = 0;
			GraphicIntervalInfo insertItem = new GraphicIntervalInfo(DateTime.MinValue, DateTime.MinValue, RockTypesInProductionPlan.Count);
			GraphicIntervalInfo gItem = null;
			DateTime dtStart;
			DateTime dtEnd;
			// Times of day are removed so interval edges fall on midnight; for example, 15 Feb
			// 14:30 becomes 15 Feb 00:00.
			TimeSpan ts = start.TimeOfDay;
			start = start.AddSeconds(-ts.TotalSeconds);
			end = end.AddSeconds(-end.TimeOfDay.TotalSeconds);
			dtStart = start;
			dtEnd = dtStart;
			// The first interval start is moved back to a calendar boundary. That boundary is the
			// start of the month, the Monday on or before the date, or 1 January for a year. For
			// three months it is the first of January, April, July or October. OneDay keeps the
			// date itself.
			switch (intervalLength)
			{
				case SyvoLia.Baseclasses.ReportLengthEnum.OneMonth:
					dtStart = dtStart.AddDays(-(dtStart.Day - 1));
					break;
				case SyvoLia.Baseclasses.ReportLengthEnum.OneWeek:
					while (dtStart.DayOfWeek != DayOfWeek.Monday)
						dtStart = dtStart.AddDays(-1);
					break;
				case SyvoLia.Baseclasses.ReportLengthEnum.ThreeMonth:
					// Example: 10 May becomes 1 May, then 1 April, because 5 % 3 is 2 and 4 % 3 is
					// 1.
					dtStart = dtStart.AddDays(-(dtStart.Day - 1));
					while (dtStart.Month % 3 != 1)
						dtStart = dtStart.AddMonths(-1);
					break;
				case SyvoLia.Baseclasses.ReportLengthEnum.OneYear:
					dtStart = dtStart.AddDays(-(dtStart.DayOfYear - 1));
					break;
			}
			if (ProductionPlanData != null)
			{
				// index ends at the first existing interval that ends after start, which is where
				// new intervals are inserted. This scan relies on ProductionPlanData being sorted
				// by date.
				for (index = 0; index < ProductionPlanData.Count; index++)
				{
					if (ProductionPlanData[index].Enddate.CompareTo(start) <= 0)
						continue;
					break;
				}
				if (index < ProductionPlanData.Count)
					gItem = ProductionPlanData[index];
			}
			// The loop walks aligned intervals until the range end. Existing intervals whose start
			// matches are kept with their amounts, and missing ones are inserted at index with one
			// slot per rock type. Monthly example, with only March present, start 15 Feb and end
			// 10 May: February is inserted before March, March is kept, and April and May are
			// added after it, giving four intervals.
			while (dtStart < end)
			{
				switch (intervalLength)
				{
					case SyvoLia.Baseclasses.ReportLengthEnum.OneDay: dtEnd = dtStart.AddDays(1); break;
					case SyvoLia.Baseclasses.ReportLengthEnum.OneMonth: dtEnd = dtStart.AddMonths(1); break;
					case SyvoLia.Baseclasses.ReportLengthEnum.OneWeek: dtEnd = dtStart.AddDays(7); break;
					case SyvoLia.Baseclasses.ReportLengthEnum.OneYear: dtEnd = dtStart.AddMonths(12); break;
					case SyvoLia.Baseclasses.ReportLengthEnum.ThreeMonth: dtEnd = dtStart.AddMonths(3); break;
				}

				// Matching is by exact start date only, so an existing interval with a different
				// alignment is not recognised, and new intervals are inserted beside it.
				if (gItem == null || gItem.Startdate.Equals(dtStart) == false)
				{
					insertItem = new GraphicIntervalInfo(dtStart, dtEnd, RockTypesInProductionPlan.Count);
					ProductionPlanData.Insert(index++, insertItem);
				}
				else
				{
					// After the last existing interval is matched, gItem becomes null so every
					// later step inserts. index++ keeps the insert position just after that
					// interval.
					if (index == ProductionPlanData.Count - 1)
					{
						gItem = null;
						index++;
					}
					else
						gItem = ProductionPlanData[++index];
				}
				dtStart = dtEnd;
			}
		}
		#endregion

		#region [Fields]
		/// <summary>
		/// True if always, false to specify certain dates that miner will run
		/// </summary>
		public bool AlwaysRun = true;
		/// <summary>
		/// True to have only easy material types, false to have combination of hard and easy.
		/// </summary>
		public bool ProduceEasyRockTypes = true;
		/// <summary>
		/// true to enable production plan
		/// </summary>
		public bool Enabled;

		/// <summary>
		/// Defines what days to use, index 0 = monday.
		/// </summary>
		public bool[] WeekdaysToUse = new bool[7];
		/// <summary>
		/// Dates that production plan will be made on (if Always = false)
		/// </summary>
		protected List<SyvoLia.Baseclasses.ProductionPeriod> ProduceOnlyThesePeriods;
		/// <summary>
		/// Dates that production plan does produce
		/// </summary>
		public SyvoLia.Baseclasses.ExceptionInfoList DateExceptions;
		/// <summary>
		/// List response for ore from miner
		/// </summary>
        public List<GraphicRockTypeInfo> RockTypesInProductionPlan;
		/// <summary>
		/// What to do when entering last period in the miner.
		/// </summary>
		public ActionAtEndOfPlanEnum ActionAtEndOfPlan;
		/// <summary>
		/// Should we clear plan each period or should we accumulate them
		/// </summary>
		public bool ClearRequestAmountEachPeriod;
        /// <summary>
        /// Graphic presentation of the data to LP
        /// </summary>
        public List<GraphicIntervalInfo> ProductionPlanData;
        /// <summary>
        /// True to not produce at last day in an interval
        /// </summary>
        public bool DoNotProduceAtLastDayInInterval;
        /// <summary>
        /// true to produce ore in all rock types all the first day
        /// </summary>
        public bool ProduceAllFirstDay;
		/// <summary>
		/// Chans to cancel turns each day
		/// </summary>
		private double chansToCancelTurn;
		/// <summary>
		/// Length of each interval in the plan
		/// </summary>
		private SyvoLia.Baseclasses.ReportLengthEnum intervalLength = SyvoLia.Baseclasses.ReportLengthEnum.OneMonth;
		/// <summary>
		/// Start date for total plan
		/// </summary>
		private DateTime startdate = DateTime.Today;
		/// <summary>
		/// End date for total plan
		/// </summary>
		private DateTime enddate = DateTime.Today.AddDays(1);
		#endregion

		#region [Properties]
		/// <summary>
		/// Chans to cancel turns each day
		/// </summary>
		public double ChansToCancelTurn
		{
			get { return chansToCancelTurn; }
			set { chansToCancelTurn = value; }
		}
		/// <summary>
		/// Get the number of periods
		/// </summary>
		public int NumberOfPeriods
		{
			get
			{
                // A null list counts as zero periods.
                if (ProduceOnlyThesePeriods == null)
                    return 0;
                return ProduceOnlyThesePeriods.Count;
			}
		}

		/// <summary>
		/// Set report length type
		/// </summary>
		public SyvoLia.Baseclasses.ReportLengthEnum IntervalLength
		{
			get { return intervalLength; }
			set
			{
				// Changing the length rebuilds the whole interval list through
				// ConvertIntervalLength, and every stored amount is lost. Assigning the current
				// value keeps the data.
				if (value != intervalLength)
				{
					ConvertIntervalLength(intervalLength, value);
					intervalLength = value;
				}
			}
		}

		/// <summary>
		/// Start date for total plan
		/// </summary>
		public DateTime Startdate
		{
			get { return startdate; }
		}

		/// <summary>
		/// End date for total plan
		/// </summary>
		public DateTime Enddate
		{
			get { return enddate; }
		}

        /// <summary>
        /// Method to calculate the production periods between start and end date
        /// </summary>
        /// <returns></returns>
        public int PeriodsBetweenStartAndEnd
        {
            get
            {
                int count = 0;
                // The start is aligned the same way ModifyPeriod aligns it, so the count matches
                // the intervals that would be built for the stored range.
                DateTime dtStart = startdate;
                TimeSpan ts;
                switch (intervalLength)
                {
                    case ReportLengthEnum.OneMonth:
                        dtStart = dtStart.AddDays(-(dtStart.Day - 1));
                        break;
                    case ReportLengthEnum.OneWeek:
                        while (dtStart.DayOfWeek != DayOfWeek.Monday)
                            dtStart = dtStart.AddDays(-1);
                        break;
                    case ReportLengthEnum.ThreeMonth:
                        dtStart = dtStart.AddDays(-(dtStart.Day - 1));
                        while (dtStart.Month % 3 != 1)
                            dtStart = dtStart.AddMonths(-1);
                        break;
                    case ReportLengthEnum.OneYear:
                        dtStart = dtStart.AddDays(-(dtStart.DayOfYear - 1));
                        break;
                }

                switch (intervalLength)
                {
                    // OneDay counts whole days between the raw dates, truncated; a span of 3.5
                    // days gives 3.
                    case ReportLengthEnum.OneDay:
                        ts = enddate - startdate;
                        return (int)ts.TotalDays;
                    case ReportLengthEnum.OneMonth:
                        // Example: monthly with startdate 15 January and enddate 1 March counts
                        // January and February, giving 2.
                        while (dtStart < enddate)
                        {
                            count++;
                            dtStart = dtStart.AddMonths(1);
                        }
                        return count;
                    case ReportLengthEnum.OneWeek:
                        while (dtStart < enddate)
                        {
                            count++;
                            dtStart = dtStart.AddDays(7);
                        }
                        return count;
                    case ReportLengthEnum.OneYear:
                        while (dtStart < enddate)
                        {
                            count++;
                            dtStart = dtStart.AddMonths(12);
                        }
                        return count;
                    case ReportLengthEnum.ThreeMonth:
                        while (dtStart < enddate)
                        {
                            count++;
                            dtStart = dtStart.AddMonths(3);
                        }
                        return count;
                }
                // This is reached only for an interval length that none of the cases above
                // handles.
                return 0;
            }
        }
		#endregion

        #region [IDatabaseStorage]
        /// <summary>
        /// Load all data contained in this class
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="dataSet"></param>
        /// <param name="dataRow"></param>
        /// <param name="saveID"></param>
        /// <param name="parentID"></param>
        /// <param name="info"></param>
        public virtual void LoadFromDatabase(DbConnection dc, DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, out bool info)
        {
            // info is set to false and never changed. Nothing is loaded when dataRow is null.
            info = false;
            if (dataRow != null)
            {
                int j;
                int id = Convert.ToInt32(dataRow["ID"]);
                Enabled = Convert.ToBoolean(dataRow["Enabled"]);
                AlwaysRun = Convert.ToBoolean(dataRow["AlwaysRun"]);
                ProduceEasyRockTypes = Convert.ToBoolean(dataRow["EasyRockTypes"]);
                chansToCancelTurn = Convert.ToDouble(dataRow["ChansToCancelTurn"]);
                intervalLength = (SyvoLia.Baseclasses.ReportLengthEnum)Convert.ToInt32(dataRow["IntervalLength"]);
                startdate = Convert.ToDateTime(dataRow["Startdate"]);
                enddate = Convert.ToDateTime(dataRow["Enddate"]);
                // WeekDaysToUse is a bit mask with bit j standing for WeekdaysToUse[j]. For
                // example, 31 sets indexes 0 to 4 and clears 5 and 6; SaveToDatabase builds the
                // same mask.
                short weekDaysToUse = Convert.ToInt16(dataRow["WeekDaysToUse"]);
                for (j = 0; j < WeekdaysToUse.Length; j++)
                {
                    if ((weekDaysToUse & (1 << j)) != 0)
                    {
                        WeekdaysToUse[j] = true;
                    }
                    else
                    {
                        WeekdaysToUse[j] = false;
                    }
                }
                ClearRequestAmountEachPeriod = Convert.ToBoolean(dataRow["ClearAmountEachPeriod"]);
                ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)Convert.ToInt32(dataRow["ActionAtEndOfPlan"]);
                DoNotProduceAtLastDayInInterval = Convert.ToBoolean(dataRow["DoNotProduceLastDayInPeriod"]);

                // Each child table is cleared before filling so that rows from an earlier plan do
                // not mix in. The ID from the main row selects only this plan's rows.
                if (dataSet.Tables.Contains(DBTables.PlanDataPeriodsToRunTable))
                    dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Clear();
                DbDataAdapter da =
                    DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataPeriodsToRunTable, id), dc);
                da.Fill(dataSet, DBTables.PlanDataPeriodsToRunTable);
                DateTime dtStart, dtEnd;
                ProductionPeriod prodPeriod = null;
                // Run periods are replaced only when rows exist; with no rows, the list held
                // before the load is kept.
                if (dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Rows.Count > 0)
                {
                    ProduceOnlyThesePeriods = new List<ProductionPeriod>();
                    for (j = 0; j < dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Rows.Count; j++)
                    {
                        dataRow = dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Rows[j];
                        dtStart = Convert.ToDateTime(dataRow["Startdate"]);
                        dtEnd = Convert.ToDateTime(dataRow["Enddate"]);
                        prodPeriod = new ProductionPeriod(dtStart, dtEnd);
                        ProduceOnlyThesePeriods.Add(prodPeriod);
                    }
                }
                if (dataSet.Tables.Contains(DBTables.PlanDataExceptionsTable))
                    dataSet.Tables[DBTables.PlanDataExceptionsTable].Clear();
                da =
                    DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataExceptionsTable, id), dc);
                da.Fill(dataSet, DBTables.PlanDataExceptionsTable);
                SyvoLia.Baseclasses.ExceptionInfo exInfo = null;
                // As with run periods, DateExceptions is replaced only when rows exist, and is
                // otherwise left as it was.
                if (dataSet.Tables[DBTables.PlanDataExceptionsTable].Rows.Count > 0)
                {
                    DateExceptions = new ExceptionInfoList();
                    for (j = 0; j < dataSet.Tables[DBTables.PlanDataExceptionsTable].Rows.Count; j++)
                    {
                        dataRow = dataSet.Tables[DBTables.PlanDataExceptionsTable].Rows[j];
                        dtStart = Convert.ToDateTime(dataRow["Startdate"]);
                        dtEnd = Convert.ToDateTime(dataRow["Enddate"]);
                        exInfo = new ExceptionInfo(dtStart, dtEnd);
                        DateExceptions.Add(exInfo);
                    }
                }
                if (dataSet.Tables.Contains(DBTables.PlanDataRockTable))
                    dataSet.Tables[DBTables.PlanDataRockTable].Clear();
                da =
                    DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1} ORDER BY OrderID",
                    DBTables.PlanDataRockTable, id), dc);
                da.Fill(dataSet, DBTables.PlanDataRockTable);
                object tempRockGUID = null;
                RockTypeEnum rt = (RockTypeEnum)(-1);
                GraphicRockTypeInfo rockTypeInfo = null;
                // The rock list is cleared and rebuilt in OrderID order, so the slot positions
                // come back as SaveToDatabase wrote them. Calling Clear requires the list to be
                // non-null.
                this.RockTypesInProductionPlan.Clear();
                for (j = 0; j < dataSet.Tables[DBTables.PlanDataRockTable].Rows.Count; j++)
                {
                    dataRow = dataSet.Tables[DBTables.PlanDataRockTable].Rows[j];
                    tempRockGUID = dataRow["RockGuid"];
                    // A null RockGuid marks a built-in type stored by its enum value; any other
                    // value is a profile GUID.
                    if (tempRockGUID == System.DBNull.Value)
                    {
                        rt = (RockTypeEnum)Convert.ToInt32(dataRow["RockType"]);
                        rockTypeInfo = new GraphicRockTypeInfo(rt);
                    }
                    else
                    {
                        rockTypeInfo = new GraphicRockTypeInfo(new Guid(Convert.ToString(tempRockGUID)));
                    }
                    rockTypeInfo.Unlimited = Convert.ToBoolean(dataRow["Unlimited"]);
                    this.RockTypesInProductionPlan.Add(rockTypeInfo);
                }

                // Load productions amounts
                if (dataSet.Tables.Contains(DBTables.PlanDataPeriodsTable))
                    dataSet.Tables[DBTables.PlanDataPeriodsTable].Clear();
                // The join returns one row per interval and rock slot, ordered by interval start
                // and then by slot, so consecutive rows with the same start fill one interval.
                da =
                    DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0},{1} WHERE {0}.ID = {1}.PeriodID AND {0}.PlanID = {2} ORDER BY Startdate, OrderID",
                    DBTables.PlanDataPeriodsTable, DBTables.PlanDataProductionTable, id), dc);
                da.Fill(dataSet, DBTables.PlanDataPeriodsTable);
                GraphicIntervalInfo intervalInfo = null;
                DateTime tempStartdate = DateTime.MinValue;
                long production = 0;
                int tempindex = 0;
                this.ProductionPlanData.Clear();
                for (j = 0; j < dataSet.Tables[DBTables.PlanDataPeriodsTable].Rows.Count; j++)
                {
                    dataRow = dataSet.Tables[DBTables.PlanDataPeriodsTable].Rows[j];
                    dtStart = Convert.ToDateTime(dataRow["Startdate"]);
                    // A new start date begins a new interval, sized by the rock count just loaded,
                    // and resets the slot index to 0. Rows (1 Jan, slot 0, 5), (1 Jan, slot 1, 7)
                    // and (1 Feb, slot 0, 3) give two intervals starting [5, 7] and [3].
                    if (dtStart != tempStartdate)
                    {
                        dtEnd = Convert.ToDateTime(dataRow["Enddate"]);
                        intervalInfo = new GraphicIntervalInfo(dtStart, dtEnd, this.RockTypesInProductionPlan.Count);
                        this.ProductionPlanData.Add(intervalInfo);
                        tempStartdate = dtStart;
                        tempindex = 0;
                    }
                    production = Convert.ToInt64(dataRow["Production"]);
                    intervalInfo.Production[tempindex++] = production;
                }
            }
        }

        /// <summary>
        /// Save all data contained in this class. Return ID
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="dataSet"></param>
        /// <param name="dataRow"></param>
        /// <param name="saveID"></param>
        /// <param name="parentID"></param>
        /// <param name="saveOutput"></param>
        public virtual int SaveToDatabase(DbConnection dc, DataSet dataSet, System.Data.DataRow dataRow, int saveID, int parentID, bool saveOutput)
        {
            int i, j;
            int id = 0;
            try
            {
                // Rows are only added to the DataSet here; nothing in this method writes to the
                // database itself. The new row takes its ID from the column's negative
                // auto-increment when it is added, and that ID links the child rows below.
                dataRow = dataSet.Tables[DBTables.PlanDataTable].NewRow();
                dataSet.Tables[DBTables.PlanDataTable].Rows.Add(dataRow);
                id = Convert.ToInt32(dataRow["ID"]);
                dataRow["ObjectID"] = parentID;
                dataRow["Enabled"] = Enabled;
                dataRow["AlwaysRun"] = AlwaysRun;
                dataRow["EasyRockTypes"] = ProduceEasyRockTypes;
                dataRow["ChansToCancelTurn"] = chansToCancelTurn;
                dataRow["IntervalLength"] = this.intervalLength;
                dataRow["Startdate"] = this.startdate;
                dataRow["Enddate"] = this.enddate;
                // WeekdaysToUse is packed into a bit mask, with bit i set for index i; Monday to
                // Friday gives 31, which LoadFromDatabase unpacks the same way.
                short weekDaysToUse = 0;
                for (i = 0; i < WeekdaysToUse.Length; i++)
                {
                    if (WeekdaysToUse[i])
                        weekDaysToUse |= (short)(1 << i);
                }
                dataRow["WeekDaysToUse"] = weekDaysToUse;
                dataRow["ClearAmountEachPeriod"] = this.ClearRequestAmountEachPeriod;
                dataRow["ActionAtEndOfPlan"] = this.ActionAtEndOfPlan;
                dataRow["DoNotProduceLastDayInPeriod"] = (bool)this.DoNotProduceAtLastDayInInterval;

                //Save Periods to run
                if (this.ProduceOnlyThesePeriods != null)
                {
                    for (i = 0; i < this.ProduceOnlyThesePeriods.Count; i++)
                    {
                        dataRow = dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].NewRow();
                        dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Rows.Add(dataRow);
                        dataRow["PlanID"] = id;
                        dataRow["Startdate"] = this.ProduceOnlyThesePeriods[i].StartDate;
                        dataRow["Enddate"] = this.ProduceOnlyThesePeriods[i].EndDate;
                    }
                }

                // Save exceptions when Graphicplan is on
                if (this.DateExceptions != null)
                {
                    SyvoLia.Baseclasses.ExceptionInfo exInfo = null;
                    for (i = 0; i < this.DateExceptions.Count; i++)
                    {
                        exInfo = this.DateExceptions[i];
                        dataRow = dataSet.Tables[DBTables.PlanDataExceptionsTable].NewRow();
                        dataSet.Tables[DBTables.PlanDataExceptionsTable].Rows.Add(dataRow);
                        dataRow["PlanID"] = id;
                        dataRow["Startdate"] = exInfo.Startdate;
                        dataRow["Enddate"] = exInfo.Enddate;
                    }
                }

                // Save rock information
                for (i = 0; i < this.RockTypesInProductionPlan.Count; i++)
                {
                    dataRow = dataSet.Tables[DBTables.PlanDataRockTable].NewRow();
                    dataSet.Tables[DBTables.PlanDataRockTable].Rows.Add(dataRow);
                    dataRow["PlanID"] = id;
                    // Built-in types store their enum in RockType and leave RockGuid unset;
                    // LoadFromDatabase treats a null RockGuid as a built-in type.
                    if (RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty))
                        dataRow["RockType"] = RockTypesInProductionPlan[i].RockType;
                    else
                        dataRow["RockGuid"] = RockTypesInProductionPlan[i].RockTypeGUID;
                    dataRow["Unlimited"] = RockTypesInProductionPlan[i].Unlimited;
                    // OrderID records the slot position, so LoadFromDatabase's ORDER BY restores
                    // the same order as the Production slots.
                    dataRow["OrderID"] = i;
                }

                //Save amounts
                GraphicIntervalInfo gInfo = null;
                int saveIntervalID = 0;
                for (i = 0; i < this.ProductionPlanData.Count; i++)
                {
                    gInfo = this.ProductionPlanData[i];
                    dataRow = dataSet.Tables[DBTables.PlanDataPeriodsTable].NewRow();
                    dataSet.Tables[DBTables.PlanDataPeriodsTable].Rows.Add(dataRow);
                    // Each interval row's ID is read after Rows.Add so its production rows can
                    // point to it through PeriodID, with j saved as OrderID for the slot.
                    saveIntervalID = Convert.ToInt32(dataRow["ID"]);
                    dataRow["PlanID"] = id;
                    dataRow["Startdate"] = gInfo.Startdate;
                    dataRow["Enddate"] = gInfo.Enddate;
                    for (j = 0; j < gInfo.Production.Count; j++)
                    {
                        dataRow = dataSet.Tables[DBTables.PlanDataProductionTable].NewRow();
                        dataSet.Tables[DBTables.PlanDataProductionTable].Rows.Add(dataRow);
                        dataRow["PeriodID"] = saveIntervalID;
                        dataRow["Production"] = gInfo.Production[j];
                        dataRow["OrderID"] = j;
                    }
                }
            }
            catch(Exception e)
            {Console.WriteLine(e.Message);}

            // Returns the main row's ID, or 0 when adding that row failed. An exception later on
            // leaves the rows added so far in the DataSet.
            return id;
        }

        /// <summary>
        /// Method used to init dataset for entire Plan
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="dataSet"></param>
        /// <param name="daList"></param>
        public virtual void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
        {
            DataRelation relation;

            // DBInfoComparer takes the name to search for from a static field, so the field must
            // be set just before Find. If an adapter for PlanDataTable is found, all the tables
            // were built earlier and nothing is repeated.
            DBInfoComparer.CompareString = DBTables.PlanDataTable;
            if (daList.Find(DBInfoComparer.Compare) == null)
            {
                //Add productionplan adapter
                DbDataAdapter da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE ObjectID = {1}", DBTables.PlanDataTable, -1), dc);
                // The ObjectID -1 query gives the adapter its select command and its table shape.
                // FillSchema adds the table under the name "Table", which is renamed at once,
                // before the next adapter's FillSchema targets "Table" again.
                da.TableMappings.Add(DBTables.PlanDataTable, DBTables.PlanDataTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataTable;
                // A seed and step of -1 give new local rows the IDs -1, -2, -3 and so on, which
                // SaveToDatabase uses as temporary keys for child rows.
                dataSet.Tables[DBTables.PlanDataTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataTable);

                // Create relation to parent
                relation = new DataRelation("PD2O", dataSet.Tables[DBTables.ObjectsTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataTable].Columns["ObjectID"]);
                // This relation needs ObjectsTable to be in the DataSet already, and each relation
                // is added only after both of its tables exist. With ADO.NET's default cascade
                // rule, a changed parent ID is carried to the child rows.
                dataSet.Relations.Add(relation);

                //Add rock adapter
                da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataRockTable, -1), dc);
                da.TableMappings.Add(DBTables.PlanDataRockTable, DBTables.PlanDataRockTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataRockTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataRockTable;
                dataSet.Tables[DBTables.PlanDataRockTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataRockTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataRockTable);

                //Create relation to parent
                relation = new DataRelation("PDR2PD", dataSet.Tables[DBTables.PlanDataTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataRockTable].Columns["PlanID"]);
                // The rock, run-period, interval and exception tables all hang off the plan row by
                // PlanID.
                dataSet.Relations.Add(relation);

                //Add PlanDataPeriods
                da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataPeriodsToRunTable, -1), dc);
                da.TableMappings.Add(DBTables.PlanDataPeriodsToRunTable, DBTables.PlanDataPeriodsToRunTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataPeriodsToRunTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataPeriodsToRunTable;
                dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataPeriodsToRunTable);

                //Create relation to parent
                relation = new DataRelation("PDPTR2PD", dataSet.Tables[DBTables.PlanDataTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataPeriodsToRunTable].Columns["PlanID"]);
                dataSet.Relations.Add(relation);

                //Add PlanPeriods
                da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataPeriodsTable, -1), dc);
                da.TableMappings.Add(DBTables.PlanDataPeriodsTable, DBTables.PlanDataPeriodsTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataPeriodsTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataPeriodsTable;
                dataSet.Tables[DBTables.PlanDataPeriodsTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataPeriodsTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataPeriodsTable);

                //Create relation to parent
                relation = new DataRelation("PDP2PD", dataSet.Tables[DBTables.PlanDataTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataPeriodsTable].Columns["PlanID"]);
                dataSet.Relations.Add(relation);

                //Add PlanProduction
                da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PeriodID = {1}", DBTables.PlanDataProductionTable, -1), dc);
                da.TableMappings.Add(DBTables.PlanDataProductionTable, DBTables.PlanDataProductionTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataProductionTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataProductionTable;
                dataSet.Tables[DBTables.PlanDataProductionTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataProductionTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataProductionTable);

                //Create relation to parent
                relation = new DataRelation("PDP2PDP", dataSet.Tables[DBTables.PlanDataPeriodsTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataProductionTable].Columns["PeriodID"]);
                // The production table hangs off the interval table by PeriodID, not off the plan,
                // which is why LoadFromDatabase joins the two tables.
                dataSet.Relations.Add(relation);

                //Add PlanExcptions
                da = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM {0} WHERE PlanID = {1}", DBTables.PlanDataExceptionsTable, -1), dc);
                da.TableMappings.Add(DBTables.PlanDataExceptionsTable, DBTables.PlanDataExceptionsTable);
                daList.Add(new DataAdapterInfo(DBTables.PlanDataExceptionsTable, da));
                DatabaseFactory.CreateCommandBuilder(da);
                da.FillSchema(dataSet, SchemaType.Source);
                dataSet.Tables["Table"].TableName = DBTables.PlanDataExceptionsTable;
                dataSet.Tables[DBTables.PlanDataExceptionsTable].Columns["ID"].AutoIncrementStep = -1;
                dataSet.Tables[DBTables.PlanDataExceptionsTable].Columns["ID"].AutoIncrementSeed = -1;
                DatabaseFactory.AttachEvent(da, new DatabaseFactory.RowUpdatedDelegate(DataStorage.RowUpdated), dc);
                da.Fill(dataSet, DBTables.PlanDataExceptionsTable);

                //Create relation to parent
                relation = new DataRelation("PDE2PD", dataSet.Tables[DBTables.PlanDataTable].Columns["ID"], dataSet.Tables[DBTables.PlanDataExceptionsTable].Columns["PlanID"]);
                dataSet.Relations.Add(relation);
            }
        }
        #endregion
	}
}
