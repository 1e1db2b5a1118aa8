using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Leaderboard entry for the local player, including their rank.
/// </summary>
[Serializable]
public class PlayerData
{
   public  string id;
   public  string name;
   public int score;
   public  int rank;
}

[Serializable]
public class OtherPlayerData
{ 
    public string id;
    public string name;
    public int score;
}
