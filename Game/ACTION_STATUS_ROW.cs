// Rows of a unit's status table; SUBSTATUS reads BTL_AI_PARAM.substatus at ACTION_SUBSTATUSTYPE_E.SKIPTURN.
public enum ACTION_STATUS_ROW
{
	STATUS,
	SUBSTATUS,
}
