using System;
using System.Collections;

namespace SimBasics
{
    /// <summary>
    /// The C3D Engine handles the updating of the 3d view based on 3d objects.
    /// </summary>
    public interface I3DEngine
    {
        /// <summary>
        /// Sets the given set of events to be updated in the 3D visualization.
        /// </summary>
        /// <param name="events">List of I3DVisualization objects</param>
        void UpdateGraphics(ArrayList events);
    }

    /// <summary>
    /// Controls simulation start and stop and how often the 3D view is refreshed, measured in
    /// simulated time.
    /// </summary>
    public interface I3DController
    {
        
        /// <summary>
        /// Set the time interval for how often 3d visualization should need to be updated.
        /// </summary>
        /// <param name="interval">Time interval in virtual time</param>
        /// <param name="enabled">if false, this should disable the automatic updating completely.</param>
        void Set3DEngineUpdates (Double interval, bool enabled);


        /// <summary>
        /// Gets the time interval for how often the 3D visualization is updated in the simulation in virtual time.
        /// </summary>
        Double Current3DUpdateInterval { get; }


        /// <summary>
        /// Gets if the 3D visualization is at the moment enabled to update.
        /// </summary>
        bool GraphicUpdateEnabled { get; }

        /// <summary>
        /// Start the simulation. New simulation data will not be recorded, only processed.
        /// </summary>
        /// <returns>True if the simulation could be started, otherwise false.</returns>
        bool Start();

        /// <summary>
        /// Stop the simulation. New simulation data will not be recorded, only processed.
        /// </summary>
        /// <param name="abort">When true, the stop indicates an abort meaning that a hault notification will be sent as an SimulationFinished event.</param>
        /// <returns>True if the simulation could be stopped, otherwise false.</returns>
        bool Stop(bool abort);
        
        /// <summary>
        /// Sets the 3d engine to be used in the 3D out-animation. 
        /// </summary>
        /// <param name="engine">Interface for the 3D engine</param>
        /// <returns>True if the interface object was successfully accepted as being a 3d engine.</returns>
        bool Set3DEngine(I3DEngine engine);
        
    }

}
