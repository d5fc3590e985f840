/*
 * Holds a serialized list of player-resource costs for one upgrade; SetData stores the given list
 * reference itself, and UpgradeCostList returns that same reference.
 */
using Scene_Main_Menu.Special_Shop.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Hero.Data
{
	[Serializable]
	public class UpgradeData
	{
		[SerializeField]
		private List<PlayerResourceWithValue> upgradeCostList;

		public UpgradeData()
		{
		}

		public void SetData(List<PlayerResourceWithValue> data)
		{
			upgradeCostList = data;
		}

		public List<PlayerResourceWithValue> UpgradeCostList
		{
			get
			{
				return upgradeCostList;
			}
		}
	}
}
