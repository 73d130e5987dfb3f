using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Door and key: the player touching the key switches the door. A closed door's collider stops
    /// a swipe like a wall; an open door's collider is off, so swipes pass. A key that is not
    /// unlimited works once.
    /// </summary>
    public class ItemDoor : ItemBase
    {
        Collider DoorCollider;
        bool IsUsed;
        public ItemDoor(GameObject door, GameObject key, ItemState state, bool isUnlimited)
        {
            ItemTag = "DoorKey";
            MainModel = door;
            FuModel = key;
            m_Transform = MainModel.transform;
            DoorCollider = MainModel.GetComponentInChildren<Collider>();
            Init();
            IsUnlimited = isUnlimited;
            m_State = state;
            if (m_State == ItemState.Open)
                OnOpen();
        }
        public override void Init()
        {
            base.Init();
            PlayerCollider.EnterCollider += OnTriggerEnter;
        }
        public void OnTriggerEnter(Collider col)
        {
            // Only this door's own key counts, and a limited one only the first time.
            if (col.tag == ItemTag && col.transform.parent.gameObject == FuModel && (IsUnlimited || !IsUsed))
            {
                IsUsed = true;
                OpenorClosed();
            }
        }
        public override void OnOpen()
        {
            m_State = ItemState.Open;
            DoorCollider.enabled = false;
        }
        public override void OnClosed()
        {
            m_State = ItemState.Closed;
            DoorCollider.enabled = true;
        }
    }
}
