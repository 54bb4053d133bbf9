/*
 * Resolves the attribute entry for a raycast hit's triangle by scanning data in order and
 * returning the first entry whose maxPolyIndex is above the index.
 */
using Debug = cpp.Debug;
using UnityEngine;


public class CollisionAttr : MonoBehaviour {
  public CollisionAttrData[] data;

  public CollisionAttrData FindData( int polyIndex ) {
    foreach ( CollisionAttrData i in data) {
      // With limits 10 then 25, index 12 skips the first entry and returns the second.
      if ( polyIndex < i.maxPolyIndex) {
        return i;
      }
    }
    Debug.AssertMsg(false, "属性データオーバー");
    return null;
  }

  public static CollisionAttrData FindData( RaycastHit hit) {
    CollisionAttr col = hit.collider.GetComponent<CollisionAttr>();
    if (col) {
      return col.FindData(hit.triangleIndex);
    }
    return collision.NullAttr;
  }

}
