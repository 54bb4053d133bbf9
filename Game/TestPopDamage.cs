/*
 * Drives a BattleDamagePop by mouse input. A left click calls DQDamageScoreSet six times with
 * value 987, once per HITSCORE kind, on two columns and three rows of normalized positions. A
 * right click calls DQHitPointScoreDraw with 876 and 289 at textPos. A middle click calls
 * ResetDamageScore.
 */
using UnityEngine;

public class TestPopDamage : MonoBehaviour
{
	public BattleDamagePop dmgPopManager;
	public Vector2 textPos = new Vector2 (0.5f, 0.8f);
	public int DispPopType = 1;

	void Awake ()
	{
		// Requests 30 frames per second.
		Application.targetFrameRate = 30;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With no manager assigned, every click is ignored.
		if (dmgPopManager == null)
		{
			return;
		}
		if (Input.GetMouseButtonDown (0))
		{
			dmgPopManager.DQDamageScoreSet (new Vector3 (0.2f, 0.2f, 0.0f), 0, 987, HITSCORE.DMG);
			dmgPopManager.DQDamageScoreSet (new Vector3 (0.7f, 0.2f, 0.0f), 0, 987, HITSCORE.HEAL);

			dmgPopManager.DQDamageScoreSet (new Vector3 (0.2f, 0.5f, 0.0f), 0, 987, HITSCORE.TENSION);
			dmgPopManager.DQDamageScoreSet (new Vector3 (0.7f, 0.5f, 0.0f), 0, 987, HITSCORE.MPDMG);

			dmgPopManager.DQDamageScoreSet (new Vector3 (0.2f, 0.8f, 0.0f), 0, 987, HITSCORE.MPHEAL);
			dmgPopManager.DQDamageScoreSet (new Vector3 (0.7f, 0.8f, 0.0f), 0, 987, HITSCORE.COUNTER);
		}
		
		if (Input.GetMouseButtonDown (1))
		{
			dmgPopManager.DQHitPointScoreDraw (new Vector3 (textPos.x, textPos.y, 0.0f), 0, 876, 289, DMGDISP.HP);

		}
		
		if (Input.GetMouseButtonDown (2))
		{
			dmgPopManager.ResetDamageScore ();
		}
	}
}
