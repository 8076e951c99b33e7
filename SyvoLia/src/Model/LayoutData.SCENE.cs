using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        private Guid dataIdentifier = Guid.NewGuid();

        /// <summary>
        /// Names the layout's data; saved, loaded and copied layouts keep it.
        /// </summary>
        public Guid GetDataIdentifier()
        {
            return dataIdentifier;
        }

        /// <summary>
        /// The vertices of the scene with one connection only: the ends of the drifts.
        /// </summary>
        public List<Vertex> GetAllEndpoints()
        {
            return Points.FindAll(v => v.IsEndpoint());
        }

        public Vertex FindVector(Guid id)
        {
            return GetGraph(id) as Vertex;
        }

        /// <summary>
        /// A copy of the layout made through serialization, its references rebuilt.
        /// </summary>
        public LayoutData Clone()
        {
            ResetBeforeSave();
            LayoutData copy = (LayoutData)Cloning.BinaryClone(this);
            copy.SetReferences(false);
            return copy;
        }

        /// <summary>
        /// Production distance is section length plus ProductionDistanceDiff. At each crossing, every
        /// segment off the through route is shortened by half the widest face profile width that two
        /// segments there share (5 when none is). Null recalculates all sections.
        /// </summary>
        public void CalculateProductionDistances(SectionData onlyThis)
        {
            List<SectionData> secs = onlyThis == null ? Sections : new List<SectionData> { onlyThis };
            ArrayList crossings = onlyThis == null ? GetIntersections() : GetIntersections(onlyThis);
            foreach (SectionData sec in secs)
            {
                sec.ProductionDistanceDiff = 0;
                foreach (SectionData segment in sec.GetSegmentList())
                    segment.ProductionDistanceDiff = 0;
            }
            foreach (Vertex v in crossings)
            {
                ArrayList crossingSegments = new ArrayList(GetSegmentsAt(v).OfType<SectionData>().ToList());
                ArrayList sections;
                double max = GetMaximumWidth(crossingSegments, out sections);
                if (max == -1)
                {
                    sections = (ArrayList)crossingSegments.Clone();
                    max = 5;
                }
                ArrayList thoroughfare = GetThoroughfare(v, sections);
                if (thoroughfare.Count == 0)
                    continue;
                foreach (SectionData sec in crossingSegments)
                {
                    if (sec == ((Section[])thoroughfare[0])[0] || sec == ((Section[])thoroughfare[0])[1])
                        continue;
                    if (sec.Length + sec.ProductionDistanceDiff < max / 2)
                        sec.ProductionDistanceDiff = -(sec.Length + sec.ProductionDistanceDiff);
                    else
                        sec.ProductionDistanceDiff -= max / 2;
                }
            }
            // Each parent's offset is the sum of its segments' offsets.
            foreach (SectionData sec in secs)
            {
                List<SectionData> segments = sec.GetSegmentList();
                if (segments.Count > 0)
                    sec.ProductionDistanceDiff = segments.Sum(s => s.ProductionDistanceDiff);
            }
        }

        /// <summary>
        /// The widest face profile width that two or more of the sections share, trying widths from the
        /// largest downward; -1 when none is shared. Sections without a profile count as 5.5.
        /// </summary>
        private static double GetMaximumWidth(ArrayList sections, out ArrayList foundSections)
        {
            double widest = 0;
            double last = double.MaxValue;
            foundSections = new ArrayList();
            while (true)
            {
                foundSections.Clear();
                foreach (SectionData sec in sections)
                {
                    FaceProfile profile = ModelDataHolder.DefinedFaceProfiles.FindProfile((sec.Parent as SectionData ?? sec).FaceProfileGuid);
                    double width = profile == null ? 5.5 : profile.Width;
                    if (width > widest)
                    {
                        if (width < last)
                        {
                            widest = width;
                            foundSections.Clear();
                            foundSections.Add(sec);
                        }
                    }
                    else if (width == widest)
                        foundSections.Add(sec);
                }
                if (foundSections.Count == 0)
                    return -1;
                // A width found only once is left out on the next pass; found again, it is the answer.
                if (foundSections.Count > 1 || last == widest)
                    return widest;
                last = widest;
                widest = 0;
            }
        }
    }
}
