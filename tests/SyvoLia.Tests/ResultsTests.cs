/*
 * Checks two pieces of result handling: that OutputData.FromSimulation, given a model built from a
 * finished quarter-day run of the small mine, returns its own copies of the locations, sections
 * and vehicles carrying the run's figures while the model's objects keep theirs; and that
 * WorkAtSectionList sums repeated times for one section and work type into a single entry.
 */
using System;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class ResultsTests
    {
        [Fact]
        public void FinishedRunGivesTheModelCopiesOfItsLayoutWithTheRunsFigures()
        {
            SmallMine mine = new SmallMine(0.25);
            mine.Run(0.25);
            mine.WaitForEnd();

            ModelDataHolder model = new ModelDataHolder();
            model.Settings = mine.Sim.Settings;
            model.Settings.SimStartDate = mine.StartDate;
            model.Settings.SimEndDate = mine.StartDate.AddDays(1);
            model.Settings.ReportPeriod = ReportLengthEnum.OneDay;
            model.Layout.AddObject(mine.LoadingPoint.LocationData);
            model.Layout.AddObject(mine.DumpPoint.LocationData);
            model.Vehicles.Add(mine.Loader.TheVehicle);
            foreach (MineSection sec in mine.Sim.Layout.GetAllSectionsWithoutRoute())
                model.Layout.AddSection(sec.TheSectionData);
            OutputData results = OutputData.FromSimulation(model, mine.Sim, 6 * 3600);

            Assert.Equal(mine.StartDate.AddDays(0.25), results.Settings.SimEndDate);
            Assert.Equal(new[] { mine.StartDate }, results.PeriodStartDates);
            LocationData loading = results.Layout.FindLocation(mine.LoadingPoint.LocationData.ID);
            Assert.NotSame(mine.LoadingPoint.LocationData, loading);
            Assert.True(mine.Hauled > 0);
            Assert.Equal(mine.Hauled, loading.StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore]);
            Assert.Equal(0, mine.LoadingPoint.LocationData.StatisticTotalHauledKilos[0, (int)RockTypeEnum.Ore]);
            Assert.Equal(2, results.Layout.Sections.Count);
            Assert.All(results.Layout.Sections, s => Assert.True(s.SectionDone));
            Assert.False(model.Layout.Sections[0].SectionDone);
            Assert.Equal(1, results.Vehicles.Count);
            Assert.Equal("loader", results.Vehicles[0].Name);
            Assert.NotSame(mine.Loader.TheVehicle, results.Vehicles[0]);
        }

        [Fact]
        public void WholeWorkTimeAtASectionAddsUpInOneEntry()
        {
            WorkAtSectionList list = new WorkAtSectionList();
            Guid section = Guid.NewGuid();
            list.AddTime(section, WorkAtSectionInfo.WorkTypeEnum.Any, 10);
            list.AddTime(section, WorkAtSectionInfo.WorkTypeEnum.Any, 5);

            Assert.Equal(1, list.Count);
            Assert.Equal(15, list.Find(section, WorkAtSectionInfo.WorkTypeEnum.Any).WorkTime);
        }
    }
}
