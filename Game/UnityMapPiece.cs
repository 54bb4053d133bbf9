/*
 * Binds a map piece's transform to its CMapPiece source and registers itself with that source.
 * Draw copies the source's draw flag and a caller-given alpha into the base draw state.
 */
using UnityEngine;


/// <summary>
/// UnityMapPiece
/// </summary>
public class UnityMapPiece : UnityMapPieceBase
{

	// setup
	public void				Init( Transform t, CMapPiece mappiece )
	{
		InitObject( t );
		
		mappiece.UnityAttachPiece( this );
		
		this.m_mappiece = mappiece;
	}

	/// destruction process.
	public override void	OnDestroyObject()
	{
		base.OnDestroyObject();


		// 無くても問題ないけど
		this.m_mappiece = null;
	}
	
	public void Draw		( CMapPiece dq_piece,	float alpha	)
	{
		this.draw		= dq_piece.IsDraw();
		this.globalColor.a = alpha;
	}

	/// Map Piece Source
	public CMapPiece	m_mappiece;
}
