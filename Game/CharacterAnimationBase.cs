using UnityEngine;

/// <summary>
/// キャラクター画像アニメーション基底クラス.
/// キャラクター画像表示に super.session のアニメーション機能を使用してはならない
/// </summary>
public abstract class CharacterAnimationBase : MonoBehaviour
{
    /// <summary>
    /// 初期化.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 状態遷移.
    /// </summary>
    /// <param name="mode">移行先の状態ID</param>
    /// <param name="arg">状態遷移用引数</param>
    public abstract void SetMode(int mode, object arg);

    /// <summary>
    /// アニメーション変更.
    /// </summary>
    /// <param name="id">アニメーションID</param>
    public abstract void SetAnime(int id);

    /// <summary>
    /// 現在状態.
    /// </summary>
    /// <value>現在状態.</value>
    public int currentMode { get; protected set; }
    /// <summary>
    /// 再生中のアニメーションID
    /// </summary>
    /// <value>アニメーションID</value>
    public int playingAnime { get; protected set; }

    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <value><c>true</c> 再生中; otherwise, <c>false</c>.</value>
    public abstract bool isPlaying { get; }

	/// <summary>
	/// Equips the visible.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public virtual void EquipVisible(bool visible)
	{
	}

	/// <summary>
	/// Changes the equip.
	/// </summary>
	public virtual void ChangeEquip()
	{
	}

    //嫁専用
    public virtual void AttachRideAnimation(Animation ride)
    {
    }
       
}
