/*
 * Internal delegate that takes an mgCDrawPrim, an mgCTexture, an MPARTS_PRIM_GROUP, two base
 * floats and a float array, and returns an int.
 */
using UnityEngine;

internal delegate int MPARTS_PARTSDRAW_FUNC(mgCDrawPrim prim, mgCTexture pTex, MPARTS_PRIM_GROUP mp, float base_x, float base_y, float[] balpha);
