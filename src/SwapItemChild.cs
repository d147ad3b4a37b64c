/*
 * Holds inspector values: an integer difficulty and a drop rate that defaults to 1.
 */
using UnityEngine;

public class SwapItemChild : MonoBehaviour 
{
	public int difficulty;
	public int dropRate = 1;
}
