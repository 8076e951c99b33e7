/*
 * Hands out increasing integer IDs from one shared counter that is created on first access.
 */
using System.Data.SqlClient;

namespace SimCore
{
    public class CUniqueID
    {
        private int NextID;

        private static CUniqueID m_Instance;

        private CUniqueID()
        {
            
        }

        public int GetID()
        {
            // Post-increment returns the current value and then advances, so a fresh counter
            // yields 0, 1, 2 and so on.
            return NextID++;
        }

        public void SetMinID(int ID)
        {
            // Negative values and values below the counter are ignored, so the counter only
            // moves upward here.
            if (ID >= 0 && ID >= NextID)
            {
                // The counter is set one past the given ID, so that ID itself is never issued:
                // after SetMinID(5), GetID returns 6.
                NextID = ID + 1;
            }
        }

        public void reset()
        {
            NextID = 0;
        }
        
        #region Singleton     
        
        public static CUniqueID Instance
        {
            get 
            {
                // Later accesses return this same instance, so all callers share one counter.
                if (m_Instance == null)
                {
                    m_Instance = new CUniqueID();                
                }
                return m_Instance; 
            }
        }
        
        #endregion
    }
}
