/*
 * Shares a screenshot or a line of text through Android's share sheet. The button handlers capture
 * the screen, then start a coroutine that waits briefly and builds an ACTION_SEND intent through
 * Unity's Java bridge. That intent is launched from Unity's current activity. Instance is a static
 * handle to the most recently awakened handler.
 */
using System;
using System.Collections;
using UnityEngine;
using TORVONO;
using KHD;

public class SharingHandler : MonoBehaviour
{
    public static SharingHandler Instance;
    void Awake()
    {
        // Each Awake overwrites Instance, so with more than one handler in a scene the last one to
        // wake wins.
        Instance = this;
    }
    public void BtnTakeScreenShot()
    {
        SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent("Leaderboard Share");
        // On Android a relative file name is written under persistentDataPath, which is why the
        // coroutine builds the path from it.
        Application.CaptureScreenshot("funwaystothink.png");
        StartCoroutine(ShareImage(Application.persistentDataPath + "/funwaystothink.png", string.Empty));
    }

    IEnumerator ShareImage(string filePath, string strType)
    {
        // Application.CaptureScreenshot writes its file later, not during this call, so the delay
        // gives the file time to appear before it is attached.
        yield return new WaitForSeconds(0.5f);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filePath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);
        // If the capture has not been written yet, the intent is still sent, carrying only the
        // text extras.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }
        string msg = "Woohoo! Here’s my high score on the Galrotro U Game-a-thon. What’s yours? #UGameOn";
        string title = string.Empty;
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Media Sharing ");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Media Sharing ");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), msg);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
        // The share activity has to be started from the Unity player's current Android activity.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void BtnShare(string strType)
    {
        // Uses its own file name, so it does not overwrite the leaderboard capture.
        Application.CaptureScreenshot("morrORless.png");
        StartCoroutine(ShareImage(Application.persistentDataPath + "/morrORless.png", strType));
    }

    public void ShareAndroidText()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        // Text-only share: no file is captured or attached, so it runs right away instead of in a
        // coroutine.
        intentObject.Call<AndroidJavaObject>("setType", "text/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Text Sharing ");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Text Sharing ");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Text Sharing Android Demo");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
