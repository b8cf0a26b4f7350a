// Stand-in for the on-screen touch joystick: where the finger holds it, each axis -1..1.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	// Set by the host: the touch on the joystick; zero when let go.
	public static Vector2 touch;
	public Vector2 position { get { return touch; } }
}
