/*
 * Declares two serializable enums: the touch-control states and the X, Y and Z constraint axes.
 */
using System;
using UnityEngine;
[Serializable]
public enum ControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers,
}
[Serializable]
public enum ConstraintAxis
{
	X,
	Y,
	Z,
}
