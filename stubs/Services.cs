// Stand-ins for the services outside the game: the Unity Ads network (ready unless the host
// says not; the result that the host chose, Finished by default), Google Mobile Ads'
// interstitial, Control Freak 2's on-screen controls (the same keys as Input) and the Android
// device (current activity, installed packages the host lists, intents it records).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Set by the host.</summary>
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
        public static int Shown;

        public static bool IsReady(string placementId) { return Ready; }

        /// <summary>The ad plays and closes at once with the host's result.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Shown++;
            if (options != null && options.resultCallback != null) options.resultCallback(Result);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        public static int Shown;
        bool loaded;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) { loaded = false; Shown++; } }
    }
}

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Set by the host: the packages installed on the device.</summary>
        public static readonly List<string> InstalledPackages = new List<string>();
        /// <summary>The intents started, for the host.</summary>
        public static readonly List<AndroidJavaObject> Started = new List<AndroidJavaObject>();

        public readonly string className;
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Get<T>(string fieldName) { return (T)fields[fieldName]; }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return (T)(object)("android.intent." + (fieldName.StartsWith("ACTION_") ? "action." + fieldName.Substring(7) : "extra." + fieldName.Substring(6)));
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity") Started.Add((AndroidJavaObject)args[0]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getPackageManager": return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "getInstalledPackages": return (T)(object)new AndroidJavaObject("java.util.List");
                case "size": return (T)(object)InstalledPackages.Count;
                case "get":
                    var info = new AndroidJavaObject("android.content.pm.PackageInfo");
                    info.fields["packageName"] = InstalledPackages[(int)args[0]];
                    return (T)(object)info;
                default:
                    fields[methodName + (args.Length > 1 ? ":" + args[0] : "")] = args[args.Length - 1];
                    return (T)(object)this;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
