/*
 * Links one CMapParts to its transform in the loaded map and builds a UnityMapPiece for each of
 * its pieces found as a child. PostUpdate mirrors each source's enabled flag onto the matching
 * object, then lets the pieces refresh for rendering. Draw forwards the current light colour to
 * the pieces.
 */
using UnityEngine;


/// <summary>
/// マップパーツ
/// </summary>
public class UnityMapParts : UnityMapObject
{


	#region instance

	/// create class.
	public void	Init( Transform trns, CMapParts mapparts )
	{
		InitObject( trns );
		
		// pair
		mapparts.UnityAttachParts( this );
		this.m_mapparts = mapparts;


		// Get Piece from parts
		CList<CMapPiece> piece_list = mapparts.GetPieceList();
		
		int	piece_num = (piece_list != null ? piece_list.GetNum() : 0);
		
		// One slot per source piece, in list order; a piece with no matching child leaves a null
		// slot, which every later loop skips.
		this.pieceList = new UnityMapPiece[piece_num];
		
		for( int i = 0; i < piece_num; i++ )
		{
			// Walks the linked list by reading the current node and then GetNext, so GetNum must
			// match the number of nodes.
			CMapPiece piece = piece_list.GetData();
			
			Transform t = trns.FindChild( piece.GetName() );
			
			if( t )
			{
				UnityMapPiece obj = new UnityMapPiece();
				
				this.pieceList[i] = obj;
				obj.Init( t, piece );
			}
			else
			{
				DebugDefs.MapLog( "Piece : \"" + piece.GetName() + "\" : " + (bool)t + "\n" );
			}
			
			piece_list = piece_list.GetNext();
		}

	}

	#endregion


	/// parts
	/// 前提提供(光源情報及びマップカラー設定)が完了している状態を提供
	public void		Draw( bool drawflag )
	{
		// 制御フラグ
		if( drawflag == false )
		{
			return;
		}
		
		
		// データ加工
		mgCDrawManager	dmn = mglib.mgGetDrawManager();
		
		var	light = dmn.GetLightInfo();
		
		var light_data = light.GetUnityLightColor();
		
		SetLightColor(light_data);
	}



	#region postupdate
	/// <summary>
	/// Every piece is switched on or off before any DrawUpdate runs. Init must have run first,
	/// since pieceList and m_mapparts are used without null checks.
	/// </summary>
	public void			PostUpdate()
	{
		// master active
		SetActive( m_mapparts.IsEnable() );
		
		
		// setup fragment
		for( int i = 0; i < pieceList.Length; i++ )
		{
			if( pieceList[i] != null )
			{
				pieceList[i].SetActive( pieceList[i].m_mappiece.IsEnable() );
			}
		}
		
		
		// renderside update
		for( int i = 0; i < pieceList.Length; i++ )
		{
			if( pieceList[i] != null )
			{
				pieceList[i].DrawUpdate();
			}
		}
	}
	#endregion


	private void SetLightColor( mgLightInfo.UnityLightColor unityLightColor )
	{
		for( int i = 0; i < pieceList.Length; i++ )
		{
			if( pieceList[i] != null )
			{
				pieceList[i].SetLightColor( unityLightColor );
			}
		}
	}


	#region destruction
	
	/// destruction
	public void			OnDestroyObject()
	{
		foreach( UnityMapPiece piece in pieceList )
		{
			if( piece != null )
			{
				piece.OnDestroyObject();
			}
		}
		
		
		m_mapparts = null;
	}
	
	#endregion



	/// Map Parts source
	private CMapParts		m_mapparts;

	/// Property List
	private UnityMapPiece[]		pieceList;
}
