/*
 * Contract for a paged message window: callers add pages, advance them, check drawing progress,
 * place and size the window, and query text-tag options and centering.
 */
using UnityEngine;


public interface IMessageControl
{
	int NowPage {
		get;
		set;
	}

	int DrawCount {
		get;
		set;
	}

	/// <summary>
	/// Owner links the control to a CMessage and can be reassigned at any time.
	/// </summary>
	CMessage Owner {
		get;
		set;
	}

	bool IsOpened();
	void Close();
	void Reset();
	void SetDrawType(MessageControlDefs.DrawType type);
	
	void SetPos(Vector3 pos);
	void SetScale(Vector3 scale);
	Vector3 GetSize();
	void SetLabelPosOfs(Vector2 ofs);

	void SetDispFrame(bool disp);
	bool IsDispFrame();
	float GetTextWidth(string text);

	bool AddPage(string msg);
	void GoNextPage();
	int  GetPageNum();
	bool IsDrawFinished();
	string GetText();

	// テキスト制御に関するフラグ.
	bool UseReplaceTag();
	bool UseBranchTag();
	bool HasNameTab();
	
	void SetCenteringLabel(bool sw2);
	bool IsCenteringLabel();
}
