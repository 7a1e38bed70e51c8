/*
 * Drives the block, the button animation and the account and leaderboard calls through the stub
 * frame loop against a live in-memory game server. The static constructor runs once: it starts the
 * server on a port the OS picks, makes it the default proxy so plain HTTP requests reach it
 * whatever host they name, and builds the camera and ApiManager objects. All tests share that
 * server, PlayerPrefs and Engine, so each test registers its own emails.
 */
using System.Net;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Tests
{
	static readonly ApiManager api;

	static Tests()
	{
		var server = GameServer.Start(new[] { "--urls", "http://127.0.0.1:0" });
		HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
		var camera = new GameObject();
		camera.AddComponent<Camera>();
		camera.AddComponent<Game>();
		api = new GameObject().AddComponent<ApiManager>();
	}

	/// <summary>
	/// Captures console output and runs frames until no coroutine or tween is left, so lines
	/// printed by work the call started are included in the returned text.
	/// </summary>
	static string Run(Action call)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		call();
		while (Engine.Frame()) { }
		return output.ToString().Trim();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	[Fact]
	public void BlockMovesChangesSpeedWrapsAndStops()
	{
		var blockObject = new GameObject();
		blockObject.transform.position = new Vector3(0, 4, 0);
		var block = blockObject.AddComponent<Block>();
		block.minY = 2.5f;
		block.maxY = 4;
		block.speeds = new[] { 2f, 8f };
		block.delays = new[] { 0.5f, 0.1f };
		block.currentSpeed = 2;
		block.Move();
		Frames(24);
		// 3.04 is 4 − 2 × 24 × 0.02: 24 frames of 0.02 s at speed 2, moving down from y 4.
		Assert.Equal(3.04f, block.yPos, 3);
		Assert.Equal(2, block.currentSpeed);
		Frames(1);
		Assert.Equal(8, block.currentSpeed);
		Frames(4);
		Assert.Equal(4, block.yPos);
		Assert.Equal(4, blockObject.transform.position.y);
		Frames(1);
		Assert.Equal(2, block.currentSpeed);
		block.Stop();
		Frames(30);
		Assert.Equal(3.84f, block.yPos, 3);
		Assert.Equal(2, block.currentSpeed);
	}

	[Fact]
	public void ClickScalesDownAndBack()
	{
		var button = new GameObject().AddComponent<ButtonAnim>();
		button.OnPointerClick(new PointerEventData());
		Frames(5);
		Assert.Equal(0.8f, button.transform.localScale.x, 3);
		// Frame 6 still has work; frame 10, 0.2 s after the click, is the first to report none.
		Assert.True(Engine.Frame());
		Frames(3);
		Assert.False(Engine.Frame());
		Assert.Equal(1, button.transform.localScale.x);
	}

	[Fact]
	public void SignUpOnceThenLogInWithThePassword()
	{
		Assert.StartsWith("Sign up success, id ", Run(() => api.Register("ann@x.org", "pw", "Ann", "Lee")));
		var id = PlayerPrefs.GetString("id");
		Assert.Equal("Sign up failed", Run(() => api.Register("ann@x.org", "pw", "Ann", "Lee")));
		Assert.Equal("Login failed", Run(() => api.Login("ann@x.org", "bad")));
		PlayerPrefs.SetString("id", "");
		Assert.Equal("Login success, id " + id, Run(() => api.Login("ann@x.org", "pw")));
	}

	[Fact]
	public void FacebookSignUpThenLogIn()
	{
		var output = Run(() => api.RegisterFacebook("bob@x.org", "Bob", "Ray"));
		var id = PlayerPrefs.GetString("id");
		Assert.NotEqual("", id);
		Assert.Equal("Sign up success, id " + id, output);
		PlayerPrefs.SetString("id", "");
		Assert.Equal("Login success, id " + id, Run(() => api.LoginFacebook("bob@x.org", "Bob", "Ray")));
	}

	[Fact]
	public void CompletedLevelsMakeTheLeaderboardOfTheTenBestThenThePlayer()
	{
		var ids = new List<string>();
		for (int count = 11; count >= 1; count--)
		{
			Run(() => api.Register("player" + count + "@x.org", "pw", "P", "L"));
			ids.Add(PlayerPrefs.GetString("id"));
			// Counts run from 11 for the first player down to 1 for the last, so every count
			// differs and the ranking follows registration order.
			for (int i = 0; i < count; i++) Assert.Equal("Login success, id " + ids.Last(), Run(api.PostScore));
		}
		var output = Run(api.Leaderboard);
		Assert.Equal(ids, api.listLeaderboard.allScores.Select(row => row.user_id));
		// The ten best rows come first, and the eleventh is the last player's own row, with one
		// completed level.
		Assert.Contains("\n11. " + ids[10] + " 1 ", output);
	}
}
