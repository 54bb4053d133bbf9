// Piece of ACTION_DATA: the target choice as its enum.
public partial class ACTION_DATA
{
	public TARGET_SELECT selectType
	{
		get { return (TARGET_SELECT)select_type; }
	}
}
