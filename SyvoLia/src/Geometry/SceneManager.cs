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
		/// Remove a listener from this scene manager: the chain's nodes that hold it are unlinked.
		/// </summary>
		public void RemoveSceneListener(SceneListener listener) {
			// A scene graph's chain ends at the scene graph itself.
			SceneManager node = this;
			while (node.manager is SceneManager && node.manager != this) {
				SceneManager next = (SceneManager)node.manager;
				if (next.event_listener == listener)
					node.manager = next.manager;
				else
					node = next;
			}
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
