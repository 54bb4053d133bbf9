/*
 * Weighted encounter groups that register themselves, on construction, at the tail of one static
 * singly linked list headed by m_pFirst, so construction order is draw order. The encounter
 * process builds the groups, activates them with _create, and draws one at a time by walking the
 * list and summing getAppearRate under a mode mask. appear counts a pick in m_cGroups and returns
 * a kind code. The caller then reads getGroupCount, getMonsterID and getMonsterCount to list the
 * monsters, and calls release to drop the list before the next round.
 */
using UnityEngine;

public abstract class CEncountGroup
{
	/// <summary>
	/// Bit flags that callers OR together. Each subclass reports a rate only when its own bit is
	/// set, and its appear returns the same value as that bit.
	/// </summary>
	public const int				RETRIEVE_NONE	= 0;
	public const int				RETRIEVE_MULTI	= 1;
	public const int				RETRIEVE_SINGLE	= 2;
	public const int				RETRIEVE_SPECIAL= 4;	///< 特殊パーティ

	/// <summary>
	/// Static, so all groups share one list. Groups built after release start a new list.
	/// </summary>
	protected static CEncountGroup	m_pFirst;
	protected CEncountGroup			m_pNext;
	/// <summary>
	/// How many times this group was drawn. The listing step emits one monster entry per count.
	/// </summary>
	protected int					m_cGroups;
	/// <summary>
	/// Set by _create. While false, getAppearRate returns 0, so the group cannot be drawn.
	/// </summary>
	protected bool					m_isActive;

	public abstract int getAppearRate( int nMode );
	public abstract int appear();
	public abstract int getMonsterID();
	public abstract int getMonsterCount();
	public abstract void _create( bool isActive );

	public CEncountGroup()
	{
		m_cGroups = 0;

		m_isActive = false;

		// Appending walks from the head each time, so list order equals the order of construction.
		if( m_pFirst == null )
			m_pFirst = this;
		else
		{
			CEncountGroup group = m_pFirst;
			while( group.m_pNext != null )
				group = group.m_pNext;

			group.m_pNext = this;
		}

		m_pNext = null;
	}

	//==========================
	// クラスオブジェクトを返す
	//==========================
	public static CEncountGroup first()
	{
		return m_pFirst;
	}

	public CEncountGroup next()
	{
		return m_pNext;
	}

	// m_pFirst を捨てる
	public static void release()
	{
		m_pFirst = null;
	}

	public int getGroupCount()
	{
		return m_cGroups;
	}
};

public class CEncountGroupMulti : CEncountGroup
{
	protected ENCOUNT_GROUP_MULTI	m_pData;

	public CEncountGroupMulti( ENCOUNT_GROUP_MULTI pData )
	{
		m_pData = pData;
	}

	public override int getAppearRate( int nMode = RETRIEVE_MULTI | RETRIEVE_SINGLE | RETRIEVE_SPECIAL )
	{
		if( m_isActive && ( nMode & RETRIEVE_MULTI ) != 0 )
			return m_pData.appearRate;
		else
			return 0;
	}

	/// <summary>
	/// The return of 1 tells the caller it may draw another group.
	/// </summary>
	public override int appear()
	{
		m_cGroups ++;
		return 1;
	}

	public override int getMonsterID()
	{
		return m_pData.iMonster;
	}

	/// <summary>
	/// Uniform in 1..max. For example, cMaxMonster 3 gives rand()%3 in 0..2, plus one, so 1..3. A
	/// max below 1 is treated as 1, so the result is 1.
	/// </summary>
	public override int getMonsterCount()
	{
		int num;
		int max = m_pData.cMaxMonster;
		if( max < 1 )
			max = 1;

		num = dqConvert.rand() % max;
		num ++;

		return num;
	}

	public override void _create( bool isActive )
	{
		m_isActive = isActive;
		// An iMonster of 0xffff or a rate of zero or less keeps the slot inactive, whatever the
		// caller passed.
		if( m_pData.appearRate <= 0 || m_pData.iMonster == 0xffff )
			m_isActive = false;
	}
};

public class CEncountGroupSingle : CEncountGroup
{
	protected ENCOUNT_GROUP_SINGLE	m_pData;

	public CEncountGroupSingle( )
	{}

	/*
		コンストラクタ
	*/
	public CEncountGroupSingle( ENCOUNT_GROUP_SINGLE pData )
	{
		m_pData = pData;
	}

	public override int getAppearRate( int nMode = RETRIEVE_MULTI | RETRIEVE_SINGLE | RETRIEVE_SPECIAL )
	{
		if( m_isActive && ( nMode & RETRIEVE_SINGLE ) != 0 )
			return m_pData.appearRate;
		else
			return 0;
	}

	/// <summary>
	/// The return of 2 makes the caller stop drawing further groups.
	/// </summary>
	public override int appear()
	{
		m_cGroups ++;
		return 2;
	}

	public override int getMonsterID()
	{
		return m_pData.iMonster;
	}

	public override int getMonsterCount()
	{
		int num;
		// Bounds come from the shared table entry chosen by iRange. For example, min 2 and max 4
		// give rand()%3 + 2, so 2..4.
		int min = CEncountMonsters.getClassPtr()._getMinMonstersCount( m_pData.iRange );
		int max = CEncountMonsters.getClassPtr()._getMaxMonstersCount( m_pData.iRange );

		if( min < 1 )
			min = 1;	// 最低１
		if( max < min )
			max = min;	// 最大<最低なら修正
		num = dqConvert.rand() % ( max - min + 1 );
		num += min;
		return num;
	}

	public override void _create( bool isActive )
	{
		m_isActive = isActive;
		if( m_pData.appearRate <= 0 || m_pData.iMonster == 0xffff )
			m_isActive = false;
	}

	/// <summary>
	/// Resets the count, swaps in the data and reactivates the group. appear does not check
	/// activation, so the count ends at exactly 1 even if _create leaves the group inactive.
	/// </summary>
	public void appearBySP( ENCOUNT_GROUP_SINGLE pData )
	{
		m_cGroups = 0;

		m_pData = pData;
		_create( true );
		appear();
	}
};

public class CEncountGroupSpecial : CEncountGroup
{
	protected ENCOUNT_GROUP_SPECIAL		m_pData;
	/// <summary>
	/// Per-slot scratch data written by appear before it is handed to the single groups in
	/// m_paGroup.
	/// </summary>
	protected ENCOUNT_GROUP_SINGLE[]	m_aGroup = new ENCOUNT_GROUP_SINGLE[ 4 ];
	protected CEncountGroupSingle[]		m_paGroup = new CEncountGroupSingle[ 4 ];

	public CEncountGroupSpecial( ENCOUNT_GROUP_SPECIAL pData, CEncountGroupSingle pGroupF, CEncountGroupSingle pGroupG, CEncountGroupSingle pGroupH, CEncountGroupSingle pGroupI )
	{
		m_pData = pData;
		m_paGroup[ 0 ] = pGroupF;
		m_paGroup[ 1 ] = pGroupG;
		m_paGroup[ 2 ] = pGroupH;
		m_paGroup[ 3 ] = pGroupI;
	}

	public override int getAppearRate( int nMode = RETRIEVE_MULTI | RETRIEVE_SINGLE | RETRIEVE_SPECIAL )
	{
		if( m_isActive && ( nMode & RETRIEVE_SPECIAL ) != 0 )
			return m_pData.appearRate;
		else
			return 0;
	}

	/// <summary>
	/// Walks the four party slots and skips those whose monster is 0xffff. Filled slots are packed
	/// from index 0, so if slot 1 is empty, slot 2 reuses group index 1. This group's own count
	/// stays zero; the entries come from the overwritten single groups. The return of 4 makes the
	/// caller skip shuffling and trimming.
	/// </summary>
	public override int appear()
	{
		int iGroup = 0;
		for( int i = 0; i < 4; ++i )
		{
			m_aGroup[ iGroup ].iMonster = (ushort)CEncountMonsters.getClassPtr()._getSpPartyMonsterIndex( m_pData.iParty, i );
			if( m_aGroup[ iGroup ].iMonster != 0xffff )
			{
				m_aGroup[ iGroup ].appearRate	= m_pData.appearRate;
				m_aGroup[ iGroup ].iRange		= (byte)CEncountMonsters.getClassPtr()._getSpPartyRangeIndex( m_pData.iParty, i );
				m_paGroup[ iGroup ].appearBySP( m_aGroup[ iGroup ] );
				++iGroup;
			}
		}

		return 4;
	}

	public override int getMonsterID()
	{
		// These asserts mark that a special group's count stays zero, so it is never listed
		// directly.
		Debug.Assert( false );
		return 0;
	}

	public override int getMonsterCount()
	{
		Debug.Assert( false );
		return 0;
	}

	public override void _create( bool isActive )
	{
		m_isActive = isActive;
		// An iParty of 255 marks a tile with no special party.
		if( m_pData.appearRate <= 0 || m_pData.iParty == 255 )
			m_isActive = false;
	}
};
