/// <summary>Angle conversion of the library (angles are radians; DEGREE_FLOAT gives degrees).</summary>
public static class mgMath
{
	public static float MG_DEG_TO_RAD(float deg)
	{
		return deg * (mg_calc.PI / 180.0f);
	}
}
