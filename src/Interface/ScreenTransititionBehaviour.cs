/*
 * Drives full-screen white fades around scene changes by putting a fade state into the inherited
 * state field. FadeOutToSceneChangeState ramps a white overlay from clear to opaque and then loads
 * the named scene. FadeInFromSceneChangeState ramps it from opaque to clear and then destroys the
 * behaviour's game object, which ends the overlay. Each state loads the solid white texture and
 * records its start time in Start, and its OnGUI measures the fade from that time.
 */
using System;
using UnityEngine;

namespace Interface
{
    using Interface.Core;

    public class ScreenTransititionBehaviour : StateBehaviour
    {
        public void FadeOutToMainSceneChange()
        {
            // Same as FadeOutToSceneChange, with the scene name taken from
            // Utils.SceneNames.MainSceneName.
            state = new FadeOutToSceneChangeState(Utils.SceneNames.MainSceneName);
        }

        public void FadeOutToSceneChange(string sceneName)
        {
            state = new FadeOutToSceneChangeState(sceneName);
        }

        public void FadeInFromSceneChange()
        {
            state = new FadeInFromSceneChangeState(this);
        }

        public class FadeOutToSceneChangeState : State
        {
            private const float FADE_DURATION = 1.0f;
            /// <summary>
            /// Lower GUI depth values draw on top, so -99 puts the fade over GUI at higher depths,
            /// such as the navigation menu at its default -5.
            /// </summary>
            private const int GUIDepth = -99;

            private Texture2D m_whiteTexture;
            private float m_startTime;
            private string m_sceneName;

            public FadeOutToSceneChangeState(string sceneName)
            {
                m_sceneName = sceneName;
            }

            internal override void Start()
            {
                m_whiteTexture = ResourceManager.Resources.Textures.SolidWhite.Load();
                m_startTime = Time.time;
            }

            internal override void OnGUI()
            {
                GUI.depth = GUIDepth;

                float progress = (Time.time - m_startTime) / FADE_DURATION;
                // SmoothStep eases the alpha: half way through the second, progress 0.5 gives
                // alpha 0.5. Progress itself is not clamped, but SmoothStep keeps alpha within
                // 0..1 once the second has passed.
                float alpha = Mathf.SmoothStep(0.0f, 1.0f, progress);
                GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_whiteTexture);

                // The scene loads on the first OnGUI call after progress passes 1, a little over
                // one second after Start.
                if (progress > FADE_DURATION)
                    Application.LoadLevel(m_sceneName);
            }
        }

        public class FadeInFromSceneChangeState : State
        {
            private const float FADE_DURATION = 1.0f;
            private const int GUIDepth = -99;

            private StateBehaviour m_parent;
            private Texture2D m_whiteTexture;
            private float m_startTime;
            private string m_sceneName;

            public FadeInFromSceneChangeState(StateBehaviour parent)
            {
                m_parent = parent;
            }

            internal override void Start()
            {
                m_whiteTexture = ResourceManager.Resources.Textures.SolidWhite.Load();
                m_startTime = Time.time;
            }

            internal override void OnGUI()
            {
                GUI.depth = GUIDepth;

                float progress = (Time.time - m_startTime) / FADE_DURATION;
                // The arguments are reversed from the fade-out, so alpha falls from 1 at Start to
                // 0 after one second.
                float alpha = Mathf.SmoothStep(1.0f, 0.0f, progress);
                GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_whiteTexture);

                // Destroying the parent's game object removes this behaviour with it, so the
                // overlay stops being drawn.
                if (progress > FADE_DURATION)
                    UnityEngine.Object.Destroy(m_parent.gameObject);
            }
        }
    }
}
