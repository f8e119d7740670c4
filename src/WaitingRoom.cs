/*
 * Declares a Unity component with no members of its own.
 */
using UnityEngine;

public class WaitingRoom : MonoBehaviour
{
}
