/*
 * Stores a key setting, R by default, that the Inspector can change.
 */
using UnityEngine;

public class ReloadSceneOnKeyDown : MonoBehaviour
{
	public KeyCode reloadKey = KeyCode.R;
}
