/*
 * Builds and drives a map's sky objects. These are a root transform, a far plate component and a
 * copy of a sky object loaded from an asset bundle. The calls must come in order: LoadPack
 * rebuilds the root and plate and starts an async load, LoadUpdate is polled until the load
 * completes, and OnLoaded instantiates and shows the loaded object. After that, DrawSkyBack and
 * DrawSky push colours, weights and the active camera, and Creenup tears everything down. The
 * plate and the instantiated holder each get an ActiveSwitcher registered with the map manager,
 * and the plate_drawn and dome_drawn flags switch those on.
 */
using System;
using System.Linq;

using UnityEngine;


/// <summary>
/// MapSkyクラスの引継ぎ
/// </summary>
public class CMapSky : CppClass
{
	public CMapSky()
	{
		Initialize();
	}

	// ------------------------------------------
	public void LoadPack(FileBytePtr pack, string sky_type)
	{
		// An invalid pack returns before anything is rebuilt, so the previous sky objects stay in
		// place.
		if (!pack)
		{
			return;
		}
		Initialize();

		// Setting destroys and recreates the far plate, so every accepted LoadPack replaces the
		// plate.
		Setting();

		//いずれはなくしたい処理だが・・・
		if (!string.IsNullOrEmpty(sky_type))
		{
			// The asset path comes only from sky_type; for example "night" gives
			// "map/sky/night.unity3d". With a null or empty sky_type no load starts.
			string fn3 = "map/sky/" + sky_type + ".unity3d";
			this.accessor = App.assetManager.LoadDataAsync(fn3);
		}
	}

	public bool LoadUpdate()
	{
		if (this.accessor != null)
		{
			// With no pending load this returns true, so a polling caller never waits on a load
			// that was not started.
			return this.accessor.isLoaded;
		}

		//エラーケース
		return true;
	}

	/// <summary>
	/// マップ読込時それぞれの設定後にSkyがあれば初期化
	/// </summary>
	/// <returns></returns>
	public bool OnLoaded()
	{
		// False while the load is pending and also when no load was requested. A second call after
		// success also returns false, because DoneInstance has already consumed the accessor.
		bool done = DoneInstance();
		if (!done)
		{
			return false;
		}

		if (holder)
		{
			// The holder was created inactive in DoneInstance and is only shown here.
			holder.gameObject.SetActive(true);
		}
		return true;
	}


	/// <summary>
	/// ルートに空の外殻をつけて、遠景を描画しない
	/// </summary>
	private void Setting()
	{
		if (!sky_root)
		{
			// An existing "SkyRoot" is reused. have_created records whether this instance made the
			// root, so Creenup destroys only a root it created.
			GameObject obj = GameObject.Find("SkyRoot");
			if (obj)
			{
				have_created = false;
			}
			else
			{
				obj = new GameObject("SkyRoot");
				if (obj)
				{
					have_created = true;
				}
			}

			if (obj)
			{
				sky_root = obj.transform;
				// Applies the stored visibility. visible_flag defaults to false, so the root
				// starts inactive until visible is set to true.
				obj.SetActive(visible_flag);
			}
		}

		if (farthest_plate)
		{
			// Assigning null through the farthest_plate property also swaps its ActiveSwitcher,
			// which unregisters the old one from the map manager.
			GameObject.Destroy(farthest_plate.gameObject);
			farthest_plate = null;
		}
		if (sky_root)
		{
			GameObject obj = new GameObject("FarthestPlate");
			if (obj)
			{
				farthest_plate = obj.AddComponent<SkyFarthestPlate>();
				if (farthest_plate)
				{
					
					// This is only the camera at creation time; DrawSkyBack refreshes it on every
					// call.
					farthest_plate.camera_to_look_at = App.cameraManager.GetActiveUnityCamera();
					farthest_plate.gameObject.transform.parent = sky_root;
				}
				else
				{
					GameObject.Destroy(farthest_plate.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Returns true once the load has finished, even if the main object or the root is missing; in
	/// that case no holder is made. The accessor moves to loaded_accessor, which keeps the asset
	/// until Creenup and makes later calls return false.
	/// </summary>
	private bool DoneInstance()
	{
		//ロード処理
		if (this.accessor != null)
		{
			if (false == this.accessor.isLoaded)
			{
				return false;
			}
			GameObject holder = accessor.getMainObject as GameObject;
			if (holder && (this.sky_root))
			{
				// A copy is placed under the root with its local transform reset, so it sits
				// exactly at the root's origin.
				GameObject holder_instance = (GameObject)UnityEngine.Object.Instantiate(holder);
				if(holder_instance)
				{
					this.holder = holder_instance.transform;
					this.holder.parent = this.sky_root;

					this.holder.localPosition = Vector3.zero;
					this.holder.localRotation = Quaternion.identity;
					this.holder.localScale = Vector3.one;

					holder_instance.SetActive(false);
					holder_instance.name = "holder";
					sky_dome = this.holder.gameObject.AddComponent<SkyDome>();
					// The "back0" child is optional. Without it, DrawSky skips the weight and
					// light updates.
					Transform back = Utility.FindTransform(this.holder, "back0");
					if (back)
					{
						this.back = back.GetComponent<SkyCloudsColors>();
					}
				}
			}
			this.loaded_accessor = this.accessor;
			this.accessor = null;

			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Disposes the pending load, the holder, the loaded asset, the plate and, if this instance
	/// created it, the root. visible_flag is kept for the next load.
	/// </summary>
	public void Creenup()
	{
		if (this.accessor != null)
		{
			AssetAccessor.Dispose(ref this.accessor);
		}
		if (holder)
		{
			GameObject.Destroy(holder.gameObject);
			holder = null;
		}

		if (this.loaded_accessor != null)
		{
			AssetAccessor.Dispose(ref this.loaded_accessor);
		}
		if (farthest_plate)
		{
			GameObject.Destroy(farthest_plate.gameObject);
			farthest_plate = null;
		}
		if (sky_root)
		{
			if (have_created)
			{
				GameObject.Destroy(sky_root.gameObject);
			}
			have_created = false;
			sky_root = null;
		}
	}

	public void StepSky(float step = 1) 
	{
	}


	/// <summary>
	/// 遠景関連
	/// </summary>
	/// <param name="camera_pose"></param>
	/// <param name="top"></param>
	/// <param name="bottom"></param>
	public void DrawSkyBack(Matrix4x4 camera_pose, sceVu0FVECTOR top, sceVu0FVECTOR bottom)
	{
		UnityEngine.Camera unity_camera = App.cameraManager.GetActiveUnityCamera();

		if (farthest_plate)
		{
			// Only x, y and z of top and bottom are used: top sets the zenith colour, bottom sets
			// the horizon colour, and alpha is forced to 1.
			farthest_plate.zenith_color = new Color(top.x, top.y, top.z, 1.0f);
			farthest_plate.horizon_color = new Color(bottom.x, bottom.y, bottom.z, 1.0f);
			// update plate every frame so that it's clipped properly by the intended camera's clip planes
			farthest_plate.camera_to_look_at = unity_camera;
		}
		// With no plate there is no switcher, and this assignment does nothing.
		plate_drawn = true;
	}

	/// <summary>
	/// Sky全体の描画
	/// </summary>
	/// <param name="cpos"></param>
	/// <param name="sun_pos"></param>
	/// <param name="moon_pos"></param>
	/// <param name="sky_no"></param>
	/// <param name="lightColor"></param>
	public void DrawSky(Vector3 cpos, Vector3 sun_pos, Vector3 moon_pos, TIME sky_no, float[] weight, float[] weight_sun, Color lightColor)
	{
		//重みリストを0～１までの重みづけに変更
		if ( this.back)
		{
			SkyCloudsColors.ColorAndWeight[] list = back.colorAndWeight;

			if (back.colorAndWeight != null)
			{
				// Copies weights one to one and zeroes the rest. For example, 3 weights with 5
				// entries set entries 0–2 and clear 3–4, and weights beyond the list length are
				// ignored.
				int max = Mathf.Min(weight.Length, list.Length);
				for (int i = 0; i < max; i++)
				{
					list[i].weight = weight[i];
				}
				for (int i = max; i < list.Length; i++)
				{
					list[i].weight = 0.0f;
				}
			}

			//光の当たり方（主にUV球への光の変化用）
			back.lightColor = lightColor;
		}

		UnityEngine.Camera unityCamera = App.cameraManager.GetActiveUnityCamera();
		if (sky_dome && unityCamera)
		{
			// The dome is only retargeted when an active camera exists.
			sky_dome.followTarget = unityCamera.transform;
		}

		this.dome_drawn = true;
	}


	/// <summary>
	/// 空描画準備
	/// </summary>
	public void Initialize()
	{
	}


	/// <summary>
	/// Wraps one ActiveSwitcher. Its setter unregisters the old switcher and registers the new one,
	/// so it must be changed through the field itself; a local copy would leave the field out of
	/// step.
	/// </summary>
	private struct DrawnFrag
	{
		private UnityMapManager.ActiveSwitcher active_switcher_object;

		public UnityMapManager.ActiveSwitcher active_switcher
		{
			get { return this.active_switcher_object; }
			set
			{
				// When App.unityMain is null the switcher is still stored but not registered.
				UnityMapManager map_manager = App.unityMain != null ? App.unityMain.mapManager : null;
				if (this.active_switcher_object != null && map_manager != null)
				{
					map_manager.RemoveActiveSwitcher(this.active_switcher_object);
				}
				this.active_switcher_object = value;
				if (this.active_switcher_object != null && map_manager != null)
				{
					map_manager.AddActiveSwitcher(this.active_switcher_object);
				}
			}
		}

		public bool enabled
		{
			get { return (this.active_switcher != null); }
		}

		public bool drawn
		{
			get
			{
				// With no switcher, drawn reads false and writes to it are ignored.
				return (this.enabled && this.active_switcher.active);
			}
			set
			{
				if (this.enabled)
				{
					this.active_switcher.active = value;
				}
			}
		}
	}

	/// <summary>
	/// Capacity of the animation arrays in MAP_SKY_INFO and the limit the map_effect animation
	/// handlers enforce.
	/// </summary>
	public const int SKY_ANIME_NUM = 16;

	private Transform sky_root;

	private bool have_created;

	private bool visible_flag;

	private SkyFarthestPlate farthest_plate_object;
	private DrawnFrag plate_drawn_object;
	/// <summary>
	/// Each assignment builds a new switcher; a null or destroyed plate gives none.
	/// </summary>
	private SkyFarthestPlate farthest_plate
	{
		set
		{
			this.farthest_plate_object = value;
			this.plate_drawn_object.active_switcher = CreateActiveSwitcher(this.farthest_plate_object);
		}
		get
		{
			return this.farthest_plate_object;
		}
	}

	private DrawnFrag dome_drawn_object;
	private SkyDome sky_dome;
	private SkyCloudsColors back;


	private AssetAccessor accessor;
	/// <summary>
	/// Holds the finished load so the asset stays alive until Creenup disposes it.
	/// </summary>
	private AssetAccessor loaded_accessor;

	private Transform holder_object;
	private Transform holder
	{
		set
		{
			this.holder_object = value;
			this.dome_drawn_object.active_switcher = CreateActiveSwitcher(this.holder_object);
		}
		get
		{
			return this.holder_object;
		}
	}



	public bool visible
	{
		get
		{
			if (this.sky_root)
			{
				// activeInHierarchy is also false under an inactive parent, so this can differ
				// from the last value set.
				return this.sky_root.gameObject.activeInHierarchy;
			}
			else
			{
				return this.visible_flag;
			}
		}
		set
		{
			this.visible_flag = value;
			if (this.sky_root)
			{
				this.sky_root.gameObject.SetActive(value);
			}
		}
	}
	private bool plate_drawn
	{
		get { return this.plate_drawn_object.drawn; }
		set { this.plate_drawn_object.drawn = value; }
	}
	private bool dome_drawn
	{
		get { return this.dome_drawn_object.drawn; }
		set { this.dome_drawn_object.drawn = value; }
	}

	/// <summary>
	/// Returns null for a null or destroyed component, which leaves the matching DrawnFrag
	/// disabled.
	/// </summary>
	private UnityMapManager.ActiveSwitcher CreateActiveSwitcher<T>(T obj) where T : UnityEngine.Component
	{
		if (obj)
		{
			UnityMapManager.ActiveSwitcher active_switcher = new UnityMapManager.ActiveSwitcher();
			active_switcher.game_object = obj.gameObject;
			return active_switcher;
		}
		return null;
	}
}
