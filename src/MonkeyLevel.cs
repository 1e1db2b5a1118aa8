using UnityEngine;

/// <summary>
/// Per-level hero and minion stats picked by the current game level.
/// </summary>
[System.Serializable]
public class MonkeyLevel
{
    [SerializeField] private int health;
    [SerializeField] private int attackStrength;

    public int Health { get { return health; } }
    public int AttackStrength { get { return attackStrength; } }
}
