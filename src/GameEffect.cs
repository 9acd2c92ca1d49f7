/*
 * An empty component; GameScene uses it for the three park effect templates.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour
{
}
