// Stands in for the Unity engine: the immediate-mode GUI text field and the device keyboard.
namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;

		// Returns the text plus what was typed since the last frame, a backspace ('\b') erasing the
		// last character, cut to maxLength; only the first field drawn in a frame takes the keys.
		public static string TextField(Rect position, string text, int maxLength) {
			text = text ?? string.Empty;
			if (!Engine.textFieldDrawn) {
				Engine.textFieldDrawn = true;
				foreach (char key in string.Concat(Engine.typed)) text = key == '\b' ? text.Substring(0, System.Math.Max(0, text.Length - 1)) : text + key;
				Engine.typed.Clear();
			}
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
	}

	public enum iPhoneKeyboardType { Default }

	public class iPhoneKeyboard {
		public string text;
		public bool done;

		// The keyboard takes the next typed line as its text and then reports done.
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type) {
			Engine.keyboard = new iPhoneKeyboard { text = text ?? string.Empty };
			return Engine.keyboard;
		}
	}
}
