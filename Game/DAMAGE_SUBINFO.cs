/// <summary>Extra damage detail kept by CCalcDamage for each of its two parts (it reads none of it yet).</summary>
public class DAMAGE_SUBINFO : CppClass
{
}
