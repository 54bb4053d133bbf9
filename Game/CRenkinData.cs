using System;
using System.Xml.Serialization;

/// <summary>
/// れんきんアクション用データ
/// What the player knows of each recipe (known, completed) and the brew in the pot: its state,
/// the item and ingredients, and the distance still to walk before it is done.
/// </summary>
[Serializable][XmlRootAttribute("CRenkinData")]
public class CRenkinData : CppClass
{
	/// <summary> カマの状態 </summary>
	public enum RENKIN_MIX_ST
	{
		NONE,		// 空
		MAKING,		// 錬金中
		MAKED,		// 完成して取り出し待ち
	}

	/// <summary> Recipe numbers 0 to RECIPE_NUM - 1 have flags; others read as not known. </summary>
	public const int RECIPE_NUM = 256;
	private const int RECIPE_FLAG_WORDS = RECIPE_NUM / 32;
	private const int RECIPE_ITEM_NUM = 3;

	private uint[] m_knowFlag = new uint[RECIPE_FLAG_WORDS];		// レシピを知っている
	private uint[] m_completeFlag = new uint[RECIPE_FLAG_WORDS];	// 作ったことがある
	private RENKIN_MIX_ST m_state;
	private int m_itemNo;											// 作っているアイテム
	private int[] m_recipeItemNo = new int[RECIPE_ITEM_NUM];		// 材料 (0 = 無し)
	private float m_remainDist;										// 完成までの残り距離

	public CRenkinData()
	{
	}

	private static bool SetFlag(uint[] flags, int no, bool flag)
	{
		if (no < 0 || no >= RECIPE_NUM)
		{
			return false;
		}
		uint bit = 1u << (no % 32);
		bool old = (flags[no / 32] & bit) != 0;
		if (flag)
		{
			flags[no / 32] |= bit;
		}
		else
		{
			flags[no / 32] &= ~bit;
		}
		return old;
	}

	private static bool GetFlag(uint[] flags, int no)
	{
		if (no < 0 || no >= RECIPE_NUM)
		{
			return false;
		}
		return (flags[no / 32] & (1u << (no % 32))) != 0;
	}

	/*----- レシピ -----*/
	public void KnowRecipe(int no, bool flag)			{ SetFlag(m_knowFlag, no, flag); }
	public bool CheckKnowRecipe(int no)					{ return GetFlag(m_knowFlag, no); }
	public void CompleteRenkin(int no, bool flag)		{ SetFlag(m_completeFlag, no, flag); }
	public bool IsCompleteRenkin(int no)				{ return GetFlag(m_completeFlag, no); }
	/// <summary> 作ったことがあるか: a recipe counts as made once a brew of it completed. </summary>
	public bool IsMaked(int no)							{ return IsCompleteRenkin(no); }

	/// <summary> レシピ番号の記録 (null outside the recipe numbers) </summary>
	public RENKIN_RECIPE_INFO GetRecipeArray(int no)
	{
		if (no < 0 || no >= RECIPE_NUM)
		{
			return null;
		}
		RENKIN_RECIPE_INFO info = new RENKIN_RECIPE_INFO();
		info.complete_bit = IsCompleteRenkin(no);
		return info;
	}

	/*----- カマ -----*/
	public RENKIN_MIX_ST CheckRenkinState()				{ return m_state; }
	public void SetRenkinState(RENKIN_MIX_ST state)		{ m_state = state; }

	public void SetRenkinInfo(RENKIN_MAKINF info)
	{
		m_itemNo = info.item_no;
		for (int i = 0; i < RECIPE_ITEM_NUM; i++)
		{
			m_recipeItemNo[i] = info.recipe_item_no[i];
		}
	}

	public void GetRenkinInfo(out RENKIN_MAKINF info)
	{
		info = new RENKIN_MAKINF();
		info.item_no = m_itemNo;
		for (int i = 0; i < RECIPE_ITEM_NUM; i++)
		{
			info.recipe_item_no[i] = m_recipeItemNo[i];
		}
	}

	/// <summary> 錬金開始: the pot brews info's item until dist more has been walked. </summary>
	public void BeginRenkin(RENKIN_MAKINF info, float dist)
	{
		SetRenkinInfo(info);
		m_remainDist = dist;
		m_state = RENKIN_MIX_ST.MAKING;
	}

	public float GetRemainDist()						{ return m_remainDist; }

	/// <summary> 歩いた分だけ錬金が進む: a brew's distance goes down by dist; walked out, it is made. </summary>
	public void StepRenkin(float dist)
	{
		if (m_state != RENKIN_MIX_ST.MAKING)
		{
			return;
		}
		m_remainDist -= dist;
		if (m_remainDist <= 0f)
		{
			m_remainDist = 0f;
			m_state = RENKIN_MIX_ST.MAKED;
		}
	}

	/*************************************************
	 *      他の同クラスへのコピー
	 ************************************************/
	public void CopyTo(CRenkinData other)
	{
		m_knowFlag.CopyTo(other.m_knowFlag, 0);
		m_completeFlag.CopyTo(other.m_completeFlag, 0);
		other.m_state = m_state;
		other.m_itemNo = m_itemNo;
		m_recipeItemNo.CopyTo(other.m_recipeItemNo, 0);
		other.m_remainDist = m_remainDist;
	}

	/*************************************************
	 *      ゼロクリア
	 ************************************************/
	public void Initialize()
	{
		Conversion.ZeroClear(m_knowFlag);
		Conversion.ZeroClear(m_completeFlag);
		m_state = RENKIN_MIX_ST.NONE;
		m_itemNo = 0;
		Conversion.ZeroClear(m_recipeItemNo);
		m_remainDist = 0f;
	}
}
