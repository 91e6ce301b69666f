/*
 * Exposes a public screenManager object field; its Awake method does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Loader : MonoBehaviour
{
	public GameObject screenManager;

	void Awake()
	{
	}
}
