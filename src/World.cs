using UnityEngine;

/// <summary>
/// The places the rounds are driven in; each holds Var.levelsInEnvironment levels, and after the
/// last the first comes back.
/// </summary>
public class World : MonoBehaviour
{
    public Environment[] environments;

    [HideInInspector]
    public Environment currentEnvironment;

    void Awake()
    {
        The.world = this;
    }

    public void SetLevel(int level)
    {
        currentEnvironment = environments[(level - 1) / Var.levelsInEnvironment % environments.Length];
    }

    [System.Serializable]
    public class Environment
    {
        public string levelName;
        public Location locationType;
    }
}
