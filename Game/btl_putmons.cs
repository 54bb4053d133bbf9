/// <summary>
/// Shared static holder for the battle's single CPutMonster reference.
/// </summary>
public static class btl_putmons {
	public static CPutMonster btlPutMons;
}
