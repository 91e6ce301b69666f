/*
 * Steps a tutorial panel through five images found by scene path; Open resets to the first image,
 * and Next and Back move one image at a time between 0 and 4, hiding the back button at the start
 * and the next button at the end.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
    Animator anim;
    GameObject[] images;
    int currentStep;
    
    public GameObject backButton;
    public GameObject nextButton;

    /// <summary>
    /// The five objects must be active when Awake runs, since Find does not see inactive ones.
    /// </summary>
    void Awake() {
        anim = GetComponent<Animator>();
        images = new GameObject[5];

        images[0] = GameObject.Find("Tutorial/Image 1");
        images[1] = GameObject.Find("Tutorial/Image 2");
        images[2] = GameObject.Find("Tutorial/Image 3");
        images[3] = GameObject.Find("Tutorial/Image 4");
        images[4] = GameObject.Find("Tutorial/Image 5");
        currentStep = 0;
    }

    void RevertImageStates() {
        images[0].SetActive(true);
        for (int i = 1; i < 5; i++) {
            images[i].SetActive(false);
        }

        currentStep = 0;
        backButton.SetActive(false);
        nextButton.SetActive(true);
    }

    public void Open(bool open) {
        if (open) {  // Reset the image states whenever the tutorial panel is to be shown.
            RevertImageStates();
        }

        anim.SetBool("opened", open);
    }

    public void Next() {
        if (currentStep == 4) {
            return;
        }

        images[currentStep].SetActive(false);
        images[++currentStep].SetActive(true);

        // Moving forward can only enable back, and reaching step 4 hides next; for example, from
        // step 3 Next activates image 4 and hides the next button.
        if (currentStep == 4) {
            nextButton.SetActive(false);
        } else {
            backButton.SetActive(true);
        }

    }

    public void Back() {
        if (currentStep == 0) {
            return;
        }

        images[currentStep].SetActive(false);
        images[--currentStep].SetActive(true);

        if (currentStep == 0) {
            backButton.SetActive(false);
        } else {
            nextButton.SetActive(true);
        }
    }
}
