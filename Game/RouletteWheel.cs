using UnityEngine;

/// <summary>
/// The roulette wheel: its pockets (in wheel units, the ball's physics space) and the number each
/// pocket shows.
/// </summary>
public class RouletteWheel : MonoBehaviour
{
	private static RouletteWheel instance;

	// ポケットの位置 (盤の単位)
	public Transform[] pockets = new Transform[0];
	// ポケットごとの番号
	public int[] rouletteNumbers = new int[0];

	public static RouletteWheel Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// ボールに一番近いポケット
	public int searchBallNearIndex(Vector3 pos)
	{
		int nearest = 0;
		float nearestDist = float.MaxValue;
		for (int i = 0; i < pockets.Length; i++)
		{
			float dist = (pockets[i].localPosition - pos).sqrMagnitude;
			if (dist < nearestDist)
			{
				nearestDist = dist;
				nearest = i;
			}
		}
		return nearest;
	}

	public void getNumberPos(int index, ref Vector3 pos)
	{
		if (0 <= index && index < pockets.Length)
		{
			pos = pockets[index].localPosition;
		}
	}

	public int GetRouletteNumber(int index)
	{
		return rouletteNumbers[index];
	}
}
