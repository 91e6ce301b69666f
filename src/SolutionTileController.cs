/*
 * Makes a tile that can be recolored, reset to the shared default and made clickable; a click
 * shows its stored solution color and plays its Hop animation.
 */
using UnityEngine;

public class SolutionTileController : MonoBehaviour {

    private Animator anim;
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D boxCollider;

    public Color solutionColor;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
    }

    public void SetColor(Color color) {
        spriteRenderer.color = color;
    }

    public void RevealSolution() {
        spriteRenderer.color = solutionColor;
        Hop();
    }

    public void ResetColor() {
        spriteRenderer.color = GlobalVariables.DEFAULT_COLOR;
    }

    /// <summary>
    /// Turning the collider off also stops OnMouseDown from reaching this tile.
    /// </summary>
    public void SetClickable(bool bClickable) {
        boxCollider.enabled = bClickable;
    }

    public void Hop() {
        anim.Play("Hop");
    }

    void OnMouseDown() {
        RevealSolution();
    }
}
