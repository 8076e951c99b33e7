using System;
using System.IO;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Core;
using SyvoLia.Baseclasses;
using PelviNor;

namespace Extensions
{
    /// <summary>
    /// Summary description for SimRecorder.
    /// </summary>
    public class SimRecorder : I3DEngine, IDisposable
    {
        protected Thread recordThread;
        protected StreamWriter sw;

        protected volatile bool recordIsOn;
        protected List<SimEvent> eventList;
        protected AutoResetEvent eventQueue;

        private SceneGraph sceneGraph;
        private ModelDataHolder modelData;
        private string modelName = "";
        protected string fn;
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="scene"></param>
        public SimRecorder(SceneGraph scene, ModelDataHolder modelData, string modelName)
        {
            this.sceneGraph = scene;
            this.modelData = modelData;
            this.modelName = modelName;
            
            eventList = new List<SimEvent>();

            recordIsOn = true;
            // Created signalled so the first WaitOne passes. The event is then used as a lock
            // around eventList, which both this caller's thread and the recording thread touch.
            eventQueue = new AutoResetEvent(true);
            recordThread = new Thread(new ThreadStart(Recording));
            recordThread.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
           
        }


        public void UpdateGraphics(List<SimEvent> events)
        {
            // Holds the eventList lock until Set. Every path that reads or clears the list must
            // also wait here first.
            eventQueue.WaitOne();
            for (int i = 0; i < events.Count; i++)
            {
                SimEvent curEvt = (SimEvent)events[i];
                // Only vehicle events are recorded. Every other event type is dropped.
                if (curEvt.EventType == SimEvent.EventTypeEnum.Vehicle)
                    eventList.Add(curEvt);
            }
            eventQueue.Set();
        }

        /// <summary>
        /// Moves or deletes the temporary file named by fn. fn is set on the recording thread, so
        /// this is meant to run after SimFinished.
        /// </summary>
        public void Save()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "rec";
            saveDialog.Filter = "MineSimulator record files (*.rec)|*.rec|All files (*.*)|*.*";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                if (System.IO.File.Exists(saveDialog.FileName))
                    System.IO.File.Delete(saveDialog.FileName);
                // File.Move throws when the destination exists, hence the delete just above.
                System.IO.File.Move(fn, saveDialog.FileName);
            }
            else
                System.IO.File.Delete(fn);
        }

        public void SimFinished(bool bSave)
        {
            // Ends the recording loop once the pending events are written, then waits for the
            // thread to finish.
            recordIsOn = false;
            recordThread.Join();
        }


        /// <summary>
        /// Runs on its own thread. It writes a header, then one list per batch of drained events,
        /// then the scene graph. Finally it seeks back to offset 0 and serializes the header again
        /// with the end values filled in. The file therefore always starts with a SimRecHeader.
        /// </summary>
        void Recording()
        {
            long counter = 0;
            SimRecHeader hdr = new SimRecHeader();
            hdr.Comment = modelName;
            List<SimEvent> events = new List<SimEvent>();
            fn = Path.GetTempFileName();  
            Stream stream = File.Open(fn, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, hdr);

            while (recordIsOn || eventList.Count > 0)
            {
                if (eventList.Count > 0) // if there are new events store them in the binary file
                {
                    eventQueue.WaitOne();
                    foreach (SimEvent se in eventList)
                    {
                        events.Add(se);
                    }
                    eventList.Clear();
                    eventQueue.Set();

                    // One serialized list per drained batch, so counter counts batches, not single
                    // events.
                    bf.Serialize(stream, events);
                    events.Clear();
                    counter++;
                }
            }
            // Runs before the scene graph is written to the stream.
            sceneGraph.ResetBeforeSave();
            bf.Serialize(stream, sceneGraph);
            //update header and write it to file again
            stream.Seek(0, SeekOrigin.Begin);
            // Start and end dates are only known when recording stops, which is why the header is
            // written a second time; a model without results (a run that ended in error gives none) leaves them unset.
            if (modelData.Results != null)
            {
                hdr.StartDate = modelData.Results.Settings.SimStartDate;
                hdr.EndDate = modelData.Results.Settings.SimEndDate;
            }
            hdr.EventCounter = counter;
            bf.Serialize(stream, hdr);
           
            stream.Close();
        }

    }
    /// <summary>
    /// Serialized first in every record file. EventCounter holds the number of event batches.
    /// </summary>
    [Serializable]
    public class SimRecHeader
    {
        public string Marker = "SIMREC";
        public int Version = 1;
        public DateTime StartDate;
        public DateTime EndDate;
        public long EventCounter;
        public string Comment;
    }
}
