using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Properties of an intersection (a layout vertex where sections meet). A vertex with its own
    /// object, other than the layout's DefaultIntersection, is shown as a changed intersection.
    /// </summary>
    [Serializable]
    public class IntersectionProperty
    {
    }
}
