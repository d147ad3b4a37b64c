// Stand-in for the game engine's Input (namespace UnityEngine): keys come from the console, a line at a time
// ("a"/"left", "d"/"right", "w"/"up", "s"/"down", "space", "esc", "p", an empty line for Return; another line
// is read a character at a time), or from the host through Input.Press. A key read is down for the next frame.
// "tap <name or path>" touches the object of that name for the next frame (touchTarget), "tap" alone asks for a list.
// "type <text>" is the text typed in the next frame (typedText; "type" alone types an empty text).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Return,
		Escape,
		Space,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		A,
		D,
		P,
		S,
		W,
		Mouse0
	}

	public static class Input
	{
		static Queue<KeyCode> s_Queued = new Queue<KeyCode>();
		static Queue<string> s_Taps = new Queue<string>();
		static string s_Touch;
		static bool s_TouchRead;
		static Queue<string> s_Typing = new Queue<string>();
		static string s_Typed;
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Thread s_Reader;

		// True once standard input has ended.
		public static volatile bool endOfInput;

		// The object touched this frame, by name or path ("" asks what can be touched), or null. A touch waits for
		// the first frame in which something reads it (a touch typed before the UI is up is not lost).
		public static string touchTarget
		{
			get
			{
				Listen();
				s_TouchRead = true;
				return s_Touch;
			}
		}

		// The text typed this frame, or null.
		public static string typedText
		{
			get
			{
				Listen();
				return s_Typed;
			}
		}

		// Where the host says the pointer is.
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key)
		{
			Listen();
			return s_Down.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		// A key or button is released the frame after it went down.
		public static bool GetKeyUp(KeyCode key)
		{
			Listen();
			return s_Up.Contains(key);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		// Queues a key (the host's or a test's press); it is down in the next frame.
		public static void Press(KeyCode key)
		{
			lock (s_Queued)
				s_Queued.Enqueue(key);
		}

		// Called by the frame loop before any Update: the queued keys become this frame's keys, one of each kind.
		internal static void NewFrame()
		{
			HashSet<KeyCode> up = s_Up;
			s_Up = s_Down;
			s_Down = up;
			s_Down.Clear();
			lock (s_Queued)
			{
				if (s_Touch == null || s_TouchRead)
				{
					s_Touch = s_Taps.Count > 0 ? s_Taps.Dequeue() : null;
					s_TouchRead = false;
				}
				s_Typed = s_Typing.Count > 0 ? s_Typing.Dequeue() : null;
				for (int n = s_Queued.Count; n > 0; n--)
				{
					KeyCode k = s_Queued.Dequeue();
					if (!s_Down.Add(k))
						s_Queued.Enqueue(k);
				}
			}
		}

		static void Listen()
		{
			if (s_Reader != null)
				return;
			s_Reader = new Thread(Read);
			s_Reader.IsBackground = true;
			s_Reader.Start();
		}

		static void Read()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				Enter(line);
			endOfInput = true;
		}

		// A line as typed on the console (by the player, or a test's line): keys, a tap or a text.
		public static void Enter(string line)
		{
			KeyCode k = Key(line.Trim().ToLowerInvariant());
			if (line.Trim() == "tap" || line.StartsWith("tap "))
			{
				lock (s_Queued)
					s_Taps.Enqueue(line.Substring(3).Trim());
			}
			else if (line.Trim() == "type" || line.StartsWith("type "))
			{
				lock (s_Queued)
					s_Typing.Enqueue(line.Substring(4).Trim());
			}
			else if (k != KeyCode.None || line.Length == 0)
				Press(line.Length == 0 ? KeyCode.Return : k);
			else
			{
				foreach (char c in line.ToLowerInvariant())
				{
					k = Key(c.ToString());
					if (k != KeyCode.None)
						Press(k);
				}
			}
		}

		static KeyCode Key(string word)
		{
			switch (word)
			{
				case "a": case "left": return KeyCode.LeftArrow;
				case "d": case "right": return KeyCode.RightArrow;
				case "w": case "up": return KeyCode.UpArrow;
				case "s": case "down": return KeyCode.DownArrow;
				case " ": case "space": return KeyCode.Space;
				case "esc": return KeyCode.Escape;
				case "p": return KeyCode.P;
			}
			return KeyCode.None;
		}
	}
}
