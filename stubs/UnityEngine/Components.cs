// Stand-in for the Unity engine (not Unity's code): the components, assets and services that src/ calls.
using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>A trigger box of the given size, centred on the object's position.</summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Rigidbody2D : Component {
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void MovePosition(Vector2 position) => this.position = position;
	}

	public class Animator : Component { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Orthographic camera: orthographicSize is half the view's height.</summary>
	public class Camera : Component {
		public float orthographicSize = 5;
		/// <summary>
		/// Fixed at 4:3 here, while Unity's camera takes the screen's aspect, about 1.78 for the
		/// 1366x768 set below.
		/// </summary>
		public float aspect = 4f / 3f;

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
	}

	/// <summary>Its time advances by the frame step while it plays; Stop rewinds it.</summary>
	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() => isPlaying = true;

		public void Stop() {
			isPlaying = false;
			time = 0;
		}
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class TextAsset : Object {
		public byte[] bytes { get; internal set; }
	}

	public static class Resources {
		/// <summary>The bytes of Resources/path.* beside the program, as a TextAsset.</summary>
		public static Object Load(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
		}
	}

	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WebGLPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		/// <summary>
		/// Ends the run even while platform is WindowsEditor, where Unity ignores Quit.
		/// </summary>
		public static void Quit() => Engine.quit = true;
		public static void OpenURL(string url) => Engine.openedUrl = url;
		public static void ExternalEval(string script) => Engine.evaluated = script;
	}

	public static class Screen {
		public static int width { get; private set; } = 1366;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum CursorMode { Auto }

	public static class Cursor {
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Engine.cursor = texture;
	}

	public enum KeyCode { Space, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
		public static bool GetKey(KeyCode key) => Engine.keysHeld.Contains(key) || Engine.keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static float GetAxisRaw(string axisName) => Engine.axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}
