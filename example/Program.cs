// The start: does the host's part. It builds the scene in code, wired as the editor's scene would
// be, runs the engine stand-in's frames and plays from typed commands, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Run and Show find what the constructor built by tag, name or type, so renaming or retagging an
/// object here changes which commands reach it.
/// </summary>
public class Scene
{
	public readonly GameObject ball;

	/// <summary>Loads the scene and runs its first frame. server is the score server's address.</summary>
	public Scene(string prefsPath, string server)
	{
		// Clearing first marks a previous scene's objects destroyed, resets the quit flag and
		// drops the cached prefs, so the file at the new path is read on first use.
		Engine.Clear();
		PlayerPrefs.path = prefsPath;
		// With orthographicSize 400, the 800-pixel height spans 800 world units, so
		// ScreenToWorldPoint maps one pixel to one unit: pixel 240 200 becomes world x 0, y -200
		// while the camera sits at y 0, which is where the ball starts.
		Screen.width = 480;
		Screen.height = 800;

		GameObject camera = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10));
		camera.AddComponent<Camera>().orthographicSize = 400;
		camera.AddComponent<CameraController>();

		ball = Make("Ball", Tags.Player, new Vector3(0, -200, 0));
		ball.AddComponent<PlayerController>();
		ball.AddComponent<AudioSource>();
		Make("BallCollider", Tags.PlayerCollider, Vector3.zero, ball).AddComponent<Collider2D>();
		GameObject particles = Make("BallParticles", "Untagged", Vector3.zero, ball);
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<PlayerParticlesController>();

		GameObject fader = Make("Fader");
		fader.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
		GameObject gameController = Make("GameController", Tags.GameController);
		gameController.AddComponent<GameController>().fader = fader.AddComponent<Fader>();
		OnlineScore online = gameController.AddComponent<OnlineScore>();
		// The server text is prefixed as is, so it needs a trailing slash for the listener to see
		// the path /AddScore.php. Left empty, each address stays relative, HttpClient throws for
		// it and WWW records the message as its error.
		online.AddScoreURL = server + online.AddScoreURL;
		online.RankURL = server + online.RankURL;
		online.TopScoresURL = server + online.TopScoresURL;

		SegmentsController segments = Make("Segments").AddComponent<SegmentsController>();
		segments.colors = new[] { new Color(1, 0.5f, 0, 1), new Color(0.2f, 0.6f, 1, 1), new Color(0.4f, 1, 0.3f, 1) };
		segments.poolCellsPerSegment = 3;
		segments.segmentPrefabs = new[] {
			Piece(WayPosition.MIDDLE, WayPosition.MIDDLE), Piece(WayPosition.LEFT, WayPosition.RIGHT),
			Piece(WayPosition.MIDDLE, WayPosition.LEFT), Piece(WayPosition.RIGHT, WayPosition.MIDDLE) };

		Make("Distance").AddComponent<GUIText>().gameObject.AddComponent<DistanceScript>();
		GameObject label = Make("Distancemetr", "Untagged", new Vector3(60, -200, 0));
		label.AddComponent<TextMesh>();
		// The Renderer lets Show hide this label whenever a script disables it; a TextMesh without
		// one is listed whenever it is active and its text is non-empty.
		label.AddComponent<Renderer>();
		label.AddComponent<DistancemetrScript>();
		Make("Record", "Untagged", new Vector3(-200, 0, 0)).AddComponent<TextMesh>().gameObject.AddComponent<RecordScript>();
		Make("Average", "Untagged", new Vector3(200, 0, 0)).AddComponent<TextMesh>().gameObject.AddComponent<AverageScript>();
		// A button made with empty text is left out of show until a script gives it text.
		Button("Music", "").gameObject.AddComponent<MusicButton>();
		Button("Quit", "Quit").gameObject.AddComponent<QuitButton>();

		EndGameGUI end = Make("EndGame").AddComponent<EndGameGUI>();
		end.retryButton = Button("Retry", "Retry");
		end.retryButton.gameObject.AddComponent<RetryButtonScript>();
		end.guiTextArray = new[] { Button("WorldRecord", ""), Button("LeaderboardButton", "Leaderboard"),
			Button("Facebook", "Facebook"), Button("Twitter", "Twitter"), Button("Rate", "Rate") };
		end.guiTextArray[0].gameObject.AddComponent<RecordGUIScript>();
		end.guiTextArray[1].gameObject.AddComponent<LeaderboardButton>();
		end.guiTextArray[2].gameObject.AddComponent<ShareOnFacebook>();
		end.guiTextArray[3].gameObject.AddComponent<ShareOnTwitter>();
		end.guiTextArray[4].gameObject.AddComponent<RateGame>();
		end.guiTextureArray = new[] { Make("Background").AddComponent<GUITexture>() };
		end.leaderboard = Make("Leaderboard").AddComponent<Leaderboard>();
		end.leaderboard.BaseGUIText = new GameObject("BaseGUIText", false);
		end.leaderboard.BaseGUIText.AddComponent<GUIText>();
		end.leaderboard.TopScoresURL = server + end.leaderboard.TopScoresURL;

		// This first frame runs Awake for each behaviour and Start for the enabled ones, then one
		// round of FixedUpdate, Update, coroutine steps and LateUpdate.
		Engine.Frame();
	}

	static GameObject Make(string name, string tag = "Untagged", Vector3 position = default(Vector3), GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		// The position is set before the parent, and the parent setter keeps world position, so
		// position is a world point: BallCollider at zero under the ball at y -200 ends with local
		// y 200.
		if (parent)
			go.transform.parent = parent.transform;
		return go;
	}

	static GUIText Button(string name, string text)
	{
		GUIText t = Make(name).AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	static Segment Piece(WayPosition inPosition, WayPosition outPosition)
	{
		// Made with inScene false, a piece stays out of Pieces and every search until Instantiate
		// copies it in; the name joins both positions, e.g. PieceMIDDLELEFT.
		GameObject prefab = new GameObject("Piece" + inPosition + outPosition, false);
		prefab.tag = Tags.Segment;
		prefab.AddComponent<SpriteRenderer>();
		Segment segment = prefab.AddComponent<Segment>();
		segment.inPosition = inPosition;
		segment.outPosition = outPosition;
		return segment;
	}

	static Vector3 Point(string[] words)
	{
		// Words 1 and 2 are pixels read with the invariant culture, so 240.5 parses whatever the
		// locale; a missing word throws IndexOutOfRangeException.
		return new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
	}

	static string Number(float f)
	{
		// Up to two decimals with trailing zeros dropped: 0.5 prints 0.5, 1 prints 1 and -199.996
		// prints -200.
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>The active path pieces, lowest first.</summary>
	public static Segment[] Pieces()
	{
		return UnityEngine.Object.FindObjectsOfType<Segment>().OrderBy(s => s.transform.position.y).ToArray();
	}

	public void Run(string line)
	{
		// Empty entries are dropped, so extra spaces are ignored and a blank line gives no words;
		// FirstOrDefault then yields null, which the first case skips.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
		case null:
			break;
		case "press":
			Input.mousePosition = Point(words);
			ball.SendMessage("OnMouseDown");
			break;
		case "move":
			Input.mousePosition = Point(words);
			break;
		case "release":
			ball.SendMessage("OnMouseUp");
			break;
		case "wait":
			// The loop stops early once a frame calls Application.Quit; a count of zero or less
			// runs no frame, and a missing count throws.
			for (int i = int.Parse(words[1]); i > 0 && !Engine.quitRequested; i--)
				Engine.Frame();
			break;
		case "hit":
			// The physics stand-in: the ball's collider enters the lowest path piece.
			Segment[] pieces = Pieces();
			if (pieces.Length == 0)
				Console.WriteLine("no path piece to hit");
			else
				pieces[0].SendMessage("OnTriggerEnter2D", GameObject.FindGameObjectWithTag(Tags.PlayerCollider).GetComponent<Collider2D>());
			break;
		case "click":
			// Find matches only active objects by exact name, so a hidden button is reported as
			// nothing shown.
			GameObject target = GameObject.Find(words.Length > 1 ? words[1] : string.Empty);
			if (!target)
				Console.WriteLine("nothing shown to click: " + line);
			else
			{
				// Both messages are optional, since a clicked object may handle only one of them.
				target.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	void Show()
	{
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>().Where(t => t.text != string.Empty))
			Console.WriteLine("text " + t.gameObject.name + " (alpha " + Number(t.color.a) + "): " + t.text.Replace("\n", " / "));
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != string.Empty && (!t.renderer || t.renderer.enabled)))
			Console.WriteLine("label " + t.gameObject.name + " at y " + Number(t.transform.position.y) + ": " + t.text.Replace("\n", " / "));
		PlayerController player = ball.GetComponent<PlayerController>();
		Console.WriteLine("ball at " + Number(ball.transform.position.x) + " " + Number(ball.transform.position.y) + (player.catched ? ", held" : "") + (player.alive ? "" : ", lost"));
		Camera camera = Camera.main;
		Console.WriteLine("camera at y " + Number(camera.transform.position.y) + ", speed " + Number(camera.GetComponent<CameraController>().currentVelocity));
		AudioSource music = ball.GetComponent<AudioSource>();
		Console.WriteLine("music " + music.state + ", pitch " + Number(music.pitch));
		foreach (Segment s in Pieces())
		{
			// The rotation applied to the unit axes shows the flips: turned 180 degrees about y,
			// right becomes -1 0 0 and the piece reads mirrored; turned 180 about z, both axes
			// flip and it reads mirrored and upside down.
			Vector3 right = s.transform.rotation * new Vector3(1, 0, 0), up = s.transform.rotation * new Vector3(0, 1, 0);
			Console.WriteLine("piece " + s.gameObject.name + " at y " + Number(s.transform.position.y) + ", in " + s.inPosition + ", out " + s.outPosition
				+ (right.x < 0 ? ", mirrored" : "") + (up.y < 0 ? ", upside down" : ""));
		}
	}

	/// <summary>Arguments: the PlayerPrefs file, then the score server's address.</summary>
	static void Main(string[] args)
	{
		Scene scene = new Scene(args.Length > 0 ? args[0] : "PlayerPrefs.prefs", args.Length > 1 ? args[1] : string.Empty);
		string line;
		// Reading ends at the end of input or once a command has requested quit; Engine.Quit then
		// sends OnApplicationQuit to every behaviour.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			scene.Run(line);
		Engine.Quit();
	}
}
