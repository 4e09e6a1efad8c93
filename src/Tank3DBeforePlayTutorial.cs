using UnityEngine;
using System.Collections;

/// <summary>
/// The before-play tutorial. While GoToGameplay is set, the menu's Play skips the menus and
/// starts level 1 at once.
/// </summary>
public class Tank3DBeforePlayTutorial : MonoBehaviour
{
	public static bool GoToGameplay = false;
}
