// The host's entry point into the stand-ins (not part of Unity or any SDK): run frames, press and
// release the mouse, point the save folder elsewhere, reset between tests, and the calls a test
// may make on the ad and billing stand-ins.
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
    public static class Engine
    {
        public static void Frame() => Scene.RunFrame();
        public static void Frames(int count) { for (int i = 0; i < count; i++) Scene.RunFrame(); }
        public static void Press() => Input.pressPending = true;
        public static void Release() => Input.releasePending = true;
        public static IReadOnlyList<string> Errors => Scene.errors;
        public static IEnumerable<GameObject> Objects => Scene.All();
        public static string SaveFolder { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }
        /// <summary>Runs an input event's handlers; an exception is logged, as the engine does.</summary>
        public static void Guard(System.Action action) => Scene.Guard(action);
        /// <summary>Sends whatever Destroy has queued, as the end of a frame would.</summary>
        public static void FlushDestroys() => Scene.FlushDestroys();

        /// <summary>Forgets every object, timer and coroutine, and rewinds time.</summary>
        public static void Reset()
        {
            Scene.Clear();
            GoogleMobileAds.Api.Network.shown.Clear();
            GoogleMobileAds.Api.Network.failingLoads = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Input.pressPending = Input.releasePending = Input.down = Input.up = false;
        }
    }

    public static class Ads
    {
        /// <summary>The next count ad loads fail.</summary>
        public static void FailNextLoads(int count) => GoogleMobileAds.Api.Network.failingLoads = count;
        /// <summary>What the Google ads stand-in has shown: "banner", "interstitial", "rewarded".</summary>
        public static List<string> Shown => GoogleMobileAds.Api.Network.shown;
    }

    public static class Store
    {
        /// <summary>Only a test calls this: the next purchase is paid.</summary>
        public static void PayNextPurchase() => UnityEngine.Purchasing.UnityPurchasing.nextPurchasePaid = true;
    }
}
