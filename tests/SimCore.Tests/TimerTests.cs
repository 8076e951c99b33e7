/*
 * Checks the WaitTime and WaitTimeMulti timers inside a SimulationRun, which logs each callback
 * with its simulated time. Every expected time rests on a new or changed wait counting from the
 * moment of the call.
 */
using System;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class TimerTests
    {
        [Fact]
        public void WaitTimeCallsBackAtItsTimeAndRestartWaitsAgainFromNow()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                new WaitTime(s => r.Record("a"), 15, null).Activate();
                WaitTime b = new WaitTime(s => r.Record("b"), 15, null);
                b.Activate();
                r.Hold(5);
                // At time 5 the wait restarts for 30, so b fires at 35 and never at 15.
                b.RestartWaiting(30);
                r.Hold(100);
            });

            Assert.Equal(new[] { "a@15", "b@35" }, run.Log);
        }

        [Fact]
        public void WaitTimeMultiFiresInWakeOrderAfterModifyAndRemove()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                WaitTimeMulti multi = new WaitTimeMulti();
                multi.UnTerminate();
                multi.Activate();
                Guid[] id = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
                WaitTimeMulti.WaitTimeDoneDelegate record = s => r.Record((string)s);
                multi.AddWaitObject(id[0], 0, record, "a", 30);
                multi.AddWaitObject(id[1], 0, record, "b", 10);
                multi.AddWaitObject(id[2], 0, record, "c", 20);
                multi.AddWaitObject(id[3], 0, record, "d", 20);
                // b is removed before its time of 10, and c's modify at time 0 moves it to 40.
                multi.RemoveWaitObject(id[1], 0);
                multi.ModifyWaitObject(id[2], 0, record, "c", 40);
                r.Hold(25);
                // At 25, after d fired at 20, a's pending 30 becomes 20 from now, which is 45. The
                // removed id[1] is reused with 1 as its second argument and fires e at 30.
                multi.ModifyWaitObject(id[0], 0, record, "a", 20);
                multi.AddWaitObject(id[1], 1, record, "e", 5);
                r.Hold(100);
            });

            Assert.Equal(new[] { "d@20", "e@30", "c@40", "a@45" }, run.Log);
        }
    }
}
