/*
 * Shows rain and snow by loading particle prefabs from Resources through UnityWeatherEffect. That
 * class instantiates one prefab under the map root and registers an ActiveSwitcher with the map
 * manager. On each Draw it hands the effect the active camera and sets the switcher active.
 * CRainMod and CSnow each own one UnityWeatherEffect, created by their Initialize; CSnow's
 * constructor runs Initialize but CRainMod's does not, so CRainMod needs Initialize before its
 * effect does anything. CRainMod turns an integer level into show, hide or teardown, while CSnow
 * turns a SnowLevel into a choice of prefab and keeps its pause flag across each new setup.
 */
using System;
using UnityEngine;

using WEATHER_KIRA_MDTEFF_DESC = System.Object;
using WEATHER_KIRA_PARAM = System.Object;
using WEATHER_KIRA_PSS_DESC = System.Object;
using WEATHER_KIRA_EMITTER = System.Object;
using WEATHER_KIRA_PRIM = System.Object;
using WEATHER_KIRA_XYZ = System.Object;
using WEATHER_KIRA_STS_DESC = System.Object;
using WEATHER_SNOW_EMITTER_PRIM = System.Object;
using WEATHER_SNOW_EMITTER_DESC = System.Object;
using WEATHER_SNOW_BOX_DESC = System.Object;
using WEATHER_SNOW_OFFSET_DESC = System.Object;
using WEATHER_SNOW_DIR_DESC = System.Object;
using WEATHER_SNOW_STS_DESC = System.Object;
using WEATHER_SNOW_PRIM = System.Object;


public static class dq_env_effect {

	public const string rain_texture_filepath = "effect/rain_tex.img";
	public const string rain_texture_name = "rain_tex";
}

// raindropの表示情報
public class RAIN_PRIM : CppClass 
{
	public sceVu0FVECTOR	p;
	public sceVu0FVECTOR	v;
	public float			len;
	public int				life;
	public RAIN_PRIM() {
	}
}


public class RAIN_DROPS : CppClass 
{
	public sceVu0FVECTOR	p;
	public float			alpha;
	public RAIN_DROPS() {
	}
}

///////////////////////////////////////////////////////////////////////////////


	public class CRainMod  : CppClass
	{
		/// <summary>
		/// Stays null until Initialize creates it; Start and SetWeatherLevel skip the effect while
		/// it is null.
		/// </summary>
		UnityWeatherEffect effect = null;
		public CRainMod()
		{
		}
		/// <summary>
		/// -1 means not started or torn down: Draw returns at once, and Initialize puts the level
		/// back here.
		/// </summary>
		int	weather_level = -1;
		public void	SetWeatherLevel	(int lv)
		{
			// Levels 1 and up show the effect, 0 hides it but keeps the instance, and negative
			// values destroy it; e.g. going from 1 to -1 calls Cleanup, and a later 1 only sets
			// visible, with nothing drawn until Start runs Setup again.
			if (weather_level == lv) return;
			weather_level = lv;

			if (effect) {
				if (lv >= 1) {
					effect.visible = true;
				} else if (0 <= lv) {
					effect.visible = false;
				} else {
					effect.Cleanup();
				}
			}
		}
		public void Start(sceVu0FVECTOR pos)
		{
			if (effect) {
				effect.Setup ("WeatherParticleSystems/RainParticleSystem");
				// Every material under the instance gets its shader's own queue plus the Effect
				// offset, so the rain sorts with other effects.
				Utility.ForRenderQueue.EnumerateRenderQueue (effect.transform, delegate(Utility.ForRenderQueue.Param param) {
					param.material.renderQueue = param.material.shader.renderQueue + Utility.ForRenderQueue.RenderQueueOffsetOf (Utility.ForRenderQueue.RenderQueueOffset.Effect);
				});
			}
			// If the level is already 1 this returns early, and visible keeps whatever value it
			// had.
			SetWeatherLevel (1);
		}
		public void Draw(sceVu0FVECTOR cpos,bool reload_flg = true) {
			if (weather_level == -1) return;

			effect.Draw ();
		}
		public void Step(UnityEngine.Vector3 cp)
		{
		}
		public void PrimCreat(mgCStack stack,int num) {
		}
	
		public void Initialize()
		{
			// An existing wrapper is kept and only its instance destroyed, so repeated Initialize
			// calls reuse one UnityWeatherEffect.
			if (effect) {
				effect.Cleanup ();
			} else {
				effect = new UnityWeatherEffect();
			}
			weather_level = -1;
		}
	}


public class SNOW_CUBE : CppClass 
{
	public sceVu0FVECTOR	pos;
	public sceVu0FVECTOR	vec;
	public float	alpha;
	public float[]	xz = new float[2];
	public SNOW_CUBE() {
	}

}


	
	
	public class CSnow : CppClass 
	{
		UnityWeatherEffect effect = null;


		/// <summary>
		/// This is the last level asked for; ChangeLevel compares against it, so asking again for
		/// an unchanged level never reloads the prefab.
		/// </summary>
		SnowLevel m_level;
		/// <summary>
		/// Draw does nothing while this is false, which is its value after Initialize;
		/// SetAttrSwitch is the only other writer.
		/// </summary>
		bool attr_switch;
		/// <summary>
		/// The flag is remembered even with no particle system, so StartParticle can apply it to
		/// each new instance.
		/// </summary>
		bool pause;


		public CSnow() 
		{
			Initialize();
		}

		public void ChangeLevel(SnowLevel lv)
		{
			if (m_level == lv) {
				return;
			}
			ForceChangeLevel (lv);
		}
		private void ForceChangeLevel(SnowLevel lv)
		{
			// The level is stored before the null check, so it is recorded even when there is no
			// effect to change.
			this.m_level = lv;
			if (!effect) {
				return;
			}
			// NORMAL and HUBUKI load different prefabs, and Setup inside StartParticle destroys
			// the previous instance, so switching between them replaces the snow rather than
			// stacking it.
			switch (m_level) {
			case SnowLevel.SNOW_NOT:
				StopParticle ();
				break;
			case SnowLevel.SNOW_NORMAL:
				StartParticle ("WeatherParticleSystems/SnowParticleSystem");
				break;
			case SnowLevel.SNOW_HUBUKI:
				StartParticle ("WeatherParticleSystems/HubukiParticleSystem");
				break;
			default:
				// Any other value is logged, while m_level still keeps it.
				Debug.LogError ("out of range : " + ((int) m_level) );
				break;
			}

		}
		public void SetAttrSwitch(bool flag)
		{
			this.attr_switch = flag;
		}

		public void Start()
		{
		}

		private void StartParticle(string particle_path)
		{
			if (!effect) {
				return;
			}
			effect.Setup (particle_path);
			// The new particle system gets Pause or Play from the stored flag, so snow that was
			// paused stays paused across level changes.
			ForceSetPause(pause);
			effect.visible = true;
			Utility.ForRenderQueue.EnumerateRenderQueue (effect.transform, delegate(Utility.ForRenderQueue.Param param) {
				param.material.renderQueue = param.material.shader.renderQueue + Utility.ForRenderQueue.RenderQueueOffsetOf (Utility.ForRenderQueue.RenderQueueOffset.Effect);
			});
			
		}
		private void StopParticle()
		{
			if (!effect) {
				return;
			}
			effect.visible = false;
			effect.Cleanup();
		}

		public void CreateCube(SNOW_CUBE pSnw, sceVu0FVECTOR center,sceVu0FVECTOR campos)
		{
		}
	


		public void Step(UnityEngine.Vector3 center,UnityEngine.Vector3 camera)
		{
		}
	

		public void Draw(sceVu0FVECTOR cpos) 
		{
			// Without this call the effect's switcher is never set active here, so the snow is not
			// shown.
			if (!attr_switch) return;

			if (!effect) {
				return;
			}
			effect.Draw ();
		}
		public void Pause(bool flag)
		{
			if (pause == flag) return;
			ForceSetPause (flag);
		}
		private void ForceSetPause(bool pause)
		{
			this.pause = pause;
			if (effect) {
				// With no instance or no ParticleSystem only the flag is kept, and StartParticle
				// applies it later.
				ParticleSystem p = effect.particleSystem;
				if(p){
					if (pause) {
						p.Pause ();
					} else {
						p.Play ();
					}
				}
			}
		}
		public void AssignMemory(mgCStack stack)
		{
		}

		public void Initialize()
		{
			if (effect) {
				effect.Cleanup ();
			} else {
				effect = new UnityWeatherEffect();
			}
			attr_switch = false;
			// m_level is reset directly rather than through ForceChangeLevel, because Cleanup
			// above has already removed the instance.
			m_level = SnowLevel.SNOW_NOT;
			pause = false;
		}

	
	}


	/// <summary>
	/// Owns one instantiated weather prefab and the ActiveSwitcher registered for it with the map
	/// manager.
	/// </summary>
	class UnityWeatherEffect : CppClass{

		public GameObject prefab;
		public WeatherParticleSystem weather;
		/// <summary>
		/// This only decides whether Draw sets the switcher active; clearing it here does not
		/// deactivate an object that is already active.
		/// </summary>
		public bool visible;
	
		/// <summary>
		/// Null when no instance is registered; Draw deactivates the object if weather exists
		/// without a switcher.
		/// </summary>
		private UnityMapManager.ActiveSwitcher switcher;




		public UnityWeatherEffect(){
		
		}
	
		/// <summary>
		/// Each wrapper property returns null or 0 when no WeatherParticleSystem is held, and
		/// setters are ignored then.
		/// </summary>
		public Transform transform{get{ return weather? weather.transform: null; }}
		public Transform complianceTarget{
			get{ return weather? weather.complianceTarget: null; }
			set{ if(weather) weather.complianceTarget = value;}
		}
		public float distance{
			get{ return weather? weather.distance: 0; }
			set{ if(weather) weather.distance = value;}
		}
		public ParticleSystem particleSystem{get{ return weather? weather.particleSystem: null; }}

		
		public void Setup(string resoure_name) {
			// Cleanup runs first, so a second Setup replaces the old instance and switcher instead
			// of leaving them behind.
			Cleanup ();


			Transform root = (App.unityMain!=null && App.unityMain.mapManager!=null)? App.unityMain.mapManager.mapRoot: null;
			// Without a map root nothing is created, and weather stays null after the Cleanup
			// above.
			if (!root) {
				return;
			}

			// Set only after every step succeeds; when it is false, the finally block undoes the
			// partial work, including when an exception is thrown.
			bool b = false;
			GameObject game_object = null;
			prefab = (GameObject)Resources.Load (resoure_name);
			try {
				if (prefab) {
					game_object = (GameObject)UnityEngine.Object.Instantiate (prefab);
					if (game_object) {
						game_object.name = prefab.name;
						weather = game_object.GetComponent<WeatherParticleSystem>();
						if (weather) {
							// The instance starts inactive under the map root; turning it on is
							// left to Draw through switcher.active.
							game_object.SetActive (false);
							transform.parent = root;
							switcher = new UnityMapManager.ActiveSwitcher ();
							if(switcher!=null){
								switcher.game_object = game_object;
								App.unityMain.mapManager.AddActiveSwitcher (switcher);
								b = true;
							}
						}
					}
				}
			}
			finally {
				// A prefab without WeatherParticleSystem ends here too: its instance is destroyed
				// and no switcher is registered.
				if (!b) {
					// 失敗したら消す
					if(switcher!=null){
						App.unityMain.mapManager.RemoveActiveSwitcher (switcher);
						switcher = null;
					}
					if(game_object){
						UnityEngine.Object.Destroy(game_object);
					}
				}
			}
		}
		public void Cleanup() {
			// The switcher is unregistered before the object is destroyed; once both fields are
			// null, further calls do nothing.
			if(switcher!=null){
				App.unityMain.mapManager.RemoveActiveSwitcher(switcher);
				switcher = null; 
			}
			if (weather) {
				UnityEngine.Object.Destroy(weather.gameObject);
				weather = null;
			}
		}
		public void Draw() {
			if (!weather) {
				return;
			}
			if (switcher == null) {
				weather.gameObject.SetActive (false);
				return;
			}


			if (!visible) {
				return;
			}
			if (!App.cameraManager || !App.cameraManager.GetActiveUnityCamera ()) {
				return;
			}
			// The active camera's transform is passed in each frame, so a camera change is picked
			// up on the next Draw.
			complianceTarget = App.cameraManager.GetActiveUnityCamera().transform;
			// Nothing in this class sets it back to false.
			switcher.active = true;
		}
		public bool HasBeenSetup() {
			return (weather != null);
		}
	}
