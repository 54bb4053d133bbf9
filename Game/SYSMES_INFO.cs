/*
 * Carries one system message request: message class, open wait, close frames, send direction,
 * message number, and three integer and string slots. The constructor applies defaults and CopyTo
 * duplicates the request into another instance.
 */
using System;

public class SYSMES_INFO : CppClass
{
	public short	mes_cls_no;		// メッセージクラス指定:−１の時はメッセージクラス呼び出しをしない
	public short	open_wait;		// メッセージオープンウエイトフレーム数
	public short	close_frame;	// クローズフレーム数:通常 75 フレーム
	public short	direct;			// メッセージ送り方向

	public int		mes_no;			// メッセージ番号　m_ofs.inf、m_battle.inf
	public int[]	item_no = new int[3];	// 文字〜数値用データバッファ
	public int[]	value = new int[3];		// 単体数値用
	public string[]	m_buff = new string[3];

	public SYSMES_INFO()
	{
		Init();
	}
	
	public void CopyTo(SYSMES_INFO dest)
	{
		dest.mes_cls_no = this.mes_cls_no;
		dest.open_wait = this.open_wait;
		dest.close_frame = this.close_frame;
		dest.direct = this.direct;
		
		dest.mes_no = this.mes_no;
		// Elements go into dest's existing arrays, so each of those must hold at least three
		// entries.
		this.item_no.CopyTo(dest.item_no, 0);
		this.value.CopyTo(dest.value, 0);
		this.m_buff.CopyTo(dest.m_buff, 0);
	}

	public void Init()
	{
		mes_cls_no = -1;
		close_frame = 75;
	}
};
