/// <summary>
/// A node of a party member's model (id = member, -1 ends the table) whose matrix is saved at
/// load and restored later.
/// </summary>
public class MAINCHARA_INIT_MATRIX
{
	public int		id;
	public string	null_name;

	public MAINCHARA_INIT_MATRIX(int id, string null_name)
	{
		this.id = id;
		this.null_name = null_name;
	}
}
