/*
 * Main-menu input and social helper. Escape opens a Yes/No quit dialog through Msgbox when no box
 * is showing or closing, and a second Escape dismisses that dialog; answering Yes quits the
 * application. OnFacebook and OnShare hand off to Android apps and set one-time reward flags. When
 * the app regains focus, OnApplicationFocus pays the reward in coins and shows it in a message
 * box.
 */
using UnityEngine;

public class UI : MonoBehaviour {

    bool OnMsgboxQuit;

    bool IsLike;
    bool IsShare;

    void Update () { CheckQuit(); }
    void CheckQuit()
    {
        // The else pairs with the inner if, so it runs when a box is showing or closing and that
        // box was opened here for quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (!Msgbox.Instance.IsShow && !Msgbox.Instance.IsClosing)
            {
                Msgbox.Instance.Show("Do you really want to quit?",
                        MsgboxButtons.YesNo, CallbackQuit);
                OnMsgboxQuit = true;
            }
            else if (OnMsgboxQuit)
            {
                // Closing this way records no button, so no callback fires, and OnMsgboxQuit is
                // reset here instead.
                Msgbox.Instance.OnCloseMsgBox();
                OnMsgboxQuit = false;
            }
    }
    public void CallbackQuit(bool IsYes)
    {
        if (IsYes)
            Application.Quit();
        else
            OnMsgboxQuit = false;
    }
    public void OnFacebook()
    {
            if(checkPackageAppIsPresent(""))
            Application.OpenURL("");
        else
            Application.OpenURL("");

        // The local flag is set only while Library.IsLike is still false, so the reward is paid
        // only on the first like.
        if (!Library.IsLike)
            Library.IsLike = IsLike = true;
    }
    /// <summary>
    /// Walks the installed package list through the Android Java bridge and returns true on the
    /// first exact name match.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int numPackages = packages.Call<int>("size");

        for (int i = 0; i < numPackages; i++)
        {
            AndroidJavaObject packageInfo = packages.Call<AndroidJavaObject>("get", i);
            string packageName = packageInfo.Get<string>("packageName");
            if (packageName.CompareTo(package) == 0)
                return true;
        }
        return false;
    }
    public void OnShare()
    {
        // The AndroidJavaClass calls need an Android device, so the share intent is sent only
        // outside the editor.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://lh3.googleusercontent.com/fafZH2-5p_7M8YxS_qdwxR3k_b3EkYmz67SdQQXWQ_LrgAW2XX8Q-_yI70A6AzjCew=w300");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Goku Super Saiyan Dragon Battle");
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            AndroidJavaObject uObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            uObject.Call("startActivity", intentObject);

            if (!Library.IsShare)
                Library.IsShare = IsShare = true;
        }
    }
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // A like takes priority: it pays 1000 coins even if the player also shared, and a
            // share alone pays 2000.
            if (IsShare || IsLike)
            {
                int v = 2000;
                if (IsLike)
                    v = 1000;
                Library.Coins += v;
                Msgbox.Instance.Show("You've just received " + v + " coins.",
                                    MsgboxButtons.OK, MsgboxStatus.Information);
                IsShare = IsLike = false;
            }
        }
    }
}
