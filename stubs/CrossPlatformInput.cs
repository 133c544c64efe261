// Stand-in for Unity's Standard Assets cross-platform input: virtual axes the host sets, and
// on-screen buttons whose press reads as down in the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new();
        static readonly Dictionary<string, int> pressed = new();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static void SetAxisValue(string name, float value) => axes[name] = value;
        public static void UnRegisterVirtualAxis(string name) => axes.Remove(name);
        public static bool GetButtonDown(string name) => pressed.TryGetValue(name, out var frame) && frame == Time.frameCount;
        public static void SetButtonDown(string name) => pressed[name] = Time.frameCount + 1;
    }

    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState() => CrossPlatformInputManager.SetButtonDown(Name);
    }
}
