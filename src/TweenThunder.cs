/*
 * Tweens a Light's intensity and shadow strength together, blending from to to and from2 to to2 by
 * the tweener's factor. The Light is looked up once, on first access, and when none is present
 * both properties read as 1 and ignore writes.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Thunder")]
public class TweenThunder : UITweener
{
        bool mCached = false;
        public Light mLight;
        [Range(0.0f, 8.0f)]
        public float from = 1f;
        [Range(0.0f, 8.0f)]
        public float to = 1f;

        [Range(0.0f, 1.0f)]
        public float from2 = 1f;
        [Range(0.0f, 1.0f)]
        public float to2 = 1f;
        void Cache()
        {
            mCached = true;
            // Overwrites any Light assigned in the inspector with the one on this GameObject, or
            // null.
            mLight = GetComponent<Light>();
        }

        /// <summary>
        /// Tween's current value.
        /// </summary>

        public float value
        {
            get
            {
                if (!mCached) Cache();
                return mLight != null ? mLight.intensity : 1f;
            }
            set
            {
                if (!mCached) Cache();
                if (mLight != null) mLight.intensity = value;
            }
        }

        public float value2
        {
            get
            {
                if (!mCached) Cache();
                return mLight != null ? mLight.shadowStrength : 1f;
            }
            set
            {
                if (!mCached) Cache();
                if (mLight != null) mLight.shadowStrength = value;
            }
        }

        /// <summary>
        /// Linear blend of both channels: factor 0.25 with from 1 and to 5 gives intensity 1 × 0.75
        /// + 5 × 0.25 = 2.
        /// </summary>
        protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; value2 = from2 * (1f - factor) + to2 * factor; }

        /// <summary>
        /// Captures the light's current values as the start for both channels; the next method does
        /// the same for the end.
        /// </summary>
        public override void SetStartToCurrentValue() { from = value; from2 = value2; }
        public override void SetEndToCurrentValue() { to = value; to2 = value2; }

}
