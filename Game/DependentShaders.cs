using UnityEngine;

/// <summary>
/// 依存シェーダーリスト
/// </summary>
public class DependentShaders : MonoBehaviour {
  /// <summary>
  /// Shaders listed here stay referenced by this component.
  /// </summary>
  public Shader[] shaders;
}
