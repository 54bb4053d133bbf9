/*
 * Animates the roulette ball as a per-frame state machine that only advances while Action is true.
 * The ball circles the outer rim for 2.5 to 3.5 real seconds, spirals inward under a capped pull,
 * and bounces a random number of times near the inner ring. It then asks the table's wheel for the
 * nearest pocket, slides into it and rests there. After half a second it ends on a click or at
 * four seconds, hides itself and hands the pocket's number to RouletteTable. Positions are
 * computed in wheel units and scaled by 40 for the transform.
 */
using UnityEngine;

public class RouletteBall : MonoBehaviour
{
	private enum ROULETTE_BALL
	{
		INIT = 0,
		ROT,
		STOP,
		BOUND,
		IN,
		MOVE,
		ROT_END,
		END
	}
	
	private const float SHEATA = 0.09817477f;
	
	private const float OUT_HEIGHT = 1.52f;
	private const float OUT_RADIUS = 4.55f;
	private const float IN_RADIUS = 2.7f;
	
	private const float BALL_POSITION_SCALE = 40.0f;
	
	private ROULETTE_BALL ball_step;
	
	/// <summary>
	/// ball[1] is the angle around the wheel and ball[2] is the step subtracted from it each frame.
	/// ball[3] is how far the ball has moved inward from the rim toward the center.
	/// </summary>
	private float[] ball = new float[4];
	
	private float gravity = 0.0f;
	private float bound = 0.0f;
	
	private Vector3 pos;
	private Vector3 dir;
	
	private int number;
	private float time;
	private float rand_time;
	
	private int updown;
	private int morebound = 0;
	
	
	private bool _action = false;

	/// <summary>
	/// Only a change takes effect. Switching to true reactivates the object and restarts from INIT;
	/// switching to false just stops Update from advancing.
	/// </summary>
	public bool Action
	{
		get { return _action; }
		set
		{
			//値が変わる時だけ反映させる
			if( _action != value )
			{
				_action = value;
				if( _action == true )
				{
					Reset();
				}
			}
		}
	}

	private void Reset()
	{
		gameObject.SetActive(true);
		ball_step = ROULETTE_BALL.INIT;
	}

	// Update is called once per frame
	void Update ()
	{
		//アクションフラグが落ちていたら何もしない

		if( Action == false )
		{
			return;
		}

	    //ここにボールの動きを直接書いてある

		switch( ball_step )
		{
			case ROULETTE_BALL.INIT:
				this.transform.position = Vector3.zero;
				
				pos = new Vector3(0.0f, 0.0f, 0.0f);
				dir = new Vector3(0.0f, 0.0f, 0.0f);
				
				ball[0] = 0.0f;
				ball[1] = 0.0f;
				ball[2] = SHEATA;
				ball[3] = 0.0f;
				
				ball_step = ROULETTE_BALL.ROT;
				
				number = 0;
				// Timing uses real time since startup, so these phases are not affected by
				// Time.timeScale.
				time = Time.realtimeSinceStartup;
				rand_time = Random.Range(0.0f, 1.0f);
	
				updown = 0;
				
				RouletteSeCall.Play( RouletteSeCall.RouletteSeId.ROU_ROLL );
				break;
				
			case ROULETTE_BALL.ROT:
				ball[0] = mg_calc.mgAngleLimit(ball[0] + SHEATA);
				ball[0] = mg_calc.mgAngleLimit(ball[0] - SHEATA);
				ball[1] = mg_calc.mgAngleLimit(ball[1] - ball[2]);
				
				pos[0] = 0.0f - OUT_RADIUS * Mathf.Sin(ball[1]);
				pos[1] = OUT_HEIGHT;
				pos[2] = OUT_RADIUS * Mathf.Cos(ball[1]);
				transform.position = pos * BALL_POSITION_SCALE;
				
				
				// rand_time lies in [0,1], so the rim phase lasts between 2.5 and 3.5 seconds.
				if(Time.realtimeSinceStartup > time + 2.5f + rand_time)
				{
					ball_step = ROULETTE_BALL.STOP;
					gravity = 0.0f;
				}
				break ;
				
			case ROULETTE_BALL.STOP:
				Vector3 center = new Vector3(0.0f, OUT_HEIGHT, 0.0f);
				Vector3 cpos = new Vector3(pos[0], pos[1], pos[2]);
				// Measured from the previous frame's position; at the rim this is 4.55 - 2.7 =
				// 1.85.
				float len = Vector3.Distance(cpos, center) - IN_RADIUS;
				
				ball[0] = ball[0] - SHEATA;
				ball[0] = mg_calc.mgAngleLimit(ball[0]);
				ball[1] = mg_calc.mgAngleLimit(ball[1] - ball[2]);
				
				ball[2] = ball[2] - 4.0906154e-05f;
				
				// The pull grows by 0.01 per frame up to a cap of 0.04, so ball[3] reaches 0.01,
				// 0.03, 0.06, 0.10 and then rises by 0.04 per frame.
				gravity += 0.01f;
				if(gravity > 0.04f)
					gravity = 0.04f;
				ball[3] += gravity;
				
				pos[0] = 0.0f - OUT_RADIUS * Mathf.Sin(ball[1]);
				// Height falls linearly with distance: 1.52 at the rim (1.85 / 1.85) and 0 at the
				// inner radius.
				pos[1] = OUT_HEIGHT * len / (OUT_RADIUS - IN_RADIUS);
				pos[2] = OUT_RADIUS * Mathf.Cos(ball[1]);
				
				dir = center - cpos;
				dir.Normalize();
				dir *= ball[3];
				pos = pos + dir;
				
				transform.position = pos * BALL_POSITION_SCALE;
				
				len = Vector3.Distance(pos, center);
				if(len < IN_RADIUS) {
					
					ball_step = ROULETTE_BALL.BOUND;
					// bound is a sideways angle step from -0.05 to 0.049, the first lift is 0.1 to
					// 0.298, and 2 to 4 further bounces follow.
					bound = (Random.Range(0, 100) - 50) / 1000.0f;
					gravity = 0.1f + Random.Range(0, 100) / 500.0f;
					morebound = 2 + Random.Range(0, 3);
				}
				break;
				
			case ROULETTE_BALL.BOUND:
				Vector3 center2 = new Vector3(0.0f, OUT_HEIGHT, 0.0f);
				Vector3 cpos2 = new Vector3(pos[0], pos[1], pos[2]);
				float len2 = Vector3.Distance(cpos2, center2) - IN_RADIUS;
				
				ball[0] = ball[0] - SHEATA * bound * 50.0f;
				ball[0] = mg_calc.mgAngleLimit(ball[0]);
				ball[1] = mg_calc.mgAngleLimit(ball[1] - bound);
				
				ball[2] = ball[2] - 4.0906154e-05f;
				
				// While rising, the lift shrinks by 0.02 each frame and pulls ball[3] back outward
				// until either reaches 0. The ball then falls with the pull growing to a cap of
				// 0.2.
				if(updown == 0) {
					gravity -= 0.02f;
					if(gravity <= 0.0f || ball[3] <= 0.0f)	{
						updown = 1;
						gravity = 0.0f;
					}
					else {
						ball[3] -= gravity;
					}
				}
				else {
					gravity += 0.02f;
					if(gravity > 0.2f)
						gravity = 0.2f;
					ball[3] += gravity;
				}
				
				pos[0] = 0.0f - OUT_RADIUS * Mathf.Sin(ball[1]);
				pos[1] = OUT_HEIGHT * len2 / (OUT_RADIUS - IN_RADIUS);
				pos[2] = OUT_RADIUS * Mathf.Cos(ball[1]);
				
				dir = center2 - cpos2;
				dir.Normalize();
				dir *= ball[3];
				pos = pos + dir;
				
				transform.position = pos * BALL_POSITION_SCALE;
				len2 = Vector3.Distance(pos, center2);
				
				// Each return inside the inner radius starts a new, smaller bounce and plays the
				// bounce sound. After the last bounce, the ball counts as in once it is within 2.5
				// of the center.
				if(morebound > 0)  {
					if(len2 < IN_RADIUS) {
						ball_step = ROULETTE_BALL.BOUND;
						bound = (Random.Range(0, 100) - 50) / 1000.0f;
						gravity = 0.1f + Random.Range(0, 100) / 1000.0f;
						updown = 0;
						morebound--;
					
						RouletteSeCall.Play( RouletteSeCall.RouletteSeId.ROU_BALL_BOUND );
					}
				}
				else if(len2 <= 2.5f) {
					ball_step = ROULETTE_BALL.IN;
				}
				break;
				
			case ROULETTE_BALL.IN:
				// The wheel picks the pocket nearest the point where the ball settled.
				number = RouletteTable.Instance._wheel.searchBallNearIndex(pos);
				ball_step = ROULETTE_BALL.MOVE;

				RouletteSeCall.Play( RouletteSeCall.RouletteSeId.ROU_BALL_IN );
				RouletteSeCall.FadeOut( RouletteSeCall.RouletteSeId.ROU_ROLL, 0.6f );
				break;
				
			case ROULETTE_BALL.MOVE:
				Vector3 numberPos = new Vector3(0, 0, 0);
				RouletteTable.Instance._wheel.getNumberPos(number, ref numberPos);
				
				dir = numberPos - pos;
				dir.Normalize();
				// Moves 0.18 per frame toward the pocket, then snaps onto it once within one step
				// so it cannot overshoot.
				dir *= 0.18f;
				pos = pos + dir;
				
				ball[0] = ball[0] - SHEATA * 10.0f;
				ball[0] = mg_calc.mgAngleLimit(ball[0]);
				
				transform.position = pos * BALL_POSITION_SCALE;
				
				float dist = Vector3.Distance(pos, numberPos);
				if(dist <= 0.18f) {
					transform.position = numberPos * BALL_POSITION_SCALE;
					ball_step = ROULETTE_BALL.ROT_END;
					time = Time.realtimeSinceStartup;
				}
			
				break ;
				
			case ROULETTE_BALL.ROT_END:
				// Reads the pocket position again every frame so the ball stays on it.
				RouletteTable.Instance._wheel.getNumberPos(number, ref pos);
				transform.position = pos * BALL_POSITION_SCALE;
				// Holds for 0.5 s, then ends on a left click or after 4 s.
				if(Time.realtimeSinceStartup > time + 0.5f) {
					bool flag = false;
					if(Time.realtimeSinceStartup > time + 4.0f)
						flag = true;
				
					if(Input.GetMouseButtonDown(0))
						flag = true;
			
					if(flag) {
						gameObject.SetActive(false);
						RouletteTable.Instance.FinishWheel();
						RouletteTable.Instance.SetState(RouletteTable.State.SHOWINGNUMBER);
						// The pocket index is converted to the wheel's number through
						// RouletteWheel before it is stored as the winning number.
						RouletteTable.Instance.winning_number = RouletteWheel.Instance.GetRouletteNumber( number );
					}
				}
				break;
		}
	}
}
