namespace Revision
{
	/// <summary>Values that change between revisions of the battle rules (the AI names it as RV; it reads none yet).</summary>
	public class RevisionVariable
	{
	}
}
