using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Laser and switch: while the laser is open, the player touching its beam fails the level;
    /// touching the switch switches the laser. Closed and Sleep start it off. A switch that is not
    /// unlimited works once.
    /// </summary>
    public class ItemLazer : ItemBase
    {
        string BeamTag = "Lazer";
        bool IsUsed;
        public ItemLazer(GameObject lazer, GameObject key, ItemState state, bool isUnlimited)
        {
            ItemTag = "LazerKey";
            MainModel = lazer;
            FuModel = key;
            m_Transform = MainModel.transform;
            Init();
            IsUnlimited = isUnlimited;
            m_State = state;
        }
        public override void Init()
        {
            base.Init();
            PlayerCollider.EnterCollider += OnTriggerEnter;
        }
        public void OnTriggerEnter(Collider col)
        {
            if (col.tag == BeamTag && col.transform.parent.gameObject == MainModel && m_State == ItemState.Open)
            {
                TMonoSingleton<GameCtrl>.S.GameOver();
            }
            else if (col.tag == ItemTag && col.transform.parent.gameObject == FuModel && (IsUnlimited || !IsUsed))
            {
                IsUsed = true;
                OpenorClosed();
            }
        }
        public override void OnOpen()
        {
            m_State = ItemState.Open;
        }
        public override void OnClosed()
        {
            m_State = ItemState.Closed;
        }
    }
}
