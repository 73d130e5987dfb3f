using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One row of the level table: the level code, its steps, the steps a continue gives, and
    /// its chapter.
    /// </summary>
    public class TDLevel
    {
        public int id, max, addStep, chapter;
        public string level;
    }

    /// <summary>
    /// The level table, read once from Resources/TDLevel.txt. Tables are tab-separated with a
    /// header line, because level codes hold commas.
    /// </summary>
    public static class TDLevelTable
    {
        static Dictionary<int, TDLevel> s_Data;
        public static TDLevel GetData(int id)
        {
            if (s_Data == null)
                s_Data = ReadRows("TDLevel").ToDictionary(r => int.Parse(r[0]), r => new TDLevel
                {
                    id = int.Parse(r[0]), level = r[1], max = int.Parse(r[2]), addStep = int.Parse(r[3]), chapter = int.Parse(r[4])
                });
            TDLevel data;
            s_Data.TryGetValue(id, out data);
            return data;
        }
        internal static IEnumerable<string[]> ReadRows(string table)
        {
            return Resources.Load<TextAsset>(table).text.Split('\n').Skip(1)
                .Where(line => line.Trim().Length > 0).Select(line => line.TrimEnd('\r').Split('\t'));
        }
    }
}
