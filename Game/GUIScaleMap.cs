/*
 * Makes a horizontal map slider. GUIScaleMapSlideButton moves its transform on drag and clamps
 * local x to a zero-centered range that it sets in Start from the bar's and its own x scale.
 * GUIScaleMapSlider reads or resets that position through its slideButton link.
 * GUIScaleMapTapCllider turns a double click into a released press plus a click on the sibling
 * btn_PlusMinus.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class GUIScaleMapSlideBar : MonoBehaviour
{

	void Awake()
	{
	}

	void Start () {
	
	}
}

public class GUIScaleMapSlideButton : MonoBehaviour
{
	public GUIScaleMapSlideBar slideBar = null;

	/// <summary>
	/// The clamp limits stay 0 until Start runs, so a drag before then pins local x at 0.
	/// </summary>
	private float mSlideLeft = 0.0f;
	private float mSlideRight = 0.0f;
	private Vector3 slideButtonPosDefault;

	// Use this for initialization
	public void Awake ()
	{
		mSlideLeft = 0.0f;
		mSlideRight = 0.0f;
		// The full starting position is captured here so that InitSlideButtonPos can restore it.
		slideButtonPosDefault = gameObject.transform.localPosition;
	}

	public void Start()
	{
		Debug.AssertMsg (slideBar, "slideBar not exist!");
		float barSize = slideBar.gameObject.transform.localScale.x;
		float btnSize = gameObject.transform.localScale.x;

		// Half the spare width keeps the button inside the bar: a bar scale of 10 and a button
		// scale of 2 give limits of -4 and 4.
		mSlideRight = (barSize - btnSize) / 2.0f;
		mSlideLeft = -mSlideRight;
	}

	// Update is called once per frame
	public void Update ()
	{
	}

	void OnDestroy() 
	{
		if (UIDebug.IsMeasuresMemoryLeak)
			slideBar = null;
	}

	public void OnDrag (Vector2 delta) 
	{
		// The x delta is negated before moving, and the result is then clamped to the limits.
		gameObject.transform.Translate (-delta.x, 0.0f, 0.0f);
		Vector3 pos = gameObject.transform.localPosition;
		if (pos.x > mSlideRight)
			pos.x = mSlideRight;
		else if (pos.x < mSlideLeft)
			pos.x = mSlideLeft;

		gameObject.transform.localPosition = pos;
	}

	public float GetSlideButtonPos()
	{
		return gameObject.transform.localPosition.x;
	}

	public void InitSlideButtonPos()
	{
		gameObject.transform.localPosition = slideButtonPosDefault;
	}
}

public class GUIScaleMapSlider : MonoBehaviour
{
	public GUIScaleMapSlideButton slideButton = null;
	
	void OnDestroy() 
	{
		slideButton = null;
	}

	public float GetSlidePos()
	{
		Debug.AssertMsg (slideButton, "slideButton not exist!");
		return slideButton.GetSlideButtonPos ();
	}

	public void InitSlidePos()
	{
		Debug.AssertMsg (slideButton, "slideButton not exist!");
		slideButton.InitSlideButtonPos ();
	}
}

public class GUIScaleMapTapCllider : MonoBehaviour
{
	private GameObject mPlusMinus;

	// Use this for initialization
	void Awake ()
	{
		GameObject parent = gameObject.transform.parent.gameObject;
		// The double-click target must be a direct child of this object's parent, named
		// btn_PlusMinus.
		mPlusMinus = parent.transform.FindChild ("btn_PlusMinus").gameObject;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy() 
	{
		if (UIDebug.IsMeasuresMemoryLeak)
			mPlusMinus = null;
	}
	
	void OnDoubleClick()
	{
		if (mPlusMinus.activeInHierarchy) {
			// The press release goes first, then the click; DontRequireReceiver keeps either
			// message from raising an error when nothing handles it.
			mPlusMinus.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
			mPlusMinus.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
