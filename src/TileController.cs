/*
 * Makes a board tile that, when tapped, takes the globally picked color and color index and plays
 * an expanding, fading frame at its position. The index stays -1 until a tap, and ResetColor
 * returns it there, so callers reading GetColorIndex can tell unset tiles apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileController : MonoBehaviour {

    // Components
    Animator anim;
    SpriteRenderer spriteRenderer;
    BoxCollider2D boxCollider;

    // States
    int colorIndex;

    public GameObject tileFramePrefab;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();

        colorIndex = -1;
    }

    // Start is called before the first frame update
    private void Start() {

    }
    
    public void ResetColor() {
        spriteRenderer.color = GlobalVariables.DEFAULT_COLOR;
        colorIndex = -1;

    }

    public int GetColorIndex() {
        return colorIndex;
    }

    /// <summary>
    /// Color and index are copied at tap time, so later changes to the global pick do not alter
    /// this tile.
    /// </summary>
    private void OnMouseDown() {
        spriteRenderer.color = GlobalVariables.pickedColor;

        colorIndex = GlobalVariables.colorIndex;

        StartCoroutine(TouchEffect(GlobalVariables.pickedColor));
    }

    public void SetFocus(bool onFocus) {
        anim.SetBool("OnFocus", onFocus);
    }

    public void SetClickable(bool bClickable) {
        boxCollider.enabled = bClickable;
    }

    public void Hop() {
        anim.Play("Hop");
    }

    /// <summary>
    /// Over 0.5 s the frame scales from 0 toward 3 and its alpha falls from 0.75 toward 0 along a
    /// sine ease-out; at the halfway point sin(π/4) ≈ 0.71 gives scale ≈ 2.12 and alpha ≈ 0.22.
    /// </summary>
    public IEnumerator TouchEffect(Color pickedColor) {
        GameObject tileFrame = Instantiate(tileFramePrefab);

        tileFrame.transform.position = transform.position;

        float duration = 0.5f;
        float elapsed = 0f;
        float scale = 1f;
        float alpha = 1f;

        SpriteRenderer renderer = tileFrame.GetComponent<SpriteRenderer>();
        renderer.color = pickedColor;
        Color color = renderer.color;

        while (elapsed < duration) {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;

            scale = 3f * Mathf.Sin(percentComplete * 0.5f * Mathf.PI);
            alpha = 0.75f - 0.75f * Mathf.Sin(percentComplete * 0.5f * Mathf.PI);
            if (alpha < 0f) {
                alpha = 0f;
            }

            tileFrame.transform.localScale = new Vector3(scale, scale, 1f);

            color.a = alpha;
            renderer.color = color;

            yield return null;
        }

        Destroy(tileFrame);

        yield return null;
    }
}
