/*
 * Grass piece bound to a transform; Draw sets its draw flag and full alpha.
 */
using UnityEngine;


/// <summary>
/// UnityMapGrassPiece
/// </summary>
public class UnityMapGrassPiece : UnityMapPieceBase
{
	/// setup
	public void Init(Transform t)
	{
		InitObject(t);
	}

	public void Draw()
	{
		this.draw = true;
		this.globalColor.a = 1.0f;
	}
}
