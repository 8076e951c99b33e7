using System.Collections.Generic;

using static Extensions.DeveloperGUI;

using SyvoLia.Baseclasses;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;

namespace Extensions
{
    /// <summary>
    /// Contract for loading moving objects and track sections into a scene graph; SetGraph supplies
    /// the graph that the later add calls place their objects into.
    /// </summary>
    public interface EngineManager
    {
        /// <summary>
        /// Sets the new scene graph to the vehicle manager
        /// </summary>
        /// <param name="graph">the new scene graph</param>
        void SetGraph(SceneGraph graph);
        /// <summary>
        /// Adds multiple objects
        /// </summary>
        /// <param name="stations">list of MovingObjects</param>       
        void AddObjects(List<MovingObject> stations);

        /// <summary>
        /// Adds a specified object to the scene graph
        /// </summary>
        /// <param name="path">the path to the object.xml</param>
        /// <param name="desc">the description of the object</param>
        void AddObject(string path, string desc);
        /// <summary>
        /// Adds a section of track
        /// </summary>
        /// <param name="section">section to add</param>
        void SetSection(Section section);
        /// <summary>
        /// Changes the display mode
        /// </summary>
        /// <param name="mode">display mode</param>
        void SetDisplayMode(DisplayLayoutMode mode);
    }
}
