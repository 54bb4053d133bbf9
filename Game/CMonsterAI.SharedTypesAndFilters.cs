/// <summary>Piece of CMonsterAI: the names its pieces share, and the target filters the second checks lack.</summary>
public partial class CMonsterAI
{
	/// <summary>Which count of characters a second check reads: existing, alive, or marked as targets.</summary>
	public enum CHAR_E
	{
		EXIST,
		ALIVE,
		MARK,
	}

	/// <summary>A second check of the AI: true when the chosen action may be used (targets are marked on the way).</summary>
	public delegate bool AIfunc();

	/// <summary>Leaves marked only those whose tension is not yet at its limit (as _eraseRukaniMax does for Rukani).</summary>
	protected void _eraseTameLevelMax()
	{
		_eraseMarked(c => c.GetTameLevel() >= c.GetTameLevelLimit());
	}

	/// <summary>Leaves marked only those with some tension.</summary>
	protected void _eraseTameLevelZero()
	{
		_eraseMarked(c => c.GetTameLevel() <= 0);
	}

	/// <summary>Leaves marked only those not already transformed by Mosyasu.</summary>
	protected void _eraseStillMosyasu()
	{
		_eraseMarked(c => c.IsMosyasu() != 0);
	}

	// Unmarks the marked characters that are gone or match erase, and counts the rest per group
	// slot, as the _erase* filters of the other pieces do.
	void _eraseMarked(System.Predicate<BTL_CHARA_INFO> erase)
	{
		for (int i = 0; i < 6; i++)
		{
			m_cChar[i] = 0;
		}
		ACTION_CHAR_LIST pListTop = m_head;
		while (pListTop.nextQueue != null)
		{
			pListTop = pListTop.nextQueue;
			if (pListTop.priorityQueue == 0xffff)
				break;

			pListTop.mark_prev = pListTop.mark;

			if (pListTop.mark == false)
				continue;

			if (pListTop.pCharInfo != null && pListTop.pCharInfo.extinction)
			{
				pListTop.mark = false;
				continue;
			}

			if (pListTop.pCharInfo != null && erase(pListTop.pCharInfo))
			{
				pListTop.mark = false;
				continue;
			}
			m_cChar[pListTop.priorityQueue >> 8]++;
		}
	}
}
