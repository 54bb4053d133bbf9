/*
 * Saves three fields as "key value" lines to a file in the persistent data path, then clears and
 * reloads them. Start logs the values after setting, clearing and loading, so a working round trip
 * makes the first and last logs match.
 */
using System;
using System.IO;
using UnityEngine;


public class FileIOTest : MonoBehaviour
{
	
	string	ioFileName;
	int		_int;
	string	_string;
	bool	_bool;
	

	void ClearData()
	{
		Debug.Log( "***** ClearData() *****" );
		
		_int	= 0;
		_string	= String.Empty;
		_bool	= false;
	}
	

	void SetData()
	{
		Debug.Log( "***** SetData() *****" );
		
		_int	= 9;
		_string	= "blah blah";
		_bool	= true;
	}
	

	bool SaveData()
	{
		Debug.Log( "***** SaveData() *****" );
		
		try
		{
			// Passing only a path overwrites any earlier save.
			using ( StreamWriter writer = new StreamWriter( ioFileName ) )
			{
				writer.WriteLine( "_int " + _int ) ;
				writer.WriteLine( "_string " + _string ) ;
				writer.WriteLine( "_bool " + _bool ) ;
				
				writer.Close();
				
				return true;
			}
		}
		
		catch ( Exception e )
		{
			print( "Cannot save data file:" );
			print( e.Message );
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Lines with unknown keys are skipped; any exception is caught, printed and turned into false,
	/// and fields already read keep their loaded values.
	/// </summary>
	bool LoadData()
	{
		Debug.Log( "***** LoadData() *****" );
		
		try
		{
			using ( StreamReader reader = new StreamReader( ioFileName ) )
			{
				string line;
		
				while ( ( line = reader.ReadLine() ) != null )
				{
					Debug.Log( "line " + line );
					
					string[] richLine = line.Split( ' ' );
					
					if ( richLine.Length > 0 ) 
					{
						if ( richLine[ 0 ].Equals( "_int" ) )
						{
							_int = Convert.ToInt32( richLine[ 1 ] );
						}
						
						if ( richLine[ 0 ].Equals( "_string" ) )
						{
							// Uses the remainder of the line after the key, trimmed, so a
							// multi-word value such as "blah blah" is restored whole.
							_string = line.Substring( richLine[ 0 ].Length ).Trim();
						}
						
						if ( richLine[ 0 ].Equals( "_bool" ) )
						{
							_bool = Convert.ToBoolean( richLine[ 1 ] );
						}
					}
				}
				
				reader.Close();
				
				return true;
			}
		}
		
		catch ( Exception e )
		{
			print( "Cannot load data file:" );
			print( e.Message );
		}
		
		return false;
	}
	
	void DisplayData()
	{
		Debug.Log( "***** DisplayData() *****" );
		
		Debug.Log( "   int: " + _int );
		Debug.Log( "   string: " + _string );
		Debug.Log( "   bool: " + _bool );
	}
	
	
	void Start()
	{
		ioFileName = Application.persistentDataPath + "/savedata.txt";
		Debug.Log( "ioFileName: " + ioFileName );

		SetData();
		DisplayData();
	
		SaveData();
		
		ClearData();
		DisplayData();
		
		LoadData();
		DisplayData();
	}
}
