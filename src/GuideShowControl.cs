using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Whether the tutorial's hint is on show; the first swipe to the right ends it.
    /// </summary>
    public class GuideShowControl : TSingleton<GuideShowControl>
    {
        public bool IsShowing = true;
        public void EndGuide() { IsShowing = false; }
    }
}
