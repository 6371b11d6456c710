// Builds level strings as the editor saves them: 23 x 9 cells, x outer, y inner, five ints a
// cell, each followed by a comma. Every cell is empty but those given.
using System.Text;
using UnityEngine;

public static class Levels
{
    /// <summary>Cells as { x, y, tile, colour, stack, state, crate } (trailing values may be left out).</summary>
    public static string Make(params int[][] cells)
    {
        int[,,] t = new int[23, 9, 5];
        foreach (int[] c in cells)
            for (int n = 2; n < c.Length; n++) t[c[0], c[1], n - 2] = c[n];
        StringBuilder s = new StringBuilder();
        for (int x = 0; x < 23; x++)
            for (int y = 0; y < 9; y++)
                for (int n = 0; n < 5; n++) s.Append(t[x, y, n]).Append(',');
        return s.ToString();
    }

    /// <summary>Saves the level as "b01lNN" and makes it the current one, as the level select does.</summary>
    public static void Save(string id, string level)
    {
        PlayerPrefs.SetString(id, level);
        PlayerPrefs.SetString("currentLevel", id);
    }

    /// <summary>A row of floor: the player on the left, a pod, a coin, a holder, a ladder up to a
    /// robot facing left.</summary>
    public static readonly string Small = Make(
        new[] { 1, 1, 501 }, new[] { 2, 1, 1 }, new[] { 3, 1, 1, 0, 0, 0, 10 }, new[] { 4, 1, 1101 },
        new[] { 5, 1, 9, 0, 1, -1 }, new[] { 6, 1, 2, 0, -1 }, new[] { 6, 2, 2, 0, 1 }, new[] { 7, 2, -601 });
}
