/*
 * Plain data for a material: three colors, a power and a texture id.
 */
using UnityEngine;

public class CMaterial : CppClass
{
    public Color diffuse;
    public Color specular;
    public Color emissive;
    public float power;
    public uint texture;
}
