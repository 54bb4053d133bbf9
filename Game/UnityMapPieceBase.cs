/*
 * Collects every Renderer under a piece's node and keeps each renderer's _TintColor in step with
 * the scene light color. CreateMaterialList walks the hierarchy and classifies each material by
 * substrings of its name. It then registers a LightColorSetter with the map manager, which calls
 * the setter's Update and LateUpdate each frame. SetLightColor only hands the setter the light and
 * global colors. Renderers whose materials allow it are tinted through a MaterialPropertyBlock;
 * the rest get per-renderer material instances that are edited directly. DrawUpdate enables
 * renderers only when draw was set since its last call, then clears it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ビルドされたマップの１ピース
/// </summary>
public class UnityMapPieceBase : UnityMapObject {

	//===============================================================================
	// クラス
	//===============================================================================
	/// <summary>
	/// マテリアルのライトカラータイプ
	/// </summary>
	public enum LIGHT_COLOR_TYPE {
		/// <summary>
		/// Chosen from the material name in CreateMaterialList_Add. MakeColor maps each value to
		/// the matching light color field and falls back to ambient.
		/// </summary>
		AMBIENT      = 0,
		LOFF_COLOR   = 1,
		ENV_COLOR    = 2,
	}

	/// <summary>
	/// マテリアルの管理の為のクラス
	/// </summary>
	public class MaterialData {
		public int material_index;	//SharedMaterialsの中のインデックス
		public Material material;	//SharedMaterialsからをコピーして作成したマテリアル
		/// <summary>
		/// Alpha of the shared material's _TintColor at load time; MakeColor multiplies it by the
		/// global alpha.
		/// </summary>
		public float alpha;
		public LIGHT_COLOR_TYPE light_color_type;

		/// <summary>
		/// False while no material instance has been assigned. That is the case for non-animated
		/// renderers that use a property block.
		/// </summary>
		public bool has_tint_color {
			get {
				return this.material && this.material.HasProperty(prop_name);
			}
		}

		/// <summary>
		/// Requires an assigned material instance; check has_tint_color first.
		/// </summary>
		public Color tint_color {
			get {
				return this.material.GetColor(prop_name);
			}
			set {
				this.material.SetColor(prop_name, value);
			}
		}
	}
	
	/// <summary>
	/// Renderの１描画単位の管理の為のクラス
	/// </summary>
	public class ObjectData {
		public Renderer renderer;
		/// <summary>
		/// Set once an animated renderer has been reset to white in Update. LateUpdate clears it so
		/// the reset repeats on the next frame.
		/// </summary>
		public bool is_white_reset;
		public List<MaterialData> material_list;
		/// <summary>
		/// Non-null only when PropertyBlockCanBeUsed passed at creation.
		/// </summary>
		public MaterialPropertyBlock propety_block;
		public bool has_animation;

		public bool active {
			get {
				return this.renderer && this.renderer.gameObject.activeInHierarchy;
			}
		}

		public bool use_propety_block {
			get {
				return this.propety_block != null;
			}
		}

		public void SetWhiteResetFlag(bool flag) {
			this.is_white_reset = flag;
		}

		/// <summary>
		/// Clearing the block first means only the tint is overridden. This is valid only when a
		/// property block exists.
		/// </summary>
		public void SetTintColor(Color color) {
			//マテリアルはプロパティを変更すると遅くなる？ので、プロパティブロックを使用
			//プロパティブロックを使用した場合はプロパティの変更はできない。
			//座標アニメーションに影響されるポリゴンは、随時色更新が必要。つまり使えない
			this.propety_block.Clear();
			this.propety_block.AddColor(prop_name, color);
			this.renderer.SetPropertyBlock(this.propety_block);

		}
		
		/// <summary>
		/// 生成
		/// </summary>
		public static ObjectData Make(Renderer renderer, List<MaterialData> material_list) {
			ObjectData obj = new ObjectData();
			obj.renderer = renderer;
			obj.has_animation = HasAnimation(renderer.transform);
			// Example: one material always gets a block. Two materials with equal alpha and light
			// type and no animation also get one. Two materials under an animated ancestor do not.
			if (PropertyBlockCanBeUsed(material_list, obj.has_animation)) {
				obj.propety_block = new MaterialPropertyBlock();
				obj.SetTintColor(Color.white);
			}
			// Animated renderers need material instances even when they have a block, because
			// LateUpdate multiplies in material_list[0].tint_color. Reading renderer.materials
			// creates per-renderer copies of the shared materials.
			if (obj.has_animation || !obj.use_propety_block) {
				//ロード直後は各マテリアルの初期化が必要
				foreach (MaterialData material_data in material_list) {
					//本来はマテリアルを取得するときに使うべきだが、高速化のために
					material_data.material = renderer.materials[material_data.material_index];
				}
			}
			obj.material_list = material_list;
			return obj;
		}
	}

	/// <summary>
	/// ライトカラーの設定クラス
	/// </summary>
	private class LightColorSetter : UnityMapManager.Updater {

		public mgLightInfo.UnityLightColor light_color;
		/// <summary>
		/// Only the alpha is read, in MakeColor.
		/// </summary>
		public Color global_color = Color.white;

		public List<ObjectData> object_datas;
		private bool iswhite;

		/// <summary>
		/// Update部分　アニメーション対象のポリゴンは一度白を入れないと色が固定
		/// </summary>
		public override void Update() {
			// Skips non-animated renderers, those already reset this frame and destroyed ones. A
			// block renderer gets a white block; otherwise white is written into each material
			// that has _TintColor.
			if (this.object_datas == null) {
				return;
			}
			for (int i = 0; i < this.object_datas.Count; i++) {
				if (!this.object_datas[i].has_animation || this.object_datas[i].is_white_reset ||
				    !this.object_datas[i].renderer)
					continue;
				if(this.object_datas[i].use_propety_block) {
					this.object_datas[i].SetTintColor(Color.white);
				} else {
					foreach (MaterialData material_data in this.object_datas[i].material_list) {
						if (!material_data.has_tint_color)
							continue;
						material_data.tint_color = Color.white;
					}
				}
				this.object_datas[i].is_white_reset = true;	//フェースのマテリアルの数だけ呼ばれる
			}		
		}
	
		/// <summary>
		/// Late Update部分
		/// </summary>
		public override void LateUpdate() {
			// Inactive or destroyed renderers are skipped. Block renderers take their color from
			// the first material alone, which matches the others because PropertyBlockCanBeUsed
			// required equal alpha and light type.
			if (this.object_datas == null) {
				return;
			}
			for (int i = 0; i < this.object_datas.Count; i++) {
				if (!this.object_datas[i].active || !this.object_datas[i].renderer)
					continue;
				
				//マテリアル毎に色設定
				if(this.object_datas[i].use_propety_block) {
					Color color = this.MakeColor(this.object_datas[i].material_list[0]);
					// Animated renderers multiply by the tint currently on the material instance.
					// Example: ambient (0.5,0.5,0.5), global alpha 1, material alpha 0.5 and tint
					// (1,0.8,1,1) give (0.5,0.4,0.5,0.5).
					if (this.object_datas[i].has_animation) {
						color *= this.object_datas[i].material_list[0].tint_color;
					}
					this.object_datas[i].SetTintColor(color);
				} else {
					foreach (MaterialData material_data in this.object_datas[i].material_list) {
						if (material_data.has_tint_color) {
							Color color = this.MakeColor(material_data);
							if (this.object_datas[i].has_animation) {
								color *= material_data.tint_color;
							}
							material_data.tint_color = color;
						}
					}
				}
				// Cleared so that the next Update resets animated renderers to white again.
				this.object_datas[i].is_white_reset = false;

			}
		}

		/// <summary>
		/// RGB comes from the light color field chosen by type. Alpha is the global alpha times the
		/// loaded material alpha, so 0.5 and 0.8 give 0.4.
		/// </summary>
		private Color MakeColor(MaterialData material_data) {
			Color color = new Color();
			switch (material_data.light_color_type) {
			case LIGHT_COLOR_TYPE.AMBIENT:
			default:
				color = this.light_color.ambient;
				break;
			case LIGHT_COLOR_TYPE.LOFF_COLOR:
				color = this.light_color.loff_col;
				break;
			case LIGHT_COLOR_TYPE.ENV_COLOR:
				color = this.light_color.env_col;
				break;
			}
			color.a = this.global_color.a * material_data.alpha;
			return color;
		}
	}



	//===============================================================================
	// 変数
	//===============================================================================
	private const string prop_name = "_TintColor";	//色を変えるマテリアルプロパティ

	//マップ側からの設定
	public bool draw = false;	//状態が有効なら描画する
	/// <summary>
	/// Only alpha is read. Below 1 it switches renderers to the transparent shader in
	/// SetLightColor, and in every case it scales each tint's alpha.
	/// </summary>
	protected Color globalColor = new Color(1, 1, 1, 1);	//マップ全体の色(Fadeなど)

	/// <summary>
	/// Records the shader set applied last, so SetLightColor swaps shaders only when the alpha
	/// crosses 1.
	/// </summary>
	private UnityCharacter.FCS nowFlagComShader;	//マテリアルを入れ替えるためのフラグ
	public Vector3 boundsCenter;	//クリッピングの中心点
	public float boundsRadius;	//クリッピングの半径

	//パーツ
	private List<ObjectData> objectList;
	/// <summary>
	/// Created and registered with the manager only when at least one renderer with materials was
	/// found.
	/// </summary>
	private LightColorSetter lightColorSetter = null;



	/// <summary>
	/// False before CreateMaterialList, after OnDestroyObject, and when no renderer with materials
	/// was found.
	/// </summary>
	protected bool hasMaterialList {
		get {
			return this.objectList != null;
		}
	}

	/// <summary>
	/// Walks from t up through every parent. A renderer under any ancestor with an animation
	/// component counts as animated.
	/// </summary>
	private static bool HasAnimation(Transform t) {
		for (Transform p = t; p; p = p.parent) {
			if (p.animation) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Each material is compared with the previous one, so equality carries across the whole list.
	/// </summary>
	private static bool PropertyBlockCanBeUsed(List<MaterialData> material_list, bool has_animation) {
		if (material_list.Count == 1) {
			return true;
		}
		
		if (has_animation) {
			return false;
		}
		
		//マテリアルが一つ以上ある場合、それらは構成が同じな事
		for (int i = 1; i < material_list.Count; i++) {
			int before = i - 1;
			if ((material_list[i].alpha != material_list[before].alpha) ||
			    (material_list[i].light_color_type != material_list[before].light_color_type)) {
				return false;
			}
		}
		
		return true;
	}

	//===============================================================================
	// オーバーライド
	//===============================================================================

	/// <summary>
	/// 各パーツの初期化
	/// </summary>
	protected override void InitObject(Transform t) {
		// The base sets node first, because CreateMaterialList walks the hierarchy from node.
		base.InitObject(t);
		
		this.draw = false;
		this.CreateMaterialList();
	}

	/// <summary>
	/// マテリアルリストの生成
	/// </summary>
	protected void CreateMaterialList()
	{
		// Renderers are collected depth-first, starting with the node itself.
		this.objectList = new List<ObjectData>();
		this.CreateMaterialList_Add(this.node);
		// When there are no renderers or no manager to drive the setter, objectList goes back to
		// null. hasMaterialList then stays false and SetLightColor returns early.
		if (this.objectList.Count > 0 && App.unityMain != null && App.unityMain.mapManager != null) {
			this.lightColorSetter = new LightColorSetter();
			this.lightColorSetter.object_datas = this.objectList;
			App.unityMain.mapManager.AddUpdater(this.lightColorSetter);
		} else {
			this.objectList = null;
		}

	}
	/// <summary>
	/// マテリアルリスト生成部
	/// </summary>
	private void CreateMaterialList_Add(Transform transfrom)
	{
		// The Renderer overload returns at once when this transform has no renderer. Recursion
		// depth follows the hierarchy depth.
		this.CreateMaterialList_Add(transfrom.renderer);
		
		for (int i = 0; i < transfrom.childCount; i++) {
			this.CreateMaterialList_Add(transfrom.GetChild(i));
		}
	}
	
	//Rendererの登録
	private void CreateMaterialList_Add(Renderer r)
	{
		if (r == null) {
			return;
		}
		
		List<MaterialData> materialList = new List<MaterialData>();
		// Each shared material slot becomes one MaterialData keyed by its index, so later lookups
		// into renderer.materials use the same positions.
		for (int i = 0; i < r.sharedMaterials.Length; i++) {
			MaterialData material_data = new MaterialData();
			Material m = r.sharedMaterials[i];
			material_data.material_index = i;
			Color color = m.GetColor(prop_name);
			material_data.alpha = color.a;
			
			// Order matters: a name containing both markers is treated as LOFF_COLOR.
			if (m.name.IndexOf("__c0") >= 0) {
				material_data.light_color_type = LIGHT_COLOR_TYPE.LOFF_COLOR;
			} else if(m.name.IndexOf("__t") >= 0) {
				material_data.light_color_type = LIGHT_COLOR_TYPE.ENV_COLOR;
			}else{
				material_data.light_color_type = LIGHT_COLOR_TYPE.AMBIENT;
			}
			
			materialList.Add(material_data);
		}
		
		// A renderer with an empty sharedMaterials array is not registered.
		if (materialList.Count > 0) {						
			this.objectList.Add(ObjectData.Make(r, materialList));
		}
		
		materialList = null;
	}

	/// <summary>
	///  破棄時の処理
	/// </summary>
	public virtual void OnDestroyObject()
	{
		// Unregistering stops the manager from calling the setter once the piece is gone.
		if (this.lightColorSetter != null && App.unityMain != null && App.unityMain.mapManager != null) {
			App.unityMain.mapManager.RemoveUpdater(this.lightColorSetter);
			this.lightColorSetter = null;		
		}
		this.objectList = null;
	}


	/// <summary>
	/// 描画の前に毎回通す処理
	/// </summary>
	public void DrawUpdate() {
		// Every registered renderer follows draw, and draw is then cleared. A piece stays visible
		// only while draw is set again before each DrawUpdate.
		if (this.objectList != null) {
			for (int i = 0; i < this.objectList.Count; i++) {
				this.objectList[i].renderer.enabled = this.draw;
			}
		}
		this.draw = false;
	}

	/// <summary>
	/// 描画
	/// </summary>
	public void SetLightColor(mgLightInfo.UnityLightColor unityLightColor)
	{
		// node is null until InitObject has run.
		if (this.node == null) {
			return;
		}
		
		if (!this.hasMaterialList) {
			return;
		}
		
		//===VL===
		//globalColor.a < 値で 透明シェーダーにしているようです 
		//なので、globlaColor.aを1にしている箇所を見つけても
		//透明表示になると思います。
		
		
		//マテリアルの入れ替え。空ポリゴンステージの時だけ変更。
		if (this.globalColor.a < 1.0f) {
			if (this.nowFlagComShader != UnityCharacter.FCS.TRANS) {
				//投影マテリアルに入れ替える
				this.nowFlagComShader = UnityCharacter.FCS.TRANS;
				foreach (Transform node in Utility.EnumerateTransform(this.node)) {	//小オブジェも含めて入れ替える
					Renderer[] renderers = node.GetComponents<Renderer>();
					if (renderers != null && 0 < renderers.Length) {
						UnityCharacter.ChangeFlagCombShader(node, renderers, UnityCharacter.FCS.TRANS,
						                                    message => DebugDefs.MapLog(message));
					}
				}
			}
		} else if (this.nowFlagComShader != UnityCharacter.FCS.DEFAULT) {
			//通常マテリアルに入れ替える
			this.nowFlagComShader = UnityCharacter.FCS.DEFAULT;
			foreach (Transform node in Utility.EnumerateTransform(this.node)) {	//小オブジェも含めて入れ替える
				Renderer[] renderers = node.GetComponents<Renderer>();
				if (renderers != null && 0 < renderers.Length) {
					UnityCharacter.ChangeFlagCombShader(node, renderers, UnityCharacter.FCS.DEFAULT,
					                                    message => DebugDefs.MapLog(message));
				}
			}
		}
				
		//ライトカラーの設定
		this.lightColorSetter.global_color = this.globalColor;
		// The setter only stores these values; they reach the renderers in its next LateUpdate.
		this.lightColorSetter.light_color = unityLightColor;
	}

} //UnityMapPieceBase
