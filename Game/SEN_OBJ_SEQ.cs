/*
 * Holds one scene-object script step: a SOBJSID code, generic vector, colour, float, int and name
 * parameters that each handler reads its own way, and a link to the following step.
 */
using UnityEngine;

public class SEN_OBJ_SEQ
{
    public int code;
    public Vector3 vect;
    public Vector4 color;
    public float param;
    public int iparam;
    public float param2;
    public int iparam2;
    public float param3;
    public int iparam3;
    public string name;
    public SEN_OBJ_SEQ next;

    public SEN_OBJ_SEQ()
    {
        Initial();
    }

    public void Initial()
    {
        code = 0;
        vect = Vector3.zero;
        param = param2 = param3 = 0;
        iparam = iparam2 = iparam3 = 0;
        name = string.Empty;
        next = null;
    }
}
