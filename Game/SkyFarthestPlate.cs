/*
 * Builds a camera-facing quad in Awake. Each late update, and again just before rendering, it
 * stretches the quad to fill the camera's view halfway between the near and far clip planes. The
 * quad draws with the "Map/Sky/SkyFarthestPlate" shader. OnWillRenderObject pushes the zenith and
 * horizon colours and packs into _Factors how far each frustum corner ray points up or down.
 * camera_to_look_at must be assigned from outside: while it is null the plate does not move and
 * _Factors is zero.
 */
using UnityEngine;

public class SkyFarthestPlate : MonoBehaviour {
	
	public UnityEngine.Camera camera_to_look_at{get;set;}
	
	/// <summary>
	/// Defaults to cyan in Awake and is copied to the material on every render, so a change shows
	/// on the next drawn frame.
	/// </summary>
	public UnityEngine.Color zenith_color{get;set;}
	
	public UnityEngine.Color horizon_color{get;set;}
	
	
	
	private UnityEngine.Material target_material{get;set;}

	private LatestUpdateEngine.DelegateUpdater	late_updater{get;set;}
	
	private void Awake()
		
	{
		
		{
			
			zenith_color = UnityEngine.Color.cyan;
			
			horizon_color = UnityEngine.Color.magenta;
			
			
			
			{
				
				UnityEngine.GameObject gameObject = this.gameObject;
				
				
				
				// 板状のメッシュを作る
				{
					
					var mesh = new UnityEngine.Mesh();
					
					
					
					{
						
						// Unit quad spanning -1..1 in X and Y at z=0, so a local scale equals the
						// half-width and half-height of the placed plate.
						var	vertex_list = new UnityEngine.Vector3[]
							{
							new UnityEngine.Vector3(-1,-1,0),	// 0
							new UnityEngine.Vector3( 1,-1,0),	// 1
							new UnityEngine.Vector3(-1,1,0),	// 2
							new UnityEngine.Vector3( 1,1,0),	// 3
						};
						
						mesh.vertices = vertex_list;
						
						
						
						{
							
							// Both triangles wind so their face normal points along -Z, toward a
							// camera looking down +Z, which is the side shown once the plate takes
							// the camera's rotation.
							int[] index = new int[]
							{
								0,2,1,
								2,3,1,
							};
							mesh.triangles = index;
							
							
							
							{
								
								var normal_list = new UnityEngine.Vector3[vertex_list.Length];
								
								for(int i=0, i_max=normal_list.Length; i<i_max; i++)
								{
									
									normal_list[i] = UnityEngine.Vector3.back;
								}
								
								mesh.normals = normal_list;
								
								
								
								var uv_list = new UnityEngine.Vector2[vertex_list.Length];
								
								
								
								{
									
									// V runs opposite to Y: the bottom vertices 0 and 1 get v=1
									// and the top ones get v=0.
									uv_list[0] = new UnityEngine.Vector2(0, 1);
									
									uv_list[1] = new UnityEngine.Vector2(1, 1);
									
									uv_list[2] = new UnityEngine.Vector2(0, 0);
									
									uv_list[3] = new UnityEngine.Vector2(1, 0);
									
									
									
									mesh.uv = uv_list;
									
								}
								
							}
							
						}
						
					}
					
					mesh.RecalculateNormals();
					
					mesh.RecalculateBounds();
					
					mesh.Optimize();
					
					
					UnityEngine.MeshFilter meshfilter = gameObject.AddComponent<UnityEngine.MeshFilter>();
					
					meshfilter.mesh = mesh;
					
				}
				
				
				
				// レンダラーの生成
				UnityEngine.MeshRenderer renderer = gameObject.AddComponent<UnityEngine.MeshRenderer>();
				
				if(renderer)
				{
					
					UnityEngine.Shader shader = UnityEngine.Shader.Find("Map/Sky/SkyFarthestPlate");
					
					if(shader)
					{
						
						UnityEngine.Material material = new UnityEngine.Material(shader);
						
						if(material)
						{
							
							renderer.material = material;
							
						}
						
						// Stays null if the shader is not found; the colour and vector helpers
						// then do nothing on write and return clear or zero on read.
						target_material = material;
						
					}
					
				}
				
				
				// Registered at SKY priority, like SkyDome, so the plate is re-placed against the
				// camera's current pose; OnDestroy unregisters it.
				late_updater = new LatestUpdateEngine.DelegateUpdater();
				
				late_updater.m_update = ChangePosition;
				
				LatestUpdateEngine.AddUpdater(LatestUpdateEngine.PRIORITY.SKY, late_updater);
				
			}
		
		}
	
	}
	
	
	
	private void OnDestroy()
	{
		if (late_updater != null)
		{
			LatestUpdateEngine.RemoveUpdater(late_updater);
		}
	}
	private void ChangePosition()
	{
	
			
			if(camera_to_look_at)
			{
				
				// ワールド座標として求めたものを回転へ設定
				UnityEngine.Quaternion camera_rotation = camera_to_look_at.transform.rotation;
				
				// カメラから平面までの距離が絡む
				UnityEngine.Vector3 camera_direction = camera_rotation * UnityEngine.Vector3.forward;
				
				CalculateTransform(camera_rotation, camera_direction);
				
			}
		
	}
	
	
	private void ChangePosition(LatestUpdateEngine.DelegateUpdater updater)
	{
		ChangePosition();
	}


	/// <summary>
	/// Runs for each camera about to draw this object, refreshing transform and material
	/// independently of the late update.
	/// </summary>
	private void OnWillRenderObject(){
		// ここからすべて描画へ移動する
		shader_zenith_color = zenith_color;
		
		
		shader_horizon_color = horizon_color;
		
		
		
		UnityEngine.Vector4 factors = UnityEngine.Vector4.zero;
		
		
		
		if(camera_to_look_at)
		{
			
			// ワールド座標として求めたものを回転へ設定
			UnityEngine.Quaternion camera_rotation = camera_to_look_at.transform.rotation;
			
			// カメラから平面までの距離が絡む
			UnityEngine.Vector3 camera_direction = camera_rotation * UnityEngine.Vector3.forward;
			CalculateTransform(camera_rotation, camera_direction);
			
			{
				
				// 左のy軸を使用してのベースラインの取得
				UnityEngine.Quaternion half_fov_rotation = UnityEngine.Quaternion.AngleAxis(camera_to_look_at.fieldOfView/2.0f, UnityEngine.Vector3.left);
				
				
				
				// half_fov_rotation tilts forward upward by half the vertical field of view, so
				// the first ray starts on the frustum's top edge.
				UnityEngine.Vector3[] corner_ray_list = new UnityEngine.Vector3[4];
				
				
				
				{
					
					// 右上
					corner_ray_list[0] = half_fov_rotation * UnityEngine.Vector3.forward;
					
					// Setting x to y times aspect makes the ray's x/z and y/z ratios match the
					// frustum, giving the top-right corner; e.g. fov 60 and aspect 16/9 give
					// (0.889, 0.5, 0.866) before normalising.
					corner_ray_list[0].x = corner_ray_list[0].y * camera_to_look_at.aspect;
					
					corner_ray_list[0].Normalize();
					
					
					
					// The other corners mirror the top-right ray: index 1 flips x, index 2 flips x
					// and y, index 3 flips y.
					for(int i=1; i<corner_ray_list.Length; i++)
					{
						
						corner_ray_list[i] = corner_ray_list[0];
					}
					
					
					
					// 左上
					corner_ray_list[1].x = -corner_ray_list[1].x;
					
					// 左下
					corner_ray_list[2].x = -corner_ray_list[2].x;
					corner_ray_list[2].y = -corner_ray_list[2].y;
					
					// 右下
					corner_ray_list[3].y = -corner_ray_list[3].y;
					
				}
				
				float[] DotResult = new float[corner_ray_list.Length];
				
				
				
				{
					
					for(int i=0; i<corner_ray_list.Length; i++)
					{
						
						// 回転
						corner_ray_list[i] = camera_rotation * corner_ray_list[i];
						
						
						
						// Dot with world up is the sine of the ray's elevation, doubled so each
						// factor spans -2..2; for a level camera in the example above, the top
						// corners give about 0.75 and the bottom ones about -0.75.
						DotResult[i] = UnityEngine.Vector3.Dot(corner_ray_list[i], UnityEngine.Vector3.up);
						DotResult[i] *= 2;
					}
					
				}
				
				
				
				// Packed as top-left, top-right, bottom-left, bottom-right into x, y, z, w.
				factors.x = DotResult[1];
				
				factors.y = DotResult[0];
				
				factors.w = DotResult[3];
				
				factors.z = DotResult[2];
				
			}
			
		}
		
		
		
		shader_factors = factors;
	
	
	}
	
	private void SetColor(string property_name, UnityEngine.Color color)
	{
		
		if(target_material)
		{
			
			target_material.SetColor(property_name, color);
			
		}
		
	}
	
	private UnityEngine.Color GetColor(string property_name)
	{
		
		if(target_material)
		{
			
			return target_material.GetColor(property_name);
			
		}
		
		
		
		return UnityEngine.Color.clear;
		
	}
	
	private void SetVector(string property_name, UnityEngine.Vector4 vector)
	{
		
		if(target_material)
		{
			
			target_material.SetVector(property_name, vector);
			
		}
		
	}
	
	private UnityEngine.Vector4 GetVector(string property_name)
	{
		
		if(target_material)
		{
			
			return target_material.GetVector(property_name);
			
		}
		
		
		
		return UnityEngine.Vector4.zero;
		
	}
	
	/// <summary>
	/// Puts the plate halfway between near and far along the view direction; e.g. near 0.3 and far
	/// 1000 place it 499.85 units ahead. Callers must ensure camera_to_look_at is non-null.
	/// </summary>
	private void CalculateTransform(UnityEngine.Quaternion camera_rot, UnityEngine.Vector3 camera_dir)
	{
		
		// 平面のサイズ算出のため
		float slane_length = (camera_to_look_at.farClipPlane - camera_to_look_at.nearClipPlane)/2.0f;
		
		// ポジションにも影響するが、主に平面のスケール時に大きく影響
		float targeter = UnityEngine.Mathf.Tan( camera_to_look_at.fieldOfView / 2.0f*Mathf.Deg2Rad );
		
		
		transform.position = slane_length * camera_dir + camera_to_look_at.transform.position;
		
		transform.rotation = camera_rot;
		
		
		
		UnityEngine.Vector3 scale = UnityEngine.Vector3.one;
		
		// Half-height of the frustum at that distance, since the quad's extent is ±1; with fov 60,
		// tan 30° ≈ 0.577 gives about 288.6 for the example above.
		scale.y = slane_length * targeter;
		
		// Width follows the camera aspect so the stretched quad matches the view rectangle.
		scale.x = scale.y * camera_to_look_at.aspect;
		
		
		transform.localScale = scale;
		
		
		
		/*
		 * マテリアルのベースは固定になっているため、
		 * メッシュのスケール(高さと幅から算出した比率)により、
		 * 正しいアスペクトになる。
		 *
		 */
		
	}
	
	
	
	/// <summary>
	/// Readers of the material state; the private setters are fed only from OnWillRenderObject.
	/// </summary>
	public UnityEngine.Color shader_zenith_color
	{
		
		get
		{
			
			return GetColor("_ZenithColor");
			
		}
		
		private set
		{
			
			SetColor("_ZenithColor", value);
			
		}
		
	}
	
	public UnityEngine.Color shader_horizon_color
	{
		
		get
		{
			
			return GetColor("_HorizonColor");
			
		}
		
		private set
		{
			
			SetColor("_HorizonColor", value);
			
		}
		
	}
	
	public UnityEngine.Vector4 shader_factors
	{
		
		get
		{
			
			return GetVector("_Factors");
			
		}
		
		private set {
			
			SetVector("_Factors", value);
			
		}
		
	}
}
