/*
 * Side of a segment where the path enters or leaves it.
 */
using UnityEngine;

public enum WayPosition {
	LEFT = 0,
	MIDDLE = 1,
	RIGHT = 2
}
