using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Something shown in the 3D view; it hands over the events since the last call, or null.
    /// </summary>
    public interface I3DObject
    {
        List<SimEvent> GetUpdateEvents();
    }

    /// <summary>
    /// A 3D view or recorder that takes the simulation's update events.
    /// </summary>
    public interface I3DEngine
    {
        void UpdateGraphics(List<SimEvent> events);
    }

    /// <summary>
    /// Controls how the simulation feeds its 3D engines.
    /// </summary>
    public interface I3DController
    {
        void Set3DEngineUpdates(Double interval, bool enabled);
        Double Current3DUpdateInterval { get; }
        bool GraphicUpdateEnabled { get; }
        bool Start();
        bool Stop(bool abort);
        bool Set3DEngine(I3DEngine engine);
    }
}
