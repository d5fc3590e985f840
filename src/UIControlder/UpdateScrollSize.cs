/*
 * Sets a scroll content RectTransform's width or height from its active-child count and the cell
 * size and spacing of its layout group. Awake caches the GridLayoutGroup and RectTransform. Most
 * methods also fill these fields lazily, so they still work before Awake, as when called from the
 * context menu. Each method writes only one axis of sizeDelta and keeps the other.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace UIControlder
{
	public class UpdateScrollSize : MonoBehaviour
	{
		GridLayoutGroup _gridLayout;
		RectTransform _containerRectTransform;
		VerticalLayoutGroup verticalLayoutGroup;
		HorizontalLayoutGroup horizontalLayoutGroup;

		void Awake ()
		{
			_gridLayout = GetComponent<GridLayoutGroup> ();
			_containerRectTransform = transform.rectTransform ();
		}

		[ContextMenu ("Update Size Horizontal Layout")]
		public void UpdateSizeHorizontalLayout (bool isPlus1 = false)
		{
			if (_containerRectTransform == null) {
				_containerRectTransform = transform.rectTransform ();
			}
			if (_gridLayout == null) {
				_gridLayout = GetComponent<GridLayoutGroup> ();
			}
			var _spacing = _gridLayout.spacing.x;
			var _cellSize = _gridLayout.cellSize.x;
			// isPlus1 counts one extra child that is not active yet.
			var _childCount = _containerRectTransform.ActiveChildCount () + (isPlus1 ? 1 : 0);
			var _isPlusSpacing = _spacing > 0;

			var _constraintCount = _childCount;
			if (_gridLayout.constraint == GridLayoutGroup.Constraint.FixedRowCount) {
				// With a fixed row count, the number of columns is the quotient rounded up.
				// For 7 children in 2 rows this gives 4, and 6 children gives 3.
				_constraintCount = (int)Math.Ceiling ((float)_childCount / _gridLayout.constraintCount);
			}
			// Positive spacing adds a gap on both ends (n+1 gaps), while zero or negative spacing
			// uses n-1 gaps. For example, 4 columns of 100 with spacing 10 gives 400+50 = 450.
			float _scrollWidth = _cellSize * _constraintCount + (_constraintCount + (_isPlusSpacing ? 1 : -1)) * _spacing;
			_containerRectTransform.sizeDelta = new Vector2 (_scrollWidth, _containerRectTransform.sizeDelta.y);
		}

		/// <summary>
		/// _containerRectTransform is not filled lazily here, so Awake must have run first.
		/// </summary>
		public void UpdateContentSizeOfGrid (bool isVertical)
		{
			if (_gridLayout == null) {
				_gridLayout = GetComponent<GridLayoutGroup> ();
			}
			var _spacing = isVertical ? _gridLayout.spacing.y : _gridLayout.spacing.x;
			var _cellSize = isVertical ? _gridLayout.cellSize.y : _gridLayout.cellSize.x;
			var _childCount = _containerRectTransform.ActiveChildCount ();
			// The line count is rounded up, so 7 children with a constraint of 3 gives 3 lines.
			var _line = (int)Math.Ceiling (((float)_childCount) / ((float)_gridLayout.constraintCount));
			float _scrollSize = (_cellSize + _spacing) * _line;
			_containerRectTransform.sizeDelta = new Vector2 (isVertical ? _containerRectTransform.sizeDelta.x : _scrollSize, isVertical ? _scrollSize : _containerRectTransform.sizeDelta.y);
		}

		[ContextMenu ("Update Size Vertical Layout")]
		public void UpdateSizeVerticalLayout (bool plusLine = true, bool ignoreSpacing = false)
		{
			if (_gridLayout == null) {
				_gridLayout = GetComponent<GridLayoutGroup> ();
			}
			if (_containerRectTransform == null) {
				_containerRectTransform = this.transform.rectTransform ();
			}
			var _spacing = ignoreSpacing ? 0 : _gridLayout.spacing.y;
			var _cellSize = _gridLayout.cellSize.y;
			var _childCount = _containerRectTransform.ActiveChildCount ();
			// plusLine adds a spare line, so 7 children with a constraint of 3 gives 4 lines. With
			// cell 100 and spacing 10, the height is 110*4 = 440.
			var _line = (int)Math.Ceiling (((float)_childCount) / ((float)_gridLayout.constraintCount)) + (plusLine ? 1 : 0);
			float _scrollHeight = (_cellSize + _spacing) * _line;
			_containerRectTransform.sizeDelta = new Vector2 (_containerRectTransform.sizeDelta.x, _scrollHeight);
		}

		public void UpdateVerticleLayout (bool ignoreSpacing = false)
		{
			if (verticalLayoutGroup == null) {
				verticalLayoutGroup = GetComponent<VerticalLayoutGroup> ();
			}
			float _cellSize = 0;
			if (this.transform.childCount > 0) {
				// The first child's height stands for every row, and it is read even when that
				// child is inactive. With no children the height becomes 0.
				_cellSize = this.transform.GetChild (0).rectTransform ().rect.height;
			}
			var _spacing = ignoreSpacing ? 0 : verticalLayoutGroup.spacing;
			var _childCount = verticalLayoutGroup.transform.ActiveChildCount ();
			float _scrollHeight = (_cellSize + _spacing) * _childCount;
			if (_containerRectTransform == null) {
				_containerRectTransform = this.transform.rectTransform ();
			}
			_containerRectTransform.sizeDelta = new Vector2 (_containerRectTransform.sizeDelta.x, _scrollHeight);
		}

		/// <summary>
		/// Copies the first child's height and needs at least one child and a prior Awake.
		/// </summary>
		public void UpdateVerticalSizeBaseonChild ()
		{
			var _cellSize = this.transform.GetChild (0).rectTransform ().rect.height;
			_containerRectTransform.sizeDelta = new Vector2 (_containerRectTransform.sizeDelta.x, _cellSize);
		}

		public void UpdateHorizontalLayout ()
		{
			if (horizontalLayoutGroup == null) {
				horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup> ();
			}
			float _cellSize = horizontalLayoutGroup.transform.GetChild (0).rectTransform ().rect.width;
			var _spacing = horizontalLayoutGroup.spacing;
			var _childCount = horizontalLayoutGroup.transform.ActiveChildCount ();
			// Negative spacing is taken as positive, so 3 children of width 80 with spacing -10
			// gives 270. A child must exist for GetChild(0).
			float _width = (_cellSize + Mathf.Abs (_spacing)) * _childCount;
			if (_containerRectTransform == null) {
				_containerRectTransform = transform.rectTransform ();
			}
			_containerRectTransform.sizeDelta = new Vector2 (_width, _containerRectTransform.sizeDelta.y);
		}
	}
}
