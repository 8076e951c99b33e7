// Stand-in for the IMO scheduling server: the REST routes the IMOService plug-in calls, served
// by HttpListener on 127.0.0.1. State (equipment, production rules, requests and their tasks,
// precedences, non-availabilities, server time) comes only from the requests it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace IMOServer
{
    public class Equipment
    {
        public int Id;
        public string Name;
        public string Alias;
        public string Description;
    }

    /// <summary>
    /// One step of a production rule; Equipment names who may do it (empty: any).
    /// </summary>
    public class RuleStep
    {
        public string Name;
        public double Duration = 3600;
        public bool WithEquipment = true;
        public List<string> Equipment;
    }

    public class WorkTask
    {
        public static readonly string[] StatusNames = { "Created", "Scheduled", "Dispatched", "Running", "Paused", "Finished" };

        public int Id;
        public string Location;
        public string Name;
        public string OrderNumber;
        public DateTime EstimatedEnd;
        public DateTime ActualStart;
        public DateTime ActualEnd;
        public DateTime PlannedEnd;
        public DateTime PlannedStart;
        public uint SegmentRequirementId;
        public decimal PercentDone;
        /// <summary>0 Created, 10 Scheduled, 20 Dispatched, 30 Running, 40 Paused, 50 Finished.</summary>
        public int Status;
        public int EquipmentId;
        public string StatusDisplay { get { return StatusNames[Status / 10]; } set { } }
        [JsonIgnore] public RuleStep Step;

        [JsonIgnore]
        public DateTime ExpectedEnd
        {
            get { return EstimatedEnd > PlannedStart ? EstimatedEnd : PlannedEnd; }
        }
    }

    public class AvailabilityInfo
    {
        public uint Id;
        public int EntityTypeId;
        public int VersionId;
        public string Description;
        public int Type;
        public int Recurrence;
        public DateTime StartTime;
        public DateTime EndTime;
        public DateTime RepeatUntil;
        public object CustomProperties;
        /// <summary>Equipment or process segment (location) name the period belongs to.</summary>
        public string Owner;
    }

    public class AddInterruptionRequest
    {
        public int EstimatedDuration;
        public string Message;
        public string Reason;
        public uint SegmentRequirementId;
    }

    /// <summary>
    /// The server's state and its routes.
    /// </summary>
    public class Server
    {
        private HttpListener listener = new HttpListener();
        private object sync = new object();
        private List<Equipment> equipment = new List<Equipment>();
        private Dictionary<string, List<RuleStep>> rules = new Dictionary<string, List<RuleStep>>(StringComparer.OrdinalIgnoreCase);
        private List<string> requestOrder = new List<string>();
        private Dictionary<string, List<WorkTask>> requests = new Dictionary<string, List<WorkTask>>();
        private List<Tuple<string, string>> precedences = new List<Tuple<string, string>>();
        private List<AvailabilityInfo> availabilities = new List<AvailabilityInfo>();
        private Dictionary<string, int> requestCounters = new Dictionary<string, int>();
        private DateTime timeSet = DateTime.Now, timeSetAt = DateTime.Now;
        private int nextTaskId = 1;
        private uint nextSegmentId = 1, nextAvailabilityId = 1;

        public Server(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 80);
            if (args.Length > 1)
                server.SetEquipment(File.ReadAllText(args[1]));
            server.Start();
            Console.WriteLine("IMO server stand-in listening. Press Enter to stop.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private DateTime Now
        {
            get { return timeSet + (DateTime.Now - timeSetAt); }
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }

            int code = 200;
            string reply;
            try
            {
                string body = null;
                if (context.Request.HasEntityBody)
                    using (StreamReader sr = new StreamReader(context.Request.InputStream))
                        body = sr.ReadToEnd();
                lock (sync)
                    reply = Handle(context.Request, body);
                if (reply == null)
                {
                    code = 404;
                    reply = "\"Not found\"";
                }
            }
            catch (Exception e)
            {
                code = 500;
                reply = JsonConvert.SerializeObject(e.Message);
            }

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Answers one call; null means no such route or object. A POST without a body arrives as
        /// GET from the plug-in, so routes do not depend on the method except where a body is read.
        /// </summary>
        private string Handle(HttpListenerRequest request, string body)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string last = parts[parts.Length - 1];
            const string tasks = "/imo/api/operatorstation/tasks/";

            if (path == tasks + "enumerateequipment")
            {
                if (body != null)
                    SetEquipment(body);
                return Json(equipment);
            }
            if (path.StartsWith(tasks + "forequipmentandstatus/"))
            {
                int id = int.Parse(last);
                string[] status = request.QueryString.GetValues("status");
                return Json(AllTasks.Where(t => (id == -1 || (id == -2 ? !t.Step.WithEquipment : t.EquipmentId == id))
                    && (status == null || status.Contains(t.Status.ToString()))));
            }
            if (path.StartsWith(tasks + "forequipment/"))
                return Json(AllTasks.Where(t => t.EquipmentId == int.Parse(last) && t.Status >= 20 && t.Status < 50));
            if (path.StartsWith(tasks + "start/") || path.StartsWith(tasks + "direct/start/"))
            {
                WorkTask t = FindTask(uint.Parse(last));
                if (t == null)
                    return null;
                Equipment e = equipment.FirstOrDefault(o => o.Name == request.Headers["imo-equipment"]);
                if (e != null)
                    t.EquipmentId = e.Id;
                t.Status = 30;
                t.ActualStart = Now;
                return Json(t);
            }
            if (path.StartsWith(tasks + "direct/details/"))
                return Json(FindTask(uint.Parse(last)));
            if (path == tasks + "finish" || path == tasks + "direct/finish" || path == tasks + "updateprogress" || path == tasks + "pause" || path == tasks + "resume")
            {
                WorkTask sent = JsonConvert.DeserializeObject<WorkTask>(body);
                WorkTask t = FindTask(sent.SegmentRequirementId);
                if (t == null)
                    return null;
                t.EstimatedEnd = sent.EstimatedEnd;
                t.PercentDone = sent.PercentDone;
                if (last == "finish")
                {
                    t.Status = 50;
                    t.ActualStart = sent.ActualStart != DateTime.MinValue ? sent.ActualStart : t.ActualStart;
                    t.ActualEnd = sent.ActualEnd != DateTime.MinValue ? sent.ActualEnd : Now;
                    t.PercentDone = 1;
                }
                else if (last == "pause")
                    t.Status = 40;
                else if (last == "resume")
                    t.Status = 30;
                return Json(t);
            }
            if (path == "/imo/api/operatorstation/interruption/pause")
            {
                AddInterruptionRequest ir = JsonConvert.DeserializeObject<AddInterruptionRequest>(body);
                WorkTask t = FindTask(ir.SegmentRequirementId);
                if (t == null)
                    return null;
                t.Status = 40;
                t.EstimatedEnd = t.ExpectedEnd.AddMinutes(ir.EstimatedDuration);
                return Json(t);
            }
            if (path.StartsWith("/imo/api/testorchestrator/createrequest/"))
                return Json(CreateRequests(parts[parts.Length - 3], parts[parts.Length - 2], int.Parse(last)));
            if (path.StartsWith("/imo/api/testorchestrator/dispatchrequest/"))
            {
                List<WorkTask> list;
                if (!requests.TryGetValue(last, out list))
                    return null;
                foreach (WorkTask t in list.Where(o => o.Status < 20))
                    t.Status = 20;
                return Json(list);
            }
            if (path.StartsWith("/imo/api/testorchestrator/rule/"))
            {
                rules[last] = JsonConvert.DeserializeObject<List<RuleStep>>(body);
                return Json(rules[last]);
            }
            if (path == "/imo/api/operationsrequest/addprecedenceconstraint")
            {
                precedences.Add(Tuple.Create(request.QueryString["predecessorId"], request.QueryString["successorId"]));
                return Json(true);
            }
            if (path == "/imo/api/time/get")
                return Json(Now);
            if (path == "/imo/api/time/set")
            {
                timeSet = DateTime.Parse(request.QueryString["time"], System.Globalization.CultureInfo.InvariantCulture);
                timeSetAt = DateTime.Now;
                return Json(timeSet);
            }
            if (path == "/imo/api/scheduler/schedule")
                return Json(Schedule(int.Parse(request.QueryString["infeasibilityHandling"] ?? "0") % 2 == 1));
            if (path == "/km/api/capability/equipment" || path == "/km/api/processsegment")
            {
                string owner = request.QueryString["equipmentName"] ?? request.QueryString["procSegName"];
                if (body == null)
                    return Json(availabilities.Where(o => o.Owner == owner));
                AvailabilityInfo sent = JsonConvert.DeserializeObject<AvailabilityInfo>(body);
                AvailabilityInfo a = availabilities.FirstOrDefault(o => o.Id == sent.Id && sent.Id != 0);
                if (a == null)
                {
                    sent.Id = nextAvailabilityId++;
                    sent.Owner = owner;
                    availabilities.Add(sent);
                    return Json(sent);
                }
                a.StartTime = sent.StartTime;
                a.EndTime = sent.EndTime;
                a.Type = sent.Type;
                a.Description = sent.Description;
                return Json(a);
            }
            if (path.StartsWith("/km/api/capability/equipment/"))
                return availabilities.RemoveAll(o => o.Id == uint.Parse(last)) > 0 ? Json(true) : null;
            return null;
        }

        private static string Json(object o)
        {
            return o == null ? null : JsonConvert.SerializeObject(o);
        }

        private IEnumerable<WorkTask> AllTasks
        {
            get { return requestOrder.SelectMany(r => requests[r]); }
        }

        private WorkTask FindTask(uint segmentRequirementId)
        {
            return AllTasks.FirstOrDefault(t => t.SegmentRequirementId == segmentRequirementId);
        }

        public void SetEquipment(string json)
        {
            lock (sync)
            {
                equipment = JsonConvert.DeserializeObject<List<Equipment>>(json);
                for (int i = 0; i < equipment.Count; i++)
                    if (equipment[i].Id == 0)
                        equipment[i].Id = equipment.Max(o => o.Id) + 1;
            }
        }

        /// <summary>
        /// One request per round at the location, each with a task per step of the production
        /// rule (a rule nobody defined is one equipment step named as the rule); returns "$id$id...".
        /// </summary>
        private string CreateRequests(string location, string rule, int rounds)
        {
            List<RuleStep> steps;
            if (!rules.TryGetValue(rule, out steps))
                steps = new List<RuleStep> { new RuleStep { Name = rule } };
            int counter;
            requestCounters.TryGetValue(location, out counter);
            string ids = "";
            for (int r = 0; r < rounds; r++)
            {
                string id = string.Format("{0}.{1}", location, ++counter);
                requestOrder.Add(id);
                requests[id] = steps.Select(s => new WorkTask { Id = nextTaskId++, SegmentRequirementId = nextSegmentId++, Location = location, Name = s.Name, OrderNumber = id, Step = s }).ToList();
                if (r > 0)
                    precedences.Add(Tuple.Create(requestOrder[requestOrder.Count - 2], id));
                ids += "$" + id;
            }
            requestCounters[location] = counter;
            Schedule(false);
            return ids;
        }

        /// <summary>
        /// Plans every task not yet started from the server time on: steps of a request in order,
        /// one task at a time per location, after the requests it must follow, on the allowed
        /// equipment free first, around the periods equipment and locations are unavailable. Tasks
        /// left unplanned fail the cycle unless acceptUnscheduled (the optimizer's setting) allows them.
        /// </summary>
        public Dictionary<string, object> Schedule(bool acceptUnscheduled)
        {
            DateTime now = Now;
            Dictionary<int, DateTime> equipmentFree = equipment.ToDictionary(e => e.Id, e => now);
            Dictionary<string, DateTime> locationFree = new Dictionary<string, DateTime>();
            Dictionary<string, DateTime> requestEnd = new Dictionary<string, DateTime>();
            foreach (WorkTask t in AllTasks.Where(o => o.Status >= 30))
            {
                DateTime end = t.Status == 50 ? t.ActualEnd : t.ExpectedEnd;
                if (t.Status < 50 && equipmentFree.ContainsKey(t.EquipmentId) && equipmentFree[t.EquipmentId] < end)
                    equipmentFree[t.EquipmentId] = end;
                if (t.Status < 50)
                    locationFree[t.Location] = Max(Get(locationFree, t.Location, now), end);
            }

            List<string> open = new List<string>(requestOrder);
            List<string> failed = new List<string>();
            bool progress = true;
            while (open.Count > 0 && progress)
            {
                progress = false;
                foreach (string id in open.ToList())
                {
                    List<string> before = precedences.Where(p => p.Item2 == id).Select(p => p.Item1).ToList();
                    if (before.Any(b => open.Contains(b)))
                        continue;
                    DateTime earliest = before.Select(b => Get(requestEnd, b, now)).DefaultIfEmpty(now).Max();
                    foreach (WorkTask t in requests[id])
                    {
                        if (t.Status >= 30)
                        {
                            earliest = Max(earliest, t.Status == 50 ? t.ActualEnd : t.ExpectedEnd);
                            continue;
                        }
                        DateTime start = Max(Max(earliest, now), Get(locationFree, t.Location, now));
                        int chosen = 0;
                        if (t.Step.WithEquipment)
                        {
                            DateTime best = DateTime.MaxValue;
                            foreach (Equipment e in equipment.Where(o => t.Step.Equipment == null || t.Step.Equipment.Contains(o.Name)))
                            {
                                DateTime s = AfterUnavailable(e.Name, Max(start, equipmentFree[e.Id]), t.Step.Duration);
                                if (s < best)
                                {
                                    best = s;
                                    chosen = e.Id;
                                }
                            }
                            if (chosen == 0)
                            {
                                failed.Add(t.Name + " at " + t.Location);
                                continue;
                            }
                            start = best;
                        }
                        start = AfterUnavailable(t.Location, start, t.Step.Duration);
                        t.PlannedStart = start;
                        t.PlannedEnd = start.AddSeconds(t.Step.Duration);
                        t.EquipmentId = chosen;
                        if (t.Status == 0)
                            t.Status = 10;
                        if (chosen != 0)
                            equipmentFree[chosen] = t.PlannedEnd;
                        locationFree[t.Location] = t.PlannedEnd;
                        earliest = t.PlannedEnd;
                    }
                    requestEnd[id] = earliest;
                    open.Remove(id);
                    progress = true;
                }
            }
            failed.AddRange(open.Select(o => "request " + o + " (cyclic precedence)"));
            return new Dictionary<string, object> { { "Status", failed.Count == 0 || acceptUnscheduled ? 0 : 1 }, { "Message", string.Join(", ", failed) } };
        }

        private DateTime AfterUnavailable(string owner, DateTime start, double duration)
        {
            AvailabilityInfo a;
            while ((a = availabilities.FirstOrDefault(o => o.Owner == owner && o.Type != 0 && o.StartTime < start.AddSeconds(duration) && o.EndTime > start)) != null)
                start = a.EndTime;
            return start;
        }

        private static DateTime Get(Dictionary<string, DateTime> d, string key, DateTime fallback)
        {
            DateTime v;
            return d.TryGetValue(key, out v) ? v : fallback;
        }

        private static DateTime Max(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }
    }
}
