/*
 * A clickable check button that calls GameController.CheckAnswer. It can slide to a new position
 * by hiding through its animator, moving, and showing again.
 */
using UnityEngine;
using System.Collections;

public class BtnCheckController : MonoBehaviour
{
	/// <summary>
	/// Null until SetGrid runs, so SetGrid must be called before the first click.
	/// </summary>
	GameController grid;

	private Animator anim;
	private Vector3 originalPos;

    private void Awake()
    {
        anim = GetComponent<Animator>();
		// Captured in Awake so ResetPosition returns to the button's scene placement.
		originalPos = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        anim.SetBool("shown", true);
    }
	
	public void SetGrid( GameController grid )
	{
		this.grid = grid;
	}

	void OnMouseDown()
	{
		grid.CheckAnswer();
	}

	public Vector3 GetCurrentPosition()
	{
		return transform.position;
	}

	public void ShowButton( bool show )
	{
        anim.SetBool("shown", show);
	}

	public void ResetPosition()
	{
		transform.position = originalPos;
	}

	/// <summary>
	/// Unlike the arrow, this waits only once, before the move, so the button is hidden while it
	/// changes position.
	/// </summary>
	public IEnumerator MoveToPosition( Vector3 newPos, float delayTime )
	{
		ShowButton(false);
		float startTime = Time.time;

		while (Time.time - startTime < delayTime)
		{
			yield return null;
		}
		transform.position = newPos;

		ShowButton(true);
		yield return 0;
	}
}
