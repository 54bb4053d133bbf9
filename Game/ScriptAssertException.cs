/// <summary>
/// Exception for failed script checks; its message gets a fixed prefix before the given text.
/// </summary>
public class ScriptAssertException : System.Exception
{
	public ScriptAssertException( string s ) : base( "@+Script ASSERT - " + s ) { }
}
