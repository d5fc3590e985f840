/*
 * A ScriptableObject asset holding hero visuals: sprites, colours, per-hero visual and skill
 * entries, and the hero data list. LoadDataFromCSV swaps in hero data read by
 * HeroDataConfigReader, SetHeroPrefabPath fills each visual entry's gameplay prefab path, and
 * LoadHeroIcon builds a HeroId-to-icon lookup. The last two treat ListHeroVisual as a fixed
 * positional table, so the entry at index i belongs to the same hero in both, and reordering the
 * list in the inspector changes which path and icon a hero gets.
 */
using System.Collections.Generic;
using Hero.Models;
using UnityEngine;

namespace Hero.Data
{
	[CreateAssetMenu( fileName = "Hero", menuName = "Hero/Heros Visual Data")]
	public class HeroVisualCategory : ScriptableObject
	{
		/// <summary>
		/// Static, so Unity does not serialize it; each gameplay prefab path is this prefix plus a
		/// name, e.g. index 0 becomes Data/HeroData/CharacterPrefab/Sven.
		/// </summary>
		private static string HeroIngamePrefapPathPrefix = "Data/HeroData/CharacterPrefab/";
		[SerializeField]
		public Sprite[] BgLevelBorderSprites;
		/// <summary>
		/// HeroList hands out this same list object, and LoadDataFromCSV replaces it outright, so
		/// values set in the inspector are gone once that method runs.
		/// </summary>
		[SerializeField]
		private List<BaseHero> HeroDataList = new List<BaseHero>();

		[SerializeField]
		public List<HeroVisual> ListHeroVisual = new List<HeroVisual>();

		[SerializeField]
		public List<SkillVisual> ListHeroSkillVisual = new List<SkillVisual>();

		[SerializeField]
		public Color[] HeroColors = new Color[6];
		[SerializeField]
		public Sprite[] HeroIconBg = new Sprite[6];

		/// <summary>
		/// Unity does not serialize Dictionary fields, so this starts empty whenever the asset
		/// loads and only LoadHeroIcon fills it.
		/// </summary>
		public Dictionary<HeroId, Sprite> HeroIconList = new Dictionary<HeroId, Sprite>();

		public List<BaseHero> HeroList
		{
			get
			{
				return HeroDataList;
			}
		}
		

		/// <summary>
		/// Each call makes a new reader and points HeroDataList at its HeroList; nothing is merged
		/// with earlier entries.
		/// </summary>
		public void LoadDataFromCSV()
		{
			var heroDataReader = new HeroDataConfigReader();
			HeroDataList =  heroDataReader.HeroList;
		}

		/// <summary>
		/// ListHeroVisual needs at least 34 entries; with fewer, the first missing index throws
		/// ArgumentOutOfRangeException after earlier paths were already written. Entries past index
		/// 33 keep their old path, and repeat calls just overwrite.
		/// </summary>
		public void SetHeroPrefabPath()
		{
			ListHeroVisual[0].heroPrefabGameplayPath= HeroIngamePrefapPathPrefix + "Sven";
			ListHeroVisual[1].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "DrowRanger";
			ListHeroVisual[2].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Chaos";
			ListHeroVisual[3].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Jugger";
			ListHeroVisual[4].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Pudge";
			// This name contains a space, so the resulting path ends in Dragon Knight, and the
			// prefab must be named exactly that.
			ListHeroVisual[5].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Dragon Knight";
			ListHeroVisual[6].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Gyrocopter";
			ListHeroVisual[7].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Axe";
			ListHeroVisual[8].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Zeus";
			ListHeroVisual[9].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Wraith King";
			ListHeroVisual[10].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Lycan";
			ListHeroVisual[11].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "PA";
			ListHeroVisual[12].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Lina";
			ListHeroVisual[13].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Omni";
			ListHeroVisual[14].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "AM";
			ListHeroVisual[15].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "WindRanger";
			ListHeroVisual[16].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Luna";
			ListHeroVisual[17].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Crystal Maiden";
			ListHeroVisual[18].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Sniper";
			ListHeroVisual[19].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Ember";
			ListHeroVisual[20].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Santa";
			ListHeroVisual[21].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Doom";
			ListHeroVisual[22].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "ShadowFiend";
			ListHeroVisual[23].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "DeathProphet";
			ListHeroVisual[24].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Jarvan";
			ListHeroVisual[25].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Techies";
			ListHeroVisual[26].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Necro";
			ListHeroVisual[27].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Vi";
			ListHeroVisual[28].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Queen";
            ListHeroVisual[29].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "MonkeyKing";
            ListHeroVisual[30].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "NatureProphet";
            ListHeroVisual[31].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Enigma";
            ListHeroVisual[32].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Valentine";
            ListHeroVisual[33].heroPrefabGameplayPath = HeroIngamePrefapPathPrefix + "Timbersaw";
		}
		/// <summary>
		/// Reads the same indices 0 to 33 as SetHeroPrefabPath. Dictionary.Add throws
		/// ArgumentException on a key already present, so a second call fails on its first line
		/// unless HeroIconList is cleared first.
		/// </summary>
		public void LoadHeroIcon()
		{
			HeroIconList.Add(HeroId.Seven, ListHeroVisual[0].HeroIcon);
			HeroIconList.Add(HeroId.Drow, ListHeroVisual[1].HeroIcon);
			HeroIconList.Add(HeroId.Chaos, ListHeroVisual[2].HeroIcon);
			HeroIconList.Add(HeroId.Jug, ListHeroVisual[3].HeroIcon);
			// Key names and prefab names differ at some indices, as here, so only the shared index
			// ties a hero's icon to its prefab path.
			HeroIconList.Add(HeroId.Butcher, ListHeroVisual[4].HeroIcon);
			HeroIconList.Add(HeroId.DragonKnight, ListHeroVisual[5].HeroIcon);
			HeroIconList.Add(HeroId.Gyro, ListHeroVisual[6].HeroIcon);
			HeroIconList.Add(HeroId.Axe, ListHeroVisual[7].HeroIcon);
			HeroIconList.Add(HeroId.Zeus, ListHeroVisual[8].HeroIcon);
			HeroIconList.Add(HeroId.Skeleton, ListHeroVisual[9].HeroIcon);
			HeroIconList.Add(HeroId.Lycan, ListHeroVisual[10].HeroIcon);
			HeroIconList.Add(HeroId.PhantomAssassin, ListHeroVisual[11].HeroIcon);
			HeroIconList.Add(HeroId.Lina, ListHeroVisual[12].HeroIcon);
			HeroIconList.Add(HeroId.Omni, ListHeroVisual[13].HeroIcon);
			HeroIconList.Add(HeroId.AntiMage, ListHeroVisual[14].HeroIcon);
			HeroIconList.Add(HeroId.WindRunner, ListHeroVisual[15].HeroIcon);
			HeroIconList.Add(HeroId.Luna, ListHeroVisual[16].HeroIcon);
			HeroIconList.Add(HeroId.CrystalMaiden, ListHeroVisual[17].HeroIcon);
			HeroIconList.Add(HeroId.Sniper, ListHeroVisual[18].HeroIcon);
			HeroIconList.Add(HeroId.EmberSpirit, ListHeroVisual[19].HeroIcon);
			HeroIconList.Add(HeroId.Santa, ListHeroVisual[20].HeroIcon);
			HeroIconList.Add(HeroId.Doom, ListHeroVisual[21].HeroIcon);
			HeroIconList.Add(HeroId.ShadowFiend, ListHeroVisual[22].HeroIcon);
			HeroIconList.Add(HeroId.DeathProphet, ListHeroVisual[23].HeroIcon);
			HeroIconList.Add(HeroId.Jarvan, ListHeroVisual[24].HeroIcon);
			HeroIconList.Add(HeroId.Techies, ListHeroVisual[25].HeroIcon);
			HeroIconList.Add(HeroId.Necro, ListHeroVisual[26].HeroIcon);
			HeroIconList.Add(HeroId.Vi, ListHeroVisual[27].HeroIcon);
			HeroIconList.Add(HeroId.Queen, ListHeroVisual[28].HeroIcon);
            HeroIconList.Add(HeroId.MonkeyKing, ListHeroVisual[29].HeroIcon);
			HeroIconList.Add(HeroId.NatureProphet, ListHeroVisual[30].HeroIcon);
			HeroIconList.Add(HeroId.Enigma, ListHeroVisual[31].HeroIcon);
			HeroIconList.Add(HeroId.Valentine, ListHeroVisual[32].HeroIcon);
			HeroIconList.Add(HeroId.Timbersaw, ListHeroVisual[33].HeroIcon);
		}
	}
}
