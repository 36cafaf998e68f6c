// Stand-in for the Unity engine (not Unity's code): camera, sprites, sound, UI image, and plain
// stand-ins for Unity's ad service and the Standard Assets' cross-platform input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;

        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no speaker: a played clip prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1;
        public Sprite overrideSprite { get; set; }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for Unity's ad service: always ready; showing prints a line.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("ad shown");
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Stand-in for the Standard Assets' input: reads the same state as UnityEngine.Input.</summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxisRaw(name);
        public static bool GetButtonDown(string name) => UnityEngine.Input.GetButtonDown(name);
    }
}
