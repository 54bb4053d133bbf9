/// <summary>
/// Argument pack holding counts plus up to eight int, float and string parameters.
/// </summary>
public class ST_ARG {
  public int arg_num;
  public int inum;
  public int fnum;
  public int snum;
  public int[] iprm = new int[8];
  public float[] fprm = new float[8];
  public string[] sprm = new string[8];
}
