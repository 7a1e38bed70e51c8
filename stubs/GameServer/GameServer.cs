// Stand-in for the game's api.php server: users and completed levels in memory, answered as ApiManager reads them.
public static class GameServer
{
	class User
	{
		public string user_id, email, password, last_complete_date = "";
		public int complete_count;
	}

	public static void Main(string[] args) => Start(args).WaitForShutdown();

	public static WebApplication Start(string[] args)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.ClearProviders();
		var app = builder.Build();
		var users = new List<User>();
		object Row(User u) => new { u.user_id, u.complete_count, u.last_complete_date };
		app.MapGet("/api.php", (HttpRequest request) =>
		{
			string q(string key) => request.Query[key].ToString();
			lock (users)
			{
				var user = users.Find(u => u.user_id == q("id"));
				var byEmail = users.Find(u => u.email == q("email"));
				switch (q("action"))
				{
					case "RegisterUser":
						user = q("email") == "" || byEmail != null ? null : new User { email = q("email"), password = q("password") };
						break;
					case "LoginUser":
						user = byEmail?.password == q("password") ? byEmail : null;
						break;
					case "LoginFacebookUser":
						user = q("email") == "" ? null : byEmail ?? new User { email = q("email") };
						break;
					case "RecordSore":
						if (user == null) break;
						user.complete_count++;
						user.last_complete_date = DateTime.UtcNow.ToString("o");
						break;
					case "GetScoreboard":
						var best = users.OrderByDescending(u => u.complete_count).ThenBy(u => u.last_complete_date).Take(10);
						return Results.Json(new { response = new { all_scores = best.Select(Row), user_pos = users.Where(u => u == user).Select(Row) } });
				}
				if (user != null && user.user_id == null)
				{
					user.user_id = (users.Count + 1).ToString();
					users.Add(user);
				}
				return Results.Json(new { response = new { state = user != null, id = user?.user_id } });
			}
		});
		app.Start();
		return app;
	}
}
