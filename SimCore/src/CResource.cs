using System.Collections.Generic;
namespace SimCore
{
    [System.Serializable]
    public class CResource
    {
        public enum StateEnum { Up, Down };
        private class ResourceStructure
        {
            public CProcess p;
            public double TimeUntilActive;
        }

        /// <summary>
        ///		State of the resource. Up=0, Down=1 
        /// </summary>
        [System.NonSerialized]	private CResource.StateEnum m_State = 0;

        /// <summary>
        /// Time when it last came up
        /// </summary>
        [System.NonSerialized] private double TimeUp; //Time when it last came up

        /// <summary>
        /// Time accumulated since last while the resources was in
        /// up state
        /// </summary>
        [System.NonSerialized] private double TimeAccumulated;

        [System.NonSerialized]	private List<ResourceStructure> m_UsingResource = new List<ResourceStructure>();
        [System.NonSerialized]	private List<ResourceStructure> m_Waiting4Resource = new List<ResourceStructure>();

        /// <summary>
        ///		How many process can use the resource at the same time
        /// </summary>
        [System.NonSerialized] private int m_Capacity = 1;

        /// <summary>
        ///		Operates like the Use method in GPSS/H, the resource is considered down if the resource
        ///		is taken down or if the number of process current using the resource
        ///		is greater or equal to the capacity. If the resource is down, the entity is put
        ///		on the wait queue (m_Waitting4resource). Otherwise, it adds the entity to the list of
        ///		entities using the resource. The entity will hold for the time specified in the
        ///		time parameter. After the time has pass, the FreeResource method is called.
        /// </summary>
        /// <param name="p">	Process using the resource </param>
        /// <param name="time"> Time to use the resource</param>
        public void Use(CProcess p,double time)
        {

            ResourceStructure rs = new ResourceStructure();

            rs.p = p;
            rs.TimeUntilActive = time;

            // The resource counts as busy when Capacity is positive and every slot is taken, or
            // when it is down; a Capacity of 0 or -1 never fills, so only the down state makes a
            // caller wait.
            if  ((Capacity > 0 && this.m_UsingResource.Count >= Capacity) || m_State == StateEnum.Down)  
            {
                // The process is suspended here until FreeResource activates it, so waiting for a
                // slot does not use up any of its hold time.
                HoldEntity(rs);
            }
            else
            {
                if (m_State == StateEnum.Up)
                    m_UsingResource.Add(rs);
            }
            // This line is reached both on a direct start and after a wait; TakeDown may cancel
            // the hold partway through, and BringUp later resumes it with the remaining
            // TimeUntilActive.
            p.Hold(rs.TimeUntilActive);

            // Leaving the using list lets the first waiting entries take the freed slot.
            FreeResource(rs);
        }


        /// <summary>
        /// Simply puts the resource down, that is, turn the state -m_State- to Down.
        /// If the resource is already in down state, the method does nothing.
        /// </summary>
        public void TakeDown()
        {
            if (m_State == StateEnum.Down)
                return;
            ResourceStructure rs = null;
            double Now=Scheduler.scheduler().CurrentTime();

            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                // Saves the remaining hold time so that BringUp can resume it. For example, a
                // process that wakes at 500 and is cancelled at 320 keeps 180.
                rs.TimeUntilActive = rs.p.WakeupTime - Now;
                // Cancelling stops the hold clock; the entry stays in m_UsingResource so that it
                // still holds its slot while the resource is down.
                rs.p.Cancel();
            }
            m_State = StateEnum.Down;
            // Adds the just-finished up interval to the uptime total; it is the only place where
            // uptime is banked.
            TimeAccumulated += Now - TimeUp;
        }

        /// <summary>
        ///		Puts the resource up. If it is already up, the method does nothing. Otherwise
        ///		it activate all entities in the m_UsingResource list with their TimeUntilActive
        ///		set properly. Then, it updates the state for the resource with the current
        ///		simulation time.
        /// </summary>
        public void BringUp()
        {
            if (m_State == StateEnum.Up)
                return;
            ResourceStructure rs=null;

            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                // Resumes each suspended user with the time it had left when the resource went
                // down.
                rs.p.ActivateDelay(rs.TimeUntilActive);
                rs.TimeUntilActive = 0;
            }
            // Gives any free slots to waiting processes before the state goes back to Up.
            if (Capacity <= 0 || m_UsingResource.Count < m_Capacity)
            {
                FreeResource(null);
            }
            m_State = StateEnum.Up;
            // Starts a new up interval; TimeRunningSinceLastReset and the next TakeDown measure
            // from here.
            TimeUp = Scheduler.scheduler().CurrentTime();
        }


        /// <summary>
        ///		Is a private helper method used by use to hold the entity.
        /// </summary>
        /// <param name="rs"> Structures holding the process and the info</param>
        private void HoldEntity(ResourceStructure rs)
        {
            // The entry is queued before Cancel suspends the process, so it is in the list while
            // FreeResource looks for waiters.
            m_Waiting4Resource.Add(rs);
            rs.p.Cancel();
            // This runs only after the process has been activated again by FreeResource, which has
            // already moved the entry into m_UsingResource.
            m_Waiting4Resource.RemoveAt(m_Waiting4Resource.IndexOf(rs));   // Remove itself from the list!
        }


        /// <summary>
        ///		Is a private helper method used by use to free an entity when necesary to leave room
        ///		for other entities that are using the resource.
        /// </summary>
        /// <param name="rs"></param>
        private void FreeResource(ResourceStructure rs)
        {
            int index;
            if (rs != null)
            {
                index = m_UsingResource.IndexOf(rs);
                // rs must be in m_UsingResource; an entry that is not found gives index -1, and
                // RemoveAt then throws.
                m_UsingResource.RemoveAt(index);
            }
                        
            int total = m_Waiting4Resource.Count; 
            int i = 0;
            // Waiters are admitted in FIFO order, starting at index 0, until the capacity is full
            // or every waiter present at entry has been tried; a Capacity of 0 or -1 admits all of
            // them.
            while  ((Capacity <= 0 || m_UsingResource.Count < this.m_Capacity )  &&  total > 0)
            {
                // Activation only schedules the waiter; it removes its own entry from
                // m_Waiting4Resource when it resumes in HoldEntity, so an admitted one is skipped.
                if (!m_UsingResource.Contains(m_Waiting4Resource[i]))
                {
                    m_UsingResource.Add(m_Waiting4Resource[i]);
                    m_Waiting4Resource[i].p.Activate();
                }
                total--;
                i++;
            }
        }
        
        /// <summary>
        ///		Releases all process that are waiting (dormant) in the Taken Down resource (m_Waiting4Resource list).
        ///		ReActivates the ones in active state, and clears all queues.
        /// </summary>
        public void ReleaseAll(bool abort)
        {
            ResourceStructure rs=null;

            // With abort false, a waiter's remaining time is cleared but it stays queued; with
            // abort true, every waiter is removed and terminated.
            for (int i = 0; i < m_Waiting4Resource.Count; i++)
            {
                rs = m_Waiting4Resource[i];
                if (abort == false)
                    rs.TimeUntilActive = 0;
                else
                {
                    // The index is stepped back so that the element which shifts into slot i is
                    // not skipped.
                    m_Waiting4Resource.RemoveAt(i--);
                    rs.p.terminate();
                }
            }

            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                if (abort == false)
                {
                    // A user whose hold was cancelled, as TakeDown does, is idle and is activated;
                    // one that is still holding is rescheduled to wake now.
                    if (rs.p.idle())
                        rs.p.Activate();
                    else
                        rs.p.ReActivate();
                }
                else
                {
                    m_UsingResource.RemoveAt(i--);
                    rs.p.terminate();
                }
            }
        }

        
        /// <summary>
        /// Removes a process that is using this resource.
        /// </summary>
        /// <param name="p2Release">Process to remove</param>
        public void Remove(CProcess p2Release)
        {
            ResourceStructure rs=null;

            for (int i = 0; i < m_Waiting4Resource.Count; i++)
            {
                rs = m_Waiting4Resource[i];
                if (rs.p == p2Release)
                {
                    // A waiter is simply dropped from the queue; it gives up no slot, so nobody
                    // else is admitted.
                    m_Waiting4Resource.RemoveAt(i);
                    return;
                }
            }
            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                if (rs.p == p2Release)
                {
                    // A user does hold a slot, so the removal goes through FreeResource, which
                    // hands the slot to the next waiter.
                    FreeResource(rs);
                    return;
                }
            }
        }


        public void SetNewTime(CProcess p, double newTime)
        {
            ResourceStructure rs=null;

            if (newTime < 0)
                throw new System.Exception("New time for a process using a resource cannot be below 0!");



            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                if (rs.p == p)
                {   
                    rs.TimeUntilActive = newTime;
                    // Reschedules the process so that it wakes newTime from now.
                    rs.p.ReActivateDelay(newTime);

                    return;
                }
            }
            for (int i = 0; i < m_Waiting4Resource.Count; i++)
            {
                rs = m_Waiting4Resource[i];
                if (rs.p == p)
                {
                    // A waiting process has not started its hold, so it holds the new time once admitted.
                    rs.TimeUntilActive = newTime;
                    return;
                }
            }
        }


        /// <summary>
        /// Gets the time left for a entity using the resource (the ones in the m_UsingResource list
        /// or the ones in the m_Waiting4Resource
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public double TimeLeft(CProcess p)
        {
            ResourceStructure rs=null;
            // This reads CGlobal.SimulatedTime rather than the scheduler clock that the other
            // members use.
            double Now = CGlobal.SimulatedTime;
         
            for (int i = 0; i < m_UsingResource.Count; i++)
            {
                rs = m_UsingResource[i];
                if (rs.p == p)
                {
                    return rs.p.WakeupTime - Now;
                }
            }
            for (int i = 0; i < m_Waiting4Resource.Count; i++)
            {
                rs = m_Waiting4Resource[i];
                if (rs.p == p)
                {
                    return rs.p.WakeupTime - Now;
                }
            }
            return 0;
        }
                
        
        /// <summary>
        ///		Gets the state of the resource.
        /// </summary>
        public CResource.StateEnum State
        {
            get{ return m_State;}
        }

        
        /// <summary>
        ///		Sets the capacity of the resource. Must be between 0 and 2 billion, or -1
        /// </summary>
        public int Capacity
        {
            get {return m_Capacity;}
            set
            {
                // Allowed values are 0 to 2000000000, or -1.
                if ((value >= 0  &&  value <= 2000000000) || value == -1)
                {
                    if (m_Capacity != 0)
                    {
                        // Raising the capacity while up hands the new slots to waiters straight
                        // away; lowering it evicts no current user.
                        if (m_Capacity < value && m_State == StateEnum.Up)
                        {
                            m_Capacity = value;
                            for (int i = value; i > m_UsingResource.Count; i--)
                                FreeResource(null);
                        }
                    }
                    m_Capacity = value;
                }
                else
                    throw new System.Exception("Capacity for a resource must be between 0 and 2000000000");
            }
        }

        /// <summary>
        /// Gets the number of entities currently using the resource. 
        /// </summary>
        public int Current
        {
            get {return m_UsingResource.Count;}
        }

        /// <summary>
        ///		Calculate the time the resource has been up since the last reset
        /// </summary>
        public double TimeRunningSinceLastReset
        {
            get
            {
               if (m_State == StateEnum.Up)
                   return TimeAccumulated + Scheduler.scheduler().CurrentTime() - TimeUp;
               return TimeAccumulated;
            }
        }

        /// <summary>
        /// Resets the calculation of the time the resource has been up
        /// </summary>
        public void ResetRunning()
        {
            // After a reset, uptime counts only from now, even if the resource is down at this
            // moment.
            TimeUp = Scheduler.scheduler().CurrentTime();
            TimeAccumulated = 0.0;
        }
    }
}
