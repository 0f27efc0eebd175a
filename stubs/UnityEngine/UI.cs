/*
 * Stands in for the Unity engine: the UI components the scripts use. Text measures fixed-width
 * glyphs, ten units wide and twenty high, and wraps its words at its RectTransform's width.
 */
using System;

namespace UnityEngine.UI {

	public class Text : Behaviour {

		const float glyphWidth = 10f;
		const float lineHeight = 20f;

		public string text = string.Empty;

		public float preferredWidth {
			get {
				int longest = 0;
				foreach (string line in text.Split ('\n')) {
					longest = Math.Max (longest, line.Length);
				}
				return longest * glyphWidth;
			}
		}

		public float preferredHeight {
			get {
				RectTransform rt = GetComponent<RectTransform> ();
				float perLine = rt == null ? float.MaxValue : rt.rect.width / glyphWidth;
				int lines = 0;
				foreach (string line in text.Split ('\n')) {
					lines++;
					int used = -1;
					foreach (string word in line.Split (' ')) {
						if (used >= 0 && used + 1 + word.Length > perLine) {
							lines++;
							used = word.Length;
						} else {
							used += 1 + word.Length;
						}
					}
				}
				return lines * lineHeight;
			}
		}
	}

	public class Image : Behaviour {

		public Color color;
		public Sprite sprite;
	}

	public class CanvasGroup : Component {

		public float alpha = 1f;
	}
}
