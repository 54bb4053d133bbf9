using UnityEngine;

/// <summary>
/// SALTテスト生成
/// 外部公開は絶対しないこと
/// </summary>
public class SALTMake : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
		{
			byte[] buffer = new byte[1];
			for ( int idx=0; idx < 20; idx++ )
			{
				rng.GetBytes(buffer);
				// Each value is a single byte, so it lies in 0 to 255.
				int		salt = buffer[0];
				Debug.Log("SALT[" + idx + "] : " + salt);
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
