/*
 * An empty component, separate from the GameLogic.Revive method.
 */
using UnityEngine;

public class Revive : MonoBehaviour
{
}
