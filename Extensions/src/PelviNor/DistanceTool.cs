/*
 * Measures the distance between two selected points, both along a route through the graph and in a
 * straight line, and shows the result in a panel and in the drawing. Exec reads the model from
 * mainControl, which must first be set through localContext, and then opens the panel, computes
 * and repaints, in that order. CalculateDistance fills the shared fields startingPoint, endPoint,
 * tracedPath and linearPath, and Repaint and ClearPath rebuild the model's selection from them.
 * Closing the panel's form routes through distanceFrame_Closed into CloseWindow, which drops the
 * panel and strips the drawn paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Measure distance between 2 points in 3D space
    /// </summary>
    public class DistanceTool : MiningTool
    {
        /// <summary>
        /// Set only through localContext; Exec and Repaint do nothing while it is null.
        /// </summary>
        protected DeveloperGUI   mainControl;
        protected SceneGraph     currentDrawingModel;
        protected CommandHandler handler;
        ActionListener           eventManager;

        /// <summary>
        /// Starting point
        /// </summary>
        Vertex startingPoint;

        /// <summary>
        /// End point, where to measure to
        /// </summary>
        Vertex endPoint;

        /// <summary>
        /// Route from starting point to end point
        /// </summary>
        List<Edge> tracedPath;

        /// <summary>
        /// Linear path 
        /// </summary>
        Edge linearPath;

        /// <summary>
        /// Control panel
        /// </summary>
        DistanceControl distanceGUI;

        /// <summary>
        /// Read by Repaint; the ShowRoute and ShowLinear properties repaint on change, while
        /// writing the public showLinear field directly does not.
        /// </summary>
        bool showRoute;
        public bool showLinear;

        public bool SelfControlledForm = true;

        /// <summary>
        /// Registers the tool under the Advanced_Stuff category; all other state is filled in by
        /// Exec.
        /// </summary>
        public DistanceTool()
            : base(ToolCategoryEnum.Advanced_Stuff)
        {
        }

        //-------------------------------------------------------------------
        //  API

        /// <summary>
        /// Standard method for executing tool commands.
        /// </summary>
        public override void Exec()
        {
            if (mainControl != null)
            {
                currentDrawingModel = mainControl.ModelContent;
                eventManager = mainControl.ModelView.GetListener();
                // A new CommandHandler is made on every Exec, bound to the model read just above.
                handler = new CommandHandler(currentDrawingModel);

                // OpenWindow runs first so that distanceGUI exists when CalculateDistance pushes
                // values to it, and Repaint runs last so it draws the fields just computed.
                OpenWindow();
                CalculateDistance();
                Repaint();
            }
        }

        /// <summary>
        /// Open distance window
        /// </summary>
        public void OpenWindow()
        {
            DevManager dm = mainControl.GetManager();

            // Check if a distance window already exists
            if (distanceGUI == null)
            {
                distanceGUI = new DistanceControl();
                distanceGUI.Init(this);

                Form distanceFrame;
                distanceFrame = mainControl.CreateSubForm(distanceGUI, "Measuring distance", false, false);
                // When the user closes the frame, distanceFrame_Closed calls CloseWindow(false) to
                // clean up.
                distanceFrame.Closed += distanceFrame_Closed;

                dm.DistanceGUI = distanceGUI;
            }
        }

        /// <summary>
        /// Close distance window
        /// </summary>
        public void CloseWindow(bool closeForm)
        {
            DevManager dm = mainControl.GetManager();
            if (closeForm)
            {
                // distanceGUI is set to null before Close, so if the Closed handler runs, its null
                // check skips a second CloseWindow.
                Form f = (Form)distanceGUI.Parent;
                distanceGUI = null;
                f.Close();
            }
            else
                distanceGUI = null;

            dm.DistanceGUI = distanceGUI;
            // The point fields are not reset here, so ClearPath leaves the two measured points
            // selected and removes only the drawn paths.
            ClearPath();
            mainControl.RepaintAll();
        }
        
        /// <summary>
        /// Calculate the distance
        /// </summary>
        void CalculateDistance()
        {
            SceneGraph selection = currentDrawingModel.GetSelection();
            List<Vertex> selectedPoints = selection.Points;
            double route = 0;
            double linear = 0;
            
            // Only exactly two selected points are measured; with 0, 1 or 3 points every field is
            // cleared and the panel receives nulls and zero distances.
            if (selectedPoints.Count == 2)
            {
                // The selection's list order decides which point is the start.
                startingPoint = selectedPoints[0];
                endPoint = selectedPoints[1];

                Route theRoute = Route.ShortestPath(startingPoint, endPoint);
                // With no route found, tracedPath stays null and the route distance stays 0, but
                // the straight-line distance is still computed below.
                if (theRoute == null)
                    tracedPath = null;
                else
                {
                    route = theRoute.Length;
                    Graph[] route1 = theRoute.Path;
                    tracedPath = new List<Edge>();

                    // Only the Path elements that are Edge objects are kept for drawing; all
                    // others are skipped.
                    for (int i = 0; i < route1.Length; i++)
                    {
                        if (route1[i] is Edge)
                            tracedPath.Add((Edge)route1[i]);
                    }
                }

                // The straight edge between the two coordinates supplies the linear distance
                // through its Length, independent of the route.
                this.linearPath = Edge.CreateEdge(startingPoint.Coord, endPoint.Coord);
                linear = this.linearPath.Length;

            }
                
            else
            {
                startingPoint = null;
                endPoint = null;
                tracedPath = null;
                this.linearPath = null;
            }

            // The panel can already be closed, in which case the results are only kept in the
            // fields.
            if (distanceGUI != null)
                distanceGUI.UpdateDistance(startingPoint, endPoint, route, linear);
        }

        /// <summary>
        /// Visualize path on graph
        /// </summary>
        private void Repaint()
        {
            if (mainControl != null)
            {
                SceneGraph selection = currentDrawingModel.GetSelection();

                // Resetting the selection to just the endpoints before adding edges keeps repeated
                // toggles from stacking the same edges twice.
                ClearPath();

                if (showRoute && tracedPath != null)
                {
                    for (int i = 0; i < tracedPath.Count; i++)
                        selection.AddGraph(tracedPath[i]);
                }

                // The route and the straight line are drawn independently, so either, both or
                // neither can be shown.
                if (showLinear && linearPath != null)
                    selection.AddGraph(linearPath);

                mainControl.RepaintAll();
            }
        }

        /// <summary>
        /// Remove all elements from screen
        /// </summary>
        void ClearPath()
        {
            SceneGraph selection = (SceneGraph)currentDrawingModel.GetSelection();
            // Everything in the selection is removed, including anything selected besides the two
            // measured points.
            selection.Clear();
            // CalculateDistance sets both points or neither, so endPoint is only added once a
            // start exists.
            if (startingPoint != null)
            {
                selection.AddGraph(startingPoint);
                if (endPoint != null)
                    selection.AddGraph(endPoint);
            }
        }
        
        /// <summary>
        /// Indicate handled commands
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override bool Handles(CommandsAndStates command)
        {
            // Only the tool's own command, TOOL_DISTANCE, is accepted.
            return (command == handledCommand);
        }

        //-------------------------------------------------------------------
        //  Properties

        public bool ShowRoute
        {
            set
            {
                showRoute = value;
                Repaint();
            }
            get { return showRoute; }
        }
        public bool ShowLinear
        {
            set { 
                showLinear = value;
                Repaint();
            }
            get { return showLinear; }
        }

        //-------------------------------------------------------------------
        // Abstract members

        protected override CommandsAndStates handledCommand { get { return CommandsAndStates.TOOL_DISTANCE; } }
        // set/get the local context of the tool. Needed for correct undo and redo in toolset
        protected override object localContext
        {
            // Any value that is not a DeveloperGUI makes this cast throw.
            set { mainControl = (DeveloperGUI)value; }
            get { return mainControl; }
        }

        /// <summary>
        /// Catch close event of distance window and clear path from screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void distanceFrame_Closed(object sender, EventArgs e)
        {
            // After CloseWindow(true) has already nulled distanceGUI, this check stops the cleanup
            // from running twice.
            if (distanceGUI != null)
                CloseWindow(false);
        }
    }
}
