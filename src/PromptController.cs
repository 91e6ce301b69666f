/*
 * Shows a floating text message. Prompt resets the text to its starting position and full
 * transparency, then sets the new message. Update then eases the text 0.25 units upward and steps
 * through three timed phases: fade in, hold for showDuration, and fade out, after which it stops
 * animating.
 */
using UnityEngine;

public class PromptController : MonoBehaviour
{
	private bool animate;
	private Vector3 originalPos;
	private float timeElapsed;
	private float velocity;
	
	private float POP_UP_DURATION;
	private float FADE_IN_DURATION;
	private float showDuration;
	private float FADE_OUT_DURATION;

	private MeshRenderer meshRenderer;
	private TextMesh textMesh;

	public PromptController()
	{
		this.POP_UP_DURATION = 1f;
		this.FADE_IN_DURATION = 1f;
		this.showDuration = 1f;
		this.FADE_OUT_DURATION = 1f;
	}
	
	// Use this for initialization
	void Awake ()
	{	
		// The start position is cached once so that each prompt restarts from it rather than from
		// wherever the last one stopped rising.
		originalPos = transform.position;
		meshRenderer = GetComponent<MeshRenderer>();
		textMesh = GetComponent<TextMesh>();
		
		meshRenderer.enabled = true;
		
		Color c = textMesh.color;
		c.a = 0f;
		textMesh.color = c;
	}
	
	public void Prompt(string message, float showDuration)
	{
		meshRenderer.enabled = false;
	
		transform.position = originalPos;
		Color c = textMesh.color;
		c.a = 0f;
		textMesh.color = c;
		
		textMesh.text = message;
		
		meshRenderer.enabled = true;
		
		timeElapsed = 0f;
		
		this.showDuration = showDuration;
		
		animate = true;
	}
	
	void Update ()
	{
		if (animate)
		{
		    // SmoothDamp carries velocity between frames through the ref argument, and
		    // POP_UP_DURATION is the rough time to reach the raised target.
		    float newYPos = Mathf.SmoothDamp(transform.position.y, originalPos.y + 0.25f, ref velocity, POP_UP_DURATION);
            transform.position = new Vector3(originalPos.x, newYPos, originalPos.z);
			
            // With showDuration 2, alpha rises over 0 to 1s. From 1 to 3s no branch runs, so alpha
            // keeps its last value, and it fades out over 3 to 4s.
            if (timeElapsed < FADE_IN_DURATION) // Fading In
            {
                Color c = textMesh.color;
			    float ft = timeElapsed / FADE_IN_DURATION;
                c.a = Mathf.SmoothStep(0f, 1f, ft);
                textMesh.color = c;
            }
            else if (timeElapsed >= FADE_IN_DURATION + showDuration && timeElapsed <= FADE_IN_DURATION + showDuration + FADE_OUT_DURATION) // Fading Out
            {
                Color c = textMesh.color;
			    // At 3.5s with showDuration 2, ft = (3.5 - 1 - 2) / 1 = 0.5, which gives an alpha
			    // of 0.5.
			    float ft = (timeElapsed - FADE_IN_DURATION - showDuration) / FADE_OUT_DURATION;
                c.a = Mathf.SmoothStep(1f, 0f, ft);
                textMesh.color = c;
            }
            else if (timeElapsed > FADE_IN_DURATION + showDuration + FADE_OUT_DURATION) // Finished
            {
                animate = false;
            }
			
			// The timer advances after the checks, so the first frame of a prompt uses 0 and
			// starts at alpha 0.
			timeElapsed += Time.deltaTime;
		}
	}
}
