using UnityEngine;

/// <summary>
/// The player's input, the type of Game.controller. Nothing reads input yet; its members come with the input work.
/// </summary>
public class Controller : MonoBehaviour
{
}
