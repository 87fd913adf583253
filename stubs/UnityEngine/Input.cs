// Stand-in for UnityEngine.Input, Touch and TouchScreenKeyboard: a headless player has no screen to touch,
// no mouse and no keyboard; the player's taps arrive as messages from the host instead.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		static readonly Touch[] s_touches = new Touch[0];

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	// The keyboard opens with the given text and stays open until it is closed; closing it cancels the entry.
	public sealed class TouchScreenKeyboard
	{
		bool m_active;

		TouchScreenKeyboard(string text)
		{
			this.text = text;
			m_active = true;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard(text ?? "");
		}

		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public bool active
		{
			get { return m_active; }
			set {
				if (m_active && !value) {
					done = true;
					wasCanceled = true;
				}
				m_active = value;
			}
		}
	}
}
