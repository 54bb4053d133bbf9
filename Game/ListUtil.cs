/// <summary>
/// Boot-step delegate types, a scene argument, a message draw mode and a page-count result.
/// </summary>
public delegate int MAINBOOT_FUNC(MAINBOOT_FUNCARG arg);
public delegate int MAINBOOT_ENDCHECKFUNC();

public struct MAINBOOT_FUNCARG {
	public dqCScene scene;
};

public enum MAINMES_DRAW {
	MAINMES_DRAW_NORMAL = 0,
	MAINMES_DRAW_LAST
};

/// リストを一行あたりの容量を指定する関数で、Pageに構築する処理で使う戻り値.
public struct ListApplyResult{

	public int totalPage;

}
