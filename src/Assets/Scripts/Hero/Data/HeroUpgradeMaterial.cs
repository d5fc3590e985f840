/*
 * Extends UpgradeData's resource cost list with one serialized hero-fragment item-and-value pair,
 * readable and writable through HeroFragmentValue.
 */
using Scene_Main_Menu.Special_Shop.Data;
using System;
using UnityEngine;

namespace Assets.Scripts.Hero.Data
{
	[Serializable]
	public class HeroUpgradeMaterial : UpgradeData
	{
		[SerializeField]
		private ItemIdWithvalue heroFragmentValue;

		public ItemIdWithvalue HeroFragmentValue
		{
			get
			{
				return heroFragmentValue;
			}
            set
			{
				heroFragmentValue = value;
			}
		}
	}
}
