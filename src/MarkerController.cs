/*
 * Shows the feedback pegs for one guess row. Awake finds four marker sprites by name;
 * UpdateMarkers colors black pegs first and then white ones; and the Animator's "shown" bool
 * controls whether the row is displayed.
 */
using UnityEngine;

public class MarkerController : MonoBehaviour {
	SpriteRenderer background;
	SpriteRenderer[] markers = new SpriteRenderer[4];
	Animator anim;

	Color WHITE = new Color (1f, 1f, 1f);
	Color BLACK = new Color (0.118f, 0.109f, 0.118f);

	void Awake() {
		background = GetComponent<SpriteRenderer> ();
		anim = GetComponent<Animator> ();

		for (int i = 0; i < 4; i++) {
			string name = "marker (" + i + ")";
			markers [i] = transform.Find (name).gameObject.GetComponent<SpriteRenderer> ();
		}
	}

	public Vector3 GetCurrentPosition() {
		return transform.position;
	}

	/// <summary>
	/// Post-decrement fills black before white, so (1, 2) gives black, white, white, hidden.
	/// </summary>
	public void UpdateMarkers(int nBlackCount, int nWhiteCount) {
		for (int i = 0; i < 4; i++) {
			if (nBlackCount-- > 0) {
				markers [i].color = BLACK;
				markers [i].enabled = true;
			} else if (nWhiteCount-- > 0) {
				markers[i].color = WHITE;
				markers[i].enabled = true;
			} else {
				markers[i].enabled = false;
			}
		}

		// The background stays enabled even after ResetMarkers hides all four pegs.
		background.enabled = true;
	}

	public void ResetMarkers() {
		UpdateMarkers (0, 0);
	}

	public void ShowMarkers(bool show) {
		anim.SetBool ("shown", show);
	}
}
