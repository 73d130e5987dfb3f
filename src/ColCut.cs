using UnityEngine;

namespace SydaTia.Game
{
    public delegate void function_col(Collider col);

    /// <summary>
    /// Sits on the player's collider and hands every collider it begins to touch to the handlers
    /// in EnterCollider.
    /// </summary>
    public class ColCut : MonoBehaviour
    {
        public function_col EnterCollider;
        void OnTriggerEnter(Collider other)
        {
            if (EnterCollider != null)
                EnterCollider(other);
        }
    }
}
