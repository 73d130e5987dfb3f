using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// This class used to handle the transaction of coins, need to keep it with MonoBehaviour life cycle
    /// </summary>
    public class CoinsHandler : IBaseHandler
    {
    }
}
