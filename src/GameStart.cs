using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The scene's start: builds the first board, then opens input once its 0.5 s intro is over.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        void Start()
        {
            TMonoSingleton<GameCtrl>.S.InitMgr();
            new ProcessFunction(0.5f, TMonoSingleton<GameCtrl>.S.StartGame);
        }
    }
}
