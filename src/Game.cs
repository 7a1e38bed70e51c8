/*
 * Logs the outcome of sign-up and login with the id kept in PlayerPrefs, and prints the
 * leaderboard rows held by ApiManager.Instance as ranks counted from 1, each with user id,
 * completed count and last date.
 */
using UnityEngine;

public class Game : MonoBehaviour {

	public void LoginSuccess()
	{
		Debug.Log("Login success, id " + PlayerPrefs.GetString("id"));
	}

	public void LoginFailed()
	{
		Debug.Log("Login failed");
	}

	public void SignupSuccess()
	{
		Debug.Log("Sign up success, id " + PlayerPrefs.GetString("id"));
	}

	public void SignupFailed()
	{
		Debug.Log("Sign up failed");
	}

	public void LoadLeaderboard()
	{
		var scores = ApiManager.Instance.listLeaderboard.allScores;
		for (int i = 0; i < scores.Count; i++)
		{
			Debug.Log((i + 1) + ". " + scores[i].user_id + " " + scores[i].complete_count + " " + scores[i].last_complete_date);
		}
	}
}
