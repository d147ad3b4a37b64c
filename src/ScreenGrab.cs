/*
 * Holds inspector settings: a location string and a scale factor of 4.
 */
using UnityEngine;

public class ScreenGrab : MonoBehaviour
{
    public string location = string.Empty;
    public int scaleFactor = 4;
}
