/*
 * Parses CSV text into a 2D string grid. SplitCsvGrid splits the text into lines, uses
 * SplitCsvLine once to find the widest row, then again to fill the grid.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public static class CSVManager
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = csvText.Split(("\n")[0]);

        int width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);

            width = Mathf.Max(width, row.Length);
        }

        // creates new 2D string grid to output to
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];

                // Turns doubled quotes in quoted fields back into single ones, so "b""c" in the
                // source becomes b"c.
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
            }

        } 

        return outputGrid;
    }

    public static string[] SplitCsvLine(string line)
    {
        // Each field is one of three things: an empty field right before a comma, a quoted run
        // that may hold commas or doubled quotes, or an unquoted run. ExplicitCapture makes group
        // 1 the named group x.
        return (from Match m in Regex.Matches(line,
          @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
          RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
