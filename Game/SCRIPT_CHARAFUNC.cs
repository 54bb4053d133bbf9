/// <summary>
/// A scene-object sequence command handler; returns CSceneObjSeqFunc.RETCODE_NEXT_SEQ when its
/// step is done.
/// </summary>
public delegate int SCRIPT_CHARAFUNC(SEN_OBJ_SEQ seq, CSceneObjSeq scs);
