/*
 * Resizes a Text's height to fit its content. Setting Content writes the text and resizes at once.
 * UpdateSize estimates the height as font size times the line count plus two, with a floor of
 * DEFAULT_HEIGHT.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommonComponents.UiControler
{
	public class VerticalScrollTextAutoResize : MonoBehaviour
	{
		Text _textContent;
		RectTransform _transformContent;

		RectTransform TrasformScrollView;

		string _strContent;
		public string Content
		{
			get { return _strContent; }
			set
			{
				_strContent = value;
				_textContent.text = _strContent;
				UpdateSize();
			}
		}
		void Awake()
		{
			_textContent = GetComponent<Text>();
			_transformContent = transform.rectTransform();
			TrasformScrollView = GetComponent<RectTransform>();
		}

		int DEFAULT_HEIGHT = 50;
		[ContextMenu("UpdateSize")]
		public void UpdateSize()
		{
			// Content must have been set first, because _strContent starts as null.
			var _strLine = _strContent.Split('\n');
			// Two extra lines of padding: 3 lines at size 20 gives 5*20 = 100, while 1 line at
			// size 10 gives 30, raised to 50.
			var _lineCount = _strLine.Length + 2;
			var _fontSize = _textContent.fontSize;
			var _textHeight = _fontSize * _lineCount;
			if (_textHeight < DEFAULT_HEIGHT)
			{
				_textHeight = DEFAULT_HEIGHT;
			}
			_transformContent.sizeDelta = new Vector2(_transformContent.sizeDelta.x, _textHeight);
		}
	}
}
