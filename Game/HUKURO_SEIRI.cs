/// <summary>
/// Two bag sort keys: by category at zero, or by name.
/// </summary>
public enum HUKURO_SEIRI {
	HUKURO_SEIRI_CATEGORY = 0,
	HUKURO_SEIRI_NAME,
};
