/*
 * Reads one packed file through WWW from the common data path once, on the first Update, and shows
 * its path, size and first four bytes, or the error, on screen.
 */
using UnityEngine;

public class WwwTest : MonoBehaviour {
	private enum ePlatform	{
		UNITY,
		IPHOME,
		ANDROID
	}
	private	ePlatform			m_platform;
	private WWW					m_testWWW;
	private int					m_testSeq = 0;
	private string				m_testMess = "";
	private string				m_prePath="";
	private string				m_assetPath="";
	private readonly string		m_fileName="event/text/vtalk_2.pac";

	// Use this for initialization
	void Start ()
	{
		m_platform				=	ePlatform.ANDROID;
		if( m_platform == ePlatform.ANDROID )
		{
			m_prePath = "jar:file://";
		}
		else
		{
			m_prePath = "file://";
		}
		m_assetPath = PathManager.GetDataCommonPath();
		m_testSeq = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_testSeq == 0 )
		{
			string path = m_prePath + m_assetPath + m_fileName;
			m_testMess = path + "\n";
			m_testWWW = new WWW( path );
			while( m_testWWW.isDone != true );
			m_testMess = m_testMess + "----------\n";
			m_testMess = m_testMess + "File Size = " + m_testWWW.size + "\n";
			if( m_testWWW.size > 0 )
			{
				for( int i=0; i < 4; i++ )
				{
					// Bytes are shown as two-digit hex; for example, 10 becomes 0A.
					m_testMess = m_testMess + m_testWWW.bytes[i].ToString("X2") + " ";
				}
				m_testMess = m_testMess + "\n";
				m_testMess = m_testMess + "----------\n";
				m_testMess = m_testMess + "File Load Success!!\n";
			}
			else
			{
				m_testMess = m_testMess +  m_testWWW.error;
			}
			// Moving off 0 keeps later frames from loading again.
			m_testSeq = 999;
		}
	}
	
	void OnGUI ()
	{
		GUI.Label(new Rect(0,0,400,400), m_testMess);
	}
}
