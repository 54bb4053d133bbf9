/*
 * Simulates a triangle made of three CBoundPoint masses. Each Step takes one of two paths. In the
 * first, the points move on their own and their edges are pulled back toward the m_dist rest
 * lengths. In the second, used when m_simply is false, the points are sub-stepped and the shape is
 * rebuilt around the centroid from radii and angles cached in HighLevel. The body's position, old
 * position and velocity are averages over the points, and the body setters shift every point by
 * the same amount. Call SetTriVertex first, then SetVertexDist or set m_simply to false, before
 * stepping.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class CBoundTriangle {
	private const int VERTEX_NUM = 3;
	private CBoundPoint[] m_point = null;
	private float m_k = 0f;
	/// <summary>
	/// Hit state. 0 means no contact, 1 means contact was found this Step, and 2 means contact was
	/// found on an earlier Step.
	/// </summary>
	private int   m_hit;
	private Vector3 m_normal;
	/// <summary>
	/// Rest-shape vertices in local space, filled by SetTriVertex.
	/// </summary>
	private Vector3[] m_vert = new Vector3[VERTEX_NUM];
	/// <summary>
	/// Rest lengths of edges 0-1, 1-2 and 2-0, filled by SetVertexDist.
	/// </summary>
	private float[] m_dist = new float[VERTEX_NUM];
	private float m_height;

	private bool m_collision_enabled_entity;

	/// <summary>
	/// Null selects the simple Step path. It is non-null only after m_simply is set to false.
	/// </summary>
	private HighLevel m_high_level = null;

	private float m_jacksup_entity;

	public CBoundTriangle() {
		Init();
	}

	/// <summary>
	/// Reads and writes the body position as the centroid of the three points.
	/// </summary>
	private Vector3 m_pos {
		get {
			return GetPosition();
		}
		set {
			SetPosition( value );
		}
	}

	private Vector3 m_oldpos {
		get {
			return GetPositionOld();
		}
		set {
			SetPositionOld( value );
		}
	}

	public bool m_collision_enabled {
		get {
			return m_collision_enabled_entity;
		}
		set {
			// The value is pushed to every point so that each point's own collision tests follow
			// the body's setting.
			m_collision_enabled_entity = value;
			if( m_point != null ) {
				foreach(CBoundPoint point in m_point) {
					point.m_collision_enabled = value;
				}
			}
		}
	}
	
	public bool m_simply {
		get {
			return m_high_level == null;
		}
		set {
			// Setting the value to false precomputes the rest shape from m_vert, so SetTriVertex
			// must come first. Each rebuild starts with a new HighLevel, which drops any stored
			// old_position_of_real.
			if( value == true || m_point == null ) {
				m_high_level = null;
			} else {
				m_high_level = new HighLevel();
				m_high_level.distance_from_center = new float[m_point.Length];
				m_high_level.angles = new float[m_point.Length];

				Vector3 center = Vector3.zero;
				foreach( Vector3 x in m_vert ) {
					center += x;
				}
				center *= (1.0f / m_vert.Length);

				for( int i = 0; i < m_vert.Length; ++i ) {
					int j = (i + 1) % m_vert.Length;
					Vector3 from_center = m_vert[i] - center;
					Vector3 next_from_center = m_vert[j] - center;
					m_high_level.distance_from_center[i] = from_center.magnitude;
					// Gives the unsigned angle in degrees between vertex i and vertex i+1 as seen
					// from the centroid. For an equilateral triangle each entry is 120.
					m_high_level.angles[i] = Mathf.Atan2( Vector3.Cross( from_center, next_from_center ).magnitude, Vector3.Dot( from_center, next_from_center ) ) * Mathf.Rad2Deg;
				}
			}

			foreach(CBoundPoint point in m_point) {
				point.m_collision_simply = value;
			}
		}
	}

	public float m_jacksup {
		get {
			return m_jacksup_entity;
		}
		set {
			if( m_point != null ) {
				// The value is stored only when points exist. Otherwise the old value is kept.
				m_jacksup_entity = value;
				foreach(CBoundPoint point in m_point) {
					point.m_jacksup = value;
				}
			}
		}
	}

	public enum SPEED_LIMIT_MODE {
		INDIVIDUAL, // 個々の頂点を制限
		SYNTHESIS, // 頂点の合成体を制限
	}

	private SPEED_LIMIT_MODE m_speed_limit_mode_entity = SPEED_LIMIT_MODE.INDIVIDUAL;

	public SPEED_LIMIT_MODE m_speed_limit_mode {
		get {
			return m_speed_limit_mode_entity;
		}
		set {
			switch( value ) {
			case SPEED_LIMIT_MODE.INDIVIDUAL:
				m_speed_limit_mode_entity = value;
				foreach(CBoundPoint point in m_point) {
					// INDIVIDUAL turns per-point limits on and SYNTHESIS turns them off. In
					// SYNTHESIS mode, Step caps the averaged velocity instead.
					point.m_speed_limits = value == SPEED_LIMIT_MODE.INDIVIDUAL;
				}
				break;
			case SPEED_LIMIT_MODE.SYNTHESIS:
				m_speed_limit_mode_entity = value;
				foreach(CBoundPoint point in m_point) {
					point.m_speed_limits = value == SPEED_LIMIT_MODE.INDIVIDUAL;
				}
				break;
			default:
				Debug.AssertMsg( false, value.ToString() + " is out of range" );
				break;
			}
		}
	}

	public void Init() {
		if( m_point == null ) {
			// The point table is allocated once, and later Init calls reuse and re-initialise the
			// same points.
			m_point = mg_memory.NEW_TABLE<CBoundPoint>(null, VERTEX_NUM);
		}

		// Stiffness passed to dq_taru.BindPosition in the simple path.
		m_k = 0.1f;
		m_hit = 0;
		m_height = 1.0f;
		m_normal = Vector3.up;
		for (int i = 0; i < VERTEX_NUM; i++) {
			m_point[ i ].Init();
			m_vert[ i ] = Vector3.zero;
			m_dist[ i ] = 0f;
		}
		m_collision_enabled = true;
		m_speed_limit_mode = SPEED_LIMIT_MODE.INDIVIDUAL;
	}

	/// <summary>
	/// Resets only the points and the hit state. Vertices, rest lengths, height and HighLevel are
	/// kept.
	/// </summary>
	public void Init2() {
		{
			foreach(CBoundPoint point in m_point) {
				point.Init();
			}
		}
		m_hit = 0;
		m_collision_enabled = true;
	}

	public void Step() {
		if( m_simply ) {
			for (int i = 0 ; i < VERTEX_NUM ; i++){
				m_point[i].Step( m_height  );
			}
			{
				int loop;
				Vector3[] tmp = new Vector3[3];
				for (int i = 0 ; i < VERTEX_NUM ; i++){
					// Positions after the free move and before edge binding. They are used further
					// down to turn the binding correction into velocity.
					tmp[i] = m_point[i].GetPosition();
				}
				if( m_collision_enabled ) {
					// Once set, m_hit stays nonzero while collision is enabled, so binding keeps
					// running on every later Step.
					if (m_hit == 1) {
						m_hit = 2;
					}
					if (m_hit == 0) {
						// Each CheckBound call writes m_normal through its out parameter even when
						// it returns false. The normal therefore comes from the last point that
						// was tested.
						if( m_point[0].CheckBound( out m_normal ) ) {
							m_hit = 1;
						} else if( m_point[1].CheckBound( out m_normal ) ) {
							m_hit = 1;
						} else if( m_point[2].CheckBound( out m_normal ) ) {
							m_hit = 1;
						}
					}
					if (m_hit != 0) {
						for (loop = 0; loop < 1; loop++) {
							for (int i = 0 ; i < VERTEX_NUM ; i++){
								int j = i;
								int k = i+1;
								k = k%3;
								Vector3 point1 = m_point[j].GetPosition();
								Vector3 point2 = m_point[k].GetPosition();
								// Moves both ends of edge i toward length m_dist[i] with strength
								// m_k. If SetVertexDist was never called, the rest length is zero.
								dq_taru.BindPosition( ref point1, ref point2 , (m_dist[i]), m_k);
								m_point[j].SetPosition(point1);
								m_point[k].SetPosition(point2);

							}
						}
						for (int i = 0; i < VERTEX_NUM ; i++){
							Vector3 pos,tmp_vec,save_pos,tmp_normal;
							float tmp_height = m_height;
							pos = m_point[i].GetPosition();
							Vector3 old = m_point[i].GetPositionOld();
							// Sweeps from the jack-up-adjusted old position to the current one. On
							// a hit, the point is placed along the normal at height plus 0.1 from
							// the contact.
							if( dq_taru.CheckCollision3( old + m_point[i].JacksupVector(pos, old), pos, out save_pos, out tmp_normal , (float)tmp_height) == true ) {
								mg_calc.mgVu0Normalize(  out tmp_normal , tmp_normal );
								Vector3 tmp_height_vector ;
								mg_calc.mgVu0ScaleVector( out tmp_height_vector , tmp_normal , tmp_height + 0.1f );
								mg_calc.mgVu0AddVector( out save_pos, save_pos,	tmp_height_vector );
								m_point[i].SetPosition( save_pos );
							}
							// pos was read before the collision push, so only half of the binding
							// correction (pos minus tmp[i]) becomes velocity.
							mg_calc.mgVu0SubVector( out tmp_vec, pos, tmp[i] );
							mg_calc.mgVu0ScaleVector( out tmp_vec , tmp_vec , 0.5f );
							m_point[i].AddVelocity( tmp_vec );
						}
					}
				} else {
					m_hit = 0;
				}
			}
		} else {
			float relative_speed = 1f/GameDeltaFrame.MOTSPEED_ADJUSTRATE();

			m_hit = 0;

			// 歩調を合わせるために現在位置を保存
			Vector3[] before_update_position = new Vector3[m_point.Length];
			bool[] boud_flag = new bool[m_point.Length];
			for( int i = 0; i < m_point.Length; ++i ) {
				before_update_position[i] = m_point[i].GetPosition();
				// Restores the internal old positions saved at the end of the previous Step so
				// that sub-stepping continues from its own history.
				if( m_high_level.old_position_of_real != null ) {
					m_point[i].SetPositionOld( m_high_level.old_position_of_real[i] );
				}
				boud_flag[i] = false;
			}

			const int kDIVISION = 4;
			float increment_ratio = 1f / kDIVISION;
			// Collision runs kDIVISION+1 times and movement runs kDIVISION times, so a final
			// collision pass follows the last move before the break.
			for( int j = 0; ; ++j ) {
				// 衝突判定
				if( m_collision_enabled ) {
					for( int i = 0; i < m_point.Length; ++i ) {
						Vector3 normal, velocity;
						if( m_point[i].Collide( m_height, out normal, out velocity ) ) {
							m_point[i].Bounce( normal, velocity, m_height, increment_ratio, 0.62f ); // 減衰率は適当
							m_hit = 1;
							boud_flag[i] = true;
						}
					}
				}

				if( j >= kDIVISION ) {
					break;
				}

				foreach(CBoundPoint point in m_point) {
					point.StepMove( m_height, increment_ratio );
				}

				Vector3[] temp = new Vector3[m_point.Length];
				for( int i = 0; i < temp.Length; ++i ) {
					temp[i] = m_point[i].GetPosition();
				}

				Vector3 center_of_gravity = Vector3.zero;
				foreach(CBoundPoint point in m_point) {
					center_of_gravity += point.GetPosition();
				}
				center_of_gravity *= (1f / m_point.Length);

				Vector3[] recalc_point = new Vector3[m_point.Length];
				for( int i = 0; i < recalc_point.Length; ++i ) {
					recalc_point[i] = Vector3.zero;
				}

				// 1.node-next の関係を持たせて三点を指定する
				int[,] recalc_route = new int[,] {
					{ 1, 0, 0 },
					{ 2, 0, 2 },
				};

				// 補正ベクトルを作成
				for( int recalc_index = 0; recalc_index < m_point.Length; ++recalc_index ) {
					// With three points, row 0 gives center=r+1, node=r, next=r, and row 1 gives
					// center=r+2, node=r, next=r+2. Point r therefore predicts where both of its
					// neighbours should be. It does this by rotating its own offset by the cached
					// angle and scaling it to the neighbour's cached radius.
					for( int route_index = 0; route_index < recalc_route.GetLength( 0 ); ++route_index ) {
						int center = (recalc_route[route_index,0] + recalc_index) % m_point.Length;
						int node = (recalc_route[route_index,1] + recalc_index) % m_point.Length;
						int next = (recalc_route[route_index,2] + recalc_index) % m_point.Length;
						Vector3 from_node = m_point[center].GetPosition() - center_of_gravity;
						Vector3 from_next = m_point[node].GetPosition() - center_of_gravity;
						Vector3 rotate_axis = Vector3.Cross( from_next, from_node );
						// Collinear offsets give no rotation axis, so up is used to keep Normalize
						// from failing.
						if( rotate_axis == Vector3.zero ) {
							rotate_axis = Vector3.up;
						}
						rotate_axis.Normalize();

						Vector3 target_offset = (Quaternion.AngleAxis( m_high_level.angles[next], rotate_axis ) * from_next).normalized * m_high_level.distance_from_center[center];
						recalc_point[center] += target_offset;
					}
					Vector3 own_offset = (m_point[recalc_index].GetPosition() - center_of_gravity).normalized * m_high_level.distance_from_center[recalc_index];
					recalc_point[recalc_index] += own_offset;
				}

				for( int i = 0; i < m_point.Length; ++i ) {
					// Every point collects three estimates: its own rescaled offset and one from
					// each neighbour. Dividing by the point count averages them around the current
					// centroid.
					m_point[i].SetPosition( recalc_point[i] * (1f / m_point.Length) + center_of_gravity );
				}

				// 移動情報を力に変換
				for( int i = 0; i < m_point.Length; ++i ) {
					// Scaling by 1/MOTSPEED_ADJUSTRATE turns a displacement per sub-step into
					// velocity.
					m_point[i].AddVelocity( (m_point[i].GetPosition() - temp[i]) * relative_speed );
				}
			}

			if( m_high_level.old_position_of_real == null ) {
				m_high_level.old_position_of_real = new Vector3[m_point.Length];
			}
			// The sub-step old position is kept for the next Step, and the position from before
			// this Step becomes the old position seen outside.
			for( int i = 0; i < m_point.Length; ++i ) {
				m_high_level.old_position_of_real[i] = m_point[i].GetPositionOld();
				m_point[i].SetPositionOld( before_update_position[i] );
				m_point[i].SetBoundFlag( boud_flag[i] );
			}
		}

		if( m_speed_limit_mode == SPEED_LIMIT_MODE.SYNTHESIS ) {
			Vector3 speed = GetVelocity();
			float squared_speed = speed.sqrMagnitude;
			// 46.24 is 6.8 squared. The added delta makes the averaged speed exactly 6.8 in the
			// same direction, so a velocity of (10,0,0) adds (-3.2,0,0) to each point.
			if( squared_speed > 46.24f ) {
				speed = speed * (6.8f / Mathf.Sqrt( squared_speed )) - speed;
				
				foreach(CBoundPoint p in GetPoint()) {
					p.AddVelocity( speed );
				}
			}
		}
	}

	public void AddPosition(Vector3 velocity) {
		foreach(CBoundPoint point in m_point) {
			point.AddPosition( velocity );
		}
	}

	public void AddPositionOld(Vector3 velocity) {
		foreach(CBoundPoint point in m_point) {
			point.AddPositionOld( velocity );
		}
	}

	public void AddVelocity(Vector3 acceleration) {
		foreach(CBoundPoint point in m_point) {
			point.AddVelocity( acceleration );
		}
	}

	/// <summary>
	/// Moves the whole triangle by the centroid difference, so its shape and relative velocities
	/// are unchanged.
	/// </summary>
	public void SetPosition(Vector3 position) {
		AddPosition( position - GetPosition() );
	}

	public void SetPositionOld(Vector3 position) {
		AddPositionOld( position - GetPositionOld() );
	}

	public void SetVelocity(Vector3 velocity) {
		AddVelocity( velocity - GetVelocity() );
	}

	public Vector3 GetPosition() {
		Vector3 position = Vector3.zero;
		foreach( CBoundPoint point in m_point ) {
			position += point.GetPosition();
		}
		return position * (1f / m_point.Length);
	}

	public Vector3 GetPositionOld() {
		Vector3 position_old = Vector3.zero;
		foreach( CBoundPoint point in m_point ) {
			position_old += point.GetPositionOld();
		}
		return position_old * (1f / m_point.Length);
	}

	public Vector3 GetVelocity() {
		Vector3 velocity = Vector3.zero;
		foreach( CBoundPoint point in m_point ) {
			velocity += point.GetVelocity();
		}
		return velocity * (1f / m_point.Length);
	}

	public CBoundPoint[] GetPoint() {
		return m_point;
	}

	public int GetHitState() {
		return m_hit;
	}
	public void SetHitState(int s) {
		m_hit = s;
	}

	/// <summary>
	/// Places each point at the world position of its vertex plus off. The previous position
	/// becomes the old position.
	/// </summary>
	public void SetPositionAndTriangle(CMapParts obj, Vector3 off) {
		{
			Vector3 tmp ;
			for (int i = 0 ; i < 3 ; i++){
				tmp = m_vert[i] + off;
				tmp = obj.GetWorldPosition(tmp);
				m_point[i].SetPositionOld( m_point[i].GetPosition() );
				m_point[i].SetPosition( tmp );
			}
		}
	}

	public void MovePositionAndRotationAndTriangle(Transform frm, Vector3 center_offset_for_unity ) {
		Vector3 position = frm.position;
		Quaternion rotation = frm.rotation;

		for (int i = 0; i < m_vert.Length; ++i) {
			m_point[i].SetPositionOld( m_point[i].GetPosition() );
			m_point[i].SetPosition( Conversion.ToDQ8Pos( position + rotation * (center_offset_for_unity + Conversion.DQ8ToUnityPos( m_vert[i] )) ) );
			// The velocity is the frame displacement divided by MOTSPEED_ADJUSTRATE, so the driven
			// points carry momentum when control passes back to Step.
			m_point[i].SetVelocity( (m_point[i].GetPosition() - m_point[i].GetPositionOld()) / GameDeltaFrame.MOTSPEED_ADJUSTRATE() );
		}
	}

	/// <summary>
	/// Does the reverse of MovePositionAndRotationAndTriangle. Forward is the direction from the
	/// centroid to point 0, up is the face normal cross(p0-p2, p1-p2), and the rotated offset is
	/// removed from the centroid.
	/// </summary>
	public void TransformSetting(Transform transform, Vector3 center_offset_for_unity){
		Vector3[] triangle = new Vector3[]{
			m_pos,
			m_point[0].GetPosition(),
			m_point[1].GetPosition(),
			m_point[2].GetPosition()
		};
		Vector3 axis1 = triangle[1] - triangle[0];
		Vector3 axis2 = Vector3.Cross( triangle[1] - triangle[3], triangle[2] - triangle[3] );
		
		Quaternion rotation = Quaternion.LookRotation( Conversion.DQ8ToUnityPos( axis1 ), Conversion.DQ8ToUnityPos( axis2 ) );
		transform.position = Conversion.DQ8ToUnityPos( triangle[0] ) - rotation * center_offset_for_unity;
		transform.rotation = rotation;
	}

	public bool CheckBound() {
		foreach(CBoundPoint point in m_point) {
			if( point.CheckBound() ) {
				return true;
			}
		}
		return false;
	}
	public void SetTriVertex(Vector3[] tri) {
		m_vert[0] = tri[0];
		m_vert[1] = tri[1];
		m_vert[2] = tri[2];
	}
	public void SetVertexDist() {
		m_dist[0] = (m_vert[1] - m_vert[0]).magnitude;
		m_dist[1] = (m_vert[2] - m_vert[1]).magnitude;
		m_dist[2] = (m_vert[0] - m_vert[2]).magnitude;
	}
	public Vector3 GetNormal() {
		return m_normal;
	}
	public void SetHeight(float h) {
		m_height = h;
	}
	public float GetHeight() {
		return m_height;
	}

	public float GetDist() {
		// Returns the perimeter divided by 6, which is half the mean edge length. Edges of 3, 4
		// and 5 give 2.
		return ( m_dist[0] + m_dist[1] + m_dist[2] ) / 6;
	}

	/// <summary>
	/// Holds the rest radii and angles used by the non-simple Step, plus the sub-step old positions
	/// carried between Steps.
	/// </summary>
	private class HighLevel {
		public float[] distance_from_center;
		public float[] angles;
		public Vector3[] old_position_of_real;
	}
}
