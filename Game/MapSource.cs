/*
 * Registers the map source with the map manager, retrying every frame until NotifyInstance accepts
 * it, then deactivates and destroys its object; without UnityMain.instance it destroys at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// マップソース用スクリプト。
/// </summary>
public class MapSource : MonoBehaviour {
  void Awake() {
  }

  // Use this for initialization
  IEnumerator Start () {
    if ( UnityMain.instance != null ) {
      while ( !UnityMain.instance.mapManager.NotifyInstance( this ) ) {
        yield return null;
      }
    }

    gameObject.SetActive(false);
    Destroy(gameObject);
  }

  public bool IsWorldArea() {
    return name.StartsWith("world") || name.StartsWith("wm");
  }
}
