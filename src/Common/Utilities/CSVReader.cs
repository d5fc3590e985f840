using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Common.Utilities
{
    // Reads a CSV TextAsset from Resources into grid[column, row]; the grid has one spare null column and row.
    public static class CSVReader
    {
        public static string[,] SplitCsvGrid(string resourcePath, bool skipEmptyLines = false)
        {
            var asset = Resources.Load<TextAsset>(resourcePath);
            var lines = (asset != null ? asset.text : string.Empty).Replace("\r\n", "\n").Split('\n').ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
            if (skipEmptyLines) lines.RemoveAll(l => l.Trim().Length == 0);
            var rows = lines.Select(SplitCsvLine).ToList();
            var width = rows.Count == 0 ? 0 : rows.Max(r => r.Count);
            var grid = new string[width + 1, rows.Count + 1];
            for (int y = 0; y < rows.Count; y++)
            for (int x = 0; x < rows[y].Count; x++)
                grid[x, y] = rows[y][x];
            return grid;
        }

        private static List<string> SplitCsvLine(string line)
        {
            var cells = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else cell.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
                else cell.Append(c);
            }
            cells.Add(cell.ToString());
            return cells;
        }
    }
}
