/*
 * Lets an object report its balloon position and whether the balloon is a talk type.
 */
using UnityEngine;

public interface IBalloon
{
	bool isBalloonTypeTalk { get; }
	Vector3 GetBalloonPosition();
}
