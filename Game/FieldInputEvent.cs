using UnityEngine;

/// <summary>
/// MAP画面上でのタッチ入力を受けて、主人公の操作（移動やイベントの発生、NPCの対処が必要）を担う
/// </summary>
public class FieldInputEvent : GameInputEvent
{

}
