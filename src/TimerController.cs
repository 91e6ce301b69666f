/*
 * Counts elapsed seconds in FixedUpdate while started and shows them on its own Text; since
 * ShowTimer deactivates the object, a hidden timer also stops counting.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerController : MonoBehaviour {
    private float timer;
    private bool timerStarted = true;

    private void Awake() {

        ShowTimer(false);

    }

    public void ResetTimer() {
        timer = 0f;
    }
    
    public void StartTimer(bool start) {
        timerStarted = start;
    }

    public void ShowTimer(bool show) {
        gameObject.SetActive(show);
    }

    public float GetTime() {
        return timer;
    }

    private void FixedUpdate() {
        if (timerStarted) {
            timer += Time.deltaTime;
        }

        int minutes = Mathf.FloorToInt(timer / 60);
        float seconds = timer - (minutes * 60);

        // For example, 75.5 s gives minutes 1 and seconds 15.5, shown as 01:15.50.
        string curTime = string.Format("{0:00}:{1:00.00}", minutes, seconds); 

        GetComponent<Text> ().text = curTime;
    }

}
