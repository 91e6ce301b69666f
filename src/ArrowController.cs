/*
 * Moves an arrow marker with a warp-out, reposition and warp-in animation sequence. It can also
 * restore its starting position or hide it.
 */
using UnityEngine;
using System.Collections;

public class ArrowController : MonoBehaviour
{
    private Animator anim;
	private Vector3 originalPos;

    private void Awake()
    {
        // Requires a child object named "Arrow" with an Animator.
        anim = transform.Find("Arrow").gameObject.GetComponent<Animator>();
		originalPos = transform.position;
    }

    void Start()
    {
    }

	public void ResetPosition()
	{
		transform.position = originalPos;
	}
		
	public Vector3 GetCurrentPosition()
	{
		return transform.position;
	}

	public void ShowArrow( bool bShow )
	{
		gameObject.SetActive( bShow );
	}

    /// <summary>
    /// The coroutine takes about twice delayTime. The arrow jumps at the midpoint, between the two
    /// animation triggers.
    /// </summary>
    public IEnumerator MoveToPosition( Vector3 newPos, float delayTime )
	{
        anim.SetTrigger("WarpOut");
		float startTime = Time.time;

		while (Time.time - startTime < delayTime)
		{
			yield return null;
		}
		transform.position = newPos;
		startTime = Time.time;
		while (Time.time - startTime < delayTime )
		{
			yield return null;
		}

        anim.SetTrigger("WarpIn");
        anim.SetTrigger("Bouncing");
		yield return 0;
	}
}
