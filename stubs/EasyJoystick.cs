// Stand-in for EasyTouch's virtual joystick (a Unity plug-in): the host touches it at an axis and releases it;
// while its object is active it raises the move events, as a finger on the screen would.
using System;
using UnityEngine;

public class MovingJoystick {
	public Vector2 joystickAxis;

	// Degrees from straight up, clockwise: right 90, left -90, down 180.
	public float Axis2Angle(bool inDegree) {
		double angle = Math.Atan2(joystickAxis.x, joystickAxis.y);
		return (float)(inDegree ? angle * 180.0 / Math.PI : angle);
	}
}

public class EasyJoystick : MonoBehaviour {
	public static event Action<MovingJoystick> On_JoystickMoveStart, On_JoystickMove, On_JoystickMoveEnd;

	private MovingJoystick move = new MovingJoystick();
	private bool touched;
	private bool moving;

	public void Touch(Vector2 axis) {
		move.joystickAxis = axis;
		touched = true;
	}

	public void Release() {
		touched = false;
	}

	void Update() {
		if (touched) {
			if (!moving) {
				moving = true;
				if (On_JoystickMoveStart != null) On_JoystickMoveStart(move);
			}
			if (On_JoystickMove != null) On_JoystickMove(move);
		} else if (moving) {
			moving = false;
			if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(move);
		}
	}
}
