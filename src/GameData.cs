using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's progress: the current level (a new game is at level 1), the count of finished
    /// games that paces the interstitials, and the tutorials' steps.
    /// </summary>
    public class GameData
    {
        public MyGuideData MyGuideData = new MyGuideData();
        int m_CurLevel = 1;
        int m_GameFinishCount;
        public int GetCurLevel() { return m_CurLevel; }
        public void AddLevel() { m_CurLevel++; }
        public int GetGameFinishCount() { return m_GameFinishCount; }
        public void SetGameFinishCount(int count) { m_GameFinishCount = count; }
    }

    /// <summary>
    /// The step each tutorial (by MyGuideType) has reached; every tutorial starts at step 1.
    /// </summary>
    public class MyGuideData
    {
        Dictionary<int, MyGuideLvData> m_Data = new Dictionary<int, MyGuideLvData>();
        public MyGuideLvData GetMyGuideLvData(int type)
        {
            MyGuideLvData data;
            if (!m_Data.TryGetValue(type, out data))
            {
                data = new MyGuideLvData { lv = 1 };
                m_Data[type] = data;
            }
            return data;
        }
        public void AddMyGuideLv(int type) { GetMyGuideLvData(type).lv++; }
    }

    public class MyGuideLvData
    {
        public int lv;
    }
}
