// Stand-in for the game engine's UI and scene loading (UnityEngine.UI, UnityEngine.SceneManagement).
// Nothing is drawn: the UI parts hold their values for the start to print.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Image : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
        public Image image;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// What builds each scene, by build index; the start registers them.
        /// </summary>
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // The current scene ends and the new one is built at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("Loading scene " + sceneBuildIndex);
            Engine.sceneToLoad = scenes[sceneBuildIndex];
        }
    }
}
