using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// This class used to handle the logic of no ads packages, need to keep it with MonoBehaviour life cycle
    /// </summary>
    public class NoAdsHandler : IBaseHandler
    {
    }
}
