/*
 * At start, sets textures on the listed materials to either their Gareki or normal version, chosen
 * by map flag 20 in the save data, then destroys its own game object. Each Changer pairs a
 * material with per-property texture choices, and null entries are logged and skipped.
 */
using UnityEngine;

public class x05mapKairouGareki : MonoBehaviour
{
	[System.Serializable]
	public class ChangerParameter
	{
		public string	propertyName;
		public Texture	textureNormal;
		public Texture	textureGareki;
	}

	[System.Serializable]
	public class Changer
	{
		public Material				target;
		public ChangerParameter[]	parameters;
	}

	public Changer[] changeList;
	
	void Start()
	{
		if (changeList == null)
		{
			Debug.LogError("changeList is null", this);
			return;
		}

		if (dq_main.SaveData == null)
		{
			Debug.LogError("dq_main.SaveData is null", this);
			return;
		}

		// The flag is read once, so every material gets the same choice.
		bool isGareki = dq_main.SaveData.GetMapFlagOnOff(20);

		foreach (Changer changer in changeList)
		{
			if (changer == null)
			{
				Debug.LogError("changer is null", this);
				continue;
			}
			if (!changer.target)
			{
				// Casting to object skips Unity's overloaded null test, telling a destroyed
				// reference apart from a real null.
				Debug.LogError("changer.target is " + ((object)changer.target != null ? "missing" : "null"), this);
				continue;
			}
			if (changer.parameters == null)
			{
				Debug.LogError("changer.parameters is null", this);
				continue;
			}
			foreach (ChangerParameter parameter in changer.parameters)
			{
				if (parameter == null)
				{
					Debug.LogError("parameter is null", this);
					continue;
				}
				if (isGareki)
				{
					if (!parameter.textureGareki)
					{
						Debug.LogError("parameter.textureGareki is " + ((object)parameter.textureGareki != null ? "missing" : "null"), this);
					}
					// The texture is still assigned even after the error is logged.
					changer.target.SetTexture(parameter.propertyName, parameter.textureGareki);
				}
				else 
				{
					if (!parameter.textureNormal)
					{
						Debug.LogError("parameter.textureNormal is " + ((object)parameter.textureNormal != null ? "missing" : "null"), this);
					}
					changer.target.SetTexture(parameter.propertyName, parameter.textureNormal);
				}
			}
		}

		// The texture changes stay after this, because they are made on the materials themselves.
		Destroy(gameObject);
	}
}
