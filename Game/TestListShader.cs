/*
 * Asset holding shader entries with counts; ToArray flattens them into a plain shader array,
 * skipping entries with no shader assigned and returning null when the list itself is unset.
 */
using UnityEngine;

public class TestListShader : ScriptableObject {
  [System.Serializable]
  public class ShaderAsset {
    public Shader shader;
    public int count;
  }
  public ShaderAsset[] shaderAssets;

  public Shader[] ToArray() {
    if (shaderAssets == null) {
      return null;
    } else {
      System.Collections.Generic.List<Shader> shaders = new System.Collections.Generic.List<Shader>(shaderAssets.Length);
      for(int i = 0; i < shaderAssets.Length; i++) {
        if (shaderAssets[i].shader != null) {
          shaders.Add(shaderAssets[i].shader);
        }
      }
      return shaders.ToArray();
    }
  }
}
