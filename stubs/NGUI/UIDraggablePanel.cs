// Small working replacement for the NGUI library: UIDraggablePanel, a panel whose content (of size bounds) is scrolled inside a view of viewSize.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Size of the visible area of the panel.</summary>
	public Vector2 viewSize = Vector2.zero;

	private Bounds mBounds;
	private bool mHasBounds;
	private Vector3 mOrigin;

	/// <summary>The bounds of the content, in the panel's space.</summary>
	public Bounds bounds
	{
		get { return mBounds; }
		set { mBounds = value; mHasBounds = true; }
	}

	private void Awake()
	{
		mOrigin = transform.localPosition;
	}

	/// <summary>Scrolls to x, y (0 = first edge, 1 = last edge) over the part of the content that does not fit the view.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (!mHasBounds) return;
		float overX = Mathf.Max(0f, mBounds.size.x - viewSize.x);
		float overY = Mathf.Max(0f, mBounds.size.y - viewSize.y);
		Vector3 pos = mOrigin;
		pos.x -= Mathf.Clamp01(x) * overX;
		pos.y += Mathf.Clamp01(y) * overY;
		transform.localPosition = pos;
	}
}
