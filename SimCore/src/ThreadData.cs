/*
 * Bundles one thread's state: a below-normal priority, an initially unsignaled auto-reset event, a
 * thread handle and a dead flag.
 */
using System.Threading;

namespace SimCore
{
    public class ThreadData
    {
        public ThreadPriority _prio;
        public AutoResetEvent sem;
        public Thread thrHandle;
        public bool dead;

        public ThreadData()
        {
            _prio = ThreadPriority.BelowNormal;
            // Starting unsignaled means the first wait on sem blocks until something calls Set.
            sem = new AutoResetEvent(false);
            thrHandle = null;
            dead = false;
        }
        ~ThreadData()
        {
        }
    }
}
