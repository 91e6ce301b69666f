/*
 * A palette swatch that toggles as the current color pick. It writes the pick to GlobalVariables
 * and reports it to the GameController.
 */
using UnityEngine;

public class ColorPaletteController : MonoBehaviour
{
	public GameController grid;
	
	Animator anim;
	Color color;
	int colorIndex;
	
	bool onFocus;
	
	private void Awake()
	{
		anim = GetComponent<Animator>();
		color = GetComponent<SpriteRenderer>().color;

		// The index is the single character at position 7 of the object's name, so every name
		// needs at least eight characters with a digit there.
		colorIndex = int.Parse(this.name.Remove(8).Substring(7));

		onFocus = false;		
	}

	public void SetGrid( GameController grid )
	{
		this.grid = grid;
	}

	public void LoseFocus()
	{
		onFocus = false;
		anim.SetBool("OnFocus", onFocus );
	}

	void OnMouseDown()
	{
		// A second click deselects, resetting to the default color and -1. The grid is notified
		// either way.
		onFocus =!onFocus;
		if ( onFocus )
		{
			GlobalVariables.pickedColor = this.color;
			GlobalVariables.colorIndex = this.colorIndex;
		}
		else
		{
			GlobalVariables.pickedColor = GlobalVariables.DEFAULT_COLOR;
			GlobalVariables.colorIndex = -1;
		}
		anim.SetBool("OnFocus", onFocus );
		grid.SelectColor(this.colorIndex);
	}
}
