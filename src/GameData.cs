/*
 * Holds the player's saved progress: flags for unlocks and one-time rewards, the logged-in
 * player's ID and name, and per-level results in dictionaries keyed by level number. The music
 * setting is the only field whose property also writes straight to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameData
{
    public bool isFirstLoad;

    public bool hasClearLevel1;
    public bool leaderBoardDiamondClaimed;

    public bool soundToggle;
    private bool musicToggle;

    public bool unlockDockPower1;
    public bool unlockDockPower2;
    public bool unlockDockPower3;

    public bool unlockSummon;
    public bool unlockHealing;
    public bool unlockBerserk;
    public bool unlockTeleport;

    public bool unlockMonkeyTower;
    public bool unlockSageTower;
    public bool unlockEsseyTower;

    /// <summary>
    /// FBManager treats an empty ID as never logged in, and uses the ID to name the cached profile
    /// picture file.
    /// </summary>
    public string playerID;
    public string playerName;

    public Dictionary<int, bool> levels = new Dictionary<int, bool>();
    public Dictionary<int, int> starPerLevel = new Dictionary<int, int>();
    public Dictionary<int, int> diamondPerLevel = new Dictionary<int, int>();
    /// <summary>
    /// FBManager sums these values into the score it posts to the leaderboard.
    /// </summary>
    public Dictionary<int, int> scorePerLevel = new Dictionary<int, int>();

    //only used to keep track for playing ad
    public string lastAdCapDate;
    public int dailyAdCap;
    public int diamondEarned;

    public bool MusicToggle
    {
        get
        {
            return musicToggle;
        }

        // Every assignment, even of the current value, stores "MusicToggle" in PlayerPrefs as 1 or
        // 0 and saves at once, so this setting persists apart from the rest of this object.
        set
        {
            musicToggle = value;
            int val;
            if (musicToggle)
            {
                val = 1;
            }
            else
            {
                val = 0;
            }
            PlayerPrefs.SetInt("MusicToggle", val);
            PlayerPrefs.Save();
        }
    }
}
