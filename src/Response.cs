/*
 * Public fields mirror the keys of the server's JSON replies, such as response.state and
 * response.all_scores, so a renamed field stays at its default when parsed; ListLeaderboard keeps
 * rows in a List.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Response {
	public ResponseData response;
}

[Serializable]
public class ResponseData {
	public bool state;
	public string id;
}

[Serializable]
public class Leaderboard {
	public LeaderboardData response;
}

[Serializable]
public class LeaderboardData {
	public Scores[] all_scores;
	public Scores[] user_pos;
}

[Serializable]
public class Scores {
	public string user_id;
	public int complete_count;
	public string last_complete_date;
}

[Serializable]
public class ListLeaderboard {
	public List<Scores> allScores;
}
