/*
 * Fades UIWidget colors with TweenColor components, one per GameObject, kept in a dictionary that
 * is created on first use and reused across fades. Each public fade call registers its widgets
 * first, then sets up and replays each widget's tween. _isFading turns true when a tween starts
 * and changes again only in CheckNonUsedObject, which must be polled. When that method finds every
 * entry disabled, it destroys all the components and drops the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;


public static class FadeTweenColor {
	private static bool _isFading;

	//管理用のオブジェクト
	//gameObjectをkey,TweenColorクラスが格納される辞書
	private static Dictionary<GameObject,TweenColor> _targetObject = null;

	private static void SetUIWidget(UIWidget[] widgets) {
		foreach(UIWidget widget in widgets) {
			//初めてTween使うオブジェクトの場合、辞書を作る
			if(_targetObject == null) {
				_targetObject = new Dictionary<GameObject, TweenColor>();
			}

			// Skipping known objects keeps one TweenColor per GameObject, so a second fade reuses
			// it instead of stacking components.
			if(_targetObject.ContainsKey(widget.gameObject)) {
				continue;
			}
			//辞書の中にwidgetのゲームオブジェクトをkeyにして追加する
			_targetObject.Add(widget.gameObject, widget.gameObject.AddComponent<TweenColor>());
		}
	}

	//引数のWidgetから、Colorを変更するコンポーネントを取得する関数
	private static void StartFade(UIWidget widget, Color startColor, Color endColor, float time) {
		// Throws if the widget was never registered, which is why every public caller runs
		// SetUIWidget first.
		TweenColor tweenColor = _targetObject[widget.gameObject];
		tweenColor.from			= startColor;
		tweenColor.to			= endColor;
		tweenColor.duration		= time;
		// Reset rewinds the reused tween before Play, so it starts again from the new from color.
		tweenColor.Reset();
		tweenColor.Play(true);

		if( !_isFading) {
			_isFading = true;
		}
	}

	public static void FadeSpecifiedColor(UIWidget[] widgets, Color startColor, Color endColor, float time) {
		SetUIWidget(widgets);
		foreach(UIWidget widget in widgets) {
			StartFade(widget, startColor, endColor, time);
		}
	}

	public static void FadeToBright(UIWidget[] widgets, float time) {
		SetUIWidget(widgets);
		foreach(UIWidget widget in widgets) {
			// The target is the widget's color read at call time, so the fade ends on whatever
			// color the widget had then.
			StartFade(widget, Color.black, widget.color, time);
		}
	}

	public static void FadeToDark(UIWidget[] widgets, float time) {
		SetUIWidget(widgets);
		foreach(UIWidget widget in widgets) {
			StartFade(widget, widget.color, Color.black, time);
		}
	}

	public static void CheckNonUsedObject() {
		//一度でも呼び出されてて、辞書が作られたらこの中に入る
		if(_targetObject != null) {
			//すべてのコンポーネントが使用済みならglobalを偽に
			int nonUserCount = 0;
			bool anyChecked = false;
			bool anyFading = false;
			foreach(GameObject obj in _targetObject.Keys) {
				//配列の中がからっぽじゃない＆
				//TweenColorのコンポーネントのインスタンスがnullならnon処理
				if(obj != null && _targetObject[obj] != null) {
					anyChecked = true;
					//localがtrueならglobalをtrueに
					if(_targetObject[obj].enabled) {
						//globalが暗くなりきっていない
						anyFading = true;
					} else {
						++nonUserCount;
					}
				}
			}
			// If no entry could be checked, because every object or component is gone, the
			// previous fading state is kept.
			if(anyChecked) {
				_isFading = anyFading;
			}

			//すべてのコンポーネントが使われていない場合辞書の中身を削除
			if(nonUserCount == _targetObject.Count) {
				foreach(TweenColor tween in _targetObject.Values) {
					Object.Destroy(tween);
				}
				_targetObject.Clear();
				_targetObject = null;
			}
		}
	}
	
	public static bool IsFading() {
		return _isFading;
	}	
}
