/*
 * Loads shared model data from the database into the static ModelDataHolder, saves History rows,
 * and packs a simulation into a binary buffer. LoadGlobal opens the data connection and picks a
 * deserialization binder from the stored global data version. It loads each global list in a fixed
 * order, closes the connection and restores the binders. If the data came from an old version, it
 * resaves everything and stamps the new version. SaveHistory inserts or updates one History row
 * and writes back its ID. GetSimulationData gathers the GUIDs of global items that sections,
 * locations and vehicles reference, then BinaryFormatter-serializes the simulation's parts into
 * one memory buffer. Two static helpers map bytes to chars one for one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using log4net;
using SyvoLia.Baseclasses;
using PelviNor;
using SimBasics;
using Environment = System.Environment;

namespace SimDataStorage
{
	/// <summary>
	/// DataStorage stores files to and from database
	/// </summary>
	public partial class DataStorage : ISimStat
	{
		/// <summary>
		/// load defaults into file select from disk
		/// </summary>
		private void LoadGlobal()
		{
			// Without initialization nothing is loaded, and every Defined list in ModelDataHolder
			// keeps its current value.
			if (!Initialized)
			{
				return;
			}

			// The data connection stays open across every Load call below and is closed only after
			// the last one.
			OpenDatabaseConnection(dataConnection);

			// saveAgain marks data read in an old format, so it is rewritten once loading has
			// finished.
			bool saveAgain = false;
			int version = GetGlobalDataVersion();

			// The stored version picks the binder. Versions 0 and 1 both cause a resave, and
			// version 1 is remapped to 66. Any other value is used unchanged with no resave.
			// Example: a stored 1 gives binder 66, LoadActivityCycles receives 66, and saveAgain
			// becomes true.
			switch (version)
			{
				case 0:
					{
						version = 0;
						GetDeserializeFormatterWithBinder(0); // cast the search on version 0
						saveAgain = true; // resave higher version
						break;
					}
				case 1:
					{
						// From here on 66, not the stored 1, is the version passed to
						// LoadActivityCycles.
						version = 66;
						GetDeserializeFormatterWithBinder(66);
						saveAgain = true;
						break;
					}
				default:
					{
						GetDeserializeFormatterWithBinder(version);
						break;
					}
			}

			// try to load vehicles before activity cycles, the later depends on bucket beload locations
			string Error;
			// Any exception while loading vehicles is ignored. DefinedVehicles keeps its previous
			// value and Error is discarded, so loading continues with the activity cycles.
			try
			{
				// LoadGlobal passes -1 as the save ID to every loader, whereas GetSimulationData
				// passes a History's SaveID to the same loaders.
				ModelDataHolder.DefinedVehicles = LoadVehicles(-1, false, null, out Error);
			}
			catch (Exception)
			{
			}
			// A null result becomes an empty ActivityCycleList, so DefinedActivityCycles is never
			// null after this line.
			ModelDataHolder.DefinedActivityCycles = LoadActivityCycles(-1, version) ?? new ActivityCycleList();
			ModelDataHolder.UserDefinedActivities = LoadUserDefinedActivities(-1);

			// A null schedule result keeps the existing DefinedShiftSchedules, but the shift
			// exceptions are assigned whatever LoadShiftException returns.
			if (ModelDataHolder.UseShiftScheduleAsGlobalData)
			{
				ShiftList shifts = LoadShiftSchedules(-1);
				if (shifts != null)
				{
					ModelDataHolder.DefinedShiftSchedules = shifts;
				}

				ModelDataHolder.DefinedShiftExceptions = LoadShiftException(-1, 0);
			}

			// Change events stay off through both the load and SetActiveStateForAll, so neither
			// marks the list dirty; they are switched back on only after both return.
			FaceProfileList.EventsEnabled = false; // temporarily disable change event so dirty flag isn't set
			ModelDataHolder.DefinedFaceProfiles = LoadFaceProfiles(-1);
			ModelDataHolder.DefinedFaceProfiles.SetActiveStateForAll(true); // implicit defaults
			FaceProfileList.EventsEnabled = true;

			// When rock properties are not global they are skipped here and are instead written
			// per simulation in GetSimulationData.
			if (ModelDataHolder.UseRockPropertiesAsGlobalData)
			{
				ModelDataHolder.DefinedRockProperties = LoadRockProfiles(-1);
			}

			// The same split applies to operator costs: when they are not global,
			// GetSimulationData serializes them per simulation instead.
			if (ModelDataHolder.UseOperatorCostsAsGlobalData)
			{
				OperatorCostList.EventsEnabled = false;
				ModelDataHolder.DefinedOperatorCosts = LoadOperatorCosts(-1);
				OperatorCostList.EventsEnabled = true;
			}

			// initialize material list
			MaterialList materials = LoadMaterials(-1);
			// Materials and minerals are loaded regardless of any global-data flag.
			ModelDataHolder.DefinedMaterials = materials;

			// initialize mineral list
			MineralList minerals = LoadMinerals(-1);
			ModelDataHolder.DefinedMinerals = minerals;

			//this must be last, complies load and save from files via a binary formatter has side affects
			//that have to follow after rest of data is loaded
			ModelDataHolder.DefinedDrillPatterns = LoadDrillPatterns(-1);
			// These loads follow the drill patterns, which the comment above requires to come
			// after all other data.
			ModelDataHolder.DefinedLightVehicleDisturbances = LoadLightVehicleDisturbanceConfigurations(-1);
			ModelDataHolder.DefinedAttributes = LoadAttributes(-1); // must load past attributues as well
			ModelDataHolder.DefinedActivityPrecheckInfos = LoadPrecheckConfigurations(-1);

			// Every load happens between the GetDeserializeFormatterWithBinder call in the switch
			// and RestorePreviousBinders, so the version-specific binder is paired with these
			// reads only.
			CloseDatabaseConnection(dataConnection);
			Disconnect();
			RestorePreviousBinders();

			// database storage conversion, always resave default in new format any data from disk (xml or binary)
			if (saveAgain)
			{
				// The version is stamped only after a successful resave. A failure leaves the old
				// number, so the next LoadGlobal converts again; for example, a stored 0 stays 0
				// and triggers another resave.
				if (SaveGlobal(GlobalsDataEnum.ALL, out Error, null))
				{
					SetGlobalDataVersion((short)DBversion);
				}
				else
				{
					// Logger may be null, in which case the failure goes unreported.
					if (Logger != null) Logger.ErrorFormat("Could not resave all global data in a new format. Error:{0}", Error);
				}
			}
		}



		#region save stuff

		/// <summary>
		/// Opens its own connection rather than the shared data connection. It fills a DataSet with
		/// either an empty result or the history's existing row, copies the History fields in, and
		/// lets the adapter's generated commands insert or update. Returns true only when no
		/// exception occurred; saveID always reports history.SaveID.
		/// </summary>
		private bool SaveHistory(History history, out int saveID, out string error)
		{
			error = "";
			saveID = -1;

			DbConnection connection = null;
			try
			{
				connection = Connect(DatabaseSettings.Empty);
				OpenDatabaseConnection(connection);

				DataRow dataRow;
				DataSet ds = new DataSet();
				DbDataAdapter myCommand = null;

				if (history.SaveID == -1)
				{
					// A new history (SaveID -1) queries ID=-2. When nothing matches, the fill
					// still yields the table's columns and a new row is added below.
					myCommand = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM History WHERE ID=-2"), connection);
				}
				else
				{
					myCommand = DatabaseFactory.CreateDataAdapter(string.Format("SELECT * FROM History WHERE ID={0}", history.SaveID), connection);
				}

				DatabaseFactory.AttachEvent(myCommand, RowUpdated, connection);
				// The command builder derives the insert and update commands from the SELECT,
				// which is what lets Update write the row.
				DatabaseFactory.CreateCommandBuilder(myCommand);
				myCommand.Fill(ds);

				// No matching row means insert a new one; otherwise the first returned row is
				// updated in place.
				if (ds.Tables[0].Rows.Count == 0)
				{
					dataRow = ds.Tables[0].NewRow();
					ds.Tables[0].Rows.Add(dataRow);
				}
				else
				{
					dataRow = ds.Tables[0].Rows[0];
				}

				dataRow["Savename"] = history.Savename;
				dataRow["Mine"] = history.Mine;
				dataRow["UserName"] = history.UserName;
				dataRow["DateCreated"] = history.DateCreated;
				// SavedOutput is stored as an integer column.
				dataRow["SavedOutput"] = Convert.ToInt32(history.SavedOutput);
				dataRow["LastModified"] = history.LastModified;
				dataRow["Info"] = history.Comments;

				//remember version 
				try
				{
					// SavedInVersion is written only when the table has that column, so a table
					// without it still saves; any exception in this block is ignored.
					if (dataRow.Table.Columns.Contains("SavedInVersion"))
					{
						if (TESTNEWDBSTRUCTURE)
						{
							dataRow["SavedInVersion"] = DBversion;
						}
						else
						{
							dataRow["SavedInVersion"] = DBversion;
						}
					}
				}
				catch
				{
				}

				// Update writes the row using the generated commands, and the RowUpdated handler
				// attached above is hooked into this call.
				myCommand.Update(ds.Tables[0]);

				// The row's ID is read after Update. If anything earlier threw, history.SaveID
				// keeps its old value, e.g. -1 for a new history.
				history.SaveID = Convert.ToInt32(dataRow["ID"]);

				// close connection
				CloseDatabaseConnection(connection);
			}
			catch (Exception ex)
			{
				// On failure the connection is closed here and the message is appended to error,
				// which decides the return value.
				CloseDatabaseConnection(connection);
				error += ex.Message;
			}

			saveID = history.SaveID;
			if (error == "")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Converts binary data into a string
		/// </summary>
		/// <param name="data">the binary data to convert</param>
		/// <param name="start">starting point in the data to convert</param>
		/// <param name="length">the amount of data to convert</param>
		/// <returns>Null if there was an error, otherwise the correct string</returns>
		private static string ConvertToBinaryString(Byte[] data, long start, long length)
		{
			string ret = null;
			try
			{
				StringBuilder sb = new StringBuilder();

				// The copy stops at start + length or at the end of the array, whichever comes
				// first. Each byte becomes the char with the same code, e.g. bytes 72 and 105 give
				// "Hi". A negative start or null data throws inside the try, is written to the
				// console, and null is returned.
				for (long i = start; i < (start + length) && i < data.Length; i++)
					sb.Append(Convert.ToChar(data[i]));

				ret = sb.ToString();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// Converts a string into binary data.
		/// </summary>
		/// <remarks>
		/// This is unsafe if there is not enough data space to store the string at the given starting point.
		/// </remarks>
		/// <param name="strValue">The string to store.</param>
		/// <param name="start">Starting point where data will be stored.</param>
		/// <param name="length">Length of data to store. This has to be smaller or equal to the actual string length</param>
		/// <param name="data">Byte array where the data will be stored to.</param>
		private static void ConvertToMemoryStream(string strValue, int start, int length, Byte[] data)
		{
			// Copies at most length chars and stops early at the end of the string. Each char
			// becomes one byte; Convert.ToByte throws OverflowException for a char code above 255,
			// and nothing here catches it.
			for (int i = 0; i < length && i < strValue.Length; i++)
				data[i + start] = Convert.ToByte(strValue[i]);
		}


		#region Helper methods for getting Simulation

		/// <summary>
		/// With hist null, the parts come from the in-memory modelData; otherwise they are loaded
		/// from the database by hist.SaveID. Returns one GUID list per requested type, each listing
		/// distinct global items that the simulation references. savedSim receives the serialized
		/// bytes and byteCount the number of valid ones.
		/// </summary>
		private Dictionary<GlobalsDataEnum, List<Guid>> GetSimulationData(History hist, ModelDataHolder modelData,
		                                                                  List<GlobalsDataEnum> dataTypes,
		                                                                  out Byte[] savedSim, out long byteCount)
		{
			int index = 0;
			savedSim = null;

			int i;
			int j;
			BinaryFormatter formater = new BinaryFormatter();
			MemoryStream stm = new MemoryStream();

			//build data types
			Dictionary<GlobalsDataEnum, List<Guid>> referencedDataGuids = new Dictionary<GlobalsDataEnum, List<Guid>>(5);

			// Both static flags are reset before serializing, so layout output data and any
			// earlier scene graph serialization info are not carried into this stream.
			LayoutData.SaveOutputData = false;
			SceneGraph.SerializeInfo = null;

			string Error;
			GeneralSettings ourGS = null;
			VehicleList ourVehicles = null;
			LayoutData ourLayout = null;
			FaceProfileList ourFaceProfiles = null;
			ResourcePoolDataList ourResourcePoolList = null;
			LoadingTransportStatCollectorInfo ourLoadingTransportStatCollectorInfo = null;
			// Using locallast output simulation settings
			string strIgnoreNeededLocallyChanges = "";
			if (hist == null)
			{
				ourGS = modelData.Settings;
				ourVehicles = modelData.Vehicles;
				ourLayout = modelData.Layout;
				ourFaceProfiles = modelData.ActiveFaceProfiles;
				ourResourcePoolList = modelData.ResourcePools;
				ourLoadingTransportStatCollectorInfo = modelData.LoadingTransportStatInfo;
			}
			else
			{
				ourGS = LoadGeneral(hist.SaveID, out strIgnoreNeededLocallyChanges);
				ourVehicles = LoadVehicles(hist.SaveID, false, null, out Error);
				ourLayout = LoadGraphicLayout(hist.SaveID, 0, out Error);
				ourFaceProfiles = LoadFaceProfiles(hist.SaveID);
				ourResourcePoolList = LoadResourcePools(hist.SaveID);
				ourLoadingTransportStatCollectorInfo = LoadStatCollector(hist.SaveID, 0);
			}

			//create empty list of guids for each datatype
			for (index = 0; index < dataTypes.Count; index++)
			{
				referencedDataGuids.Add(dataTypes[index], new List<Guid>());
			}

			#region Bucket Light Vehicle Disturbance Configuration

			// The general settings' own light vehicle disturbance GUID is recorded before any
			// section-level one.
			if (!ourGS.LightVehicleDisturbance.Equals(Guid.Empty) && dataTypes.Contains(GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION))
			{
				if (!ourGS.LightVehicleDisturbance.Equals(Guid.Empty) && !referencedDataGuids[GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION].Contains(ourGS.LightVehicleDisturbance))
				{
					referencedDataGuids[GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION].Add(ourGS.LightVehicleDisturbance);
				}
			}

			#endregion

			// Sections are scanned only when a section-based type was requested. The outer loop
			// runs over the types and the inner one over the sections, so the sections are walked
			// once per requested type; a type with no case below adds nothing.
			if (dataTypes.Contains(GlobalsDataEnum.ACTIVITY_CYCLE) ||
			    dataTypes.Contains(GlobalsDataEnum.FACE_PROFILE) ||
			    dataTypes.Contains(GlobalsDataEnum.ROCK_PROPERTIES) ||
			    dataTypes.Contains(GlobalsDataEnum.MATERIAL) ||
			    dataTypes.Contains(GlobalsDataEnum.MINERAL) ||
			    dataTypes.Contains(GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION) ||
			    dataTypes.Contains(GlobalsDataEnum.ATTRIBUTE) ||
			    dataTypes.Contains(GlobalsDataEnum.ACTIVITY_PRECHECK_CONFIGURATION))
			{
				List<SectionData> ourSections = ourLayout.GetSectionList();
				List<LocationData> ourLocations = ourLayout.GetLocations();

				SectionData tempSection = null;
				MasterLocationData tempMasterLocationData = null;

				for (j = 0; j < dataTypes.Count; j++)
				{
					for (index = 0; index < ourLayout.SectionCount; index++)
					{
						tempSection = ourSections[index];

						#region Section Data

						switch (dataTypes[j])
						{
							// Activity Cycles
							case GlobalsDataEnum.ACTIVITY_CYCLE:
								{
									// Each case adds a GUID only when it is non-empty and not yet
									// listed, so a list keeps distinct GUIDs in order of first
									// appearance. Example: sections with cycles A, A, B yield [A,
									// B].
									if (tempSection.ActivityCycle == null || tempSection.ActivityCycle.GUID.Equals(Guid.Empty) ||
									    referencedDataGuids[GlobalsDataEnum.ACTIVITY_CYCLE].Contains(tempSection.ActivityCycle.GUID))
									{
										break;
									}

									referencedDataGuids[GlobalsDataEnum.ACTIVITY_CYCLE].Add(tempSection.ActivityCycle.GUID);
									break;
								}
							// Precheck Configurations
							case GlobalsDataEnum.ACTIVITY_PRECHECK_CONFIGURATION:
								{
									if (tempSection.ActivityPrecheckConfiguration.Equals(Guid.Empty) ||
									    referencedDataGuids[GlobalsDataEnum.ACTIVITY_PRECHECK_CONFIGURATION].Contains(tempSection.ActivityPrecheckConfiguration))
									{
										break;
									}

									referencedDataGuids[GlobalsDataEnum.ACTIVITY_PRECHECK_CONFIGURATION].Add(tempSection.ActivityPrecheckConfiguration);
									break;
								}
							// Attributes
							case GlobalsDataEnum.ATTRIBUTE:
								{
									// Attribute GUIDs come from the keys of each segment's
									// attribute dictionary; the attribute values are not used.
									List<SectionData> ourSegments = tempSection.GetSegmentList();

									for (i = 0; i < ourSegments.Count; i++)
									{
										if (ourSegments[i].Attributes != null && ourSegments[i].Attributes.Count > 0)
										{
											foreach (KeyValuePair<Guid, string> attrib in ourSegments[i].Attributes)
											{
												if (!referencedDataGuids[GlobalsDataEnum.ATTRIBUTE].Contains(attrib.Key))
												{
													referencedDataGuids[GlobalsDataEnum.ATTRIBUTE].Add(attrib.Key);
												}
											}
										}
									}

									break;
								}
							// Face Profiles
							case GlobalsDataEnum.FACE_PROFILE:
								{
									Guid faceProfileGuidToStore = tempSection.FaceProfileGuid;
									if (faceProfileGuidToStore.Equals(Guid.Empty) ||
									    referencedDataGuids[GlobalsDataEnum.FACE_PROFILE].Contains(tempSection.FaceProfileGuid))
									{
										break;
									}

									referencedDataGuids[GlobalsDataEnum.FACE_PROFILE].Add(tempSection.FaceProfileGuid);
									break;
								}
							// Light Vehicle Disturbance Configurations
							case GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION:
								{
									// The default configuration GUID is skipped along with the
									// empty GUID, so only explicit choices are recorded.
									if (tempSection.LightVehicleDisturbanceConfiguration.Equals(Guid.Empty) ||
									    tempSection.LightVehicleDisturbanceConfiguration.Equals(LightVehicleDisturbanceConfiguration.DefaultValueGuid) ||
									    referencedDataGuids[GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION].Contains(tempSection.LightVehicleDisturbanceConfiguration))
									{
										break;
									}

									referencedDataGuids[GlobalsDataEnum.LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION].Add(tempSection.LightVehicleDisturbanceConfiguration);
									break;
								}
							// Cements
							case GlobalsDataEnum.MATERIAL:
								{
									// The material list is filled with the GUIDs of cements used
									// in the section's cement data.
									if (tempSection.CementData == null || tempSection.CementData.Length <= 0)
									{
										break;
									}

									for (int cemInd = 0; cemInd < tempSection.CementData.Length; cemInd++)
									{
										if (!tempSection.CementData[cemInd].CementGuid.Equals(Guid.Empty) && !referencedDataGuids[GlobalsDataEnum.MATERIAL].Contains(tempSection.CementData[cemInd].CementGuid))
										{
											referencedDataGuids[GlobalsDataEnum.MATERIAL].Add(tempSection.CementData[cemInd].CementGuid);
										}
									}
									break;
								}
							// Minerals
							case GlobalsDataEnum.MINERAL:
								{
									if (tempSection.MineralAmounts == null || tempSection.MineralAmounts.Count <= 0)
									{
										break;
									}

									for (int itemNumber = 0; itemNumber < tempSection.MineralAmounts.Count; itemNumber++)
									{
										// Each mineral ID is added whenever it is not yet listed;
										// no empty-GUID test is made here.
										if (!referencedDataGuids[GlobalsDataEnum.MINERAL].Contains(tempSection.MineralAmounts[itemNumber].MineralID))
										{
											referencedDataGuids[GlobalsDataEnum.MINERAL].Add(tempSection.MineralAmounts[itemNumber].MineralID);
										}
									}

									break;
								}
							// Rock Properties
							case GlobalsDataEnum.ROCK_PROPERTIES:
								{
									// Rock property GUIDs are collected only in global mode.
									// Otherwise the rock profiles are serialized inside the
									// simulation itself.
									if (ModelDataHolder.UseRockPropertiesAsGlobalData)
									{
										Guid rockPropertyGuidToStore = tempSection.RockPropertyGUID;
										if (!rockPropertyGuidToStore.Equals(Guid.Empty) &&
										    !referencedDataGuids[GlobalsDataEnum.ROCK_PROPERTIES].Contains(tempSection.RockPropertyGUID))
										{
											referencedDataGuids[GlobalsDataEnum.ROCK_PROPERTIES].Add(tempSection.RockPropertyGUID);
										}
									}

									break;
								}
						}

						#endregion
					}

					#region Location Data

					// This location pass runs once per requested type but only does work for
					// ACTIVITY_CYCLE. Only complex crusher locations, cast to MasterLocationData,
					// contribute the GUIDs of their activity cycles.
					if (ourLocations != null)
					{
						for (index = 0; index < ourLocations.Count; index++)
						{
							// Activity Cycles
							if (dataTypes[j] == GlobalsDataEnum.ACTIVITY_CYCLE)
							{
								if (ourLocations[index].LocationSpecificType == LocationEnum.COMPLEX_CRUSHER)
								{
									tempMasterLocationData = (MasterLocationData) ourLocations[index];
									if (tempMasterLocationData.ActivityCycles != null)
									{
										for (i = 0; i < tempMasterLocationData.ActivityCycles.Count; i++)
										{
											if (!referencedDataGuids[GlobalsDataEnum.ACTIVITY_CYCLE].Contains(tempMasterLocationData.ActivityCycles[i].GUID))
											{
												referencedDataGuids[GlobalsDataEnum.ACTIVITY_CYCLE].Add(tempMasterLocationData.ActivityCycles[i].GUID);
											}
										}
									}
								}
							}
						}
					}

					#endregion
				}
			}

			#region Vehicle Data

			// The vehicle pass follows the same pattern as the section pass: types outside,
			// vehicles inside, with distinct non-empty GUIDs.
			if (dataTypes.Contains(GlobalsDataEnum.OPERATOR_COST) ||
			    dataTypes.Contains(GlobalsDataEnum.SHIFT_SCHEDULE) ||
			    dataTypes.Contains(GlobalsDataEnum.VEHICLE_TYPE))
			{
				MineVehicle tempVehicle = null;

				for (j = 0; j < dataTypes.Count; j++)
				{
					for (index = 0; index < ourVehicles.Count; index++)
					{
						tempVehicle = ourVehicles[index];

						switch (dataTypes[j])
						{
							// Vehicle Types
							case GlobalsDataEnum.VEHICLE_TYPE:
								{
									if (!tempVehicle.TypeGUID.Equals(Guid.Empty) && !referencedDataGuids[GlobalsDataEnum.VEHICLE_TYPE].Contains(tempVehicle.TypeGUID))
									{
										referencedDataGuids[GlobalsDataEnum.VEHICLE_TYPE].Add(tempVehicle.TypeGUID);
									}
									break;
								}
							// Shift Schedules
							case GlobalsDataEnum.SHIFT_SCHEDULE:
								{
									// Schedules are collected only in global mode. The global
									// schedule list is loaded on first need so the schedule's
									// details can be looked up.
									if (!ModelDataHolder.UseShiftScheduleAsGlobalData || tempVehicle.ShiftScheduleGUID.Equals(Guid.Empty) ||
									    referencedDataGuids[GlobalsDataEnum.SHIFT_SCHEDULE].Contains(tempVehicle.ShiftScheduleGUID))
									{
										break;
									}

									referencedDataGuids[GlobalsDataEnum.SHIFT_SCHEDULE].Add(tempVehicle.ShiftScheduleGUID);
									if (ModelDataHolder.DefinedShiftSchedules == null)
									{
										ModelDataHolder.DefinedShiftSchedules = LoadShiftSchedules(-1);
									}
									Shift vehicleShiftScheduleData = ModelDataHolder.DefinedShiftSchedules.FindShift(ourVehicles[index].ShiftScheduleGUID);
									if (vehicleShiftScheduleData != null)
									{
										// An event-condition shift also pulls in each inner
										// schedule it lists, together with that schedule's
										// exception, before its own exception is added.
										if (vehicleShiftScheduleData.ShiftType == ShiftTypeEnum.EVENT_CONDITION)
										{
											//find and add the inner loop shift schedules
											Shift loopSchedule = null;
											for (i = 0; i < vehicleShiftScheduleData.ShiftScheduleIDs.Count; i++)
											{
												loopSchedule = ModelDataHolder.DefinedShiftSchedules.FindShift(vehicleShiftScheduleData.ShiftScheduleIDs[i]);
												if (!referencedDataGuids[GlobalsDataEnum.SHIFT_SCHEDULE].Contains(loopSchedule.GUID))
												{
													referencedDataGuids[GlobalsDataEnum.SHIFT_SCHEDULE].Add(loopSchedule.GUID);
													//also add it's shift exception
													if (!loopSchedule.ShiftExceptionGUID.Equals(Guid.Empty) && !referencedDataGuids[GlobalsDataEnum.SHIFT_EXCEPTION].Contains(loopSchedule.ShiftExceptionGUID))
													{
														referencedDataGuids[GlobalsDataEnum.SHIFT_EXCEPTION].Add(loopSchedule.ShiftExceptionGUID);
													}
												}
											}
										}

										//add it's shift exception
										if (!vehicleShiftScheduleData.ShiftExceptionGUID.Equals(Guid.Empty) && !referencedDataGuids[GlobalsDataEnum.SHIFT_EXCEPTION].Contains(vehicleShiftScheduleData.ShiftExceptionGUID))
										{
											referencedDataGuids[GlobalsDataEnum.SHIFT_EXCEPTION].Add(vehicleShiftScheduleData.ShiftExceptionGUID);
										}
									}

									break;
								}
							// Operator Costs
							case GlobalsDataEnum.OPERATOR_COST:
								{
									// Operator cost GUIDs are collected only in global mode,
									// mirroring the rock property rule.
									if (ModelDataHolder.UseOperatorCostsAsGlobalData && !tempVehicle.OperatorCostGUID.Equals(Guid.Empty) &&
									    !referencedDataGuids[GlobalsDataEnum.OPERATOR_COST].Contains(tempVehicle.OperatorCostGUID))
									{
										referencedDataGuids[GlobalsDataEnum.OPERATOR_COST].Add(ourVehicles[index].OperatorCostGUID);
									}

									break;
								}
						}
					}
				}
			}

			#endregion

			#region MAIN DATA GATHER
			try
			{
				// Indices 1, 3 and 7 write nothing. The stream order is fixed: general settings,
				// rock flag and list, vehicles, layout, face flag and list, pool flag and list,
				// stat collector flag and info, operator cost flag and list, shift flag and list.
				// A reader has to deserialize in exactly this order.
				for (i = 0; i < 11; i++)
				{
					switch (i)
					{
						// general
						case 0:
							{
								formater.Serialize(stm, ourGS);
								break;
							}
						// Rock Properties
						case 2:
							{
								if (!ModelDataHolder.UseRockPropertiesAsGlobalData)
								{
									// The rock profiles are written after a true flag only when
									// they are not global and the list is non-empty; otherwise a
									// single false is written. Example: with the global flag on,
									// only false goes into the stream.
									RockProfileList ourRockPSettings = ourRockPSettings = hist == null ? ModelDataHolder.DefinedRockProperties : LoadRockProfiles(hist.SaveID);
									if (ourRockPSettings != null && ourRockPSettings.Count > 0)
									{
										formater.Serialize(stm, true);
										formater.Serialize(stm, ourRockPSettings);
									}
									else
									{
										formater.Serialize(stm, false);
									}
								}
								else
								{
									formater.Serialize(stm, false);
								}

								break;
							}
						// Vehicles
						case 4:
							{
								formater.Serialize(stm, ourVehicles);
								break;
							}
						// Graphic Layout
						// sections,road,bucket
						case 5:
							{
								// The layout is reset and the output-data flag cleared again right
								// before it is serialized.
								LayoutData.SaveOutputData = false;
								ourLayout.ResetBeforeSave();
								formater.Serialize(stm, ourLayout);
								break;
							}
						// Face Profiles
						case 6:
							{
								// A bool presence flag comes before each optional object, so a
								// null list is stored as a lone false.
								formater.Serialize(stm, (ourFaceProfiles != null));

								if (ourFaceProfiles != null)
								{
									formater.Serialize(stm, ourFaceProfiles);
								}

								break;
							}
						// Resource Pools
						case 8:
							{
								formater.Serialize(stm, (ourResourcePoolList != null));

								if (ourResourcePoolList != null)
								{
									formater.Serialize(stm, ourResourcePoolList);
								}

								formater.Serialize(stm, (ourLoadingTransportStatCollectorInfo != null));

								if (ourLoadingTransportStatCollectorInfo != null)
								{
									formater.Serialize(stm, ourLoadingTransportStatCollectorInfo);
								}

								break;
							}
						// Operator Costs
						case 9:
							{
								if (!ModelDataHolder.UseOperatorCostsAsGlobalData)
								{
									OperatorCostList ourOperatorCostSettings = hist == null ? ModelDataHolder.DefinedOperatorCosts : LoadOperatorCosts(hist.SaveID);
									if (ourOperatorCostSettings != null && ourOperatorCostSettings.Count > 0)
									{
										formater.Serialize(stm, true);
										formater.Serialize(stm, ourOperatorCostSettings);
									}
									else
									{
										formater.Serialize(stm, false);
									}
								}
								else
								{
									formater.Serialize(stm, false);
								}
								break;
							}
						// Shift Schedules
						case 10:
							{
								if (!ModelDataHolder.UseShiftScheduleAsGlobalData)
								{
									ShiftList ourShiftScheduleSettings = hist == null ? ModelDataHolder.DefinedShiftSchedules : LoadShiftSchedules(hist.SaveID);
									if (ourShiftScheduleSettings != null && ourShiftScheduleSettings.Count > 0)
									{
										formater.Serialize(stm, true);
										formater.Serialize(stm, ourShiftScheduleSettings);
									}
									else
									{
										formater.Serialize(stm, false);
									}
								}
								else
								{
									formater.Serialize(stm, false);
								}
								break;
							}
					}
				}
			}
			catch (Exception testExc)
			{
				// The error is logged, the stream is closed, and the original exception is
				// rethrown, leaving savedSim null.
				Logger.ErrorFormat("Error in get simulation data:{0}", testExc.Message);
				if (stm != null && stm.CanRead)
				{
					stm.Close();
				}

				throw;
			}
			#endregion

			// GetBuffer returns the whole internal array, which can be longer than the data
			// written, so byteCount gives the valid length; for example, 300 written bytes may sit
			// in a 512-byte buffer.
			byteCount = stm.Length;
			savedSim = stm.GetBuffer();

			stm.Close();

			return (referencedDataGuids);
		}

		#endregion // Helper methods for getting Simulation
	}
}
