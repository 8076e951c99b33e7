namespace PelviNor {
	/// <summary>
	/// Listeners form a chain: each add wraps the existing chain in a new node, so every listener
	/// is notified.
	/// </summary>
	public class SceneManager : SceneListener {
		protected SceneListener manager;
		private SceneListener event_listener;
		
		
		/// <summary>
		/// Construct a default scene manager.  This just knows how to react to
		/// scene events and pass it on to any other managers.
		/// </summary>
		protected SceneManager() {
		}
		
		/// <summary>
		/// Construct a scene manager that has been preceded by another scene
		/// manager.
		/// </summary>
		private SceneManager(SceneListener previous, SceneListener current) {
			manager = previous;
			event_listener = current;
		}
		
		
		/// <summary>
		/// Add a new listener to this scene manager.
		/// </summary>
		public void AddSceneListener(SceneListener listener) {
			// The new node nests the old chain, so earlier listeners are notified before later
			// ones.
			manager = new SceneManager(manager, listener);
		}
		
		/// <summary>
		/// Remove a listener from this scene manager.  Not supported; this
		/// has no effect.
		/// </summary>
		public void RemoveSceneListener(SceneListener listener) {
			
		}
		
		/// <summary>
		/// Notify that a scene action has been triggered.
		/// </summary>
		public virtual void Notify(SceneEvent action) {
			// The older chain is notified before this node's own listener.
			if (manager != null) {
				manager.Notify(action);
			}
			if (event_listener != null) {
				event_listener.Notify(action);
			}
		}
	}
}
