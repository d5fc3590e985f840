/*
 * Fills one name and value pair of Text fields for an attribute row. Each RefreshUi variant builds
 * a format string piece by piece, then formats the value text once. Some variants add rich-text
 * colour tags.
 */
using UnityEngine;
using UnityEngine.UI;
using Hero.Models;

namespace CommonComponents.UiControler
{
	public class TextAttributeUi : MonoBehaviour {
		[SerializeField]
		Text _textAttributeName;
		[SerializeField]
		Text _textAttributeValue;

		public TextAttributeUi(){}

		/// <summary>
		/// Gives "10(+5)" for value "10" and bonus "5". With the default empty bonus, "{0}{1}"
		/// prints only the value. A null bonus is not equal to string.Empty, so it prints "10(+)".
		/// </summary>
		public void RefreshUi (string name , string value, string bouns = "")
		{
			_textAttributeName.text = name;
			string _fm = "{0}";
			if(bouns != string.Empty)
			{
				_fm += "(+{1})";
			}
			else
			{
				_fm +="{1}";
			}
			_textAttributeValue.text = string.Format(_fm, value, bouns);
		}

		public void RefreshUi(string valueName, AttributeDisplayStruct mainAttribute, AttributeDisplayStruct bonusAttribute, AttributeDisplayStruct total = null)
		{
			_textAttributeName.text = valueName;
			var _fm = "<color=#ffffffff>{0}</color> ";
			// A bonus is shown only when its value string does not start with '0'; the MAX suffix
			// is added only when a total is given and marked max.
			if(bonusAttribute.value[0] != '0')
			{
				_fm += "<color=#00ff00ff>(+{1})</color>";
			}
			if(total != null && total.isMax)
			{
				_fm += "<b><color=#00ff00ff> (MAX)</color></b>";
			}
			// The unit is appended to each number, so "120" and "%" with bonus "15" and "%" give
			// "120% (+15%)".
			_textAttributeValue.text = string.Format(_fm, mainAttribute.value + mainAttribute.unit, bonusAttribute.value + bonusAttribute.unit);
		}
		public void RefreshUiForHeroLevelUp(string valueName, float oldValue, float newValue)
		{
			_textAttributeName.text = valueName;
			// "0.#" keeps at most one decimal: 12.34 shows 12.3 and 5 shows 5.
			var _fm = "<color=#ffffffff>{0:0.#}</color>  >>  <color=#00ff00ff>{1:0.#}</color>";
			_textAttributeValue.text = string.Format(_fm, oldValue, newValue);
		}
		public void RefreshAttributeHeroUprade(string valueName, float value)
		{
			_textAttributeName.text = valueName;
			// "0.00#" keeps two to three decimals: 1.5 shows 1.50 and 1.23456 shows 1.235.
			var _fm = "  <color=#ffffffff>{0:0.00#}</color>";
			_textAttributeValue.text = string.Format(_fm, value);
		}

		public void Clear()
		{
			_textAttributeName.text = string.Empty;
			_textAttributeValue.text = string.Empty;
		}
		public void Active()
		{
			this.gameObject.SetActive(true);
		}
		public void Deactive()
		{
			this.gameObject.SetActive(false);
		}
	}
}
