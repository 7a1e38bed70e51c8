// The start: builds the scene's objects as the engine would, then runs one command a line from standard input.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// The camera object carries both Camera and Game, as in the tests.
var camera = new GameObject();
camera.AddComponent<Camera>();
camera.AddComponent<Game>();
var api = new GameObject().AddComponent<ApiManager>();
var blockObject = new GameObject();
blockObject.transform.position = new Vector3(0, 4, 0);
var block = blockObject.AddComponent<Block>();
block.minY = -4;
block.maxY = 4;
block.speeds = new[] { 2f, 4f };
block.delays = new[] { 0.5f, 0.5f };
block.currentSpeed = 2;
var button = new GameObject().AddComponent<ButtonAnim>();

string line;
while ((line = Console.ReadLine()) != null)
{
	// A blank line gives an empty array, so a[0] throws IndexOutOfRangeException and the usage is
	// printed; runs of spaces between words are dropped.
	var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Only missing words (IndexOutOfRangeException) and bad numbers (FormatException) print the
	// usage; any other exception ends the program.
	try
	{
		switch (a[0])
		{
			case "register": api.Register(a[1], a[2], a[3], a[4]); break;
			case "login": api.Login(a[1], a[2]); break;
			case "fbregister": api.RegisterFacebook(a[1], a[2], a[3]); break;
			case "fblogin": api.LoginFacebook(a[1], a[2], a[3]); break;
			case "score": api.PostScore(); break;
			case "leaderboard": api.Leaderboard(); break;
			case "block":
				// A missing or non-numeric frame count prints the usage instead.
				var frames = int.Parse(a[1]);
				block.Move();
				for (int i = 1; i <= frames; i++)
				{
					Engine.Frame();
					// With the stub's fixed 0.02 s per frame, frame 25 prints 0.50s.
					Console.WriteLine($"{i * Time.deltaTime:0.00}s y {block.yPos:0.00} speed {block.currentSpeed}");
				}
				block.Stop();
				break;
			case "click":
				button.OnPointerClick(new PointerEventData());
				bool more;
				int frame = 0;
				// Runs at least one frame, and also prints the frame on which Engine.Frame reports
				// that nothing is left running.
				do
				{
					more = Engine.Frame();
					Console.WriteLine($"{++frame * Time.deltaTime:0.00}s scale {button.transform.localScale.x:0.00}");
				} while (more);
				break;
			// Unknown commands reach the usage text through the same exception.
			default: throw new IndexOutOfRangeException();
		}
	}
	catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
	{
		Console.WriteLine("commands: register EMAIL PASSWORD NAME SURNAME, login EMAIL PASSWORD, fbregister EMAIL NAME SURNAME, fblogin EMAIL NAME SURNAME, score, leaderboard, block FRAMES, click");
	}
	// Runs frames until no coroutine or tween is left, so the work a command started finishes and
	// prints before the next line is read.
	while (Engine.Frame()) { }
}
