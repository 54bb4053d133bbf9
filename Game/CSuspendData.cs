/*
 * Holds one suspend point as plain public fields for XmlSerializer: map and area, player position
 * and facing, BGM, a pending event, an interior map with its own position and camera, and arrays
 * of resume records. Vector3 properties pack and unpack the float triples so the stored fields
 * stay plain numbers. Initialize, which the constructor also runs, puts every field back to its
 * cleared value. CopyTo copies every field into another instance and clones the record arrays.
 * Each encount and rula value is paired with an enable flag that only its property setter raises.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// サスペンド情報
/// Where the game was suspended (map, position, BGM, event, interior, camera) and the resume
/// extensions ResumeExtensionData stores. Positions are kept as floats so the slot serializes
/// without the engine's types.
/// </summary>
[Serializable][XmlRootAttribute("CSuspendData")]
public class CSuspendData : CppClass
{
	/// <summary>
	/// カメラ情報
	/// </summary>
	[Serializable]
	public struct CameraInfo
	{
		public float posX;
		public float posY;
		public float posZ;
		public float refX;
		public float refY;
		public float refZ;
		public float hOfs;
	}

	public bool SuspendFlag;
	public string MapName;
	public FIELD_AREA AreaType;
	public SnowLevel MapSnowLevel;
	public bool KillerPanther;
	/// <summary>
	/// These fields are the stored form of CharacterPosition. The property reads and writes these
	/// three.
	/// </summary>
	public float m_charPosX, m_charPosY, m_charPosZ;
	public float CharacterRotationY;
	public int BgmNo;
	public bool BgmPlay;
	public bool ResumeEventUse;
	public int ResumeEventNo;

	public string InteriorNowMapName;
	public string InteriorPrevMapName;
	public float m_interiorPosX, m_interiorPosY, m_interiorPosZ;
	public float InteriorCharacterRotationY;
	public CameraInfo m_interiorCamera;

	public CSuspendMapObject[] ResumeMapObj;
	public CSuspendFuncPoint[] ResumeFuncPoint;
	public string[] ResumeTaruDestroy;
	public string ResumePttFname;
	public CSuspendPttInterruptCode ResumePttInterruptCode;

	// The encount flag, encount length and rula flag are applied on resume only once set.
	public bool m_resumeEncountFlag;
	/// <summary>
	/// The properties below are XmlIgnore, so serialization stores these six fields directly,
	/// enable flags included. A loaded save keeps whether each value was set.
	/// </summary>
	public bool m_enableResumeEncountFlag;
	public float m_resumeEncountLength;
	public bool m_enableResumeEncountLength;
	public bool m_resumeRulaFlag;
	public bool m_enableResumeRulaFlag;

	public CSuspendData()
	{
		Initialize();
	}

	public Vector3 CharacterPosition
	{
		// Each get builds a new Vector3. Changing a component of the returned value leaves the
		// fields untouched, so assign the whole property.
		get { return new Vector3(m_charPosX, m_charPosY, m_charPosZ); }
		set { m_charPosX = value.x; m_charPosY = value.y; m_charPosZ = value.z; }
	}

	public Vector3 InteriorCharacterPosition
	{
		get { return new Vector3(m_interiorPosX, m_interiorPosY, m_interiorPosZ); }
		set { m_interiorPosX = value.x; m_interiorPosY = value.y; m_interiorPosZ = value.z; }
	}

	public Vector3 InteriorCameraPos
	{
		get { return new Vector3(m_interiorCamera.posX, m_interiorCamera.posY, m_interiorCamera.posZ); }
		set { m_interiorCamera.posX = value.x; m_interiorCamera.posY = value.y; m_interiorCamera.posZ = value.z; }
	}

	public Vector3 InteriorCameraRef
	{
		get { return new Vector3(m_interiorCamera.refX, m_interiorCamera.refY, m_interiorCamera.refZ); }
		set { m_interiorCamera.refX = value.x; m_interiorCamera.refY = value.y; m_interiorCamera.refZ = value.z; }
	}

	/// <summary> 家の中で中断したか(家の中のマップ名がある) </summary>
	public bool IsInteriorData()
	{
		// Initialize sets the interior names to empty rather than null, and this check treats both
		// as not inside.
		return !string.IsNullOrEmpty(InteriorNowMapName);
	}

	[XmlIgnore]
	public bool ResumeEncountFlag
	{
		get { return m_resumeEncountFlag; }
		// Setting the property, even to false or 0, marks the value as set. Reading it does not
		// look at the flag.
		set { m_resumeEncountFlag = value; m_enableResumeEncountFlag = true; }
	}
	public bool IsEnableResumeEncountFlag() { return m_enableResumeEncountFlag; }

	[XmlIgnore]
	public float ResumeEncountLength
	{
		get { return m_resumeEncountLength; }
		set { m_resumeEncountLength = value; m_enableResumeEncountLength = true; }
	}
	public bool IsEnableResumeEncountLength() { return m_enableResumeEncountLength; }

	[XmlIgnore]
	public bool ResumeRulaFlag
	{
		get { return m_resumeRulaFlag; }
		set { m_resumeRulaFlag = value; m_enableResumeRulaFlag = true; }
	}
	public bool IsEnableResumeRulaFlag() { return m_enableResumeRulaFlag; }

	/*************************************************
	 *      他の同クラスへのコピー
	 ************************************************/
	public void CopyTo(CSuspendData other)
	{
		other.SuspendFlag = SuspendFlag;
		other.MapName = MapName;
		other.AreaType = AreaType;
		other.MapSnowLevel = MapSnowLevel;
		other.KillerPanther = KillerPanther;
		other.m_charPosX = m_charPosX;
		other.m_charPosY = m_charPosY;
		other.m_charPosZ = m_charPosZ;
		other.CharacterRotationY = CharacterRotationY;
		other.BgmNo = BgmNo;
		other.BgmPlay = BgmPlay;
		other.ResumeEventUse = ResumeEventUse;
		other.ResumeEventNo = ResumeEventNo;
		other.InteriorNowMapName = InteriorNowMapName;
		other.InteriorPrevMapName = InteriorPrevMapName;
		other.m_interiorPosX = m_interiorPosX;
		other.m_interiorPosY = m_interiorPosY;
		other.m_interiorPosZ = m_interiorPosZ;
		other.InteriorCharacterRotationY = InteriorCharacterRotationY;
		// CameraInfo is a struct, so this assignment copies all seven values and the two instances
		// do not share it.
		other.m_interiorCamera = m_interiorCamera;

		// The resume records are cloned so the two saves never share them.
		other.ResumeMapObj = null;
		if (ResumeMapObj != null)
		{
			other.ResumeMapObj = new CSuspendMapObject[ResumeMapObj.Length];
			// Each record is cloned; null entries stay null, so the copy has the same length and
			// layout.
			for (int i = 0; i < ResumeMapObj.Length; i++) other.ResumeMapObj[i] = ResumeMapObj[i] != null ? ResumeMapObj[i].Clone() : null;
		}
		other.ResumeFuncPoint = null;
		if (ResumeFuncPoint != null)
		{
			other.ResumeFuncPoint = new CSuspendFuncPoint[ResumeFuncPoint.Length];
			for (int i = 0; i < ResumeFuncPoint.Length; i++) other.ResumeFuncPoint[i] = ResumeFuncPoint[i] != null ? ResumeFuncPoint[i].Clone() : null;
		}
		// Array.Clone gives a new array, while the strings in it are shared, which needs no clone
		// since strings cannot change.
		other.ResumeTaruDestroy = ResumeTaruDestroy != null ? (string[])ResumeTaruDestroy.Clone() : null;
		other.ResumePttFname = ResumePttFname;
		other.ResumePttInterruptCode = ResumePttInterruptCode != null ? ResumePttInterruptCode.Clone() : null;

		other.m_resumeEncountFlag = m_resumeEncountFlag;
		other.m_enableResumeEncountFlag = m_enableResumeEncountFlag;
		other.m_resumeEncountLength = m_resumeEncountLength;
		other.m_enableResumeEncountLength = m_enableResumeEncountLength;
		other.m_resumeRulaFlag = m_resumeRulaFlag;
		other.m_enableResumeRulaFlag = m_enableResumeRulaFlag;
	}

	/*************************************************
	 *      ゼロクリア
	 ************************************************/
	public void Initialize()
	{
		SuspendFlag = false;
		MapName = null;
		AreaType = FIELD_AREA.INVALID;
		MapSnowLevel = SnowLevel.SNOW_NOT;
		KillerPanther = false;
		m_charPosX = m_charPosY = m_charPosZ = 0f;
		CharacterRotationY = 0f;
		// The cleared values are not all zeros: BgmNo is -1, BgmPlay is true, AreaType is
		// FIELD_AREA.INVALID and the interior names are empty.
		BgmNo = -1;
		BgmPlay = true;
		ResumeEventUse = false;
		ResumeEventNo = 0;
		InteriorNowMapName = string.Empty;
		InteriorPrevMapName = string.Empty;
		m_interiorPosX = m_interiorPosY = m_interiorPosZ = 0f;
		InteriorCharacterRotationY = 0f;
		// new CameraInfo() sets all seven floats to 0.
		m_interiorCamera = new CameraInfo();

		// Resume records are cleared to null, not to empty arrays, and CopyTo carries a null
		// across as null.
		ResumeMapObj = null;
		ResumeFuncPoint = null;
		ResumeTaruDestroy = null;
		ResumePttFname = null;
		ResumePttInterruptCode = null;

		m_resumeEncountFlag = false;
		m_enableResumeEncountFlag = false;
		m_resumeEncountLength = 0f;
		m_enableResumeEncountLength = false;
		m_resumeRulaFlag = false;
		m_enableResumeRulaFlag = false;
	}
}
