// Stand-in for the Unity engine (not Unity's code): UI, event system, scene management and events.
namespace UnityEngine.Events {
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		protected virtual void Awake() { }
	}

	/// <summary>One event system; the host says whether the pointer is over UI and which object was clicked.</summary>
	public class EventSystem {
		public static EventSystem current { get; } = new EventSystem();
		public GameObject currentSelectedGameObject { get; private set; }
		public bool IsPointerOverGameObject() => Engine.pointerOverUI;
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}
}

namespace UnityEngine.UI {
	public class Graphic : EventSystems.UIBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
		public bool alignByGeometry;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	/// <summary>LoadScene takes effect at the end of the frame; sceneLoaded then builds the scene.</summary>
	public static class SceneManager {
		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
		internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
	}
}
