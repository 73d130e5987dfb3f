/*
 * Shared base for grid items. Init caches the player and its ColCut from GameCtrl, so items must
 * be built after CreatFloor has created the new player, as CheckString does. Subclasses override
 * the empty hooks. CheckUpdate runs every frame from GameCtrl, and Destroy runs when a level is
 * rebuilt. OpenorClosed flips the state by calling OnClosed when open and OnOpen when closed or
 * sleeping. Clear destroys both model objects.
 */
using Qarth;
using UnityEngine;

/// <summary>
/// Item base.Management the Itemclass into one,so the Itemclass can get the basic function
/// </summary>
namespace SydaTia.Game
{
    public class ItemBase
    {
        protected Transform m_Transform;
        protected ItemState m_State;
        protected string ItemDestroyTag = "Destroy";
        protected GameObject MainPlayer;
        protected ColCut PlayerCollider;
        protected string ItemTag;
        protected bool IsUnlimited;
        public GameObject MainModel, FuModel;
        public virtual void Init()
        {
            MainPlayer = TMonoSingleton<GameCtrl>.S.Player;
            PlayerCollider = TMonoSingleton<GameCtrl>.S.PlayerCol;
            if (PlayerCollider == null)
                PlayerCollider = TMonoSingleton<GameCtrl>.S.PlayerCol.GetComponent<ColCut>();
        }
        public virtual void Clear()
        {
            if (MainModel != null)
            {
                GameObject.Destroy(MainModel);
            }
            if (FuModel != null)
            {
                GameObject.Destroy(FuModel);
            }
        }
        public virtual void CheckUpdate() { }
        public virtual void OnOpen() { }
        public virtual void OnClosed() { }
        public virtual void OnSleep() { }
        public void OpenorClosed()
        {
            switch (m_State)
            {
                case ItemState.Open:
                    OnClosed();
                    break;
                case ItemState.Closed:
                    OnOpen();
                    break;
                case ItemState.Sleep:
                    OnOpen();
                    break;
            }
        }
        public virtual void Destroy()
        {

        }
    }
}
