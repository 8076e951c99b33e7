using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;

using log4net;
using SyvoLia.Baseclasses;


namespace PelviNor
{
    /// <summary>
    /// This class is tightly integrated into the mining UI.  It handles visible view layouts 
    /// and visible features.
    /// </summary>
    [Serializable()]
    public class ViewCollection : ISerializable, IDisposable
    {
        /// <summary>
        /// Defines a friendly handle to indicate one viewport (single screen).
        /// </summary>
        public const int SingleView = 1;
        
        /// <summary>
        /// Defines a friendly handle to indicate four viewports.
        /// </summary>
        public const int QuadView = 4;

        /// <summary>
        /// The state defines how many viewports are being displayed.
        /// </summary>
        private ViewLayout state;

        /// <summary>
        /// The panel defines the area used by the window manager to display viewports.
        /// </summary>
        private Panel viewArea;

        /// <summary>
        /// A visual padding is applied to show borders around viewports.
        /// </summary>
        private int padding;

        /// <summary>
        /// The array of views currently being displayed/managed.
        /// </summary>
        private ViewPanel[] views;

        /// <summary>
        /// Listener for action events.
        /// </summary>
        private ActionListener eventHandler;

        /// <summary>
        /// When a window has been resized, the manager must resized the 
        /// viewports, thus requiring a panelManager action.
        /// </summary>
        private EventHandler panelManager;

        #region Constructors

        /// <summary>
        /// This method constructs a new view collection using a list of viewports.  This does
        /// not define the current layout nor the size of the window managing area.
        /// </summary>
        /// <param name="views">
        ///     The viewport manager controlling the visibility of all of the viewports.
        /// </param>
        public ViewCollection(ViewPanel[] views)
        {
            // A placeholder panel lets Close and Dispose run before SetViewArea supplies the real
            // one.
            this.viewArea = new Panel();
            this.SetViews(views);
        }

        /// <summary>
        /// Default constructor for serialized windows.
        /// </summary>
        /// <param name="info">
        ///     The saved information.
        /// </param>
        /// <param name="context">
        ///     The context the given information can be extracted from.
        /// </param>
        protected ViewCollection(SerializationInfo info, StreamingContext context)
        {
            // Version 1 stored the layout as a viewport count (1 or 4). Version 2 stores the
            // ViewLayout enum. Any other version is rejected.
            int version = info.GetInt32("vcVersion");
            switch (version)
            {
                case 1:
                    // Load in the old version from file
                    int tempState = info.GetInt32("vcState");
                    switch (tempState)
                    {
                        case 1:
                            this.state = ViewLayout.SingleView;
                            break;
                        case 4:
                            this.state = ViewLayout.QuadView;
                            break;
                        // An unknown count leaves state at the enum default.
                        default:
                            break;
                    }
                    // The views and the view area are not serialized, so SetViews and SetViewArea
                    // must be called before use.
                    this.padding = info.GetInt32("vcPadding");
                    break;
                case 2:
                    // Load in the current version from file
                    this.state = (ViewLayout)info.GetValue("vcState", typeof(ViewLayout));
                    this.padding = info.GetInt32("vcPadding");
                    break;
                default:
                    throw new Exception("Not supported version for view collection class!");
            }                
        }

        #endregion

        #region Interface ISerializable Members

        /// <summary>
        /// This method returns the object in a serialized form.
        /// </summary>
        /// <param name="info">
        ///     The class data that is will be serialized.
        /// </param>
        /// <param name="context">
        ///     The context the data will be serialized to.
        /// </param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The version key must change whenever the saved fields change, so that the
            // deserializing constructor can tell the formats apart.
            info.AddValue("vcVersion", 2);

            info.AddValue("vcState", this.state);
            info.AddValue("vcPadding", this.padding);            
        }

        #endregion

        #region Members
        
        /// <summary>
        /// This method manually disposes of the window manager and its associated viewports.
        /// </summary>
        public void Dispose()
        {
            Console.WriteLine("Disposing!");
            // Only the resize hook is removed; the viewports themselves are not disposed.
            viewArea.SizeChanged -= this.panelManager;            
        }

        /// <summary>
        /// Adjust the viewport scaling to account for the size of the model.
        /// </summary>
        /// <param name="graph">
        ///     The model to base the scaling on.
        /// </param>
        public void AdjustViewScale(SceneGraph graph)
        {
            // The scale is computed once from the first view and then applied to all views, so
            // every viewport shares the same model scaling.
            ModelView transferMatrix = this.views[0].Scale(graph, true);
            int length = this.views.Length;
            for (int i = 0; i < length; i++)
            {
                this.views[i].ResetTransMatrix();
                this.views[i].Scale(transferMatrix);
            }
        }

        /// <summary>
        /// Close the window manager.  This unregisters and clears out all viewports being
        /// managed.
        /// </summary>
        public void Close()
        {
            this.viewArea.SizeChanged -= this.panelManager;
            // The view panels stay in the views array, so SetDisplayMode can add them back later.
            this.viewArea.Controls.Clear();
        }

        /// <summary>
        /// The current layout of the viewports.
        /// </summary>
        /// <returns>
        ///     ViewLayout.SingleView: only one viewport is shown.
        ///     ViewLayout.QuadView: four viewports are displayed.
        /// </returns>
        public ViewLayout GetDisplayMode()
        {
            return state;
        }

        /// <summary>
        /// The action listener is notified about visibility changes of managed viewports.
        /// </summary>
        /// <returns>
        ///     The listener for changes to the managed viewports.
        /// </returns>
        public ActionListener GetListener()
        {
            return eventHandler;
        }

        /// <summary>
        /// All the available views to display.
        /// </summary>
        /// <returns>
        ///     All registered viewports.
        /// </returns>
        public ViewPanel[] GetViews()
        {
            return views;
        }

        public void Repaint(ViewPanel panel)
        {
            panel.Repaint();
        }

        public void RepaintAll()
        {
            // Only the panels currently shown get repainted; in single view that is just views[0].
            int length = viewArea.Controls.Count;
            for (int i = 0; i < length; i++)
            {
                Repaint((ViewPanel)viewArea.Controls[i]);
            }
        }

        public void SetBackground(Color colour)
        {
            int length = this.views.Length;
            for (int i = 0; i < length; i++)
            {
                this.views[i].BackColor = colour;
            }
        }

        /// <summary>
        /// This method shows a specified number of viewports.  Acceptable values
        /// are ViewCollection.SingleView, ViewCollection.TWOPANELS and ViewCollection.QuadView.
        /// </summary>
        /// <param name="mode">
        ///     The number of viewports to show.
        /// </param>
        public void SetDisplayMode(ViewLayout mode)
        {            
            switch (mode)
            {
                case ViewLayout.SingleView:
                    // Single view gets a wider border (3) than quad view (1), where the border is
                    // multiplied to form the gaps between panels.
                    padding = 3;
                    viewArea.Controls.Clear();
                    viewArea.Controls.Add(views[0]);
                    break;
                case ViewLayout.QuadView:
                    padding = 1;
                    viewArea.Controls.Clear();
                    // Quad layout places Controls[0..3], so views must hold at least four panels.
                    viewArea.Controls.AddRange(views);
                    break;
                case ViewLayout.TWOPANELS:
                    padding = 1;
                    viewArea.Controls.Clear();
                    viewArea.Controls.AddRange(new Control[] { views[0], views[1] });
                    break;
            }
            this.state = mode;
            // Lays out the panels straight away instead of waiting for the next SizeChanged.
            this.Resize(null, null);
        }

        /// <summary>
        /// Sets the display view to a single face.
        /// </summary>
        /// <param name="face">
        ///     The class containing the current projected 3D view.
        /// </param>
        public void SetDisplayMode(Projection face, bool fixedProjection)
        {
            // Only ONE view port can be displayed for the "Face" view.
            SetDisplayMode(ViewLayout.SingleView);
            ViewPanel[] viewPanels = GetViews();

            // set up THE first viewpanel.
            ViewPanel viewPanel = viewPanels[0];
            viewPanel.SetFixedProjection(face, fixedProjection);
        }
        
        /// <summary>
        /// This method assigns a scene graph to the managed viewports.
        /// </summary>
        /// <param name="graph">
        ///     The scene graph which will be applied to all the viewports.
        /// </param>
        public void SetGraph(SceneGraph graph)
        {
            int length = this.views.Length;
            for (int i = 0; i < length; i++)
            {
                this.views[i].DrawingModel = graph;
            }
        }

        public void SetListener(ActionListener eventHandler)
        {
            this.eventHandler = eventHandler;
        }

        public void SetMouseListener(bool activate)
        {
        }

        public void SetKeyListener(bool activate)
        {
        }

        /// <summary>
        /// This method sets the viewport manager area to a specific size.  This is used in
        /// window resizing events.
        /// </summary>
        /// <param name="viewArea">
        ///     The new viewport area size.
        /// </param>
        public void SetViewArea(Panel viewArea)
        {
            // Calling this again hooks up a new handler while the old one stays attached to the
            // previous panel, and Dispose removes only the latest one.
            panelManager = new EventHandler(this.Resize);
            viewArea.SizeChanged += panelManager;
            this.viewArea = viewArea;

            // Applies the stored layout, such as one restored from serialization, to the new
            // panel.
            SetDisplayMode(state);
        }

        /// <summary>
        /// This method assigns the viewport area to utilize a new field of viewports.
        /// </summary>
        /// <param name="views">
        ///     The list of viewports.
        /// </param>
        public void SetViews(ViewPanel[] views)
        {
            this.views = views;
        }

        public void ZoomAll()
        {
            ViewPanel view;
            int length = viewArea.Controls.Count;
            for (int i = 0; i < length; i++)
            {
                view = (ViewPanel)viewArea.Controls[i];
                view.ZoomTo(0.0f);
            }
        }

        public ViewGraphics ViewFeature(ViewFeatures itemID)
        {
            if (views != null && views.Length > 0)
            {
                // The first view serves as the reference for every feature query.
                return views[0].GetGraphics(itemID);
            }

            return null;
        }

        /// <summary>
        /// Update a view feature.  If the feature doesn't exist, a new feature will be created
        /// and registered.
        /// </summary>
        /// <param name="itemID">
        ///     The feature ID to set.
        /// </param>
        /// <param name="item">
        ///     The feature item associated with this view.
        /// </param>
        public bool ViewFeature(ViewFeatures itemID, ViewGraphics item)
        {
            if (views != null && views.Length > 0)
            {
                ViewGraphics[] graphics = views[0].GetGraphics();

                item.ID = itemID;
                int index = views[0].GetGraphicsIndex(itemID);
                if (index >= 0)
                {
                    // The change is made in the array returned by views[0]. Other views see it
                    // only if they share that same array.
                    graphics[index] = item;
                }
                else
                {
                    // This is an items that does not yet exist in this
                    // viewport, so add it to a copy of the feature set.
                    ViewGraphics[] graphics2 = new ViewGraphics[graphics.Length + 1];
                    for (int i = 0; i < graphics.Length; i++)
                        graphics2[i] = graphics[i];
                    graphics2[graphics.Length] = item;

                    ViewFeatureSet = graphics2;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// True if the viewport is showing the interior sections, otherwise
        /// false.
        /// </summary>
        /// <returns>
        ///     True if the interior sections are showing, otherwise false.
        /// </returns>
        public bool ShowSectionInterior
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].ShowSectionInterior;
                }

                return false;
            }

            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].ShowSectionInterior = value;
                    }
                }
            }
        }

        /// <summary>
        /// The amount of transparency to draw the viewports with.  Note that
        /// a value of 0 is completely opaque and a value of 1 is completely
        /// translucent.
        /// </summary>
        /// <returns>
        ///     The value of the opaque setting.
        /// </returns>
        public float Translucence
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].Translucence;
                }

                // 0.5 is the fallback value when there are no views to read from.
                return 0.5f;
            }

            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].Translucence = value;
                    }
                }
            }
        }

        /// <summary>
        /// True when using the state-based colours to show sections, otherwise colour reverts to
        /// texture based.
        /// </summary>
        /// <returns>
        ///     True if drawing sections based on colour, otherwise false.
        /// </returns>
        public bool DrawUsingSectionColour
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].DrawUsingSectionColour;
                }

                return false;
            }

            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].DrawUsingSectionColour = value;
                    }
                }
            }
        }

        /// <summary>
        /// True to show a colour scheme for the development status.
        /// </summary>
        /// <returns>
        ///     True  - the development states are being displayed with framelines.
        ///     False - the development states are hidden.
        /// </returns>
        public bool ShowSegmentStates
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].ShowSegmentStates;
                }

                return false;
            }

            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].ShowSegmentStates = value;
                    }
                }
            }
        }

        /// <summary>
        /// True to turn on texture drawing, false otherwise.
        /// </summary>
        public bool DrawUsingTexture
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].DrawUsingTexture;
                }

                return false;
            }

            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].DrawUsingTexture = value;
                    }
                }
            }
        }

        /// <summary>
        /// The graphics library used by all the viewports.
        /// </summary>
        public GraphicsLibrary EngineType3D
        {
            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].LibType = value;
                    }
                }
            }
        }

        #endregion

        #region Get/Set Members

        /// <summary>
        /// Return the origin from the modelview of the viewport.
        /// </summary>
        /// <returns>
        ///     The origin of the current modelview transformation matrix.
        /// </returns>
        public double[] ViewOrigin
        {
            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].GetViewOrigin();
                }

                // Null when there are no views; callers must check before indexing.
                return null;
            }
        }

        /// <summary>
        /// Returns the set of graphics that are being shown in the viewport.
        /// </summary>
        /// <returns>
        ///     Current set of view graphics.
        /// </returns>
        public ViewGraphics[] ViewFeatureSet
        {
            set
            {
                if (views != null)
                {
                    int length = views.Length;
                    for (int i = 0; i < length; i++)
                    {
                        views[i].SetGraphics(value);
                    }
                }
            }

            get
            {
                if (views != null && views.Length > 0)
                {
                    return views[0].GetGraphics();
                }

                return null;
            }
        }

        #endregion

        #region Private Members

        private void Resize(object sender, EventArgs e)
        {
            switch (state)
            {
                // When state matches no layout, nothing is resized, but a repaint still
                // happens.
                case ViewLayout.SingleView:
                    this.SetSingleViewSize(viewArea);
                    break;
                case ViewLayout.QuadView:
                    this.SetQuadViewSize(viewArea);
                    break;
                case ViewLayout.TWOPANELS:
                    this.SetTwoViewSize(viewArea);
                    break;
            }
            this.RepaintAll();
        }

        /// <summary>
        /// This method sets the only visible viewport to fit the windows manager's size.
        /// </summary>
        /// <param name="viewArea">
        ///     The window manager size.
        /// </param>
        private void SetSingleViewSize(Panel viewArea)
        {
            int width;
            Size clientSize;

            clientSize = viewArea.ClientSize;
            // The padding is removed from both sides. For example, an 800 px wide area with
            // padding 3 gives a 794 px view starting at x = 3.
            width = clientSize.Width - (2 * padding);

            int height = viewArea.ClientSize.Height - 2 * padding;

            // This needs at least one control in the view area.
            viewArea.Controls[0].SetBounds(padding, padding, width, height);
        }

        /// <summary>
        /// This method resizes the viewports to the window manager, using a quad view as the
        /// layout of viewports.
        /// </summary>
        /// <param name="viewArea">
        ///     The window manager size.
        /// </param>
        private void SetQuadViewSize(Panel viewArea)
        {
            int width, height;
            Size clientSize;

            clientSize = viewArea.ClientSize;
            // Each panel gets half the area minus 3 paddings. Panels start at 2p and at w+4p,
            // giving 2p outer margins and a 2p gap. For example, with an 800 px width and p = 1: w
            // = 397, x = 2 and 401, and the right edge is at 798.
            width = (clientSize.Width/2)-(3 * padding);
            height = (clientSize.Height/2)-(3 * padding);

            viewArea.Controls[0].SetBounds(2 * padding, 2 * padding, width, height);
            viewArea.Controls[1].SetBounds(width + (4 * padding), 2 * padding, width, height);
            viewArea.Controls[2].SetBounds(2 * padding, height + (4 * padding), width, height);
            viewArea.Controls[3].SetBounds(width + (4 * padding), height + (4 * padding), width, height);
        }

        /// <summary>
        /// This method resizes the two viewports side by side to the window manager, as the quad
        /// view places its top row at full height.
        /// </summary>
        /// <param name="viewArea">
        ///     The window manager size.
        /// </param>
        private void SetTwoViewSize(Panel viewArea)
        {
            int width = (viewArea.ClientSize.Width/2)-(3 * padding);
            int height = viewArea.ClientSize.Height-(4 * padding);

            viewArea.Controls[0].SetBounds(2 * padding, 2 * padding, width, height);
            viewArea.Controls[1].SetBounds(width + (4 * padding), 2 * padding, width, height);
        }

        #endregion
    }
}
