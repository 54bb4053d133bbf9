/*
 * Loads the event-battle table from "btl_eventinfo.bin" in the "btl/" directory: a 32-bit count
 * followed by that many entries. Search finds an entry by tile number with a linear scan.
 */
using Debug = cpp.Debug;



public class CEventBattleInfo : CppClass {
	int		num;		//	config のデータ数
	BTL_EVENT_BATTLE_INFO[]	dat;

	/// <summary>
	/// Returns the first entry whose tile_no matches. Returns null when nothing was loaded or no
	/// entry matches.
	/// </summary>
	public BTL_EVENT_BATTLE_INFO Search(EV_BTL tile_no) {
		if(dat == null) {
			BattleDebug.Log("CEventBattleInfo error!!\n");
			return null;
		}

		foreach(var info in dat) {
			if(info.tile_no == tile_no) {
				return info;
			}
		}

		return null;
	}

	public	void	Load( FileBytePtr read_buff )
	{
		file.ChangeDir( "btl/" );

		int	read_size;
		if( file.LoadFile2( "btl_eventinfo.bin" , ref read_buff ,out read_size ) )
		{
			Debug.AssertMsg( 1024 > read_size , "\n\n\n\u0008tl_posinfo.bin SIZEOVER!!!! size=" + read_size + "\n\n\n\n" );

			BytePtr	dataTop = (BytePtr)read_buff;
			num = dataTop.GetInt32();
			dat = mg_memory.NEW_TABLE<BTL_EVENT_BATTLE_INFO>( null , num );
			for( int i = 0; i < num; ++i ) {
				dat[i].Load(ref dataTop);
			}
		}

		// The directory is reset whether or not the file loaded.
		file.ChangeDir( null );
	}
}
