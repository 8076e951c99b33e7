/*
 * Hosts sub-screens as docked document tabs and lets callers find, rename, close or show them by
 * model ID. Each document is a SubScreenContainerForm whose first child control is the
 * SubScreenBase, and lookups walk every pane's contents comparing ModelID. FormName is set by the
 * first sub-screen added and afterwards decides which sub-screens are accepted. When the active
 * document changes or the panel becomes visible, the active sub-screen is told to process pending
 * data, and FormChangedEvent reports document switches. Only Tabs mode is handled; Split mode
 * throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using MineSimulator.Forms;

namespace MineSimulator.DockControls
{
    public class SubScreenDockAreaControl : DockPanel
    {
        private IContainer components;

        public event FormChangedDelegate FormChangedEvent;

        public delegate void FormChangedDelegate(SubScreenBase form);

        public enum SubScreenDisplayModeEnum
        {
            Tabs,
            Split,
        }
        public SubScreenDisplayModeEnum SubScreenDisplayMode; 

        public SubScreenDockAreaControl()            
        {
            InitializeComponent();
        }

        public void AddSubScreen(SubScreenBase form, string formName)
        {
            // The first sub-screen added fixes FormName; after that, a sub-screen whose FormName
            // differs is skipped without any error, while one with the same FormName adds another
            // tab.
            if (String.IsNullOrEmpty(FormName) || FormName == form.FormName)
            {
                SubScreenContainerForm f;
                switch (SubScreenDisplayMode)
                {
                    case SubScreenDisplayModeEnum.Tabs:
                        f = new SubScreenContainerForm(form, formName);
                        break;
                    default:
                        // Split mode has no container and throws before anything is shown.
                        throw new Exception("Not implemented!");
                }
                f.Show(this, DockState.Document);
                // FormName is set only after Show succeeds, so a throwing mode leaves the gate
                // still open.
                FormName = form.FormName;
            }
        }

        public string FormName { get; private set; }  

        public void SetFormName(Guid modelID, string formName)
        {
            SubScreenContainerForm form;
            switch (SubScreenDisplayMode)
            {
                case SubScreenDisplayModeEnum.Tabs:
                    form= null;
                    foreach (DockPane pane in Panes)
                    {
                        foreach (IDockContent content in pane.Contents)
                        {
                            // Every docked content is cast to SubScreenContainerForm; any other
                            // content type would throw here.
                            form = (SubScreenContainerForm)content;
                            if (form.ModelID.Equals(modelID))
                            {
                                form.Text= formName;
                                // This break leaves only the inner loop, so the remaining panes
                                // are still scanned and a match in each of them is renamed.
                                break;
                            }
                        }
                    }
                    break;
                default:
                    throw new Exception("Not implemented!");
            }
        }


        public void CloseFormForModel(SimulationModelInfo modelInfo)
        {
            SubScreenContainerForm form;
            switch (SubScreenDisplayMode)
            {
                case SubScreenDisplayModeEnum.Tabs:
                    form = null;
                    foreach (DockPane pane in Panes)
                    {
                        foreach (IDockContent content in pane.Contents)
                        {
                            form = (SubScreenContainerForm)content;
                            if (form.ModelID.Equals(modelInfo.ModelData.ModelID))
                            {
                                // Closing removes the content from the pane while it is being
                                // enumerated, so the loop breaks out of that pane right away.
                                content.DockHandler.Close();
                                break;
                            }
                        }

                    }
                    break;
                default:
                    throw new Exception("Not implemented!");
            }
        }

        public void ShowModel(SimulationModelInfo modelInfo)
        {
            SubScreenContainerForm form;
            switch (SubScreenDisplayMode)
            {
                case SubScreenDisplayModeEnum.Tabs:
                    form = null;
                    foreach (DockPane pane in Panes)
                    {
                        foreach (IDockContent content in pane.Contents)
                        {
                            form = (SubScreenContainerForm)content;
                            if (form.ModelID.Equals(modelInfo.ModelData.ModelID))
                            {
                                // There is no break here, so every document with the model's ID in
                                // every pane is shown.
                                form.Show();
                            }
                        }

                    }
                    break;
                default:
                    throw new Exception("Not implemented!");
            }
        }


        public void KeyDownPressed(KeyEventArgs e)
        {
            SubScreenContainerForm form;
            switch (SubScreenDisplayMode)
            {
                case SubScreenDisplayModeEnum.Tabs:
                    form = null;

                    form = (SubScreenContainerForm)ActiveDocument;
                    if (form != null)
                        ((SubScreenBase)form.Controls[0]).KeyDownPressed(e);
                    break;
                default:
                    throw new Exception("Not implemented!");
            }
        }

        private void c1DockingTab1_Resize(object sender, EventArgs e)
        {

        }

        private void SubScreenDockAreaControl_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void SubScreenDockAreaControl_DockChanged(object sender, EventArgs e)
        {
            SubScreenDockAreaControl panel = (SubScreenDockAreaControl)sender;
            IDockContent activeDocument = panel.ActiveDocument;
        }

        private void SubScreenDockAreaControl_ActiveContentChanged(object sender, EventArgs e)
        {

        }
        public void GetFormProperties()
        {
        }

        private void SubScreenDockAreaControl_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // While hidden, switches are ignored; VisibleChanged later processes pending data for
            // whichever document is active, but without raising FormChangedEvent.
            if (Visible)
            {
                SubScreenContainerForm form = (SubScreenContainerForm)ActiveDocument;
                if (form != null)
                {
                    SubScreenBase activeContent = (SubScreenBase)form.Controls[0];
                    // Listeners are told before the sub-screen processes pending data, so they see
                    // it in its previous state.
                    if (FormChangedEvent != null)
                        FormChangedEvent(activeContent);
                    // make sure, that the control is initialized after state restore
                    activeContent.CheckAndProcessUnprocessedData();
                }
            }
        }

        private void SubScreenDockAreaControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                SubScreenContainerForm form = (SubScreenContainerForm)ActiveDocument;
                if (form != null)
                {
                    SubScreenBase activeContent = (SubScreenBase)form.Controls[0];
                    activeContent.CheckAndProcessUnprocessedData();
                }
            }
        }


        public object TabConfiguration
        {
            get
            {
                // Returns the panel itself as the configuration once any pane exists, and null
                // when empty; values assigned through the setter are discarded.
                if (Panes.Count > 0)
                    return this;
                else
                    return null;
            }
            set
            {
            }
        }

        private SubScreenContainerForm FindDockContent(Guid ModelID)
        {
            SubScreenContainerForm form;
            foreach (DockPane pane in Panes)
            {
                foreach (IDockContent content in pane.Contents)
                {
                    form = (SubScreenContainerForm)content;
                    // Returns the first document with a matching ID in pane order, or null when
                    // none matches.
                    if (form.ModelID.Equals(ModelID))
                        return (form);
                }
            }
            return null;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handlers wired here drive the visibility and active-document logic above, so
        /// removing one would stop sub-screens from processing pending data at that moment.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DocumentStyle = DocumentStyle.DockingWindow;
            this.Size = new Size(565, 324);
            this.ActiveContentChanged += new EventHandler(SubScreenDockAreaControl_ActiveContentChanged);
            this.VisibleChanged += new EventHandler(SubScreenDockAreaControl_VisibleChanged);
            this.DockChanged += new EventHandler(SubScreenDockAreaControl_DockChanged);
            this.ActiveDocumentChanged += new EventHandler(SubScreenDockAreaControl_ActiveDocumentChanged);
            this.DragEnter += new DragEventHandler(SubScreenDockAreaControl_DragEnter);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
