/*
 * Runs optimizer scheduling requests on a background worker thread over a WCF duplex net.tcp
 * channel. The constructor starts the thread, which sleeps on mre until Schedule sets it and then
 * blocks on waitUntilScheduled. For each request the worker connects with a fresh client ID, asks
 * for one scheduling cycle, waits for the LoopCompleted callback while pinging, disconnects and
 * sets waitUntilScheduled. Results come back through the static fields of
 * OptimizerWcfServiceCallback and through ErrorMessage, which Schedule reads only after that
 * signal. StopProcessing sets quit and every event, so the thread leaves its loop and a blocked
 * Schedule caller returns.
 */
using System;
using System.ServiceModel;
using System.Threading;
using static IMOService.WorkManagement;
using IMOService.HeadlessOptimizerWs;

namespace IMOService
{
    public class OptimizerClient
    {
        private ManualResetEvent mre = new ManualResetEvent(false);
        private ManualResetEvent waitForCallback = new ManualResetEvent(false);
        private ManualResetEvent waitUntilScheduled = new ManualResetEvent(false);
        private string ErrorMessage;
        private ICommunicationObject Communication;
        private bool quit;
        private string BaseAddress;
        private bool UseAuthentication;
        private string UserName;
        private string Password;

        #region Public methods

        /// <summary>
        /// Starts the worker thread at once, so the endpoint fields must be assigned before
        /// StartProcessing runs.
        /// </summary>
        public OptimizerClient(string baseAddress, bool useAuthentication, string username, string password)
        {
            BaseAddress = baseAddress;
            UseAuthentication = useAuthentication;
            UserName = username;
            Password = password;
            StartProcessing();
        }

        /// <summary>
        /// Setting all three events frees the worker from any wait and frees a blocked Schedule
        /// caller. The worker then sees quit and exits, though a cycle already running continues
        /// until its loop ends.
        /// </summary>
        public void StopProcessing()
        {
            quit = true;
            mre.Set();
            waitForCallback.Set();
            waitUntilScheduled.Set();
        }

        /// <summary>
        /// Returns ScheduleComplete from the last cycle. It is false, with an error, if the service
        /// reported a status other than Success. With no status at all, error is the captured
        /// exception message, or a timeout message when no exception was caught.
        /// </summary>
        public bool Schedule(out string error)
        {
            error = null;

            // Reset before waking the worker, so a signal left from an earlier cycle cannot
            // release this call too early.
            waitUntilScheduled.Reset();
            mre.Set();
            waitUntilScheduled.WaitOne();

            bool complete = OptimizerWcfServiceCallback.ScheduleComplete;
            if (OptimizerWcfServiceCallback.LastStatus != null)
            {
                SchedulingResult status = OptimizerWcfServiceCallback.LastStatus.Status;
                if (status != SchedulingResult.Success)
                {
                    error = string.Format("{0}: {1}", OptimizerWcfServiceCallback.LastStatus.Status, OptimizerWcfServiceCallback.LastStatus.Message);
                    complete = false;
                }
            }
            else if (ErrorMessage == null)
            {
                error = "Timeout occured for optimize schedule call!";
            }
            else
            {
                error = ErrorMessage;
            }
            return complete;
        }

        #endregion

        #region Private methods

        private void StartProcessing()
        {
            // Runs in the foreground, so the process stays alive until StopProcessing lets the
            // loop end.
            Thread thread = new Thread(new ThreadStart(ProcessThread));
            thread.Start();
        }

        private void ProcessThread()
        {
            // In milliseconds: a cycle may wait 240 s in 10 s steps, so at most 24 waits and 23
            // pings, since no ping follows the last wait.
            const int timeout = 240000;
            const int checkInterval = 10000;

            Guid Uid = Guid.Empty;

            OptimizerWcfServiceCallback callbackHandler = new OptimizerWcfServiceCallback(ScheduleDoneCallback);

            string address = string.Format("net.tcp://{0}:8730/Dravevio.Imo.Client.HeadlessOptimizer/OptimizerService", BaseAddress);
            NetTcpBinding nbBinding = new NetTcpBinding();
            EndpointAddress endPointAddress = new EndpointAddress(address);

            while (!quit)
            {
                // Each pass handles one request. Reset follows the quit check, so a stop signal is
                // never cleared.
                mre.WaitOne();
                if (!quit)
                {
                    mre.Reset();

                    // Clears results from the previous cycle so that Schedule cannot report stale
                    // status.
                    OptimizerWcfServiceCallback.ScheduleComplete = false;
                    OptimizerWcfServiceCallback.LastStatus = null;
                    ErrorMessage = null;

                    int maxTimeout;

                    InstanceContext instanceContext = new InstanceContext(callbackHandler);
                    DuplexChannelFactory<IOptimizerWcfService> inputProcessingServiceFactory =
                                        new DuplexChannelFactory<IOptimizerWcfService>(instanceContext, nbBinding, endPointAddress);

                    // Uses Windows credentials with domain "." and the constructor's user name and
                    // password.
                    if (IMOSettings.Default.AuthenticationRequired)
                    {
                        string userName = UserName;
                        string passWord = Password;
                        inputProcessingServiceFactory.Credentials.Windows.ClientCredential.Domain = ".";
                        inputProcessingServiceFactory.Credentials.Windows.ClientCredential.UserName = userName;
                        inputProcessingServiceFactory.Credentials.Windows.ClientCredential.Password = passWord;
                    }

                    // Up to three tries. A refused Connect waits 30 s before the next try, and a
                    // non-Success status retries at once. Success, or no status at all, ends the
                    // loop.
                    int attempts = 3;
                    try
                    {
                        // Inside the try: under Mono the channel connects as it is created, and a service
                        // that is not running refuses it here.
                        IOptimizerWcfService inputProcessingServiceChannel = inputProcessingServiceFactory.CreateChannel();

                        Communication = (ICommunicationObject)inputProcessingServiceChannel;
                        // Closed reopens the channel through Communication_Closed, so that handler
                        // is removed before the deliberate Close below.
                        Communication.Faulted += new EventHandler(Communication_Faulted);
                        Communication.Closed += new EventHandler(Communication_Closed);
                        attempts = 3;
                        maxTimeout = timeout;
                        Uid = Guid.NewGuid();
                        Logger.InfoFormat("Calling optimise schedule. Client ID {0}", Uid);
                        Communication.Open();
                        while (attempts > 0)
                        {
                            if (inputProcessingServiceChannel.Connect(Uid))
                            {
                                OptimizerWcfServiceCallback.ScheduleComplete = false;
                                OptimizerWcfServiceCallback.LastStatus = null;
                                maxTimeout = timeout;
                                inputProcessingServiceChannel.RunIndipendentSchedulingCycle();
                                // ScheduleDoneCallback sets waitForCallback, which ends the
                                // current wait early. The loop still exits only on
                                // ScheduleComplete or when the time runs out.
                                while (maxTimeout > 0 && !OptimizerWcfServiceCallback.ScheduleComplete)
                                {
                                    waitForCallback.WaitOne(checkInterval);
                                    waitForCallback.Reset();
                                    maxTimeout -= checkInterval;
                                    if (maxTimeout > 0 && !OptimizerWcfServiceCallback.ScheduleComplete)
                                    {
                                        inputProcessingServiceChannel.Ping(Uid);
                                    }
                                }
                                inputProcessingServiceChannel.Disconnect(Uid);
                                if (OptimizerWcfServiceCallback.LastStatus != null && OptimizerWcfServiceCallback.LastStatus.Status != SchedulingResult.Success)
                                {
                                    attempts--;
                                    Logger.WarnFormat("OptimizeScheduler status {0}. Error message: {1}", OptimizerWcfServiceCallback.LastStatus.Status, OptimizerWcfServiceCallback.LastStatus.Message);
                                }
                                else
                                {
                                    attempts = 0;
                                }
                            }
                            else
                            {
                                attempts--;
                                Thread.Sleep(30000);  // 30 secs
                            }
                        }
                        Communication.Closed -= new EventHandler(Communication_Closed);
                        // Mono's duplex client waits out the whole close timeout (1 min by default) on Close
                        // even after the service ended the session, which has nothing left to send by then.
                        Communication.Close(TimeSpan.FromSeconds(2));
                        Logger.InfoFormat("Optimise schedule complete. Status {0}", OptimizerWcfServiceCallback.ScheduleComplete ? "Ok" : "failed");
                    }
                    catch (Exception ex)
                    {
                        // An exception after the callback reported completion, such as one from
                        // Close, is not treated as a failure.
                        if (!OptimizerWcfServiceCallback.ScheduleComplete)
                        {
                            Logger.ErrorFormat("Optimise schedule error: {0}", ex.Message);
                            ErrorMessage = ex.Message;
                        }
                    }
                    // Null when CreateChannel threw, because Communication had not been assigned
                    // yet.
                    if (Communication != null)
                    {
                        Communication.Faulted -= new EventHandler(Communication_Faulted);
                        Communication.Closed -= new EventHandler(Communication_Closed);
                    }
                    Communication = null;
                    // Releases the Schedule caller only after ErrorMessage and the callback state
                    // are final.
                    waitUntilScheduled.Set();
                    // Uid persists across passes and is set once a channel has been created.
                    if (Uid != Guid.Empty)
                    {
                        Logger.InfoFormat("Client {0} closed", Uid);
                    }
                }
            }
        }

        private void Communication_Faulted(Object sender, EventArgs e)
        {
            Logger.Error("Communication failed");
        }

        /// <summary>
        /// Tries to reopen the channel when it closes unexpectedly and ignores any failure to do
        /// so.
        /// </summary>
        private void Communication_Closed(Object sender, EventArgs e)
        {
            try
            {
                Communication.Open();
            }
            catch (Exception)
            {
            }
        }

        private void ScheduleDoneCallback()
        {
            waitForCallback.Set();
        }

        #endregion
    }
}
