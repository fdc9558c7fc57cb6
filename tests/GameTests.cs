/*
 * Tests a game scene by running it from scripted text commands and checking the state it ends in.
 * SceneTest sends Console output into a StringWriter and gives each test its own temporary prefs
 * file. Load builds a Scene over that file, and Play feeds the scene commands in order. The tests
 * then read state back through named GameObject lookups and the ball's components. GameTests
 * points the scene at a loopback port freed by FreePort, and these tests start no server on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>Drives the example's own scene, with its PlayerPrefs in a new file.</summary>
public abstract class SceneTest : IDisposable
{
	/// <summary>
	/// Each instance gets a separate temp file, so stats saved by one test never reach another;
	/// Dispose deletes it.
	/// </summary>
	protected readonly string prefs = Path.GetTempFileName();
	/// <summary>
	/// Holds everything the scene writes to Console; Capture and the share and quit checks read it.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();
	protected Scene scene;
	/// <summary>
	/// Console.Out is process-wide, so the original writer is kept here for Dispose to restore.
	/// </summary>
	readonly TextWriter console = Console.Out;

	protected SceneTest()
	{
		// Redirecting before any Load means output written while the scene is being built is
		// captured too.
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>
	/// Binding to port 0 lets the OS choose an unused port; stopping at once leaves that port for
	/// the scene URL or a ScoreServer.
	/// </summary>
	protected static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>
	/// Calling this again reuses the same prefs file, so a second Load sees stats saved by the
	/// first.
	/// </summary>
	protected void Load(string server)
	{
		scene = new Scene(prefs, server);
	}

	protected void Play(params string[] lines)
	{
		foreach (string line in lines)
			scene.Run(line);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Read through the scene's ball on every access, so it follows a scene rebuilt by Load.
	/// </summary>
	protected PlayerController Player { get { return scene.ball.GetComponent<PlayerController>(); } }
	protected GameController Gc { get { return Find<GameController>("GameController"); } }
	protected CameraController Cam { get { return Find<CameraController>("Main Camera"); } }

	/// <summary>A run of the given frames, then the loss.</summary>
	protected void Lose(int frames)
	{
		// Grabs the ball, holds it for the given frames, releases, forces the loss with "hit",
		// then waits for the end screen.
		Play("press 240 200", "wait " + frames, "release", "hit", "wait 150");
	}
}

public class GameTests : SceneTest
{
	public GameTests()
	{
		Load("http://127.0.0.1:" + FreePort() + "/");
	}

	[Fact]
	public void PostReachesOnlyTheObserversOfThatName()
	{
		ParticleSystem particles = Find<ParticleSystem>("BallParticles");
		// LoseGame must not clear the particles (count stays 0); only RestartGame does, taking the
		// count from 0 to 1.
		NotificationCenter.DefaultCenter.PostNotification(Gc, Notifications.LoseGame);
		Assert.False(Player.alive);
		Assert.Equal(0, particles.clears);
		NotificationCenter.DefaultCenter.PostNotification(Gc, Notifications.RestartGame);
		Assert.True(Player.alive);
		Assert.Equal(1, particles.clears);
	}

	[Fact]
	public void GrabbingTheBallScrollsTheCameraAndTheBallKeepsItsOffset()
	{
		Play("press 250 210", "wait 20");
		Assert.True(Gc.gameStarted);
		float speed = Cam.currentVelocity;
		// While the ball is held the camera speed rises: at first strictly inside 100..400, then
		// at least 1 higher but at most 400.
		Assert.InRange(speed, 101, 399);
		Play("move 300 200", "wait 20");
		Assert.InRange(Cam.currentVelocity, speed + 1, 400);
		Vector3 ball = scene.ball.transform.position, camera = Cam.transform.position;
		// The pointer moved 50 right, from 250 to 300, and the ball is expected at x 50, 210 below
		// the camera.
		Assert.Equal(50, ball.x, 3);
		Assert.Equal(camera.y - 210, ball.y, 3);
		Play("release", "wait 5");
		// Camera y is read before release and must be unchanged 5 waits later, so scrolling stops
		// when the ball is let go.
		Assert.Equal(camera.y, Cam.transform.position.y);
	}

	[Fact]
	public void DistanceShowsOneDecimalAndTheLabelRidesBesideTheBall()
	{
		Play("press 240 200", "wait 100", "release", "wait 2");
		// Distance is ball y over 10. For example, y 1234 gives 123.4, shown as "123.4" with N1
		// and "123" with N0.
		Assert.Equal(scene.ball.transform.position.y / 10, Gc.distance, 3);
		Assert.Equal(Gc.distance.ToString("N1"), Find<GUIText>("Distance").text);
		Assert.Equal(Gc.distance.ToString("N0"), Find<TextMesh>("Distancemetr").text);
		Assert.Equal(scene.ball.transform.position.y, GameObject.Find("Distancemetr").transform.position.y, 3);
	}

	static WayPosition Side(WayPosition p, bool mirrored)
	{
		// Maps value v to 2 - v, so 0 and 2 swap and 1 stays put.
		return mirrored ? (WayPosition)(2 - (int)p) : p;
	}

	[Fact]
	public void PathPiecesJoinAheadOfTheCameraAndReturnToThePool()
	{
		SegmentsController segments = Find<SegmentsController>("Segments");
		Play("press 240 200", "wait 600");
		WayPosition exit = WayPosition.MIDDLE;
		Segment[] pieces = Scene.Pieces();
		float y = pieces[0].transform.position.y;
		Assert.InRange(y, Cam.transform.position.y - 1600, Cam.transform.position.y);
		foreach (Segment s in pieces)
		{
			Vector3 right = s.transform.rotation * new Vector3(1, 0, 0), up = s.transform.rotation * new Vector3(0, 1, 0);
			// Pieces sit 800 apart. A piece whose up points down has its in and out swapped, and
			// right.x < 0 means mirrored. The first piece is checked against the MIDDLE start only
			// at its starting height of 800.
			if (s != pieces[0] || y == 800)
				Assert.Equal(exit, Side(up.y > 0 ? s.inPosition : s.outPosition, right.x < 0));
			exit = Side(up.y > 0 ? s.outPosition : s.inPosition, right.x < 0);
			Assert.Equal(y, s.transform.position.y, 3);
			y += 800;
			Assert.Equal(segments.currentColor, s.GetComponent<SpriteRenderer>().color);
		}
		// The top edge of the last piece must lie more than 1600 above the camera.
		Assert.True(Scene.Pieces().Last().transform.position.y + 800 > Cam.transform.position.y + 1600);
		// The background's green must be a fifth of the path's green, within 0.01.
		Assert.InRange(Camera.main.backgroundColor.g - segments.currentColor.g / 5, -0.01f, 0.01f);
	}

	[Fact]
	public void HittingThePathLosesOnceAndSavesTheStats()
	{
		// Before any loss, Retry is not on screen.
		Assert.Equal("nothing shown to click: click Retry", Capture("click Retry"));
		Lose(100);
		float record = Gc.recordScore;
		Assert.True(record > 0);
		Assert.False(Player.alive);
		// The record is saved as a "Score", tab, invariant-number line in the prefs file.
		Assert.Contains("Score\t" + record.ToString(System.Globalization.CultureInfo.InvariantCulture), File.ReadAllLines(prefs));
		Assert.InRange(Cam.currentVelocity, 50, 99);
		Assert.False(GameObject.Find("Distancemetr").GetComponent<Renderer>().enabled);
		Assert.InRange(Find<GUIText>("Facebook").color.a, 0.9f, 1);
		Play("wait 200");
		Assert.True(Find<SegmentsController>("Segments").loseColor == Find<SegmentsController>("Segments").currentColor);
		// A second hit after the loss must not count another game or add to the sum.
		Play("hit", "wait 1");
		Assert.Equal(1, Gc.numOfGames);
		Assert.Equal(record, Gc.sumScore);
	}

	[Fact]
	public void RetryFadesAndResetsTheRun()
	{
		Lose(60);
		// The fade still shows the player dead after 60 waits and restarts the run by 120.
		Play("click Retry", "wait 60");
		Assert.False(Player.alive);
		Play("wait 60");
		Assert.True(Player.alive);
		Assert.Equal(-200, scene.ball.transform.position.y);
		Assert.Equal(0, Cam.transform.position.y);
		Assert.Equal(800, Scene.Pieces()[0].transform.position.y);
		Assert.Equal(1, Find<ParticleSystem>("BallParticles").clears);
		Assert.Null(GameObject.Find("Retry"));
		Assert.Equal("0.0", Find<GUIText>("Distance").text);
		Play("wait 150");
		Assert.False(Find<GUITexture>("Fader").enabled);
	}

	[Fact]
	public void MarkersStandAtTheRecordAndTheAverageAndStatsSurviveARestart()
	{
		Lose(60);
		// Markers use the inverse of the distance scale: score times 10.
		Assert.Equal(Gc.recordScore * 10, GameObject.Find("Record").transform.position.y, 2);
		Assert.Equal(string.Empty, Find<TextMesh>("Average").text);
		Play("click Retry", "wait 200");
		Lose(20);
		// After two games the average marker stands at sumScore / 2 times 10.
		Assert.Equal(Gc.sumScore / 2 * 10, GameObject.Find("Average").transform.position.y, 2);
		Assert.StartsWith((Gc.sumScore / 2).ToString("N1"), Find<TextMesh>("Average").text);
		Load(string.Empty);
		Assert.Equal(2, Gc.numOfGames);
		Assert.True(Gc.recordScore > 0);
	}

	[Fact]
	public void MusicFollowsTheBallAndTheButton()
	{
		AudioSource music = scene.ball.GetComponent<AudioSource>();
		Play("press 240 200", "wait 150");
		Assert.Equal("playing", music.state);
		// Expected pitch is 0.8 + 0.7 × (speed − 100) / 300. For example, speed 250 gives 1.15,
		// and 0.05 below that is allowed.
		float pitch = 0.8f + 0.7f * (Cam.currentVelocity - 100) / 300;
		Assert.InRange(music.pitch, pitch - 0.05f, pitch);
		Play("release", "wait 150");
		Assert.Equal("paused", music.state);
		// With music off, pressing the ball must not start playback.
		Play("click Music", "press 240 200", "wait 5");
		Assert.Equal("Music\nOFF", Find<GUIText>("Music").text);
		Assert.Equal("paused", music.state);
		Play("click Music", "wait 5");
		Assert.Equal("Music\nON", Find<GUIText>("Music").text);
		Assert.Equal("playing", music.state);
		Play("hit", "wait 200");
		Assert.Equal("stopped", music.state);
	}

	string Capture(string line)
	{
		// Clearing first returns only the output of this one line.
		output.GetStringBuilder().Clear();
		Play(line);
		return output.ToString().Trim();
	}

	[Fact]
	public void EndScreenSharesRatesAndQuits()
	{
		Lose(100);
		// The same encoded message is expected in both share URLs.
		string record = WebUtility.UrlEncode("My record " + Gc.recordScore + ". Try to beat!");
		Assert.Contains("OpenURL http://www.facebook.com/dialog/feed?app_id=", Capture("click Facebook"));
		Assert.Contains("&description=" + record, output.ToString());
		Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=" + record, Capture("click Twitter"));
		Assert.StartsWith("OpenURL market://details?id=", Capture("click Rate"));
		// The click only requests quitting; Engine.Quit below performs it and writes the analytics
		// line.
		Assert.Equal("Application.Quit", Capture("click Quit"));
		Assert.True(Engine.quitRequested);
		Engine.Quit();
		Assert.Contains("Analytics: Num of games | Player stats | 1", output.ToString());
	}
}
