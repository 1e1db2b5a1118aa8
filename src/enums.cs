/*
 * Declares the game's shared enums for status, button and build-site states, enemy, projectile and
 * power types, and animation states; the enums component itself is empty.
 */
using UnityEngine;

public class enums : MonoBehaviour
{
}

public enum GameStatus { resume, pause, win, defeat, end }

public enum BuiltSiteStates { normal, pressed, occupied }

public enum ButtonStates { normal, pressed }

public enum EnemyType { normal, boss, finalboss }

public enum proType { arrow, ice, fireball, starburst, godpower }

public enum GodProType { fireballs, arrowrains, lightningsphere }

public enum HanumanPowerType { summon, healing, berserk, teleport }

/// <summary>
/// Declaration order sets the underlying values, from monkeytower 0 to teleport 7. Unity stores
/// serialized enum fields as these integers, so reordering changes saved selections.
/// </summary>
public enum UnlockPowerButtonType { monkeytower, sagetower, esseytower, arrowrains, lightningsphere, healing, berserk, teleport }

public enum AnimState { Idle, Taunt, Walk, Attack, Berserk, Die, Healing }

public enum AnimatedStand { Idle, Walk, Attack, Taunt1, Taunt2 }

public enum SoundTypeButton { music, sound }
