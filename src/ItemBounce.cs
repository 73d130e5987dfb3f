/*
 * The Target item type: MainModel is the landing target and FuModel is the pad. The pad's collider
 * is tagged "JumpKey". When the player's cutting collider touches it within 1 unit of the pad, the
 * game is paused, the "Elastic" animation plays and the player is carried in an arc from the pad
 * to the target. Play then resumes. The handler is subscribed to the player's collision delegate
 * in Init, which the constructor calls after the models and transform are set.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ItemBounce : ItemBase
    {
        GameObject Target;
        ProcessFunction JumpPF;
        Animator Anim;
        public ItemBounce(GameObject target, GameObject model, ItemState state, bool isUnlimited)
        {
            ItemTag = "JumpKey";
            Target = target;
            MainModel = target;
            FuModel = model;
            FuModel.GetComponentInChildren<Collider>().tag = ItemTag;
            Anim = FuModel.GetComponentInChildren<Animator>();
            m_Transform = FuModel.transform;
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
            if (col.tag == ItemTag)
            {
                float dis = Vector3.Distance(MainPlayer.transform.position, FuModel.transform.position);
                if (dis <= 1)
                {
                    // A new bounce cancels any jump still in flight.
                    if (JumpPF != null)
                    {
                        JumpPF.StopUpdatef();
                        JumpPF = null;
                    }
                    TMonoSingleton<GameCtrl>.S.StopGame();
                    Anim.Play("Elastic");
                    float height = 7;
                    JumpPF = new ProcessFunction(0, 0, 1, 0.5f, (a) =>
                    {
                        // The player's collider is disabled for the whole arc, so nothing is cut
                        // or triggered on the way, and it is re-enabled when the jump completes.
                        MainPlayer.transform.GetComponentInChildren<Collider>().enabled = false;
                        Vector3 GroundPos = Vector3.Lerp(m_Transform.position, Target.transform.position, a);
                        // Height is 2·7·a·(1−a). It is 0 at both ends and peaks at 3.5 when a is
                        // 0.5.
                        float Lift = -2 * height * a * a + 2 * height * a;
                        MainPlayer.transform.position = GroundPos + Vector3.up * Lift;
                    }, () =>
                    {
                        TMonoSingleton<GameCtrl>.S.ContinueGame();
                        MainPlayer.transform.GetComponentInChildren<Collider>().enabled = true;
                    });
                }
            }
        }
    }
}
