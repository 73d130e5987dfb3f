using System.Collections.Generic;
using System.Linq;

namespace SydaTia.Game
{
    /// <summary>
    /// One row of the chapter table: every how many finished games an interstitial is due.
    /// </summary>
    public class TDChapter
    {
        public int id, interval;
    }

    /// <summary>
    /// The chapter table, read once from Resources/TDChapter.txt.
    /// </summary>
    public static class TDChapterTable
    {
        static Dictionary<int, TDChapter> s_Data;
        public static TDChapter GetData(int id)
        {
            if (s_Data == null)
                s_Data = TDLevelTable.ReadRows("TDChapter").ToDictionary(r => int.Parse(r[0]), r => new TDChapter { id = int.Parse(r[0]), interval = int.Parse(r[1]) });
            TDChapter data;
            s_Data.TryGetValue(id, out data);
            return data;
        }
    }
}
