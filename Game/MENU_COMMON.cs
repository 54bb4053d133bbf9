/// <summary>
/// Delegate for a handler that takes an MKEY_FUNC_ARG and a CMenuPartsGroupManager and returns an
/// int result.
/// </summary>
public delegate int MKEY_FUNC(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager group);
