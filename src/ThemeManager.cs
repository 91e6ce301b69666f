/*
 * Holds a shared color constant; EMPTY is opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager {
    public static Color EMPTY = new Color(1f, 1f, 1f, 1f);

}
