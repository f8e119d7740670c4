// Stands in for the Unity engine: the immediate-mode GUI text field and the device keyboard.
namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;

		// Returns the text plus what was typed since the last frame, cut to maxLength; only the
		// first field drawn in a frame takes the keys.
		public static string TextField(Rect position, string text, int maxLength) {
			text = text ?? string.Empty;
			if (!Engine.textFieldDrawn) {
				Engine.textFieldDrawn = true;
				text += string.Concat(Engine.typed);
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
