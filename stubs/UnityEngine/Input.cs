// Stand-in for UnityEngine.Input, Touch and TouchScreenKeyboard: a headless player has no screen, mouse or
// keyboard; the host queues the player's touches frame by frame, presses keys and types into the open keyboard.
using System.Collections.Generic;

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
		static readonly Touch[] s_none = new Touch[0];
		static readonly Queue<Touch[]> s_queue = new Queue<Touch[]>();
		static readonly List<KeyCode> s_pressed = new List<KeyCode>();
		static readonly List<KeyCode> s_down = new List<KeyCode>();
		static Touch[] s_touches = s_none;
		static Vector3 s_mousePosition;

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

		// Touches drive the mouse as on a phone: it follows the first touch and stays where it was lifted.
		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_down.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began;
		}

		// The touches of the coming frames, one entry per frame, after those already queued.
		internal static void Queue(IEnumerable<Touch[]> frames)
		{
			foreach (Touch[] frame in frames) {
				s_queue.Enqueue(frame);
			}
		}

		internal static void Press(KeyCode key)
		{
			s_pressed.Add(key);
		}

		// At the start of a frame: its touches and the keys pressed since the last frame.
		internal static void NextFrame()
		{
			s_touches = s_queue.Count > 0 ? s_queue.Dequeue() : s_none;
			if (s_touches.Length > 0) {
				s_mousePosition = s_touches[0].position;
			}
			s_down.Clear();
			s_down.AddRange(s_pressed);
			s_pressed.Clear();
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0
	}

	// The keyboard opens with the given text and stays open until the player enters text (done) or it is
	// closed, which cancels the entry.
	public sealed class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_open;

		bool m_active;

		TouchScreenKeyboard(string text)
		{
			this.text = text;
			m_active = true;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			s_open = new TouchScreenKeyboard(text ?? "");
			return s_open;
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

		// The player's entry into the open keyboard, then done; false when none is open.
		internal static bool Type(string text)
		{
			if (s_open == null || !s_open.m_active) {
				return false;
			}
			s_open.text = text;
			s_open.done = true;
			s_open.m_active = false;
			return true;
		}
	}
}
