/*
 * Implements the client side of the duplex contract by handing each server call to a delegate
 * supplied at construction. Queries run their delegate directly on the calling thread and fall
 * back to null or false when the delegate is missing. SetState is queued under LockObject and
 * replayed in arrival order on a worker thread. That thread is started on demand and exits when
 * the queue drains, so the server's call returns without waiting for the state change.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using log4net;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// Holds an activity type with its display name and colour. Show starts true, so a new filter
    /// displays its type until it is switched off.
    /// </summary>
    public class ActivityTypeFilterInfo
    {
        public SyvoLia.Baseclasses.ActivityTypeEnum Type;
        public string TypeName;
        public System.Drawing.Color ActivityColor;
        public bool Show = true;

        public ActivityTypeFilterInfo(SyvoLia.Baseclasses.ActivityTypeEnum type, string typeName, System.Drawing.Color color)
        {
            Type = type;
            TypeName = typeName;
            ActivityColor = color;
        }
    }

    public class SimulationManagerCallback : ISimulationManagerCallback
    {
        public delegate void SetStateDelegate(ClientStatusEnum newState, bool pauseAtNextReportInterval);
        /// <summary>
        /// The worker thread reads this field at each queued message, so replacing it affects
        /// messages not yet processed.
        /// </summary>
        public SetStateDelegate SetStateCallback;

        public delegate StartStateSettings GetCurrentSimulationStateDelegate();
        public GetCurrentSimulationStateDelegate GetCurrentSimulationStateCallback;

        public delegate void AnimationIntervalDelegate(double interval);
        AnimationIntervalDelegate AnimationIntervalCallback;
        public delegate bool IsSimulationPausedAtReportIntervalTimeDelegate(Guid modelID);
        IsSimulationPausedAtReportIntervalTimeDelegate IsSimulationPausedAtReportIntervalTimeallback;

        /// <summary>
        /// Null whenever no worker is draining the queue. AddMessage tests it and MessageThread
        /// clears it under the same lock, so only one thread processes messages at a time.
        /// </summary>
        Thread MessageThreadInstance;

        object LockObject = new object();
        static ILog Logger = LogManager.GetLogger(typeof(SimulationManagerCallback));
        /// <summary>
        /// One queued server call. Data holds the boxed ClientStatusEnum, and BoolData holds the
        /// pause-at-next-report flag.
        /// </summary>
        class MessageObject
        {
            public enum MessageTypeEnum
            {
                SetState
            };
            public MessageTypeEnum MessageType;
            public Object Data;
            public bool BoolData;

            public MessageObject(MessageTypeEnum messageType, Object data)
            {
                MessageType = messageType;
                Data = data;
            }
        }
        List<MessageObject> MessageList = new List<MessageObject>();



        public SimulationManagerCallback(SetStateDelegate callback, GetCurrentSimulationStateDelegate currentStateCallback,
                                         AnimationIntervalDelegate animationIntervalCallback, IsSimulationPausedAtReportIntervalTimeDelegate isSimulationPausedAtReportIntervalTimeCallback)
        {
            SetStateCallback = callback;
            GetCurrentSimulationStateCallback = currentStateCallback;
            AnimationIntervalCallback = animationIntervalCallback;
            IsSimulationPausedAtReportIntervalTimeallback = isSimulationPausedAtReportIntervalTimeCallback;
        }

        public void SetState(ClientStatusEnum newState, bool pauseAtNextReportInterval)
        {
            AddMessage(MessageObject.MessageTypeEnum.SetState, newState, pauseAtNextReportInterval);
        }

        public StartStateSettings GetCurrentSimulationState()
        {
            if (GetCurrentSimulationStateCallback != null)
            {
                return GetCurrentSimulationStateCallback();
            }
            else
            {
                return null;
            }
        }
        public void SetAnimationUpdateInterval(double interval)
        {
            if (AnimationIntervalCallback != null)
            {
                AnimationIntervalCallback(interval);
            }
        }




        /// <summary>
        /// Adding the message and starting a worker happen in one locked step. A message is
        /// therefore either seen by the running worker's next count check or triggers a new worker.
        /// </summary>
        void AddMessage(MessageObject.MessageTypeEnum messageType, Object data, bool boolData)
        {
            MessageObject mo;
            lock (LockObject)
            {
                mo = new MessageObject(messageType, data);
                mo.BoolData = boolData;
                MessageList.Add(mo);
                if (MessageThreadInstance == null)
                {
                    MessageThreadInstance = new Thread(MessageThread);
                    MessageThreadInstance.Start();
                }
            }
        }

        /// <summary>
        /// Takes the head of the queue, runs its callback outside the lock so other threads can
        /// keep queuing, then checks again. Example: with A and B queued, the first pass runs A and
        /// sees a count of 1, the second runs B and sees 0, and the worker clears its reference and
        /// exits.
        /// </summary>
        void MessageThread()
        {
            MessageObject mo = null;
            int count;
            do
            {
                lock (LockObject)
                {
                    count = MessageList.Count;
                    if (count > 0)
                    {
                        mo = MessageList[0];
                        MessageList.RemoveAt(0);
                        count--;
                    }
                }
                Logger.InfoFormat("Processing message {0} from server", mo.MessageType);
                switch (mo.MessageType)
                {
                    case MessageObject.MessageTypeEnum.SetState:
                        // Data was boxed from ClientStatusEnum in SetState, so it unboxes to that
                        // type.
                        ClientStatusEnum state = (ClientStatusEnum)mo.Data;
                        if (SetStateCallback != null)
                        {
                            SetStateCallback(state, mo.BoolData);
                        }
                        break;
                }
                // Calls may have arrived while the callback ran, so the count is read again.
                // Clearing MessageThreadInstance under this lock makes the next AddMessage start a
                // fresh thread.
                lock (LockObject)
                {
                    count = MessageList.Count;
                    if (count == 0)
                    {
                        MessageThreadInstance = null; //exit Thread
                    }
                }
            } while (count > 0);


        }

        /// <summary>
        /// Always reports true. The server counts a failure only when this call throws.
        /// </summary>
        public bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Reports not paused when no delegate was supplied.
        /// </summary>
        public bool IsSimulationPausedAtReportIntervalTime(Guid modelID)
        {
            if (IsSimulationPausedAtReportIntervalTimeallback != null)
            {
                return IsSimulationPausedAtReportIntervalTimeallback(modelID);
            }
            else
            {
                return false;
            }
        }


    }
}
