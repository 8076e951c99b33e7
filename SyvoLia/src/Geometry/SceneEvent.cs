/*
 * Describes a change in a scene graph: which kind of element it concerns, what happened to it, the
 * affected object and the graph that raised it. An event can be built from an older integer code,
 * which two parallel tables translate into a scope and type, or built directly from a scope and
 * type, in which case the integer code is derived back.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using SyvoLia.Baseclasses;


namespace PelviNor {
	public class SceneEvent {

		public const int SECTION_ADDED = 0;
		public const int SECTION_REMOVED = 1;
		public const int SECTION_MODIFIED = 2;

		public const int OBJECT_ADDED = 3;
		public const int OBJECT_REMOVED = 4;
		public const int OBJECT_MODIFIED = 5;

		public const int CLEAR = 6;

		/// <summary>
		/// Display names indexed by the integer codes 0 to 6.
		/// </summary>
		public static string[] name =
			{	"Section added",
				"Section removed",
				"Section modified",
				"Object added",
				"Object removed",
				"Object modified",
				"Clear all elements"
			};

		/// <summary>
		/// The kind of element an event is about.
		/// </summary>
		public enum EventSet { SECTION, OBJECT, VEHICLE, MAINGRAPH, DIRTY, StaticImage, Selection, BlockModels }

		/// <summary>
		/// What happened to the element.
		/// </summary>
		public enum EventType { ADD, DELETE, MODIFY, CLEAR, Validate }

		/// <summary>
		/// Parallel lookup tables indexed by the integer codes; an index outside 0 to 6 throws in
		/// the int constructor.
		/// </summary>
		private static readonly EventSet[] codeSet = { EventSet.SECTION, EventSet.SECTION, EventSet.SECTION, EventSet.OBJECT, EventSet.OBJECT, EventSet.OBJECT, EventSet.MAINGRAPH };
		private static readonly EventType[] codeType = { EventType.ADD, EventType.DELETE, EventType.MODIFY, EventType.ADD, EventType.DELETE, EventType.MODIFY, EventType.CLEAR };

		private int action;
		private object subject;
		private SceneGraph sender;

		public SceneEvent(int action, SceneElement subject) : this(codeSet[action], codeType[action], subject) {
		}

		public SceneEvent(EventType type) : this(EventSet.MAINGRAPH, type, null) {
		}

		public SceneEvent(EventSet scope, EventType type, object subject) {
			SubjectScope = scope;
			ActionPerformed = type;
			this.subject = subject;
			// Example: OBJECT with DELETE gives 3 + 1 = 4, OBJECT_REMOVED; VEHICLE shares the
			// object codes.
			int first = scope == EventSet.SECTION ? SECTION_ADDED : scope == EventSet.OBJECT || scope == EventSet.VEHICLE ? OBJECT_ADDED : -1;
			int step = type == EventType.ADD ? 0 : type == EventType.DELETE ? 1 : type == EventType.MODIFY ? 2 : -1;
			// CLEAR maps to 6 for any scope; combinations with no code, such as MAINGRAPH with ADD
			// or any Validate, get -1.
			action = type == EventType.CLEAR ? CLEAR : first < 0 || step < 0 ? -1 : first + step;
		}

		public EventSet SubjectScope { get; private set; }

		public EventType ActionPerformed { get; private set; }

		/// <summary>
		/// The old action code (SECTION_ADDED ... CLEAR), or -1 when the event has none.
		/// </summary>
		internal int Code { get { return action; } }

		public object Subject { get { return subject; } }

		public SceneGraph Sender { get { return sender; } }

		public SceneElement GetObject() {
			return subject as SceneElement;
		}

		public SceneGraph GetSender() {
			return sender;
		}
		
		/// <summary>
		/// The sender stays null until set here; no constructor assigns it.
		/// </summary>
		public void SetSender(SceneGraph sender) {
			this.sender = sender;
		}
	}
}
