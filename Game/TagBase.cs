/*
 * Empty MonoBehaviour base that the tag components shown here derive from, giving them one shared
 * type.
 */
using UnityEngine;

public class TagBase : MonoBehaviour
{
}
