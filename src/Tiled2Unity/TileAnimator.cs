/*
 * Blinks a tile's mesh renderer on a repeating cycle. The timer loops over TotalAnimationTime, and
 * the renderer is on only while the timer lies between StartTime and StartTime plus Duration.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class TileAnimator : MonoBehaviour
    {
        public float StartTime = -1.0f;
        public float Duration = -1.0f;
        public float TotalAnimationTime = -1.0f;

        private float timer;
        private MeshRenderer meshRenderer;

        void Awake()
        {
            this.meshRenderer = this.GetComponent<MeshRenderer>();
        }

        void Start()
        {
            this.timer = 0f;
        }

        void Update()
        {
            // Update the timer and clamp it if necessary
            this.timer += Time.deltaTime;
            // Wraps the timer back into the cycle; with a 1.0 cycle, a timer of 2.3 becomes 0.3.
            while (this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            // With StartTime 0.25 and Duration 0.25, the frame shows for timer values from 0.25 up
            // to, but not including, 0.5.
            this.meshRenderer.enabled = (this.timer >= this.StartTime) && (this.timer < this.StartTime + this.Duration);
        }
    }
}
