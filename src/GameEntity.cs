using UnityEngine;

public class GameEntity : MonoBehaviour
{
    /// <summary>
    /// Parent of the pooled objects, set by the scene.
    /// </summary>
    public static Transform pool;
}
