using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using SyvoLia.Baseclasses;


namespace PelviNor {
	public class SceneEvent {

		/// <summary>
		/// Action codes are indexes into name, so codes and name entries have to stay in the same
		/// order.
		/// </summary>
		public const int SECTION_ADDED = 0;
		public const int SECTION_REMOVED = 1;
		public const int SECTION_MODIFIED = 2;

		public const int OBJECT_ADDED = 3;
		public const int OBJECT_REMOVED = 4;
		public const int OBJECT_MODIFIED = 5;

		public const int CLEAR = 6;

		/// <summary>
		/// Display text for each action code, in code order.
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

		private int action;
		private SceneElement subject;
		private SceneGraph sender;

		public SceneEvent(int action) {
			this.action = action;
		}

		public SceneEvent(int action, SceneElement subject) {
			this.action = action;
			this.subject = subject;
		}

		public int ActionPerformed() {
			return action;
		}
		
		public SceneElement GetObject() {
			return subject;
		}

		/// <summary>
		/// Null until setSender is called; the constructors never set it.
		/// </summary>
		public SceneGraph GetSender() {
			return sender;
		}
		
		public void SetSender(SceneGraph sender) {
			this.sender = sender;
		}
	}
}
