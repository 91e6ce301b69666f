/*
 * Drives the game's screen transitions by setting Animator flags on the board, menu, header, logo
 * and pause button, and forwards dialog, wall and timer calls to their controllers. Every static
 * method goes through the instance set in Awake, so Awake must run before any of them. Resuming
 * and pausing run as coroutines that hide one set of panels, wait so the animations can play, then
 * show the other set and switch the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using GooglePlayGames.BasicApi;
using UnityEngine.Advertisements;

public class ScreenManager : MonoBehaviour {

    public static ScreenManager instance = null;
    public Animator gameBoard;
    public Animator menuPanel;
    public Animator pauseButton;
    public Animator header;
    public Animator logo;
    public WallController wall;
    public DialogController dialog;
    public TimerController timerController;

    private void Awake() {
        instance = this;

        // Find only returns active objects, so these buttons must be active at that path when
        // Awake runs.
        GameObject.Find("Canvas/Menu Panel/Surrender").SetActive(false);
        GameObject.Find("Canvas/Menu Panel/Hint").SetActive(false);

        DontDestroyOnLoad(gameObject);
    }
        
    private static void ShowGameBoard(bool show) {
        instance.gameBoard.SetBool("opened", show);
    }
    
    private static void ShowMenuPanel(bool show) {
        // Menu, logo and header use an inverted hidden flag, so showing them clears it.
        instance.menuPanel.SetBool("hidden", !show);
    }

    public static void ShowPauseButton(bool show) {
        instance.pauseButton.SetBool("shown", show);
    }

    private static void ShowLogo(bool show) {
        instance.logo.SetBool("hidden", !show);
    }

    private static void ShowHeader(bool show) {
        instance.header.SetBool("hidden", !show);
    }

    public static void ShowDialog(string caption, UnityAction yesEvent, UnityAction noEvent) {
        instance.dialog.DoModal(caption, yesEvent, noEvent);
    }

    public static void ShowDialog(string caption, UnityAction OKEvent) {
        instance.dialog.DoModal(caption, OKEvent);
    }

    public static void ReturnToGame(bool showPause, bool resetTimer, UnityAction callback) {
        instance.StartCoroutine(instance.ReturnToGameCoroutine(showPause, resetTimer, callback));
    }

    public static void PauseGame() {
        instance.StartCoroutine(instance.PauseGameCoroutine());
    }

    public static void PauseTimer() {
        instance.timerController.StartTimer(false);
    }

    public static float GetTime() {
        return instance.timerController.GetTime();
    }

    public static void ShowWall(bool show) {
        instance.wall.ShowWall(show);
    }

    public static void ShareWall() {
        instance.wall.ShareWall();
    }

    /// <summary>
    /// Waits 1.2 s after hiding the menus and 0.8 s after opening the board, plus 0.2 s when a
    /// callback runs: 2.0 s before the timer starts, or 2.2 s with a callback.
    /// </summary>
    private IEnumerator ReturnToGameCoroutine(bool showPause, bool resetTimer, UnityAction callback) {
        // Animations
        ShowMenuPanel(false);
        ShowHeader(false);
        ShowLogo(false);
        yield return instance.StartCoroutine(Sleep(1.2f));

        //Show Game Board and Timer
        ShowGameBoard(true);
        if (resetTimer) {
            instance.timerController.ResetTimer();
        }
        if (showPause) {
            ShowPauseButton(true);
        }
        instance.timerController.ShowTimer(true); 
        yield return instance.StartCoroutine(Sleep(0.8f));

        // Run the callback function to reset game state and etc.
        if (callback != null) {
            // The callback runs before the timer starts, so whatever it resets is in place before
            // time counts.
            callback();
            yield return instance.StartCoroutine(Sleep(0.2f));
        }

        // The timer only runs when showPause was true; otherwise it stays visible but stopped.
        instance.timerController.StartTimer(showPause);
        yield return null;
    }

    private IEnumerator PauseGameCoroutine () {
        instance.timerController.StartTimer(false);
        instance.timerController.ShowTimer(false);

        ShowPauseButton(false);
        ShowGameBoard(false);
        yield return instance.StartCoroutine(Sleep(0.6f));

        ShowLogo(true);
        ShowHeader(true);
        ShowMenuPanel(true);
        yield return null;
    }

    /// <summary>
    /// Sums scaled frame time and ends on the first frame where the sum reaches duration, so it can
    /// overshoot by up to one frame.
    /// </summary>
    private IEnumerator Sleep(float duration) {
        float elapsed = 0f;

        while (elapsed < duration) {
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

}
