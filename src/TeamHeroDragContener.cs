/*
 * Empty component marking an empty slot surface; the drag item reads its name as the slot index.
 */
using UnityEngine;


public class TeamHeroDragContener : MonoBehaviour {

}
