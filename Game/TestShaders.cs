using UnityEngine;

/// <summary>
/// テストシェーダーリスト
/// </summary>
public class TestShaders : MonoBehaviour {
  /// <summary>
  /// Shaders listed here stay referenced by this component.
  /// </summary>
  public Shader[] shaders;
}
