// Stand-in for the game engine's UI, events and scene loading (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement, UnityEngine.EventSystems). Texts and images are kept, not drawn;
// a tap on a Button runs its onClick; scenes are built by what the host registered with Engine.
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
		public bool preserveAspect;
	}

	public class Button : Component {
		public readonly Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	/// <summary>Listeners run in the order they were added.</summary>
	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void RemoveAllListeners() {
			listeners.Clear();
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Loads at the end of the frame: the engine drops the current scene and builds this one.</summary>
		public static void LoadScene(string sceneName) {
			Engine.pendingScene = sceneName;
		}
	}
}

namespace UnityEngine.EventSystems {
}
