/*
 * Tests how processes queue for a Resource and a CResource in a simulation run: waiting for a
 * release, a breakdown that freezes the holder's time, capacity 0, releases at the same moment,
 * raising the capacity and a new time for a queued process. Each helper builds one timeline and
 * returns the log of names with the time each process finished, so both resource classes are run
 * through the same timeline and compared with the same log.
 */
using System;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// a uses the resource for 10 from time 0, b asks at 2 for 5; the resource is down from 4 to 20.
        /// </summary>
        private static string[] SeizeWithBreakdown(Action<CProcess, double> use, Action takeDown, Action bringUp)
        {
            // Trace: a seizes at 0 for 10 and b queues at 2. The resource is down from 4 to 20,
            // which freezes a's remaining 6, so a finishes at 26; b is admitted then and finishes
            // at 31.
            return SimulationRun.Execute(r =>
            {
                new Step(p => { use(p, 10); r.Record("a"); }).Activate();
                r.Hold(2);
                new Step(p => { use(p, 5); r.Record("b"); }).Activate();
                r.Hold(2);
                takeDown();
                r.Hold(16);
                bringUp();
                r.Hold(100);
            }).Log.ToArray();
        }

        [Fact]
        public void SecondUserWaitsForReleaseAndTakeDownFreezesTheHold()
        {
            Resource res = new Resource(1);
            Assert.Equal(new[] { "a@26", "b@31" }, SeizeWithBreakdown(res.Use, res.TakeDown, res.BringUp));
            // Up from 0 to 4 and from 20 to the end of the run at 120.
            Assert.Equal(104, res.TimeRunningSinceLastReset);
        }

        [Fact]
        public void CResourceSeizesAndResumesLikeResource()
        {
            CResource res = new CResource();
            Assert.Equal(new[] { "a@26", "b@31" }, SeizeWithBreakdown(res.Use, res.TakeDown, res.BringUp));
        }

        [Fact]
        public void CResourceOfCapacity0AdmitsItsWaitersWhenBroughtUp()
        {
            CResource res = new CResource { Capacity = 0 };
            string[] log = SimulationRun.Execute(r =>
            {
                // With capacity 0 and the resource down, both processes queue; when brought up at
                // 20 both are admitted together, so b with 5 finishes at 25 before a at 30.
                res.TakeDown();
                new Step(p => { res.Use(p, 10); r.Record("a"); }).Activate();
                new Step(p => { res.Use(p, 5); r.Record("b"); }).Activate();
                r.Hold(20);
                res.BringUp();
                r.Hold(100);
            }).Log.ToArray();
            Assert.Equal(new[] { "b@25", "a@30" }, log);
        }


        [Fact]
        public void ReleasesAtTheSameTimeAdmitEachWaiterOnce()
        {
            Resource res = new Resource(2);
            string[] log = SimulationRun.Execute(r =>
            {
                foreach (string name in new[] { "a", "b", "c", "d" })
                {
                    // Capacity 2: a and b hold until 10; their releases at 10 admit c and d, each
                    // once, and both finish at 20.
                    new Step(p => { res.Use(p, 10); r.Record(name); }).Activate();
                }
                r.Hold(100);
            }).Log.ToArray();
            Assert.Equal(new[] { "a@10", "b@10", "c@20", "d@20" }, log);
        }

        /// <summary>
        /// a uses the resource for 10 from time 0, b waits for 5; at 2 the capacity is raised.
        /// </summary>
        private static string[] RaiseWhileFull(Action<CProcess, double> use, Action raise)
        {
            return SimulationRun.Execute(r =>
            {
                new Step(p => { use(p, 10); r.Record("a"); }).Activate();
                new Step(p => { use(p, 5); r.Record("b"); }).Activate();
                r.Hold(2);
                // Raising the capacity to 2 at 2 admits b at once, so b finishes at 7, before a at
                // 10.
                raise();
                r.Hold(100);
            }).Log.ToArray();
        }

        [Fact]
        public void RaisingTheCapacityAdmitsAWaiterAtOnce()
        {
            Resource res = new Resource(1);
            CResource cres = new CResource();
            Assert.Equal(new[] { "b@7", "a@10" }, RaiseWhileFull(res.Use, () => res.Capacity = 2));
            Assert.Equal(new[] { "b@7", "a@10" }, RaiseWhileFull(cres.Use, () => cres.Capacity = 2));
        }

        /// <summary>
        /// a uses the resource for 10 from time 0, b waits for 5; at 2 b's time is set to 8.
        /// </summary>
        private static string[] NewTimeWhileQueued(Action<CProcess, double> use, Action<CProcess, double> setNewTime)
        {
            return SimulationRun.Execute(r =>
            {
                new Step(p => { use(p, 10); r.Record("a"); }).Activate();
                Step b = new Step(p => { use(p, 5); r.Record("b"); });
                b.Activate();
                r.Hold(2);
                // b's time is set to 8 while it still queues; it is admitted when a releases at 10
                // and holds the new 8, finishing at 18.
                setNewTime(b, 8);
                r.Hold(100);
            }).Log.ToArray();
        }

        [Fact]
        public void ANewTimeForAQueuedProcessIsHeldOnceAdmitted()
        {
            Resource res = new Resource(1);
            CResource cres = new CResource();
            Assert.Equal(new[] { "a@10", "b@18" }, NewTimeWhileQueued(res.Use, res.SetNewTime));
            Assert.Equal(new[] { "a@10", "b@18" }, NewTimeWhileQueued(cres.Use, cres.SetNewTime));
        }
    }
}
