/// <summary>
/// A node of a party member's model (id = member, -1 ends the table) whose matrix is saved at
/// load and restored later.
/// </summary>
public class MAINCHARA_INIT_MATRIX
{
	public int		id;
	public string	null_name;
	// The node's matrix and its two parents', saved at load (dq_mainchara).
	public UnityEngine.Matrix4x4[]	mat = new UnityEngine.Matrix4x4[3];

	public MAINCHARA_INIT_MATRIX(int id, string null_name)
	{
		this.id = id;
		this.null_name = null_name;
	}
}
