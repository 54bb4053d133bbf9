/*
 * Lays out a name tab and a bar that fills the rest of a 580-wide frame: the tab's x scale is the
 * measured label width plus a fixed margin, and the bar takes what is left. Init takes the bar,
 * tab and label from a PrefabChildTag, stores their starting heights and runs the layout, and
 * SetName runs it again only when the text changes. ShakeNameTab adds scale and position tweens
 * that start 8% larger and from fixed positions, and ResetShakeNameTab samples them at factor 1.0
 * and removes them.
 */
using UnityEngine;

class NameTab {
	/// <summary>
	/// The tab and the bar share this width; both are applied as localScale x.
	/// </summary>
	const float FRAME_WIDTH = 580;
	
	PrefabChildTag _tag;
	GameObject _barObj;
	GameObject _nameTabObj;
	UISlicedSprite _barSprite;
	UISlicedSprite _nameTabSprite;
	
	UILabel _nameLabel;
	
	/// <summary>
	/// Text_Name and BarObject are both 0 because they index different lists.
	/// </summary>
	private enum ListIndex {
		//Text
		Text_Name = 0,
		
		//GameObject
		BarObject = 0,		//この２つはオマケ
		TabObject = 1,
	}
	
	float _defaultBarHeight;
	float _defaultNameTabHeight;
	
	TweenScale _barTweenScale;
	TweenPosition _barTweenPosition;
	
	TweenScale _ntabTweenScale;
	TweenPosition _ntabTweenPosition;
	
	public NameTab()
	{
	}
	
	public void Init(PrefabChildTag tag)
	{
		_barObj = tag.otherGameObjectList[(int)ListIndex.BarObject];
		_barSprite = _barObj.GetComponent<UISlicedSprite>();
		// Heights are captured once; every later scale keeps these y values.
		_defaultBarHeight = _barSprite.transform.localScale.y;
		
		_nameTabObj = tag.otherGameObjectList[(int)ListIndex.TabObject];
		_nameTabSprite = _nameTabObj.GetComponent<UISlicedSprite>();
		_defaultNameTabHeight = _nameTabObj.transform.localScale.y;
		
		_nameLabel = tag.textList[(int)ListIndex.Text_Name];
		
		ResizeBarAndTab();
	}
	
	public void SetName(string name)
	{
		// Skipping an unchanged name avoids measuring the text again.
		if(_nameLabel.text != name) {
			_nameLabel.text = name;
			
			ResizeBarAndTab();
		}
	}
	
	public void SetActive(bool active)
	{
		_barObj.SetActive(active);
		_nameTabObj.SetActive(active);
		_nameLabel.gameObject.SetActive(active);
	}
	
	public void SetDispLabel(bool disp)
	{
		// This toggles only the renderers and leaves the objects active, unlike SetActive.
		_barSprite.enabled = disp;
		_nameTabSprite.enabled = disp;
		// The label follows disp together with the two sprites.
		_nameLabel.enabled = disp;
	}
	
	void ResizeBarAndTab()
	{
		// Example: a 300-wide tab gives a 280-wide bar; an empty name gives width 0, which hides
		// the tab and leaves the bar at 580; a width of 580 or more hides the bar.
		float textWidth = GetTextWidth();
		
		float barWidth = FRAME_WIDTH - textWidth;
		if(barWidth > 0) {
			_barObj.transform.localScale = GetBarScale();
			_barObj.SetActive(true);
		}else {
			_barObj.SetActive(false);
		}
		
		if(textWidth > 0) {
			_nameTabObj.transform.localScale = GetTabScale();
			_nameTabObj.SetActive(true);
		}else {
			_nameTabObj.SetActive(false);
		}
	}
	
	float GetTextWidth()
	{
		float textWidth;
		if (System.String.IsNullOrEmpty(_nameLabel.text)) {
			textWidth = 0.0f;
		} else {
			// One full-width space is appended before measuring, then 42 is added, so a measured
			// 200 becomes 242.
			textWidth = TextUtility.GetTextWidth(_nameLabel, _nameLabel.text + "　");	//ラベルの幅を+1された文字で再取得
			textWidth += 42.0f;	//タブ右側部分の分。目視で調整
		}

		return textWidth;
	}
	
	Vector3 GetBarScale()
	{
		Vector3 scale = new Vector3(0.0f, _defaultBarHeight, 1.0f);
		
		// The text width is measured again here rather than passed in.
		float barWidth = FRAME_WIDTH - GetTextWidth();
		// When nothing is left for the bar, scale x stays 0.
		if(barWidth > 0) {
			scale.x = barWidth;
		}

		return scale;
	}

	Vector3 GetTabScale()
	{
		return (new Vector3(GetTextWidth(), _defaultNameTabHeight, 1.0f));
	}

	public void ShakeNameTab(PrefabChildTag ctag)
	{
		// Only the two object fields are rebound from ctag; the sprites, label and stored heights
		// still come from Init.
		_barObj = ctag.otherGameObjectList[(int)ListIndex.BarObject];
		_nameTabObj = ctag.otherGameObjectList[(int)ListIndex.TabObject];
		
		// The GetComponent calls below pick up these newly added tweens.
		_barObj.AddComponent<TweenScale>();
		_barObj.AddComponent<TweenPosition>();
		_nameTabObj.AddComponent<TweenScale>();
		_nameTabObj.AddComponent<TweenPosition>();
		
		_barTweenScale = _barObj.GetComponent<TweenScale>();
		_barTweenScale.duration = 0.15f;
		Vector3 BarScale = GetBarScale();
		_barTweenScale.to = BarScale;
		// The tween runs from 8% larger back to the laid-out size; for example, a bar scale x of
		// 280 starts at 302.4.
		BarScale.x = BarScale.x * 1.08f;
		BarScale.y = BarScale.y * 1.08f;
		_barTweenScale.from = BarScale;
		
		_barTweenPosition = _barObj.GetComponent<TweenPosition>();
		_barTweenPosition.duration = 0.15f;
		// The end point is the current local position; the start point uses fixed coordinates.
		Vector3 BarPosition = _barTweenPosition.transform.localPosition;
		_barTweenPosition.to = BarPosition;
		BarPosition.x = 555.0f;
		BarPosition.y = 10.5f;
		_barTweenPosition.from = BarPosition;
		
		_ntabTweenScale = _nameTabObj.GetComponent<TweenScale>();
		_ntabTweenScale.duration = 0.15f;
		Vector3 NtabScale = GetTabScale();
		_ntabTweenScale.to = NtabScale;
		NtabScale.x = NtabScale.x * 1.08f;
		NtabScale.y = NtabScale.y * 1.08f;
		_ntabTweenScale.from = NtabScale;
		
		_ntabTweenPosition = _nameTabObj.GetComponent<TweenPosition>();
		_ntabTweenPosition.duration = 0.15f;
		Vector3 NtabPosition = _ntabTweenPosition.transform.localPosition;
		_ntabTweenPosition.to = NtabPosition;
		NtabPosition.x = -70.0f;
		NtabPosition.y = 8.5f;
		_ntabTweenPosition.from = NtabPosition;
		
		_barTweenScale.style = UITweener.Style.PingPong2;
		_barTweenPosition.style = UITweener.Style.PingPong2;
		_ntabTweenScale.style = UITweener.Style.PingPong2;
		_ntabTweenPosition.style = UITweener.Style.PingPong2;
		
		// Play(true) starts all four tweens together in the forward direction.
		_barTweenScale.Play(true);
		_barTweenPosition.Play(true);
		_ntabTweenScale.Play(true);
		_ntabTweenPosition.Play(true);
		UIDebug.LogWarning("Shake true");
	}
	
	public void ResetShakeNameTab()
	{
		UIDebug.LogWarning("Shake false");
		// Each null check lets this run without a prior shake, or twice in a row.
		if(_barTweenScale != null){
			// The tween is applied at factor 1.0 before it is removed; Destroy is deferred, but
			// the field is cleared now.
			_barTweenScale.Sample(1.0f, false);
			GameObject.Destroy(_barTweenScale);
			_barTweenScale = null;
		}
		if(_barTweenPosition != null){
			_barTweenPosition.Sample(1.0f, false);
			GameObject.Destroy(_barTweenPosition);
			_barTweenPosition = null;
		}
		if(_ntabTweenScale != null){
			_ntabTweenScale.Sample(1.0f, false);
			GameObject.Destroy(_ntabTweenScale);
			_ntabTweenScale = null;
		}
		if(_ntabTweenPosition != null){
			_ntabTweenPosition.Sample(1.0f, false);
			GameObject.Destroy(_ntabTweenPosition);
			_ntabTweenPosition = null;
		}
		
	}
}
