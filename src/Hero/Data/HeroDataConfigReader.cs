using System;
using System.Collections.Generic;
using Common.Utilities;
using Hero.Models;

namespace Hero.Data
{
    // Editor-time reader of the hero table: id, type, start strength/agility/intelligence, gain
    // strength/agility/intelligence, stage; row 0 is the header.
    public class HeroDataConfigReader
    {
        private const string HeroTablePath = "Data/HeroData/HeroDataConfig";

        public List<BaseHero> HeroList = new List<BaseHero>();

        public HeroDataConfigReader()
        {
            var grid = CSVReader.SplitCsvGrid(HeroTablePath);
            for (int row = 1; row < grid.GetLength(1) && grid[0, row] != null; row++)
            {
                var hero = new BaseHero
                {
                    HeroId = (HeroId) Enum.Parse(typeof(HeroId), grid[0, row]),
                    HeroType = (HeroType) Enum.Parse(typeof(HeroType), grid[1, row]),
                    StageId = int.Parse(grid[8, row])
                };
                hero.HeroName = hero.HeroId.ToString();
                hero.HeroStartAttribute.HeroBaseAttribute = new BaseAttribute(ParseFloat(grid[3, row]), ParseFloat(grid[2, row]), ParseFloat(grid[4, row]));
                hero.GainAttribute = new BaseAttribute(ParseFloat(grid[6, row]), ParseFloat(grid[5, row]), ParseFloat(grid[7, row]));
                HeroList.Add(hero);
            }
        }

        private static float ParseFloat(string value)
        {
            return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
