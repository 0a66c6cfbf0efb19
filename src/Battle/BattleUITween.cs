using UnityEngine;

namespace Battle
{
    /// <summary>Floating battle text (damage, heal, miss): rises, drifts away from its role's side,
    /// fades out over a second and is removed.</summary>
    public class BattleUITween : MonoBehaviour
    {
        private const float lifeTime = 1f;
        private UIWidget widget;
        private float time;
        private float side;

        public void play(RoleBase role)
        {
            widget = GetComponent<UIWidget>();
            side = role.myTeam == 1 ? -1f : 1f;
            time = 0;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            time += dt;
            transform.localPosition += new Vector3(side * 20f * dt, 60f * dt, 0);
            if (widget != null)
            {
                widget.alpha = 1f - time / lifeTime;
            }
            if (time >= lifeTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
