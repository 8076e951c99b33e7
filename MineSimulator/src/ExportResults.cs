/*
 * Writes simulation results into an Excel workbook through C1Excel. DoExport checks that results
 * exist and hands the file name and the selected content to ExportResultsToFile. That method loads
 * any existing workbook at the path, asks each matching output sub-screen to write its own data,
 * and adds one sheet per location that holds detailed loading and transport amounts. Problems are
 * collected into one error string, and success means that string is empty. Helpers clean sheet
 * names, size columns by measuring text with GDI+, and write section activity sequences as timed
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.IO;
using MineSimulator.Forms;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using C1.C1Excel;


namespace MineSimulator
{
	/// <summary>
	/// Summary description for ExportResults.
	/// </summary>
	public class ExportResults
	{
		private const int MaxStep=0;
		/// <summary>
		/// Supplies results, settings and sub-screens. It is read when an export runs, not at
		/// construction, so each export sees the results present at that moment.
		/// </summary>
		SimulationModelInfo modelInfo;


		/// <summary>
		/// Creates the class
		/// </summary>
		/// <param name="modelInfo"></param>
		public ExportResults(SimulationModelInfo modelInfo)
		{
			this.modelInfo = modelInfo;
		}

		/// <summary>
		/// Do the actual work in export to file
		/// </summary>
		/// <param name="exportInfo"></param>
		/// <param name="step"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		public bool DoExport(ImportExportDataHolder exportInfo, int step, out string error)
		{
			// Stays null unless a step below sets it, so an empty or null value at the end is the
			// only way to get true.
			error=null;
		
			// First check if any results exist, if not return error
			if (modelInfo.ModelData.Results!=null)
			{
				// A direct cast, so UserData of any other type throws InvalidCastException to the
				// caller instead of being reported through error.
				DataToExportInfo dataToExportInfo = (DataToExportInfo)exportInfo.UserData;
				if (!ExportResultsToFile(exportInfo.FileName, dataToExportInfo, out error))
				{
                    // The message is already in error, so it is only logged here and still makes
                    // the final check return false.
                    Console.WriteLine(error);
				}
			}
			else
			{
				error="There is no results to save.";
			}
			if (String.IsNullOrEmpty(error))
				return true;
			else
				return false;
		}

		private bool ExportResultsToFile(string fileName, DataToExportInfo dataToExport, out string error)
		{
			// Every problem appends a newline-terminated message, so several tabs or data types
			// can each report in one string.
			error = "";
            C1.C1Excel.C1XLBook book = new C1.C1Excel.C1XLBook();
			SubScreenBase tab = null;
			ExportToExcelInfo exportToExcelInfo;
            // With no sheets at the start, the final Sheets.Count check reflects only sheets
            // loaded from the file or added below.
            book.Sheets.Clear();
			try
			{

                // Loading the existing file lets the new sheets sit beside the ones already there,
                // because the save below writes back to the same path.
                if (System.IO.File.Exists(fileName))
                {
                    // If the same file is selected,
                    // then we must load existing data
                    book.Load(fileName);
                }

				//Export all result tabs, diagrams or spreadsheet
				if (dataToExport.DataToExport != null && dataToExport.DataToExport.TabsToExport!=null)
				{
					for (int i = 0; i < dataToExport.DataToExport.TabsToExport.Count; i++)
					{
						// Picks the output sub-screen whose FormType matches the requested entry.
						// FirstOrDefault yields null when none matches, and that entry is then
						// skipped without any message.
						tab = modelInfo.SubScreensForSimulation.Where(o => o.SubScreenType == SubScreenBase.SubScreenTypeEnum.Out && o.FormType == dataToExport.DataToExport.TabsToExport[i]).FirstOrDefault();
						if (tab != null)
						{

							tab.LoadForm();
							exportToExcelInfo = new ExportToExcelInfo(ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel);
							// Every exported tab gets the same light green caption background,
							// with a caption style created in this workbook.
							exportToExcelInfo.BackColor = Color.FromArgb(204, 255, 153);
							exportToExcelInfo.CreateCaptionStyle(book);
							try
							{
								string tabError;
								// A false return appends the tab's message and stops all remaining
								// tabs. An exception from the tab appends its message but lets the
								// loop go on to the next tab.
								if (!tab.ExportData(exportToExcelInfo, fileName, book, out tabError))
								{
									error += string.Format("Error when exporting tab {0}:{1}\n", tab.FormName, tabError);
									break;
								}
							}
							catch (Exception exp)
							{
								error += string.Format("Error when exporting tab {0}:{1}\n", tab.FormName, exp.Message);

							}
						}
					}
				}

				//Export all results defined in DataTypesToExport
                if (dataToExport.DataTypesToExport != null && dataToExport.DataTypesToExport.Count > 0)
				{
					for (int i = 0; i < dataToExport.DataTypesToExport.Count; i++)
					{
                        DataInfoToExport.DataEnum dataType = dataToExport.DataTypesToExport[i].DataType;

                        // Is detailed loading and transport statistics exported to the file
                        if (dataType == DataInfoToExport.DataEnum.DetailedLoadingAndTransportStatistics)
                        {
                            // Without loading and transport statistic settings there is nothing to
                            // export, so the else branch reports it.
                            if (modelInfo.ModelData.LoadingTransportStatInfo != null)
                            {
                                // Find all locations whose amount change have been stored to the file
                                List<LocationData> locs = modelInfo.ModelData.Results.Layout.GetLocations();
                                // Only locations that collected statistics get a sheet.
                                locs = locs.Where(o => o.LTStatistic != null).ToList();

                                for (int j = 0; j < locs.Count; j++)
                                {
                                    string locationName = locs[j].Name + " Amount";
                                    // For example, a location named "Crusher" gives the sheet name
                                    // "Crusher Amount" before cleaning and truncation.
                                    locationName = CheckAndFormatSheetName(locationName);
                                    // Create a new sheet for every location to export
                                    XLSheet sheet = book.Sheets.Add(locationName);

                                    // Export sheets
                                    ExportDetailedLoadingTransportStatistics(sheet, locs[j]);
                                    // Runs after the data is written, because widths come from
                                    // measuring the cell contents.
                                    AutoSizeColumns(sheet);
                                }
                                // No location collected them in the run: nothing to write.
                                if (locs.Count == 0)
                                    error += "No detailed statistics for amounts exist!\n";
                            }
                            else
                            {
                                error += "No detailed statistics for amounts exist!\n";
                            }
                        }

						else
						{
							// The data type was not supported
							error += string.Format("Data type {0} not supported to export\n", dataToExport.DataTypesToExport[i].DataType);
						}
					}
				}
				// Saves only when the workbook has at least one sheet. Appended errors do not stop
				// the save; only an exception skips it.
				if(book.Sheets.Count>0)
					book.Save(fileName);
			}
			catch (Exception exp)
			{
				// Exceptions from loading, adding sheets or saving end up here and make the method
				// return false.
				error += exp.Message + '\n';
				Console.WriteLine(exp.Message);
			}

			if (string.IsNullOrEmpty(error))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Create heading row for the sheet
		/// </summary>
		/// <param name="sheet"></param>
		private void PrintHeaderRow(XLSheet sheet)
		{
			// Row 0 holds the column titles that PrintDataRows fills from row 1 onward.
			sheet[0, 0].Value = "Section name";
			sheet[0, 1].Value = "Round";
			sheet[0, 2].Value = "Activity";
			sheet[0, 3].Value = "Resource";
			sheet[0, 4].Value = "Start time";
			sheet[0, 5].Value = "End time";
		}
		/// <summary>
		/// Write statistics sequencee data into the file
		/// </summary>
		private void PrintDataRows(XLSheet sheet)
		{
			// Starts at 1 to leave room for the header row written by PrintHeaderRow.
			int rowNumber = 1;

			List<SectionData> sections=modelInfo.ModelData.Results.Layout.GetSectionList();
			VehicleList carList = modelInfo.ModelData.Results.Vehicles;
			// Get the simulation start date
			DateTime simStartDate = modelInfo.ModelData.Results.Settings.SimStartDate;

			// print all sections
			for (int i = 0; i < sections.Count; i++)
				{
				// Only development sections with a recorded sequence are written, and each
				// qualifying segment is checked again below.
				if (sections[i].DevelopmentSection && sections[i].DoesSequenceStatisticExist)
					{
					
					// print all segments of the main section
					// Note: the activities performed in the section are before the first chainage's activities
					List<SectionData> segments = sections[i].GetSegmentList();
					for (int j = 0; j < segments.Count; j++)
					{
						SectionData segment=segments[j];
						if (segment.DoesSequenceStatisticExist)
						{
							string sectionName = (segment as SceneElement).Name;
							int round = 1;
							// GetFirst and GetNext walk a cursor kept inside StatisticsSequence,
							// so the inner loop below moves the same position that the outer loop
							// reads.
							SequenceObject soPrev = segment.StatisticsSequence.GetFirst();

							while (soPrev != null)
							{

								string soType = "";
								if (soPrev.Type == ActivityTypeEnum.Other)
								{
									soType = soPrev.ActivityName;
								}
								else
								{
									// Looks up a localized name under the key
									// "Activity_<Type>_Name" and falls back to the enum name when
									// the resource is missing or empty.
									soType = MainForm.rm.GetString(string.Format("Activity_{0}_Name", soPrev.Type));
									if (string.IsNullOrEmpty(soType))
										soType = soPrev.Type.ToString();
								}

								string resourceName = "";
								List<Guid> guidList = soPrev.PerformedBy;
								if (guidList != null &&  guidList.Count > 0)
								{
									Guid carGuid = guidList[0];
									// Only the first performer is shown, even when several
									// vehicles performed the activity.
									resourceName = carList.FindVehicle(carGuid).Name;
								}

								double start = soPrev.StartTime;
								// Sequence times are seconds counted from the simulation start
								// date.
								DateTime startDateTime = simStartDate.AddSeconds(start);
								double end = soPrev.EndTime;

								SequenceObject so = segment.StatisticsSequence.GetNext();
								// Consecutive entries with the same ActivityIndex merge into one
								// row, taking its start from the first entry and its end from the
								// last. For example, index 0 at 0–60 s, index 0 at 60–120 s and
								// index 1 at 120–200 s give a row from 0 to 120 s, then a row
								// starting at 120 s.
								while (so != null && so.ActivityIndex == soPrev.ActivityIndex)
								{
									end = so.EndTime;
									so = segment.StatisticsSequence.GetNext();
								}

								DateTime endDateTime = simStartDate.AddSeconds(end);
								
								sheet[rowNumber, 0].Value = sectionName;
								sheet[rowNumber, 1].Value = round;
								sheet[rowNumber, 2].Value = soType;
								sheet[rowNumber, 3].Value = resourceName;
								sheet[rowNumber, 4].Value = startDateTime.ToString();
								sheet[rowNumber, 5].Value = endDateTime.ToString();

								// A drop in activity index means the sequence started over, so the
								// next row belongs to a new round. For example, indices 0, 1, 2, 0
								// give rounds 1, 1, 1, 2.
								if (so != null && so.ActivityIndex < soPrev.ActivityIndex)
								{
									round = round + 1;
								}

								// so is already the first entry of the next group, so no extra
								// GetNext is needed.
								soPrev = so;
								rowNumber++;
							}
						}
					}
				}
			}
		}

		private void AutoSizeColumns(XLSheet sheet)
		{
            int i, j;
            // A screen-based Graphics is used only to measure strings. The using block disposes it
            // after all columns are sized.
            using (Graphics gr = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                for (j = 0; j < sheet.Columns.Count; j++)
                {
                    int wid = -1;
                    for (i = 0; i < sheet.Rows.Count; i++)
                    {
                        object val = sheet[i, j].Value;
                        if (val != null)
                        {
                            string s = val.ToString();
                            XLStyle style = sheet[i, j].Style;
                            // When the cell has a number format, the formatted text is measured,
                            // because that is what Excel shows.
                            if (style != null && style.Format.Length > 0 && val is IFormattable)
                            {
                                string format = XLStyle.FormatXLToDotNet(style.Format);
                                s = (val as IFormattable).ToString(format,
                                        System.Globalization.CultureInfo.CurrentCulture);
                            }
                            Font fnt = sheet.Book.DefaultFont;
                            if (style != null && style.Font != null)
                                fnt = style.Font;
                            Size size = Size.Empty;
                            if (sheet[i, j].Style != null && sheet[i, j].Style.WordWrap)
                            {
                                // wordwrap style: find the widest of the words
                                string[] ss = s.Split(' ');
                                for (int k = 0; k < ss.Length; k++)
                                {
                                    // The "XX" suffix adds a margin so the text does not touch the
                                    // cell border.
                                    Size sz = Size.Ceiling(gr.MeasureString(ss[k] + "XX", fnt));
                                    if (sz.Width > size.Width)
                                        size = sz;
                                }
                            }
                            else
                            {
                                size = Size.Ceiling(gr.MeasureString(s + "XX", fnt));
                            }
                            if (size.Width > wid)
                                wid = size.Width;
                        }
                    }

                    // set column width
                    if (wid > -1)
                        sheet.Columns[j].Width = C1XLBook.PixelsToTwips(wid);
                }
            }


		}

        private void ExportDetailedLoadingTransportStatistics(XLSheet sheet, LocationData loc)
        {

            // Write name to sheet
            sheet[0, 1].Value = loc.Name;
            sheet[1, 1].Value = "Time";
            sheet[1, 2].Value = "Amount (ton)";

            // Write amounts to excel
            AmountInfo ai;

            ValueInfo amountInfo;

            // When the statistics run for the whole simulation, the period timeline starts at the
            // simulation start date; otherwise it starts at the statistics start date.
            DateTime simStartDate = modelInfo.ModelData.Results.LoadingTransportStatInfo.RunAlways ? modelInfo.ModelData.Results.Settings.SimStartDate : modelInfo.ModelData.Results.LoadingTransportStatInfo.Startdate;
            DateTime periodEndDay;
            DateTime endTimeOfPreviousPeriod = simStartDate;

            // Init row counter
            int r = 2;
            int firstRow = r;
            // Write amounts to excel
            if (loc.LTStatistic.StatisticPeriodCurrentAmountInfo != null)
            {
                for (int j = 0; j < loc.LTStatistic.StatisticPeriodCurrentAmountInfo.Count; j++)
                {
                    amountInfo = loc.LTStatistic.StatisticPeriodCurrentAmountInfo[j];
                    // Advances the expected period end by one interval per stored entry. Stored
                    // entries can skip periods, so this keeps the two timelines comparable.
                    endTimeOfPreviousPeriod = endTimeOfPreviousPeriod.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure);
                    // Each entry's real end time is the start plus Period intervals. With a 3600 s
                    // interval and entries for periods 1 and 3, the first entry gives no filler.
                    // The second expects start+2h but ends at start+3h, so a zero row for start+2h
                    // is written first.
                    periodEndDay = simStartDate.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure * amountInfo.Period);
                    if (periodEndDay > endTimeOfPreviousPeriod)
                    {
                        for (; periodEndDay > endTimeOfPreviousPeriod; r++)
                        {
                            sheet[r, 1].Value = endTimeOfPreviousPeriod.ToString();
                            sheet[r, 2].Value = 0;
                            endTimeOfPreviousPeriod = endTimeOfPreviousPeriod.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure);
                        }
                    }
                    sheet[r, 1].Value = periodEndDay.ToString();
                    // Stored values are in kilos, converted to tonnes and rounded to one decimal.
                    sheet[r, 2].Value = Math.Round(modelInfo.ModelData.Settings.Convert2TonneFromKilos(amountInfo.Value), 1);
                    r++;
                }
            }
            // Reset so the received amounts build their own timeline from the same start.
            endTimeOfPreviousPeriod = simStartDate;

            if (loc.LTStatistic.StatisticPeriodReceivedAmountInfo != null)
            {
                sheet[1, 4].Value = "Time";
                sheet[1, 5].Value = "Received amount ore (ton)";
                sheet[1, 6].Value = "Received amount waste (ton)";
                // Received amounts start at row 2 as well, so they appear side by side with the
                // current amounts in columns 4 to 6.
                r = firstRow = 2;
                for (int j = 0; j < loc.LTStatistic.StatisticPeriodReceivedAmountInfo.Count; j++)
                {
                    ai = loc.LTStatistic.StatisticPeriodReceivedAmountInfo[j];
                    periodEndDay = simStartDate.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure * ai.Period);
                    endTimeOfPreviousPeriod = endTimeOfPreviousPeriod.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure);
                    if (periodEndDay > endTimeOfPreviousPeriod)
                    {
                        for (; periodEndDay > endTimeOfPreviousPeriod; r++)
                        {
                            sheet[r, 4].Value = endTimeOfPreviousPeriod.ToString();
                            sheet[r, 5].Value = 0;
                            sheet[r, 6].Value = 0;
                            endTimeOfPreviousPeriod = endTimeOfPreviousPeriod.AddSeconds(modelInfo.ModelData.LoadingTransportStatInfo.TimeBetweenMeasure);
                        }
                    }
                    sheet[r, 4].Value = periodEndDay.ToString();
                    // Amount[0] goes under the ore heading and Amount[1] under the waste heading.
                    sheet[r, 5].Value = Math.Round(modelInfo.ModelData.Settings.Convert2TonneFromKilos((double)ai.Amount[0]), 1);
                    sheet[r, 6].Value = Math.Round(modelInfo.ModelData.Settings.Convert2TonneFromKilos((double)ai.Amount[1]), 1);
                    r++;
                }
            }

        }

        /// <summary>
        /// Simulation title will be used as the sheet name, but 
        /// the name must be checked that it has no illegal chracters and 
        /// it doesn's exceed the maximum length
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string CheckAndFormatSheetName(string name)
        {
            string validName = name;

            // Limit the length the sheet's name, because Excel don't allow long names
			int maxLength = 31; //NOTE: Excel doesn't accept names longer than 31.
            // Truncates to the first 31 characters. A 40-character location name keeps only its
            // first 31, which may drop the " Amount" suffix.
            if (validName.Length > maxLength)
                validName = name.Substring(0, maxLength);

            // Validate the name, if it's too short,
            // Or contains illegal chracters.
            // In such cases use other sheet name

            if (validName.Length < 1)
            {
                // An empty name falls back to "1", because a sheet needs a non-empty name.
                validName = "1";
            }
            else
            {
                // Check illegal characters
                Regex regex = new Regex(@"[\/@;]");
                // Replaces backslash, slash, @ and semicolon with underscores. For example, "Pit/A
                // Amount" becomes "Pit_A Amount".
                validName = regex.Replace(validName, "_");
            }

            return validName;
        }


	}
}
