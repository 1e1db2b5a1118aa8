using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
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

/// <summary>
/// The leaderboard server's answer: the local player with rank, and the other players ordered by
/// score, best first.
/// </summary>
[Serializable]
public class LeaderBoardResult
{
    public PlayerData player;
    public List<OtherPlayerData> others;
}

/// <summary>
/// Posts the player's total score to the leaderboard server and shows the ranks as rows under
/// MainMenuCanvas.leaderBoardRowLayout. Each row is a copy of leaderBoardRowPrefab whose Text
/// children are, in order, rank, name and score.
/// </summary>
public class LeaderBoard : MonoBehaviour
{
    [SerializeField] private string leaderBoardURL = "http://127.0.0.1:5080/leaderboard";
    [SerializeField] private GameObject leaderBoardRowPrefab;

    public void UpdateScore(string id, string name, string age, string gender, string email, string device, int score)
    {
        StartCoroutine(PostScore(id, name, age, gender, email, device, score));
    }

    IEnumerator PostScore(string id, string name, string age, string gender, string email, string device, int score)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("id", id);
        form.Add("name", name);
        form.Add("age", age);
        form.Add("gender", gender);
        form.Add("email", email);
        form.Add("device", device);
        form.Add("score", score.ToString());

        UnityWebRequest www = UnityWebRequest.Post(leaderBoardURL, form);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("Leaderboard error: " + www.error);
            GameDelegate.instance.relayMessageTM.text = "Can't Connect to Leaderboard";
            GameDelegate.instance.ShowToast("Can't Connect to Leaderboard", "Problem connecting to the leaderboard. Please try again later!");
            yield break;
        }

        LeaderBoardResult result = JsonUtility.FromJson<LeaderBoardResult>(www.downloadHandler.text);
        ShowRows(result);
        GameDelegate.instance.relayMessageTM.text = "Your Rank: " + result.player.rank + " (Score: " + result.player.score + ")";
    }

    void ShowRows(LeaderBoardResult result)
    {
        Transform rowLayout = MainMenuCanvas.instance.leaderBoardRowLayout.transform;
        for (int i = 0; i < rowLayout.childCount; i++)
        {
            Destroy(rowLayout.GetChild(i).gameObject);
        }

        // The others come best first; the player's row goes in at its rank.
        int rank = 1;
        bool playerShown = false;
        foreach (OtherPlayerData other in result.others)
        {
            if (!playerShown && rank == result.player.rank)
            {
                AddRow(rowLayout, rank++, result.player.name, result.player.score);
                playerShown = true;
            }
            AddRow(rowLayout, rank++, other.name, other.score);
        }
        if (!playerShown)
        {
            AddRow(rowLayout, result.player.rank, result.player.name, result.player.score);
        }
    }

    void AddRow(Transform rowLayout, int rank, string name, int score)
    {
        GameObject row = Instantiate(leaderBoardRowPrefab, rowLayout);
        Text[] texts = row.GetComponentsInChildren<Text>(true);
        texts[0].text = rank.ToString();
        texts[1].text = name;
        texts[2].text = score.ToString();
    }
}
