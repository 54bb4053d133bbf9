/*
 * Tree piece bound to a transform; Draw sets its draw flag and full alpha.
 */
using UnityEngine;


/// <summary>
/// UnityMapTreePiece
/// </summary>
public class UnityMapTreePiece : UnityMapPieceBase
{



	// setup
	public void				Init( Transform t )
	{
		InitObject( t );
	}

	public void Draw()
	{
		this.draw = true;
		this.globalColor.a = 1.0f;
	}
}
