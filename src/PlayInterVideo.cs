using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 播放插屏广告
    /// </summary>
    public class PlayInterVideo : TMonoSingleton<PlayInterVideo>
    {
        int m_CurrentChapter;
        private void OnEnable()
        {
            m_CurrentChapter = 0;
        }
        public void PlayAdInter()
        {
            if (IsPlay() == false)
            {
                return;
            }

            // An ad shows only outside no-ads mode and when "Inter0" is ready. The finish count
            // has already advanced in IsPlay even if no ad is shown.
            if (TSingleton<AdsMgr>.S.isNoAdsMode == false && TSingleton<AdsMgr>.S.GetAdInterface("Inter0").isAdReady == true)
            {
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(null)
                    .SetRewardID("Inter0")
                    .SetPlacementID(AdDefine.AD_PLACEMENT_MAIN_INTER)
                    .Show("ShowInter");

            }

        }
        private void AddGameFinishCount()
        {
            DataClassHandler<GameData>.data.SetGameFinishCount(DataClassHandler<GameData>.data.GetGameFinishCount() + 1);
        }
        /// <summary>
        /// Counts finished levels per chapter, restarting at 1 when the chapter changes, and
        /// reports whether the count before incrementing is a multiple of the chapter's interval.
        /// With interval 3, the first three calls see counts 1, 2 and 3, so the third call plays.
        /// m_CurrentChapter starts at 0 on enable, so the first call resets the count unless the
        /// chapter is 0.
        /// </summary>
        private bool IsPlay()
        {
            //获取当前章节
            int Cur_Chapter = TDLevelTable.GetData(TMonoSingleton<GameCtrl>.S.MissionData.CurLevel).chapter;

            if (Cur_Chapter != m_CurrentChapter)
            {
                DataClassHandler<GameData>.data.SetGameFinishCount(1);
            }

            m_CurrentChapter = Cur_Chapter;
            //当前章节插屏广告的时间间隔
            int _interval = TDChapterTable.GetData(m_CurrentChapter).interval;

            //当前屏幕计数除以间隔时间能整除则进行播放
            bool IsDue = DataClassHandler<GameData>.data.GetGameFinishCount() % _interval == 0;

            //加总的关卡计数
            AddGameFinishCount();

            return IsDue;
        }
    }
}
