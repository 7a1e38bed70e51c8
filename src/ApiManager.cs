/*
 * Sends login, registration, social sign-in, leaderboard and score requests to a remote HTTP API
 * and hands the outcome to the Game component on the main camera. Each public method starts a
 * coroutine that builds a GET query from URL-escaped values, waits for the reply and parses its
 * JSON into a shared field. A successful auth reply stores the returned user id and a login flag
 * in PlayerPrefs. The leaderboard and score requests read that id back, so they rely on an earlier
 * successful sign-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class ApiManager : MonoBehaviour {

	/// <summary>
	/// Only the first instance to run Awake sets this; later instances leave it unchanged and stay
	/// alive.
	/// </summary>
	public static ApiManager Instance;
	/// <summary>
	/// Each auth or score reply overwrites this, so overlapping requests share it and the last to
	/// finish wins.
	/// </summary>
	public Response response;
	public Leaderboard leaderboard;
	/// <summary>
	/// Rebuilt on every leaderboard request; it holds the merged, sorted rows when LoadLeaderboard
	/// is called.
	/// </summary>
	public ListLeaderboard listLeaderboard;

	// Use this for initialization
	void Awake () {

		if (Instance == null)
		{
			Instance = this;
		}
	}

	// login business
	public void Login(string mail,string password)
	{
		StartCoroutine(LoginRequest(mail, password));
	}
	IEnumerator LoginRequest(string mail, string password)
	{
		// Escaping stops characters such as & or + in the mail or password from splitting the
		// query string.
		WWW www = new WWW("http://api.game-server.example/api.php?action=LoginUser&email=" + WWW.EscapeURL(mail) + "&password=" + WWW.EscapeURL(password));

		// Yielding the WWW suspends the coroutine until the request completes.
		yield return www;
		if (www.error == null)
		{
			response = JsonUtility.FromJson<Response>(www.text);

			// A server rejection and a transport error both end in LoginFailed, so Game gets no
			// reason for the failure.
			if (response.response.state)
			{
				// The saved id is what the leaderboard and score requests send later.
				PlayerPrefs.SetString("id", response.response.id);
				PlayerPrefs.SetInt("login", 1);
				PlayerPrefs.Save();
				Camera.main.GetComponent<Game>().LoginSuccess();

			}
			else
			{
				Camera.main.GetComponent<Game>().LoginFailed();
			}

		}
		else
		{

			Camera.main.GetComponent<Game>().LoginFailed();

		}
	}

	// register business
	public void Register(string mail, string password, string name, string surname)
	{
		StartCoroutine(RegisterRequest(mail, password, name, surname));
	}
	IEnumerator RegisterRequest(string mail, string password, string name, string surname)
	{
		WWW www = new WWW("http://api.game-server.example/api.php?action=RegisterUser&email="+ WWW.EscapeURL(mail) +"&password=" + WWW.EscapeURL(password) + "&name="+ WWW.EscapeURL(name) + "&surname="+WWW.EscapeURL(surname));

		yield return www;
		if (www.error == null)
		{
			response = JsonUtility.FromJson<Response>(www.text);

			if (response.response.state)
			{
				PlayerPrefs.SetString("id", response.response.id);
				PlayerPrefs.SetInt("login", 1);
				PlayerPrefs.Save();
				Camera.main.GetComponent<Game>().SignupSuccess();
			}
			else
			{
				Camera.main.GetComponent<Game>().SignupFailed();
			}

		}
		else
		{			
			Camera.main.GetComponent<Game>().SignupFailed();
		}
	}

	// get leaderboard business
	public void Leaderboard()
	{
		StartCoroutine(LeaderboardRequest());
	}
	IEnumerator LeaderboardRequest()
	{
		WWW www = new WWW("http://api.game-server.example/api.php?action=GetScoreboard&id=" + WWW.EscapeURL(PlayerPrefs.GetString("id")));

		yield return www;


		// The list is reset before the error check, so a failed request leaves it empty and
		// LoadLeaderboard is not called.
		listLeaderboard = new ListLeaderboard();
		listLeaderboard.allScores = new List<Scores>();

		if (www.error == null)
		{
			leaderboard = JsonUtility.FromJson<Leaderboard>(www.text);
            // user_pos[0] is matched to all_scores by user_id. If it is already there, the rows
            // are copied as they are; if not, it is appended. For example, 10 top rows without the
            // player become 11.
            if (leaderboard.response.user_pos.Length > 0)
            {
                // SingleOrDefault throws if more than one row has this user_id.
                var user = leaderboard.response.all_scores.Where(x => x.user_id == leaderboard.response.user_pos[0].user_id).SingleOrDefault();
                    
                if (user != null)
                {
                    Debug.Log("0");
                    for (int i = 0; i < leaderboard.response.all_scores.Length; i++)
                    {
                        listLeaderboard.allScores.Add(leaderboard.response.all_scores[i]);
                    }
                }
                else
                {
                    Debug.Log("1");
                    for (int i = 0; i < leaderboard.response.all_scores.Length; i++)
                    {
                        listLeaderboard.allScores.Add(leaderboard.response.all_scores[i]);
                    }
                    listLeaderboard.allScores.Add(leaderboard.response.user_pos[0]);
                }
            }
            else
            {
                for (int i = 0; i < leaderboard.response.all_scores.Length; i++)
                {
                    listLeaderboard.allScores.Add(leaderboard.response.all_scores[i]);
                }
            }

            // Ranks rows by complete_count, highest first, and breaks ties by ascending
            // last_complete_date. For example, counts 3, 5, 5 become 5, 5, 3, with the two 5s in
            // date order.
            listLeaderboard.allScores = listLeaderboard.allScores.OrderByDescending(x => x.complete_count).ThenBy(x => x.last_complete_date).ToList();

            Camera.main.GetComponent<Game>().LoadLeaderboard();
        }
	}

	public void RegisterFacebook(string mail, string name, string surname)
	{
		StartCoroutine(RegisterFacebookRequest(mail, name, surname));
	}
	/// <summary>
	/// Sends the same LoginFacebookUser action as LoginFacebookRequest but reports through the
	/// signup callbacks.
	/// </summary>
	IEnumerator RegisterFacebookRequest(string mail, string name, string surname)
	{
		WWW www = new WWW("http://api.game-server.example/api.php?action=LoginFacebookUser&email=" + WWW.EscapeURL(mail) + "&name=" + WWW.EscapeURL(name) + "&surname=" + WWW.EscapeURL(surname));

		yield return www;
		if (www.error == null)
		{
			response = JsonUtility.FromJson<Response>(www.text);

			if (response.response.state)
			{
				PlayerPrefs.SetString("id", response.response.id);
				PlayerPrefs.SetInt("login", 1);
				PlayerPrefs.Save();
				Camera.main.GetComponent<Game>().SignupSuccess();
			}
			else
			{
                Camera.main.GetComponent<Game>().SignupFailed();
			}

		}
		else
		{
            Camera.main.GetComponent<Game>().SignupFailed();
            Debug.Log("1");
		}
	}

	public void LoginFacebook(string mail, string name, string surname)
	{
		StartCoroutine(LoginFacebookRequest(mail, name, surname));
	}
	IEnumerator LoginFacebookRequest(string mail, string name, string surname)
	{
		WWW www = new WWW("http://api.game-server.example/api.php?action=LoginFacebookUser&email=" + WWW.EscapeURL(mail) + "&name=" + WWW.EscapeURL(name) + "&surname=" + WWW.EscapeURL(surname));

		yield return www;
		if (www.error == null)
		{
			response = JsonUtility.FromJson<Response>(www.text);

			if (response.response.state)
			{
				PlayerPrefs.SetString("id", response.response.id);
				PlayerPrefs.SetInt("login", 1);
				PlayerPrefs.Save();
				Camera.main.GetComponent<Game>().LoginSuccess();

			}
			else
			{
				Camera.main.GetComponent<Game>().LoginFailed();
			}

		}
		else
		{
			Camera.main.GetComponent<Game>().LoginFailed();
		}
	}

	public void PostScore()
	{
		StartCoroutine(PostScoreRequest());

	}

	IEnumerator PostScoreRequest()
	{
		// Only the stored id is sent. A successful reply re-saves the returned id and reports
		// through the login callbacks.
		WWW www = new WWW("http://api.game-server.example/api.php?action=RecordSore&id=" + WWW.EscapeURL(PlayerPrefs.GetString("id")));

		yield return www;
		if (www.error == null)
		{
			response = JsonUtility.FromJson<Response>(www.text);

			if (response.response.state)
			{
				PlayerPrefs.SetString("id", response.response.id);
				PlayerPrefs.SetInt("login", 1);
				PlayerPrefs.Save();
				Camera.main.GetComponent<Game>().LoginSuccess();

			}
			else
			{
				Camera.main.GetComponent<Game>().LoginFailed();
			}

		}
		else
		{
			Camera.main.GetComponent<Game>().LoginFailed();
		}
	}
}
