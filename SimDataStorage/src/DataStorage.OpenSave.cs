/*
 * Loads and stores a whole simulation model through the data storage module, and exposes a small
 * statistics tree for the simulation run. OpenData reads one saved History entry piece by piece,
 * reporting a numbered progress step before each piece and gathering failures into one error
 * string. The pieces include settings, boulder data, controller objects, layout, face profiles,
 * resources, vehicles, rock profiles, area availabilities and, when output was saved, the results.
 * SaveData writes the same model under a save ID from SaveHistory in a fixed sequence of steps.
 * SaveGlobal writes the shared lists held statically on ModelDataHolder under ID -1, and flags on
 * ModelDataHolder decide whether shift schedules, operator costs and rock properties are per model
 * or global. The ISimStat members build a path tree over SimStatModel holding the run's days, its
 * simulated hours and each vehicle's engine hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.ServiceModel;
using SyvoLia;
using SyvoLia.Baseclasses;
using PelviNor;
using SimBasics;
using GeneralSettings = SyvoLia.Baseclasses.GeneralSettings;
using Type = System.Type;

namespace SimDataStorage
{
	//----------------------

	public partial class DataStorage : ISimStat, IDisposable
	{
		/// <summary>
		/// Opens the saved simulation described by args[0], which must be a History, into a new
		/// model from SimulationModelManager. That model is handed back through outArg even when
		/// the call fails. Returns true only when no step appended text to error.
		/// </summary>
		public bool OpenData(IProgress reportProgress, object[] args, out object outArg, out string error)
		{
			var mdh = SimulationModelManager.CreateNewModel(Guid.Empty);

			outArg = mdh; //Outarg is used to set the datamanager of the model, so input should be the datamanger you want to create.

			History hist = (History) args[0];
			error = "";
			if (!Initialized)
			{
				error = "The datastorage module isn't initialized yet!\n";
				return false;
			}

			// Selects the deserialize formatter and binder for hist.SavedInDBVersion; every load
			// below reads with it until RestorePreviousBinders near the end.
			GetDeserializeFormatterWithBinder(hist.SavedInDBVersion);
			string err;

			// Steps 0 to 10 cover the model input and 11 to 14 only the saved output, so the total
			// is 14 with output and 10 without.
			int totalLength = hist.SavedOutput ? 14 : 10;
			if (reportProgress != null)
			{
				reportProgress.TotalSteps = totalLength;
				reportProgress.ReportProgress(0, "Loading settings");
			}

			OpenSimulation = hist;

			ResetSimStat(true);

			mdh.Settings = LoadGeneral(hist.SaveID, out mdh.SimulationComments);
			// Example: a save from DB version 64 whose MaximumTrucksToAssign reads 2 gets 20;
			// version 65 or later, or any other value, is kept as loaded.
			if ((hist.SavedInDBVersion < 65) //maximum trucks was partially used before version 65, this keeps backwards compatibility
			    && (mdh.Settings.TruckSettings != null) && (mdh.Settings.TruckSettings.MaximumTrucksToAssign == 2)) //old values which was created because a DB update failed
			{
				mdh.Settings.TruckSettings.MaximumTrucksToAssign = 20; //unlimited, check GeneralSettingsGUI to see where a default maximum value is created and this gets overwritten
			}

			if (reportProgress != null)
			{
				reportProgress.ReportProgress(1, "Loading controller objects");
			}

			// Boulder data is kept on this storage object rather than on the model, and SaveData
			// writes it back from GlobalBoulder.
			GlobalBoulder = LoadBoulderData(hist.SaveID);


			// Shift schedules are read from the save only when they are per model; if the save has
			// none (null), the defined schedules already held stay as they are.
			if (!ModelDataHolder.UseShiftScheduleAsGlobalData)
			{
				ShiftList shifts = LoadShiftSchedules(hist.SaveID);
				if (shifts != null)
				{
					ModelDataHolder.DefinedShiftSchedules = shifts;
				}
			}

			// With per-model operator costs, list events are switched off while the saved list is
			// read and assigned, then switched back on.
			if (!ModelDataHolder.UseOperatorCostsAsGlobalData)
			{
				OperatorCostList.EventsEnabled = false;
				OperatorCostList defCosts =
					LoadOperatorCosts(hist.SaveID);
				ModelDataHolder.DefinedOperatorCosts = defCosts;
				OperatorCostList.EventsEnabled = true;
			}

			mdh.ControllerObjects = LoadControlObjects(hist.SaveID);
			// bf is an optional callback given the freshly loaded controller objects; it is
			// skipped when unset.
			if (bf != null)
				bf(mdh.ControllerObjects);

			if (reportProgress != null)
			{
				reportProgress.ReportProgress(2, "Loading layout");
			}

			// Layout index 0 is the edit model and 1 the saved output; SaveOutputData is cleared
			// first so the input layout is read without output data. A null layout appends its
			// error and skips every later input step, so the call ends by returning false.
			LayoutData.SaveOutputData = false;
			SceneGraph.SerializeInfo = null;
			LayoutData layout = LoadGraphicLayout(hist.SaveID, 0, out err); //Edit model
			if (layout == null)
			{
				error += err;
			}
			else
			{
				// Further down, the self-assignment of WorkTimeDistributionType runs its property
				// setter again with the same value, so the work day info derived from it is
				// rebuilt now that the layout exists.
				if (reportProgress != null)
				{
					reportProgress.ReportProgress(3, "Loading materials");
				}

				//Must be initialized after Layout has been initialized!
				mdh.Settings.WorkTimeDistributionType =
					mdh.Settings.WorkTimeDistributionType; //to update work day time info.

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(4, "Loading face profiles");
				}
				// Face profile list events stay off while defined and saved profiles are
				// reconciled and are turned back on afterwards. All defined profiles start active,
				// and the saved list then decides which stay active.
				FaceProfileList.EventsEnabled = false;
				var activeProfiles = LoadFaceProfiles(hist.SaveID);
				ModelDataHolder.DefinedFaceProfiles.SetActiveStateForAll(true);
				//Compare active face profiles
				if ((activeProfiles != null) && (ModelDataHolder.DefinedFaceProfiles != null))
				{
					FaceProfile found;
					bool updateScene = false;
					//Make sure that inactive profiles are marked as inactive.
					for (int i = 0; i < ModelDataHolder.DefinedFaceProfiles.Count; i++)
					{
						// Example: defined profiles A, B, C and a saved list holding A (active)
						// and B (inactive). A matches and keeps its state, B is copied to
						// inactive, and C is missing from the save and is made inactive; B and C
						// both set updateScene.
						found = activeProfiles.FindProfile(ModelDataHolder.DefinedFaceProfiles[i].GUID);
						if ((found != null) && (found.Active != ModelDataHolder.DefinedFaceProfiles[i].Active))
						{
							ModelDataHolder.DefinedFaceProfiles[i].Active = found.Active;
							updateScene = true;
						}
						else if (found == null)
						{
							//The face profile must be marked as inactive.
							ModelDataHolder.DefinedFaceProfiles[i].Active = false;
							updateScene = true;
						}
					}

					//Make sure that we only have active face profiles.
					for (int i = 0; i < activeProfiles.Count; i++)
					{
						found =
							ModelDataHolder.DefinedFaceProfiles.FindProfile(activeProfiles[i].GUID);
						// Saved profiles whose GUID is no longer defined are dropped; the i--
						// after RemoveAt makes the next pass look at the item that slid into slot
						// i.
						if (found == null)
						{
							//remove the profile, not part of the defined ones.
							activeProfiles.RemoveAt(i--);
							updateScene = true;
						}
					}

					//Set the active face profile list. Should only include active ones.
					if ((activeProfiles != null) && (activeProfiles.Count > 0))
					{
						// Only saved profiles flagged Active go into the model's list; when the
						// saved list ends up empty, mdh.ActiveFaceProfiles is left unchanged.
						mdh.ActiveFaceProfiles = new FaceProfileList(
							activeProfiles.Where(o => o.Active).ToList());
					}

					// The layout is told about the new active list when a state changed or when
					// the defined and saved counts differ; in the A, B, C example the counts are 3
					// and 2.
					if (updateScene || (ModelDataHolder.DefinedFaceProfiles.Count != activeProfiles.Count))
					{
						//There are changes, perform a update of the face profile list, to make sure that the changes are seen
						layout.ActiveFaceProfilesChanged(mdh.ActiveFaceProfiles);
					}
				}
				FaceProfileList.EventsEnabled = true;
				// Layout materials are refreshed from the global defined materials before the
				// layout is stored on the model.
				layout.UpdateMaterials(ModelDataHolder.DefinedMaterials);
				mdh.Layout = layout;
				if (reportProgress != null)
				{
					reportProgress.ReportProgress(5, "Loading resources");
				}

				mdh.ResourcePools = LoadResourcePools(hist.SaveID);
				// Statistics collector index 0 belongs to the input model; index 1 is read later
				// for the output.
				mdh.LoadingTransportStatInfo = LoadStatCollector(hist.SaveID, 0);

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(6, "Loading vehicles");
				}

				VehicleList vehicles;

				// A null vehicle list is turned into an exception so that it and any thrown error
				// share one handler. That handler appends the message, completes progress and
				// returns false at once, skipping all later steps.
				try
				{
					vehicles = LoadVehicles(hist.SaveID, false, null, out err);

					if (vehicles == null)
					{
						throw new Exception(err);
					}
					// The loaded vehicles are brought in line with the current global materials,
					// the defined and active face profiles, and the defined vehicles before they
					// are attached to the model.
					vehicles.MaterialListChanged(ModelDataHolder.DefinedMaterials);
					vehicles.UpdateFaceProfiles(ModelDataHolder.DefinedFaceProfiles, mdh.ActiveFaceProfiles);

					vehicles.UpdateVehiclesFromOtherVehicles(ModelDataHolder.DefinedVehicles);

					mdh.Vehicles = vehicles;
				}
				catch (Exception e)
				{
					error += String.Format("Error when loading vehicles: {0}\n", e.Message);
					if (reportProgress != null)
					{
						reportProgress.ReportProgress(totalLength, "");
					}
					return false;
				}

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(7, "Loading operator costs");
				}

				// With global operator costs, the save's list is read with events off and then
				// matched against the defined costs by GUID.
				if (ModelDataHolder.UseOperatorCostsAsGlobalData)
				{
					OperatorCostList.EventsEnabled = false;
					var defCosts =
						LoadOperatorCosts(hist.SaveID);
					OperatorCostList.EventsEnabled = true;

					for (int i = 0; i < defCosts.Count; i++)
					{
						int k;
						// Each empty-bodied loop only advances k to the first matching GUID; k
						// reaching Count means no match, e.g. with three defined costs and no
						// match k ends at 3.
						for (k = 0;
							(k < ModelDataHolder.DefinedOperatorCosts.Count) &&
							(defCosts[i].GUID != ModelDataHolder.DefinedOperatorCosts[k].GUID); k++)
						{
						}
						// Saved costs with no defined counterpart are removed, stepping i back to
						// recheck the shifted slot.
						if (k >= ModelDataHolder.DefinedOperatorCosts.Count)
						{
							defCosts.RemoveAt(i--);
						}
					}

					for (int i = 0; i < ModelDataHolder.DefinedOperatorCosts.Count; i++)
					{
						int k;
						for (k = 0;
							(k < defCosts.Count) &&
							(defCosts[k].GUID != ModelDataHolder.DefinedOperatorCosts[i].GUID); k++)
						{
						}
						// Defined costs missing from the saved list are appended to it.
						if (k >= defCosts.Count)
						{
							defCosts.Add(ModelDataHolder.DefinedOperatorCosts[i]);
						}
					}
				}

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(8, "Loading rock profiles");
				}

				//Update the rock properties
				if (ModelDataHolder.UseRockPropertiesAsGlobalData)
				{
					//The global rock setting is being used, make sure that it is up to date
					ModelDataHolder.TriggerRockPropertiesListChangedEvent();
				}
				else
				{
					// Per-model rock properties replace the defined list with the save's; global
					// ones are kept as held and only have their changed event raised above.
					ModelDataHolder.DefinedRockProperties = LoadRockProfiles(hist.SaveID);
				}

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(9, "Loading area availabilities");
				}

				mdh.AreaAvailabilities = LoadAreaAvailabilities(hist.SaveID);

				if (reportProgress != null)
				{
					reportProgress.ReportProgress(10, "Loading output layout");
				}
				// The model's light vehicle disturbance info is refreshed from the global
				// configurations.
				mdh.UpdateLightVehicleDisturbanceInfo(ModelDataHolder.DefinedLightVehicleDisturbances);

				if (hist.SavedOutput)
				{
					// SaveOutputData is switched on only for the output part, the reverse of the
					// false set before the input layout.
					LayoutData.SaveOutputData = hist.SavedOutput;
					var results = LoadOutputSimulationParameters(hist.SaveID);
					mdh.Results = results;

					//Create an array of start dates for the periodic data which is sent to each vehicle.
					for (DateTime start = mdh.Results.Settings.SimStartDate;
						start < mdh.Results.Settings.SimEndDate;)
					{
						results.PeriodStartDates.Add(start);
						// Example: start 1 January, end 15 March and ReportPeriod OneMonth give 1
						// January, 1 February and 1 March. The loop stops once start reaches the
						// end date, so a period starting exactly on the end date is not added.
						switch (mdh.Results.Settings.ReportPeriod)
						{
							case ReportLengthEnum.OneDay:
								start = start.AddDays(1.0);
								break;
							case ReportLengthEnum.OneMonth:
								start = start.AddMonths(1);
								break;
							case ReportLengthEnum.OneWeek:
								start = start.AddDays(7.0);
								break;
							case ReportLengthEnum.OneYear:
								start = start.AddMonths(12);
								break;
							case ReportLengthEnum.ThreeMonth:
								start = start.AddMonths(3);
								break;
						}
					}


					// The output layout (index 1) gates the rest of the output; if it is null,
					// only the corrupt data message is added and steps 11 to 14 are not reported.
					mdh.Results.Layout = LoadGraphicLayout(hist.SaveID, 1, out err);
					if (mdh.Results.Layout != null)
					{
						if (reportProgress != null)
						{
							reportProgress.ReportProgress(11, "Loading layout statistics");
						}

						if (reportProgress != null)
						{
							reportProgress.ReportProgress(12, "Loading simulation parameters");
						}
						// Results settings are replaced by Cloner.Clone of the loaded input
						// settings; the period dates above were built from the settings read with
						// the output parameters, before this replacement.
						mdh.Results.Settings =
							(GeneralSettings) Cloner.Clone(mdh.Settings);

						if (reportProgress != null)
						{
							reportProgress.ReportProgress(13, "Loading vehicle statistics");
						}
						// Vehicles are read a second time, now with output data, for the results.
						mdh.Results.Vehicles = LoadVehicles(hist.SaveID, hist.SavedOutput, null, out err);
						if (mdh.Results.Vehicles == null)
						{
							error += String.Format("Error when loading output vehicles: {0}\n", err);
						}
						else
						{

						// Inactive vehicles are removed from the results, with i-- so the vehicle
						// that shifts into slot i is not skipped.
						for (int i = 0; i < mdh.Results.Vehicles.Count; i++)
						{
							if (!mdh.Results.Vehicles[i].IsActive)
							{
								mdh.Results.Vehicles.RemoveAt(i--);
							}
						}

						if (reportProgress != null)
						{
							reportProgress.ReportProgress(14, "");
						}
						// The results info bundles dates, scheduling mode, report length and the
						// vehicle list's shift and availability figures. Costs are then computed
						// with the global operator costs, shift schedules and exceptions, and
						// statistics only after that.
						var simInfo = new SimulationResultsInfo(mdh.Results.Settings.SimStartDate,
						                                        mdh.Results.Settings.SimEndDate,
						                                        mdh.Results.Settings.UseEasyShiftScheduling,
						                                        mdh.Results.ReportLength,
						                                        mdh.Results.Vehicles.ShiftsPerWeek,
						                                        mdh.Results.Vehicles.HoursPerShift,
						                                        mdh.Results.Vehicles.GeneralAvailability);
						mdh.Results.Vehicles.CalculateOutputCosts(mdh.Results.Settings.SimStartDate,
						                                          mdh.Results.Settings.SimEndDate,
						                                          mdh.GetSimulatedYears(),
						                                          simInfo,
						                                          ModelDataHolder.DefinedOperatorCosts,
						                                          ModelDataHolder.DefinedShiftSchedules,
						                                          ModelDataHolder.DefinedShiftExceptions);
						mdh.Results.Vehicles.CalculateStatistics();
						}
						mdh.Results.LoadingTransportStatInfo = LoadStatCollector(hist.SaveID, 1);
						// Resource statistics for the results are taken from the input resource
						// pools through Cloner rather than read from the save.
						mdh.Results.ResourceStatistics = (ResourcePoolDataList)Cloner.Clone(mdh.ResourcePools);
					}
					else
					{
						error += "Could not load output data! Data corrupt!";
					}
				}
			}

			if (reportProgress != null)
			{
				reportProgress.ReportProgress(totalLength, "");
			}


			RestorePreviousBinders();
			// Any text in error makes the result false, even when every step ran.
			if (error == "")
				return true;
			return false;
		}

		//----------------------

		public bool SaveData(IProgress reportProgress, object[] args, out object outArg, out string error)
		{
			// Saves a model under a new save ID. args must hold, in order, the ModelDataHolder,
			// the History, a bool for saving output and a bool that, when true, keeps LastModified
			// unchanged. The History is stored first, and its ID must be above 0; otherwise an
			// exception is thrown instead of returning false.
			outArg = null;
			error = "";
			if (!Initialized)
			{
				error = "DataStorage not initialized!\n";
				return false;
			}

			ModelDataHolder mdh = (ModelDataHolder) args[0];
			History hist = (History) args[1];
			bool saveOutput = (bool) args[2];
			bool nochange = (bool) args[3];

			OpenSimulation = hist;
			hist.SavedOutput = saveOutput;
			// Thirteen steps with output (indexes 0 to 12) and ten without, so the output steps 10
			// to 12 never run for a plain save.
			int totalLength = hist.SavedOutput ? 13 : 10;

			if (!nochange)
				hist.LastModified = DateTime.Now;

			string err = "";
			int saveID = -1;
			// saveID is forced to -1 on failure so the save falls through to the exception below.
			if (!SaveHistory(hist, out saveID, out err))
			{
				error += err;
				saveID = -1;
			}
			err = "";

			// Entry i is the progress text for step i of the loop, so the order here must match
			// the switch cases.
			string[] messages =
			{
				"Saving settings", "Saving face profiles", "Saving rock properties",
				"Saving controller objects", "Saving vehicles",
				"Saving layout", "Saving active face profiles", "Saving material",
				"Saving resources",
				"Saving area availabilities", "Saving output layout",
				"Saving statistics",
				"Saving output simulation parameters"
			};

			//Save the much data.
			if (saveID > 0)
			{
				if (reportProgress != null)
				{
					reportProgress.TotalSteps = totalLength;
				}

				try
				{
					// The loop stops before the next step as soon as error holds text, so later
					// parts are not written after a failure; indexes with no case (7 and 11) only
					// report their message.
					for (int i = 0; (error == "") && (i < totalLength); i++)
					{
						if (reportProgress != null)
						{
							reportProgress.ReportProgress(i, messages[i]);
						}

						switch (i)
						{
							case 0:
								if (!SaveGeneral(mdh.Settings, saveID, mdh.SimulationComments, out err))
								{
									error += "Error when saving general settings:" + err;
								}

								if (!SaveBoulderData(GlobalBoulder, saveID, out err))
								{
									error += "Error when saving boulder data:" + err;
								}

								break;
							case 1:
								if (!SaveFaceProfiles(
									ModelDataHolder.DefinedFaceProfiles, saveID, out err))
								{
									error += "Error when saving face profiles:" + err;
								}
								break;
							case 2:
								if (!SaveRockProfiles(
									ModelDataHolder.DefinedRockProperties, saveID, out err))
								{
									error += "Error when saving rock properties:" + err;
								}
								break;
							case 3:
								SaveControlObjects(mdh.ControllerObjects, saveID);
								break;
							case 4:
								if (!SaveVehicles(mdh.Vehicles, saveID, saveOutput, null,
								                  out err))
								{
									error += "Error when saving vehicles:" + err;
								}

								// Shift schedules and operator costs are written with the model
								// only when they are not global; SaveGlobal writes them under -1
								// otherwise.
								if (!ModelDataHolder.UseShiftScheduleAsGlobalData &&
								    !SaveShiftSchedules(
									    ModelDataHolder.DefinedShiftSchedules, saveID, out err))
								{
									error += "Could not save shift schedules. Error:" + err;
								}

								if (!ModelDataHolder.UseOperatorCostsAsGlobalData &&
								    !SaveOperatorCosts(
									    ModelDataHolder.DefinedOperatorCosts, saveID, out err))
								{
									error += "Could not save operator costs. Error:" + err;
								}
								break;
							case 5:
								// The edit layout is reset and written as layout index 0 with
								// output data off; step 10 writes the output layout as index 1.
								LayoutData.SaveOutputData = false;
								mdh.Layout.ResetBeforeSave();
								if (!SaveGraphicLayout(mdh.Layout, saveID, 0, out err))
								{
									error = error + err;
								}
								break;
							case 6:
								// Step 1 stores all defined face profiles and this step the
								// model's active subset, both through SaveFaceProfiles under the
								// same save ID.
								if (!SaveFaceProfiles(mdh.ActiveFaceProfiles, saveID, out err))
								{
									error += "Error when saving face profiles:" + err;
								}
								break;
							case 8:
								if (!SaveResourcePools(mdh.ResourcePools, saveID, out err))
								{
									error += "Error when saving resource pools:" + err;
								}

								// Statistics collector index 0 goes with the input; step 12 writes
								// index 1 for the output.
								SaveStatCollector(mdh.LoadingTransportStatInfo, saveID, 0);
								break;
							case 9:
								if (!SaveAreaAvailabilities(mdh.AreaAvailabilities, saveID, out err))
								{
									error += "Error when saving area availabilities:" + err;
								}
								break;
							case 10:
								if (saveOutput)
								{
									LayoutData.SaveOutputData = saveOutput;
									if (!SaveGraphicLayout(mdh.Results.Layout, saveID, 1, out err))
									{
										error += "Error when saving output layout:" + err;
									}
								}
								break;
							case 12:
								if (saveOutput)
								{
									if (!SaveOutputSimulationParameters(mdh, saveID, out err))
									{
										error += "Error when saving output simulation parameters:" + err;
									}
									SaveStatCollector(mdh.Results.LoadingTransportStatInfo, saveID, 1);
								}
								break;
						}
					}
					if (reportProgress != null)
						reportProgress.ReportProgress(totalLength, "");
				}
				catch (Exception e)
				{
					// An exception from any step is written to the console and appended to error,
					// so the method returns false rather than throwing.
					Console.WriteLine(e.Message);
					error += "Save error:" + e.Message + "\n";
				}
			}
			else
			{
				throw new Exception("Cannot save simulation!");
			}

			if (error != "")
				return false;
			return true;
		}

		//----------------------
		public bool SaveGlobal(GlobalsDataEnum what, out string error, DbTransaction tran)
		{
			// Writes global lists under save ID -1, each one when what names it or is All.
			// Failures are appended to error and the remaining parts still run, and only the
			// vehicles call receives tran. Shift schedules, rock properties and operator costs are
			// written here only while their global flags are set.
			error = "";
			if (!Initialized)
			{
				error = "Database storage not initialized!\n";
				return false;
			}
			string err;
			if ((what == GlobalsDataEnum.AssetCosts) || (what == GlobalsDataEnum.All))
			{
				if (!SaveVehicles(ModelDataHolder.DefinedVehicles, -1, false, tran, out err))
				{
					error += "Could not save global vehicles. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.ActivityCycles) || (what == GlobalsDataEnum.All))
			{
				// User defined activities are saved only after activity cycles succeed, because of
				// the else-if below.
				if (!SaveActivityCycles(ModelDataHolder.DefinedActivityCycles, -1, out err))
				{
					error += "Could not save activity cycles. Error:" + err;
				}
				else if (!SaveUserDefinedActivities(
					ModelDataHolder.UserDefinedActivities, -1, out err))
				{
					error += "Could not save user defined activities. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.FaceProfiles) || (what == GlobalsDataEnum.All))
			{
				if (!SaveFaceProfiles(
					ModelDataHolder.DefinedFaceProfiles, -1, out err))
				{
					error += "Could not save face profiles. Error:" + err;
				}
			}
			if (ModelDataHolder.UseShiftScheduleAsGlobalData)
			{
				if ((what == GlobalsDataEnum.ShiftScheduleTemplates) ||
				    (what == GlobalsDataEnum.All))
				{
					if (!SaveShiftSchedules(ModelDataHolder.DefinedShiftSchedules, -1, out err))
					{
						error += "Could not save shift schedules. Error:" + err;
					}
				}
			}
			if (ModelDataHolder.UseRockPropertiesAsGlobalData)
			{
				if ((what == GlobalsDataEnum.RockProperties) ||
				    (what == GlobalsDataEnum.All))
				{
					if (!SaveRockProfiles(
						ModelDataHolder.DefinedRockProperties, -1, out err))
					{
						error += "Could not save rock properties. Error:" + err;
					}
				}
			}
			if (ModelDataHolder.UseOperatorCostsAsGlobalData)
			{
				if ((what == GlobalsDataEnum.OperatorCosts) || (what == GlobalsDataEnum.All))
				{
					if (!SaveOperatorCosts(
						ModelDataHolder.DefinedOperatorCosts, -1, out err))
					{
						error += "Could not save operator costs. Error:" + err;
					}
				}
			}
			if ((what == GlobalsDataEnum.ShiftScheduleExceptions) ||
			    (what == GlobalsDataEnum.All))
			{
				if (!SaveShiftException(ModelDataHolder.DefinedShiftExceptions, -1, out err))
				{
					error += "Could not save Shift exceptions. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.Materials) || (what == GlobalsDataEnum.All))
			{
				if (!SaveMaterials(ModelDataHolder.DefinedMaterials, -1, out err))
				{
					error += "Could not save materials. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.DrillPatterns) || (what == GlobalsDataEnum.All))
			{
				if (!SaveDrillPatterns(ModelDataHolder.DefinedDrillPatterns, -1, out err))
				{
					error += "Could not save drill patterns. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.Minerals) || (what == GlobalsDataEnum.All))
			{
				if (!SaveMinerals(ModelDataHolder.DefinedMinerals, -1, out err))
				{
					error += "Could not save minerals. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.LightVehicleDisturbance) ||
			    (what == GlobalsDataEnum.All))
			{
				if (
					!SaveLightVehicleDisturbanceConfigurations(
						ModelDataHolder.DefinedLightVehicleDisturbances, -1, out err))
				{
					error += "Could not save light vehicle disturbances. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.Attributes) || (what == GlobalsDataEnum.All))
			{
				if (!SaveAttributes(ModelDataHolder.DefinedAttributes, -1, out err))
				{
					error += "Could not save attributes. Error:" + err;
				}
			}
			if ((what == GlobalsDataEnum.Prechecks) || (what == GlobalsDataEnum.All))
			{
				if (!SavePrecheckConfigurations(ModelDataHolder.DefinedActivityPrecheckInfos, -1, out err))
				{
					error += "Could not save precheck configurations. Error:" + err;
				}
			}
			if (error != "")
				return false;
			return true;
		}

		public bool Start()
		{
			// Starts the simulation through the Simulator singleton and returns its result.
			return Simulator.Instance.Start();
		}

		#region ISimStat Members

		public string GUID
		{
			// A fixed identifier returned by this ISimStat implementation.
			get { return "8d4959f0-2b56-11de-8c30-0800200c9a66"; }
		}

		/// <summary>
		/// The model whose inputs and results the statistics tree below reads and sets.
		/// </summary>
		public ModelDataHolder SimStatModel;
		/// <summary>
		/// Fixed node IDs for the statistics tree: the run node, its Days and Simulated hours
		/// leaves, and the Engine hours leaf that appears under every vehicle; vehicle nodes use
		/// the vehicle's own ID.
		/// </summary>
		static readonly Guid SimStatRunGuid = new Guid("5a0c6f1e-3b7d-4e2a-9c41-7f2d8e6b1a01"), SimStatDaysGuid = new Guid("5a0c6f1e-3b7d-4e2a-9c41-7f2d8e6b1a02"),
			SimStatHoursGuid = new Guid("5a0c6f1e-3b7d-4e2a-9c41-7f2d8e6b1a03"), SimStatEngineHoursGuid = new Guid("5a0c6f1e-3b7d-4e2a-9c41-7f2d8e6b1a04");

		/// <summary>
		/// The value at the path from atIndex: the days of the run, or a result of the last run
		/// (simulated hours, a vehicle's engine hours); null for what is not known.
		/// </summary>
		public object GetValue(List<CommonInfo> treeInfo, int atIndex)
		{
			// The leaf is the last entry of the path; when no entries exist from atIndex on, it is
			// Guid.Empty and null is returned.
			Guid leaf = treeInfo.Count > atIndex ? treeInfo[treeInfo.Count - 1].GUID : Guid.Empty;
			if (leaf == SimStatDaysGuid)
				return (int)(SimStatModel.Settings.SimEndDate - SimStatModel.Settings.SimStartDate).TotalDays;
			if (leaf == SimStatHoursGuid)
				return SimulationModelManager.GetSimulatedTime(SimStatModel.ModelID) / 3600.0;
			// For engine hours the entry at atIndex is taken as the vehicle node and matched to a
			// running vehicle process by ID, e.g. 5400 operating seconds give 1.5. No match, or no
			// vehicle list, yields null.
			if (leaf == SimStatEngineHoursGuid && Simulator.Instance.Vehicles != null)
				foreach (MineVehicleProcess vp in Simulator.Instance.Vehicles)
					if (vp.ID == treeInfo[atIndex].GUID)
						return vp.CurrentEngineOperatingSeconds / 3600.0;
			return null;
		}

		/// <summary>
		/// The items below the path from atIndex: at the top the run (its days in, its simulated
		/// hours out) and each vehicle of SimStatModel (its engine hours out).
		/// </summary>
		public CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
		{
			// ReportType is stored even when no model is set and null is returned.
			ReportType = reportType;
			if (SimStatModel == null)
				return null;
			// The full tree is rebuilt on every call and then walked down the path.
			CommonInfoList ret = new CommonInfoList();
			CommonInfo run = new CommonInfo(InfoEnum.Sub, "Simulation", SimStatRunGuid, SimBasics.DirectionEnum.InOut, null);
			run.SubItems.Add(new CommonInfo(InfoEnum.BasicInt, "Days", SimStatDaysGuid, SimBasics.DirectionEnum.In, null));
			run.SubItems.Add(new CommonInfo(InfoEnum.BasicDouble, "Simulated hours", SimStatHoursGuid, SimBasics.DirectionEnum.Out, null));
			ret.Add(run);
			foreach (MineVehicle veh in SimStatModel.Vehicles)
			{
				CommonInfo v = new CommonInfo(InfoEnum.Sub, veh.Name, veh.ID, SimBasics.DirectionEnum.Out, null);
				v.SubItems.Add(new CommonInfo(InfoEnum.BasicDouble, "Engine hours", SimStatEngineHoursGuid, SimBasics.DirectionEnum.Out, null));
				ret.Add(v);
			}
			// Each path entry from atIndex replaces ret with the children of the matching node. A
			// path holding only the run node returns Days and Simulated hours, and a path holding
			// a vehicle returns its Engine hours leaf.
			for (int i = atIndex; ret != null && i < treeInfo.Count; i++)
				ret = ret.Find(c => c.GUID == treeInfo[i].GUID).SubItems;
			return ret;
		}

		/// <summary>
		/// Sets the input at the path: the days of the run move the model's end date.
		/// </summary>
		public void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
		{
			// Only the Days leaf is settable, and any other path is ignored. For example, 30 days
			// from a 1 January start sets the end date to 31 January.
			if (treeInfo.Count > atIndex && treeInfo[treeInfo.Count - 1].GUID == SimStatDaysGuid)
				SimStatModel.Settings.SimEndDate = SimStatModel.Settings.SimStartDate.AddDays(Convert.ToInt32(Value));
		}

		public ArrayList GetVehicleTypes(MineVehicle.VehicleTypeEnum type)
		{
			return null;
		}

		public void GetVehicleNames(MineVehicle.VehicleTypeEnum type, CommonInfoList cil, ReportType reportType)
		{
		}

		#endregion ISimStat Members

		#region Statistics functions

		public void ResetSimStat(bool totalReset)
		{
		}

		public void RefreshSimStat()
		{
		}

		private double TotalCost
		{
			get
			{
				double totCost = 0.0d;
				return totCost;
			}
		}

		private double TotalMeters
		{
			get
			{
				return 0.0d;
			}
		}

		private double SimulationDaysLength
		{
			get { return 0.0d; }
		}

		private double TotalCostPerMeter
		{
			get { return TotalCost/TotalMeters; }
		}

		private int[] GetPeriodicRecievedTonnes(RockTypeEnum rockType)
		{
			return null;
		}

		private int ConvertFromDouble(double dl)
		{
			// Truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
			return (int) dl;
		}

		private long GetTotalHauledKilos(RockTypeEnum rockType)
		{
			//No correct statistics should be accessed here.
			return 0;
		}

		private double TotalCostPerHauledOreTon
		{
			get
			{
				return 0d;
			}
		}

		#endregion Statistics functions

		/// <summary>
		/// Used by fast serializer to determine what to skip
		/// </summary>
		/// <param name="assemblyName"></param>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public bool ShallTypeBeSkippedForFastSerializer(string assemblyName, string typeName)
		{
			// Everything from the first comma on is dropped, so "SyvoLia.MaterialInfo, SyvoLia" is
			// compared as "SyvoLia.MaterialInfo"; a comma at index 0 leaves the name whole.
			int idxOfGen = typeName.IndexOf(',');
			if (idxOfGen > 0)
				typeName = typeName.Substring(0, idxOfGen);
			// Only the type name is compared against this list, which holds one entry.
			var typesNotyetUpdated = new[] {"SyvoLia.MaterialInfo"};
			if (Array.IndexOf(typesNotyetUpdated, typeName) >= 0)
				return true;

			return false;
		}
	}
}
