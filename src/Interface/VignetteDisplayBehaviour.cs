/*
 * Shows a vignette texture through GUI by switching among three states held in the inherited state
 * field: nothing drawn, drawn at full alpha, or fading between them. StartDisplay and StopDisplay
 * either swap the state at once or start a VignetteTransitionState. That state computes alpha in
 * Update, draws with it in OnGUI, and replaces itself with the display or nothing state when done.
 * Start shows the vignette immediately. VignetteDisplayRect starts empty and is hidden from the
 * inspector, so nothing visible is drawn until other code sets it.
 */
using UnityEngine;

namespace Interface
{
    using Interface.Core;

    public class VignetteDisplayBehaviour : StateBehaviour
    {
        public Texture VignetteDisplayTexture;
        [HideInInspector]
        public Rect VignetteDisplayRect = new Rect();

        void Start()
        {
            StartDisplay(true);
        }

        public void StopDisplay(bool immediately)
        {
            // A gradual stop while already in the nothing state does nothing. From the display
            // state or a running transition, it starts a fresh fade-out whose alpha begins at 1,
            // whatever the previous alpha was.
            if (immediately)
                state = new VignetteNothingState(this);
            else if (state.GetType() != typeof(VignetteNothingState))
                state = new VignetteTransitionState(this, false);
        }

        public void StartDisplay(bool immediately)
        {
            // A gradual start from the nothing state or from a running fade restarts a fade-in
            // from alpha 0. It is skipped only when the vignette is already fully displayed.
            if (immediately)
                state = new VignetteDisplayState(this);
            else if (state.GetType() != typeof(VignetteDisplayState))
                state = new VignetteTransitionState(this, true);
        }

        private void DrawVignette(float withAlpha)
        {
            // Only the alpha of GUI.color is replaced. The previous color is restored afterwards
            // so later GUI drawing is unaffected.
            Color guiColor = GUI.color;
            GUI.color = new Color(guiColor.r, guiColor.g, guiColor.b, withAlpha);
            if (VignetteDisplayTexture != null)
                GUI.DrawTexture(VignetteDisplayRect, VignetteDisplayTexture);
            GUI.color = guiColor;
        }

        public class VignetteNothingState : State
        {
            private VignetteDisplayBehaviour m_parent;

            public VignetteNothingState(VignetteDisplayBehaviour parent)
            {
                m_parent = parent;
            }
        }

        public class VignetteDisplayState : State
        {
            private VignetteDisplayBehaviour m_parent;

            public VignetteDisplayState(VignetteDisplayBehaviour parent)
            {
                m_parent = parent;
            }

            internal override void OnGUI()
            {
                m_parent.DrawVignette(1.0f);
            }
        }

        public class VignetteTransitionState : State
        {
            private const float InTransitionDuration = 1.0f;
            private const float InTransitionDelay = 0.0f;
            private const float OutTransitionDuration = 1.0f;
            /// <summary>
            /// A fade-out waits one second before its alpha starts falling, while a fade-in starts
            /// at once.
            /// </summary>
            private const float OutTransitionDelay = 1.0f;

            private VignetteDisplayBehaviour m_parent;
            private bool transitionForward;

            private float transitionT;
            private float startTime;

            public VignetteTransitionState(VignetteDisplayBehaviour parent, bool transitionIn)
            {
                m_parent = parent;
                transitionForward = transitionIn;
            }

            internal override void Start()
            {
                startTime = Time.time;
            }

            internal override void Update()
            {
                float transitionStartDelay = ((transitionForward) ? InTransitionDelay : OutTransitionDelay);
                float transitionDuration = ((transitionForward) ? InTransitionDuration : OutTransitionDuration);

                // Progress counts from the end of the delay and is clamped to 0..1, and a zero
                // duration jumps straight to 1. Example for a fade-out: 1.5 s after Start, (1.5 -
                // 1) / 1 = 0.5, so alpha is 1 - 0.5 = 0.5. Before 1 s has passed, progress clamps
                // to 0 and alpha stays 1.
                float transitionProgress = Mathf.Clamp01((transitionDuration > 0) ? (Time.time - startTime - transitionStartDelay) / transitionDuration : 1.0f);
                // Once complete, the parent's state is replaced with the end state. transitionT is
                // still set below, so this frame's OnGUI uses the final value.
                if (transitionProgress == 1.0f)
                {
                    if (transitionForward)
                        m_parent.state = new VignetteDisplayState(m_parent);
                    else
                        m_parent.state = new VignetteNothingState(m_parent);
                }

                transitionT = ((transitionForward) ? transitionProgress : (1 - transitionProgress));
            }

            internal override void OnGUI()
            {
                m_parent.DrawVignette(transitionT);
            }
        }
    }
}
