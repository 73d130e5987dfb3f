using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Spike: the player touching it fails the level. Every spike registers the same tag through
    /// GameCtrl.SetTriggerEvent, so one handler serves the whole board.
    /// </summary>
    public class ItemSpike : ItemBase
    {
        public ItemSpike(GameObject model, Vector3 position)
        {
            ItemTag = "Spike";
            MainModel = model;
            m_Transform = model.transform;
            Init();
        }
        public override void Init()
        {
            base.Init();
            TMonoSingleton<GameCtrl>.S.SetTriggerEvent(ItemTag, OnTriggerEnter);
        }
        public void OnTriggerEnter(Collider col)
        {
            if (col.tag == ItemTag)
            {
                TMonoSingleton<GameCtrl>.S.GameOver();
            }
        }
    }
}
