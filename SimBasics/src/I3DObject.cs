using System.Collections;

namespace SimBasics
{
    /// <summary>
    /// Something shown in the 3D view. Callers must handle a null result from GetUpdateEvents.
    /// </summary>
    public interface I3DObject
    {
        /// <summary>
        /// Returns a list of events or null.
        /// </summary>
        ArrayList GetUpdateEvents();
       
        
    }
}
