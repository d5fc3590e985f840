/*
 * Loads the lucky summon drop table from a CSV at construction and sorts its rows into three
 * lists, one per box. Each row can add an item entry, a hero entry or both, always to the list
 * chosen by the row's first column. The lists are exposed through read-write properties.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;
using Hero.Data;
using UnityEngine;

namespace LuckySummon.Data
{
    public class SummonDataReader
    {
        private static string _itemDataPath = @"Data/ItemData/LuckySummonItem";
        private List<LuckySummonItem> _itemListBox0 = new List<LuckySummonItem>();
        private List<LuckySummonItem> _itemListBox1 = new List<LuckySummonItem>();
        private List<LuckySummonItem> _itemListBox2 = new List<LuckySummonItem>();

        public SummonDataReader()
        {
            ParseData();
        }


        public List<LuckySummonItem> ItemListBox0
        {
            get => _itemListBox0;
            set => _itemListBox0 = value;
        }

        public List<LuckySummonItem> ItemListBox1
        {
            get => _itemListBox1;
            set => _itemListBox1 = value;
        }

        public List<LuckySummonItem> ItemListBox2
        {
            get => _itemListBox2;
            set => _itemListBox2 = value;
        }

        private void ParseData()
        {
            string[,] grid = CSVReader.SplitCsvGrid(_itemDataPath, true);
            // Row 0 is skipped as a header, and GetUpperBound(1) is the last row index, so the
            // loop includes the last row; rows whose first column is not an integer are ignored.
            for (int i = 1; i <= grid.GetUpperBound(1); i++)
            {
                if (int.TryParse(grid[0, i], out var listIndex))
                {
                    // Columns 1 to 3 hold item id, drop rate and amount; an id of 0 or more makes
                    // an item entry, and int.Parse throws if any of these columns is not numeric.
                    if (int.Parse(grid[1, i]) >= 0)
                    {
                        var item = new LuckySummonItem()
                        {
                            ItemId = int.Parse(grid[1, i]),
                            DropRate = int.Parse(grid[2, i]),
                            Value = int.Parse(grid[3, i])
                        };

                        // Index 0 and index 1 pick their own lists; any other integer, such as 2
                        // or 7, goes to the third list.
                        if (listIndex == 0)
                        {
                            _itemListBox0.Add(item);
                        }
                        else if (listIndex == 1)
                        {
                            _itemListBox1.Add(item);
                        }
                        else
                        {
                            _itemListBox2.Add(item);
                        }
                    }

                    // Columns 4 to 6 describe a hero: a value above 0 in column 4 adds a hero
                    // entry, marked by ItemId -1 and Value 1, with its HeroId parsed from the same
                    // text. For example, a row with index 1, item 5 and hero 3 adds two entries to
                    // the second list.
                    if (int.Parse(grid[4, i]) > 0)
                    {
                        var hero = new LuckySummonItem()
                        {
                            ItemId = -1,
                            HeroStar = int.Parse(grid[5, i]),
                            DropRate = int.Parse(grid[6, i]),
                            Value = 1,
                            HeroId = (HeroId) Enum.Parse(typeof(HeroId), grid[4, i])
                        };

                        if (listIndex == 0)
                        {
                            _itemListBox0.Add(hero);
                        }
                        else if (listIndex == 1)
                        {
                            _itemListBox1.Add(hero);
                        }
                        else
                        {
                            _itemListBox2.Add(hero);
                        }
                    }
                }
            }
        }
    }
}
