using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SplashScreenController : MonoBehaviour {
    public static SplashScreenController instance;

    private bool isLoading;
    private bool isHide;

    private void Awake() {
        instance = this;    
    }

    // Start is called before the first frame update
    void Start() {

        // Sign-in and the scene load are started only once per instance.
        if (!isLoading) {
            instance.isLoading = true;

            // Initialize GPGS and Auth.
            PlayGamesPlatform.Activate();
            // The board scene loads whether sign-in succeeds or fails.
            Social.localUser.Authenticate((bool success) => { SceneManager.LoadScene("GameBoard"); });
        }

    }

    // Update is called once per frame
    void Update() {
        
        // Tap to continue...
        if (instance != null && isHide == true && Input.GetMouseButtonDown(0)) {
            instance.gameObject.SetActive(false);   // Hide Splash Screen
        }

    }

    public static void Hide() {
        if (instance != null) {
            instance.isHide = true;
        }
    }
}
