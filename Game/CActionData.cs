/* 
    アクションから発動スキル、情報を取得する必要が発生した場合は、
    このクラスの機能を拡充し対応すること。
    ※直接 ACTION_DATA の提供には応じないこと

    */

/* 
 * このクラスが取得するのは、あくまでも「アクションデータが持っている情報」
 */


/**
 * アクションデータアクセスクラス
 */
public class CActionData
{
    /// <summary>
    /// Holds the ID passed to the last SetActionData call whose lookup returned data; it stays
    /// ACTION_LIST_E.NULL until then.
    /// </summary>
    protected ACTION_LIST_E m_ActionID;
    /// <summary>
    /// Every accessor below except GetActionID and GetActionData reads fields of this object, so
    /// SetActionData must have stored data before any of them is called.
    /// </summary>
    protected ACTION_DATA m_ActionData;

    /**
     * コンストラクタ
     */
    public CActionData()
    {
        m_ActionID = ACTION_LIST_E.NULL;
        m_ActionData = null;
    }

    /**
     * アクションIDをセット
     */
    public void SetActionData(ACTION_LIST_E act_id)
    {
        // If the lookup gives no data, neither field changes, so an earlier ID and its data stay
        // in place.
        ACTION_DATA dat = btl_act.bactGetActionData(act_id);
        if (dat)
        {
            m_ActionID = act_id;
            m_ActionData = dat;
        }
    }

    /**
     * アクションID取得
     */
    public ACTION_LIST_E GetActionID()
    {
        return m_ActionID;
    }

    /**
     * アクションデータ取得
     */
    public ACTION_DATA GetActionData()
    {
        return m_ActionData;
    }

    /**
     * 消費MP
     */
    public int GetUseMP()
    {
        // The MP cost is cast to uint and then to int.
        uint temp = (uint)m_ActionData.usedMP;
        return (int)temp;
    }


    /**
     * マジックソート
     */
    public MAGIC_SORT GetMagicSort()
    {
        return m_ActionData.magicSort;
    }

    /**
     * マジックアトリビュート
     */
    public MAGIC_TYPE GetMagicType()
    {
        return m_ActionData.magicType;
    }

    /**
     * ダメージアクションかどうか
     */
    public bool IsDamageAction()
    {
        return (m_ActionData.effectType == ACTION_EFFECT_E.DAMAGE);
    }

    /**
     * 回復アクションかどうか
     */
    public bool IsHealAction()
    {
        // Either the KAIFUKU or the ZENKAIFUKU effect counts as healing, so a full heal also
        // passes this test.
        return (m_ActionData.effectType == ACTION_EFFECT_E.KAIFUKU
        ||	(m_ActionData.effectType == ACTION_EFFECT_E.ZENKAIFUKU));
    }

	/**
	 * 全回復アクションかどうか
	 */
	public bool IsHealFullAction()
	{
		return (m_ActionData.effectType == ACTION_EFFECT_E.ZENKAIFUKU);
	}
    /**
     * MPダメージアクションかどうか
     */
    public bool IsMpDamageAction()
    {
        return (m_ActionData.effectType == ACTION_EFFECT_E.MP_SUB);
    }

    /**
     * MP回復アクションかどうか
     */
    public bool IsMpHealAction()
    {
        return (m_ActionData.effectType == ACTION_EFFECT_E.MP_ADD);
    }

    /**
     * ダメージ種類を返す
     */
    public ACTION_DAMAGE_E GetDamageType()
    {
        return m_ActionData.damageType;
    }

    /**
     * ステータス変更効果のカテゴリを取得
     */
    public MAGIC_SORT GetModStatusKind()
    {
		// Gives the same value as GetMagicSort.
		return this.GetMagicSort();
    }

    /**
     * ステータス変更効果のタイプを取得
     */
    public MAGIC_TYPE GetModStatusType()
    {
		// Gives the same value as GetMagicType.
		return this.GetMagicType();
    }

    /**
     * ステータス上昇か下降かどっちかのアクションかどうか
     */
    public bool IsStatusOnOffAction()
    {
        // Both out values are thrown away; the method is true when the effect maps to a status-up
        // ID above zero or to a nonzero status-off flag.
        int stat_id = 0;
        long status = 0;
        if (IsStatusOnAction(ref stat_id))
        {
            return true;
        }
        if (IsStatusOffAction(ref status))
        {
            return true;
        }
        return false;
    }

	/**
	 * ステータスアップアクションかどうか
	 */
	public bool IsStatusOnAction(ref int stat_id)
	{
		// The effect type, not the action ID, is looked up; an ID of zero or below means the
		// effect raises no status.
		stat_id = btl_act.bactGetChangeStatusID(this.GetEffectType());
		return (stat_id > 0);
	}

	/**
	 * 能力増減種類を取得
	 */
	public bool IsChangeParamAction(ref int chg_def, ref int chg_agi)
	{
		// The ref arguments are passed on as out, so btl_act.bactChangeStatusParam overwrites both
		// on every call, even when it returns false.
		return btl_act.bactChangeStatusParam(this.GetEffectType(),out chg_def,out chg_agi);
	}

	/**
	 * ステータス下降アクションか
	 */
	public bool IsStatusOffAction(ref  long status)
	{
		// The result is a flag word, and any set bit counts as a status-down action.
		status = btl_act.bactGetStatusOffFlag(this.GetEffectType());
		return (status != 0);
	}

	/**
	 * 即死魔法アクションか
	 */
	public bool IsDeathAction()
	{
		return (m_ActionData.effectType==ACTION_EFFECT_E.SOKUSHI);
	}
	/**
	 * 復活魔法アクションか
	 */
	public bool IsRevivalAction()
	{
		return (m_ActionData.effectType==ACTION_EFFECT_E.FUKKATSU);
	}
	/**
	 * 蘇生魔法のパラメータを得る
	 */
	public void GetRevivalActionParam(out float prob, out float hp_rate)
	{
		// Non-revival actions report 0 for both values, so callers can read them without checking
		// first.
		if( !IsRevivalAction())
		{
			prob=0f;hp_rate=0f;
			return;
		}
		// Revival actions default to certain success and full HP; only ZAORAL replaces both values
		// from btl_calc.
		prob=1;
		hp_rate=1;
		if(GetActionID()==ACTION_LIST_E.ZAORAL)
		{
			btl_calc.bcalcGetZaoraruProbHpRate(out prob,out hp_rate);
		}
	}
	/**
	 * 仲間よびアクションか
	 */
	public bool IsCallFamilyAction()
	{
		return (m_ActionData.effectType==ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI);
	}
	/**
	 * 助っ人よびアクションか
	 */
	public bool IsCallFriendAction()
	{
		return (m_ActionData.effectType==ACTION_EFFECT_E.ISHU_NAKAMA_YOBI);
	}

	/**
	 * 変身魔法アクションか
	 */
	public bool IsMetamorphoseAction()
	{
		return (m_ActionData.effectType==ACTION_EFFECT_E.PARAMETER_HENKA);
	}

	/**
	 * 逃げるアクションか
	 */
	public bool IsEscapeAction()
	{
		// Escape is decided from the action ID through btl_act, not from the effect type.
		ACTION_LIST_E id=this.GetActionID();
		return btl_act.bactIsEscapeAction(id);
	}

	/**
	 * 特殊道具アクションか
	 */
	public bool IsSpecialItemAction()
	{
		// True only when the action type is RESERVED and the effect is NONE; any other pair is not
		// a special item.
		if(m_ActionData.actionType!=ACTION_TYPE.RESERVED) return false;
		if(m_ActionData.effectType!=ACTION_EFFECT_E.NONE) return false;
		return true;
	}

	/**
	 * タネアイテムか
	 */
	public bool IsSeedItem()
	{
		return false;
	}

	/**
	 * 自爆か
	 */
	public bool IsZibakuAction()
	{
		return btl_act.bactIsZibakuAction(this.GetActionID());
	}

	/**
	 * 武器の特殊効果を持っているか。
	 */
	public bool CheckEffectFlag(uint bit_flag)
	{
		// True when any bit of the mask is set; for example a mask of 0x6 passes if either bit 1
		// or bit 2 is present.
		return(m_ActionData.effect_flags & bit_flag)!=0;
	}

	/**
	 * アクション効果を取得
	 */
	public ACTION_EFFECT_E GetEffectType()
	{
		return m_ActionData.effectType;
	}
	public ACTION_SUBEFFECT_E GetSubEffect()
	{
		return m_ActionData.subEffectType;
	}

    /**
     * どのような武器効果を持っているかを得る
     */
    public bool CheckWeaponEffect(uint bit)
    {
		// Tests the same effect_flags field as CheckEffectFlag.
		return this.CheckEffectFlag(bit);
    }

	/**
	 * Radius@Flagをチェック
	 */
	public bool CheckRadiusFlag(ACTION_RADIUS bit)
	{
		// Both sides are narrowed to byte first, so only the low eight bits of the radius flags
		// and of the mask take part.
		return ((byte)((byte)m_ActionData.actionRadius & (byte)bit)) !=0;
	}

	/**
	 * 戦闘時に道具が効果なしの場合に使用しないものかどうか
	 */
	public bool NoEffectNotUse(bool is_battle)
	{
		const ACTION_RADIUS BTL=ACTION_RADIUS.CONSUME_ON_BATTLE;
		const ACTION_RADIUS FLD=ACTION_RADIUS.CONSUME_ON_FIELD;
		// The battle flag is tested in battle and the field flag otherwise; the other flag is
		// ignored.
		if(is_battle)
		{
			return (this.CheckRadiusFlag(BTL));
		}
		else
		{
			return (this.CheckRadiusFlag(FLD));
		}
	}
	/**
	 * Miscflag
	 */
	public bool CheckMiscFlag(uint bit_flag)
	{
		return (m_ActionData.misc_flags & bit_flag)!= 0;
	}

	/**
	 * めるのである「ため」状態を変化させる効果かどうか
	 */
	public ACTION_TAME GetTameEffect()
	{
		return m_ActionData.tameEffecive;
	}

	/**
	 * めるのである「ため」状態を変化させる効果かどうか
	 */
	public  bool CheckTameBitInfo(uint bit)
	{
		return (m_ActionData.tameBit & bit)!=0;
	}

	/**
	 * マジックソートのビットをチェック
	 */
	public   bool CheckMagicSortBit(uint check_bit)
	{
		// The bit test is left to btl_act using this action's magic sort.
		return btl_act.bactCheckMagicSortBit(this.GetMagicSort(),check_bit);
	}

	/**
	 * 汎用パラメータを取得
	 */
	public  int GetGeneralParameter(int parameter_no)
	{
		// Only slots 0 to 3 are read; any other index, such as 4 or -1, returns -1 and the array
		// is never touched.
		if(parameter_no<0||parameter_no>=4)
		{
			return -1;
		}
		return m_ActionData.general_parameter[parameter_no];
	}



	/**
	 * ターゲット対象
	 */
	public TARGET_SELECT GetTargetSelectType(){return m_ActionData.selectType;	}

}
