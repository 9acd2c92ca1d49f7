/*
 * An empty component; GameScene builds the scoreNumberEffect template with it.
 */
using UnityEngine;

public class ScoreNumberEffect : MonoBehaviour
{
}
