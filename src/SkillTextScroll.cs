/*
 * Binds three Text components for a skill's attribute, current-level and next-level lines, and
 * resizes this object's height to fit the attribute text. Awake looks up the Text components on
 * the serialized objects and stores them in the backing fields. The public properties can replace
 * those references afterwards. ClearText and UpdateHeight both work through those references, so
 * they need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTextScroll : MonoBehaviour {

		[SerializeField]
		GameObject goTextAttribute;
		[SerializeField]
		GameObject goTextCurrentLevel;
		[SerializeField]
		GameObject goTextNextLevel;
		Text _textAttribute;
		Text _textCurrentLevel;
		Text _textNextLevel;

		public Text TextAttribute {
				get {
						return _textAttribute;
				}
				set {
						_textAttribute = value;
				}
		}

		public Text TextCurrentLevel {
				get {
						return _textCurrentLevel;
				}
				set {
						_textCurrentLevel = value;
				}
		}

		public Text TextNextLevel {
				get {
						return _textNextLevel;
				}
				set {
						_textNextLevel = value;
				}
		}

		/// <summary>
		/// Empties all three labels but leaves their sizes alone, so call UpdateHeight afterwards
		/// if the layout should shrink.
		/// </summary>
		public void ClearText ()
		{
				_textAttribute.text = string.Empty;
				_textCurrentLevel.text = string.Empty;
				_textNextLevel.text = string.Empty;
		}

		void Awake ()
		{
				_textAttribute = goTextAttribute.GetComponent<Text> ();
				_textCurrentLevel = goTextCurrentLevel.GetComponent<Text> ();
				_textNextLevel = goTextNextLevel.GetComponent<Text> ();
		}

		/// <summary>
		/// Only the attribute text is measured: the height is line count times font size, with a
		/// floor of 100. For example, 3 lines at size 30 gives 90, raised to 100, and 5 lines gives
		/// 150. The width is kept.
		/// </summary>
		public void UpdateHeight ()
		{
				var _readText = _textAttribute.text;
				string[] _lines = _readText.Split ('\n');
				int _lineCount = _lines.Length;
				int _fontSize = _textAttribute.fontSize;
				float _textHeight = _fontSize * _lineCount;
				Debug.Log ("_lineCount " + _lineCount);
				Debug.Log ("_fontSize " + _fontSize);
				if (_textHeight < 100) {
						_textHeight = 100;
				}
				transform.rectTransform().sizeDelta = new Vector2 (transform.rectTransform().sizeDelta.x, _textHeight);
		}
}
