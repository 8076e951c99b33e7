using System;
using System.Collections.Generic;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public class DevelopmentSectionProcess : CProcess
    {
        /// <summary>
        /// List of Devlopment sections that are done by this process
        /// </summary>
        private List<DevelopmentSectionData> DevSections;

        /// <summary>
        /// Contructor for Development section process. 
        /// At this point one process is created for each development section. Every process schedules a number of vehicles 
        /// taking part in the development section
        /// </summary>
        /// <param name="sections">List of Development Sections</param>
        public DevelopmentSectionProcess(List<DevelopmentSectionData> sections)
        {
            if (sections == null)
            {
                throw new Exception("The section cannot be null for the development section process!");
            }
            // Sorting reorders the caller's list in place, so the caller sees the start-date order
            // afterwards. List.Sort is not stable, so sections with equal start dates may end up
            // in any order.
            sections.Sort(CompareStartDate);
            this.DevSections = sections;
        }

        /// <summary>
        /// The body of this process
        /// </summary>
        public override void Body()
        {
            //At this point one process is created for each development section
            //Every process schedules a number of vehicles to take part in the development section
            DevelopmentSectionData section = null;

            // Read once and moved forward by hand after each Hold, so later sections compare
            // against the advanced time rather than re-reading the clock.
            DateTime currentTime = Simulator.Instance.CurrentSimulationDate;

            for (int j = 0; j < DevSections.Count; j++)
            {
                section = DevSections[j];

                //If the section is not done yet
                if (section.SectionDone == false)
                {
                    //if startdate is given
                    if (section.TheSectionData.UseStartdate == true && currentTime < section.TheSectionData.StartDate)
                    {
                        // Only positive waits happen here, because the condition above requires
                        // the start date to lie in the future. Since sections are sorted, each
                        // later wait is measured from the previous start date.
                        TimeSpan time = section.TheSectionData.StartDate - currentTime;

                        Hold(time.TotalSeconds);
                        currentTime = section.TheSectionData.StartDate;
                    }

                    //See if start deps are available
                    if (section.CanObjectStartWithDependencies(LinkActionTypeEnum.Start) == true)
                    {
                        Dictionary<Guid, List<MineSection>> list = null;
                        MineLayout layout = Simulator.Instance.Layout;

                        bool inList = false;

                        #region Dev direction

                        // Forward_backward checks the end location first and may fall back to the
                        // start location once below. Any other value leaves list null, and the
                        // foreach over it would throw.
                        switch (section.AllowedDevelopmentDirection)
                        {
                            case DirectionEnum.Forward:
                                list = section.StartLoc.Sections;
                                break;
                            case DirectionEnum.Backward:
                                list = section.EndLoc.Sections;
                                break;
                            case DirectionEnum.Forward_backward:
                                list = section.EndLoc.Sections;
                                break;
                            default:
                                break;
                        }

                        #endregion

                        int i;
                        bool switched = true;
                        int valCount = 0;
                        // The loop makes at most two passes: one for the chosen side and, for
                        // Forward_backward, one for the other side. It does not wait or Hold, so a
                        // section that finds no free neighbour is skipped, not retried.
                        while (!inList && !this.Terminated)
                        {
                            valCount = 0;
                            foreach (KeyValuePair<Guid, List<MineSection>> ljuan in list)
                            {
                                for (i = 0; i < ljuan.Value.Count; i++)
                                {
                                    if (ljuan.Value[i].Route == null)
                                        valCount++;
                                }
                            }
                            // Exactly one route-free section on this side is taken as enough to
                            // make the section available, without checking what that section is.
                            if (valCount == 1)
                            {
                                section.Available = true;
                            }
                            else
                            {
                                // Any exception thrown during the neighbour scan is swallowed,
                                // which leaves Available as it was.
                                try
                                {
                                    foreach (KeyValuePair<Guid, List<MineSection>> ljuan in list)
                                    {
                                        for (i = 0; i < ljuan.Value.Count; i++)
                                        {
                                            // A neighbour counts only if it is not this section,
                                            // has no route, and is either not a development
                                            // section or a finished one.
                                            if (ljuan.Value[i] != section && ljuan.Value[i].Route == null)
                                            {
                                                if (ljuan.Value[i] is DevelopmentSectionData == false || ((DevelopmentSectionData)ljuan.Value[i]).SectionDone == true)
                                                {
                                                    section.Available = true;
                                                    // This break leaves only the inner loop. The check
                                                    // after it stops the outer loop.
                                                    break; //No need to look further
                                                }
                                            }
                                        }
                                        if (section.Available)
                                            break;
                                    }

                                }
                                catch (Exception)
                                {
                                }
                            }

                            // This applies only on the first pass. Once a side is switched to,
                            // switched is cleared, so the next pass ends the loop.
                            if (switched && !section.Available && section.AllowedDevelopmentDirection == DirectionEnum.Forward_backward)
                            {
                                /*
                                 * For forward backward designated sections we try the other direction.
                                 * */

                                list = section.StartLoc.Sections;

                            }
                            else
                            {
                                inList = true;
                            }
                            //Make sure we only switch direction once.
                            switched = false;

                        }

                    } //END if available
                } //END if SectionDone = false

            }//END for each section
            // The process cancels itself after one pass over all sections, so it runs only once.
            Cancel();
        } //END Body()




        /// <summary>
        /// Orders sections by StartDate even when UseStartdate is false, so unused dates still
        /// affect the order.
        /// </summary>
        private static int CompareStartDate(DevelopmentSectionData sec1, DevelopmentSectionData sec2)
        {
            return sec1.TheSectionData.StartDate.CompareTo(sec2.TheSectionData.StartDate);
        }

    }
}
