/*
 * A component that carries only one public integer, OwnerUID.
 */
using UnityEngine;

public class UnitMonoBehaviour : MonoBehaviour 
{
    public int OwnerUID;
}
