/// <summary>
/// A camera sequence command handler; the result tells CSceneCmrSeq whether to go on.
/// </summary>
public delegate int SCRIPT_CAMERAFUNC(SEN_CMR_SEQ seq, CSceneCmrSeq scs);
