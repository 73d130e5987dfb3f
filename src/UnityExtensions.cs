using UnityEngine;

namespace SydaTia.Game
{
    public static class UnityExtensions
    {
        /// <summary>
        /// A live copy of the prefab of that name in Resources.
        /// </summary>
        public static GameObject LoadRes(string name)
        {
            return Object.Instantiate(Resources.Load<GameObject>(name));
        }
    }
}
