/*
 * Base MonoBehaviour for characters that keeps movement state: a current speed and accumulated
 * move direction, plus a target direction and speed for derived classes to steer toward. Init must
 * run before the other members, because it caches the CharacterController, the
 * CharacterAnimationBase and the model renderers that the bounds, head position and visibility
 * methods use. Direction setters flatten to the horizontal plane; the Immediate variants also
 * overwrite the current direction, while the plain ones change only the target.
 */
using UnityEngine;

public abstract class CharacterControllerBase : MonoBehaviour {

	protected float verticalSpeed = 0.0f;
	protected float moveSpeed = 0.0f;
	protected bool grounded = false;
	protected Vector3 moveDirection = Vector3.zero; // 累積された移動方向
	protected Vector3 targetDirection; // 向くべき方向
	protected float targetSpeed; // 移動すべき速度
	protected float currentSmoothDirection; // 向き変更減衰度
    protected UnityEngine.Renderer[] modelRenderers;

    public float speedDamping = 10.0f; // 移動速度減衰度
    public float directionDamping = 10.0f; // 向き変更減衰度


    public Material onMaterial { get; protected set; }
	
	/// <summary>
	/// 現在の移動速度を取得する
	/// </summary>
	/// <returns>現在の移動速度</returns>
	public float GetSpeed() { return moveSpeed; }
    public bool IsGrounded() { return grounded; }
    /// <summary>
    /// A speed still above zero but at or below 0.1 already counts as stopped.
    /// </summary>
    public bool IsMoveStopped() { return moveSpeed <= 0.1f; }
    public void SetSmoothDirection(float smooth) { this.currentSmoothDirection = smooth; }
    public void ResetSmoothDirection() { this.currentSmoothDirection = this.directionDamping; }
    protected CharacterController charController { get; private set; }
	protected CharacterAnimationBase charAnimation { get; private set; }

    /// <summary>
    /// キャラのBounds情報を返す
    /// </summary>
    /// <returns></returns>
    public Bounds GetBounds()
    {
        // The box encloses the capsule: width and depth are its diameter and height is its height,
        // so radius 0.5 and height 2 give size (1, 2, 1).
        var h = charController.height;
        var w = charController.radius * 2;
        var center = transform.position + charController.center;
        return new Bounds(center, new Vector3(w, h, w));
    }

    /// <summary>
    /// 頭の位置を返す
    /// </summary>
    /// <returns>頭の位置</returns>
    public Vector3 GetHeadPosition()
    {
        return GetHeadPosition(0);
    }
    public Vector3 GetHeadPosition(float offset)
    {
        Vector3 headPos = transform.position;
        // The head is the transform's y plus the full controller height plus offset; the
        // controller center is not used.
        headPos.y += charController.height + offset;
        return headPos;
    }


    /// <summary>
    /// 表示・非表示を切り替える
    /// </summary>
    /// <param name="visible">表示／非表示（表示なら真）</param>
    public virtual void Visible(bool visible)
    {
        // Only renderers found under the Animation object during Init are toggled.
        foreach (UnityEngine.Renderer renderer in modelRenderers)
        {
            renderer.enabled = visible;
        }
        // 武器の表示状態を制御する
        EquipVisible(visible);
    }
    public void EquipVisible(bool visible)
    {
        this.charAnimation.EquipVisible(visible);
    }

    /// <summary>
    /// 向くべき方向をすぐに変更する
    /// 移動方向を同時に変更する。
    /// </summary>
    /// <param name="dir">向くべき方向</param>
    protected void SetDirectionImmediate(Vector3 dir)
    {
        SetDirection(dir);
        moveDirection = targetDirection;
    }

    /// <summary>
    /// 向くべき方向の設定
    /// 移動方向は徐々に設定される。
    /// </summary>
    /// <param name="dir">向くべき方向</param>
    protected void SetDirection(Vector3 dir)
    {
        // Zeroing y before normalizing keeps the facing horizontal: (3, 5, 4) becomes (0.6, 0,
        // 0.8), and a straight-up or straight-down direction becomes zero.
        dir.y = 0;
        targetDirection = dir.normalized;
    }

    /// <summary>
    /// 向く方向を現在の移動方向で固定する
    /// </summary>
    protected void StopDirection()
    {
        targetDirection = Vector3.zero;
    }

    /// <summary>
    /// 向くべき位置（target）に対して、向くべき方向をすぐに設定する
    /// 移動方向を同時に変更する
    /// </summary>
    /// <param name="target">指定位置</param>
    protected void SetDirectionTargetImmediate(Vector3 target)
    {
        SetDirectionImmediate(target - transform.position);
    }

    /// <summary>
    /// 向くべき位置（target）に対して、向くべき方向を設定する。
    /// 移動方向は徐々に設定される
    /// </summary>
    /// <param name="target">指定位置</param>
    protected void SetDirectionTarget(Vector3 target)
    {
        SetDirection(target - transform.position);
    }

    /// <summary>
    /// 現在の移動方向と向くべき方向の差が、既定以下であるか確認する
    /// </summary>
    /// <returns>既定以下であれば真。既定以上であれば偽。</returns>
    protected bool IsMovedTargetDirection()
    {
        return (Vector3.Angle(moveDirection, targetDirection) < 5f); // 現在の向きと向くべき方向の角度を求める
    }

    /// <summary>
    /// スピードをすぐに設定する。
    /// 向くべきスピード,現在のスピードを同時に設定する
    /// </summary>
    /// <param name="speed">設定するスピード</param>
    protected void SetSpeedImmediate(float speed)
    {
        this.moveSpeed = speed;
        this.targetSpeed = speed;
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        this.charController = GetComponent<CharacterController>();
		this.charAnimation = GetComponent<CharacterAnimationBase>();

		// GetComponentInChildren also checks this object itself; if no Animation exists, reading
		// gameObject throws and the rest of Init does not run.
		GameObject anim = this.GetComponentInChildren<Animation>().gameObject;
		this.modelRenderers = anim.GetComponentsInChildren<Renderer>();
        this.currentSmoothDirection = this.directionDamping; // デフォルト状態に初期化
        // The current direction starts as the object's facing, so turning begins from where it
        // already points.
        moveDirection = this.transform.forward;
    }
    /// <summary>
    /// 削除時に呼ばれる
    /// </summary>
    public virtual void Destroy()
    {
        // With one argument this resolves to UnityEngine.Object.Destroy rather than recursing into
        // this method; Unity removes the object after the current update loop.
        Destroy(this.gameObject);
    }
}
