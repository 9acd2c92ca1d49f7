/*
 * An empty component with no behavior beyond MonoBehaviour's.
 */
using UnityEngine;

public class Skidmark : MonoBehaviour
{
}
