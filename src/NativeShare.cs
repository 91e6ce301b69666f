/*
 * Opens the Android share sheet with a PNG and a text message, as a coroutine. The image is either
 * the saved wall image or a fresh screenshot. The isProcessing flag blocks a second share while
 * one is running, and the intent is built through Unity's Java wrappers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

public class NativeShare : MonoBehaviour {
    public string subject;
    public string screenshotShareMessage;
	public string wallShareMessage;
    public string url;

    bool isProcessing;

    public void ShareScreenshotWithText(bool wall) {
		Share (wall);
	}

    private void Share(bool wall)
    {
        // Taps are ignored while an earlier share coroutine is still running.
        if (!isProcessing)
            StartCoroutine(ShareScreenshot(wall));
    }

    public IEnumerator ShareScreenshot(bool wall)
    {
        isProcessing = true;
        string screenShotPath;
		string shareMessage;

		// The wall path expects an image already saved at SAVE_WALL_RELATIVE_PATH; nothing is
		// captured in this branch.
		if (wall) {
			screenShotPath = Application.persistentDataPath + GlobalVariables.SAVE_WALL_RELATIVE_PATH;
			shareMessage = wallShareMessage;
		} else {
			// Waits until the frame has finished rendering, so the capture holds the complete
			// frame.
			yield return new WaitForEndOfFrame ();

			screenShotPath = Application.persistentDataPath + GlobalVariables.SAVE_SCREENSHOT_RELATIVE_PATH;
			// Given a relative name, on Android Unity writes the file under persistentDataPath,
			// which matches screenShotPath.
			Application.CaptureScreenshot (GlobalVariables.SAVE_SCREENSHOT_RELATIVE_PATH);

			shareMessage = screenshotShareMessage;
			
			// Gives the capture time to be written to disk before the intent points at the file.
			yield return new WaitForSeconds (1f);
		}

        // Android Java classes are unavailable in the editor, so there the coroutine only clears
        // the flag. It is cleared even when starting the share throws, so later taps still share.
        try {
            if (!Application.isEditor)
            {

                // Create Share Intent
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                // Create File
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject fileObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + screenShotPath);

                // Set Intent Extra's
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileObject);
                intentObject.Call<AndroidJavaObject>("setType", "image/png");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);


                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // The current Unity activity starts the chooser, with subject as the chooser's
                // title.
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                // Create chooser and set chooser title
                AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);

                // Start Activity
                currentActivity.Call("startActivity", jChooser);

            }
        } finally {
            isProcessing = false;
        }
    }
}
