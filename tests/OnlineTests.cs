/*
 * Tests the online score features, with each test choosing its own server. One test runs with no
 * server on a freed port, one with a ScoreServer given an empty argument, and one with a
 * ScoreServer given "Latvia" whose scores are seeded over HTTP. Leaderboard rows are read from the
 * Rank_, Score_ and Country_ labels.
 */
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class OnlineTests : SceneTest
{
	string Row(int i)
	{
		// Joins rank, score and country for row i with spaces.
		return Find<GUIText>("Rank_" + i).text + " " + Find<GUIText>("Score_" + i).text + " " + Find<GUIText>("Country_" + i).text;
	}

	[Fact]
	public void WithoutAServerTheOnlinePartsSayError()
	{
		Load("http://127.0.0.1:" + FreePort() + "/");
		Lose(100);
		Assert.True(OnlineScore.IsRankError());
		Assert.True(OnlineScore.IsWorldRecordError());
		// With nothing answering, the rank reads -1 and every row shows dash placeholders.
		Assert.Equal(-1, OnlineScore.GetRank());
		Assert.EndsWith("World record: error\n\nRecord: " + Gc.recordScore.ToString("N1") + "\nWorld rank: error", Find<GUIText>("WorldRecord").text);
		Play("click LeaderboardButton", "wait 1");
		Assert.Equal("1. ----- -----", Row(0));
		Assert.Equal("15. ----- -----", Row(14));
	}

	[Fact]
	public void AnOddTrailingEntryIsIgnored()
	{
		int port = FreePort();
		using (new ScoreServer(port, string.Empty))
		{
			Load("http://127.0.0.1:" + port + "/");
			Lose(100);
			Play("click LeaderboardButton", "wait 1");
			// Even with a server answering, the first row still shows the placeholders.
			Assert.Equal("1. ----- -----", Row(0));
		}
	}

	[Fact]
	public void LeaderboardAndWorldRecordComeFromTheServer()
	{
		int port = FreePort();
		using (new ScoreServer(port, "Latvia"))
		using (HttpClient client = new HttpClient())
		{
			string server = "http://127.0.0.1:" + port + "/";
			// Seeds 14 scores of 1000 to 1013 and two of 0.5, so a record in between ranks 15th.
			for (int i = 0; i < 16; i++)
				client.GetStringAsync(server + "AddScore.php?id=other" + i + "&score=" + (i < 14 ? 1000 + i : 0.5)).Wait();
			Load(server);
			Lose(100);
			Assert.Equal("World record: " + 1013f.ToString("N1") + "\n(Latvia)\nRecord: " + Gc.recordScore.ToString("N1") + "\nWorld rank: 15", Find<GUIText>("WorldRecord").text);
			Play("click LeaderboardButton", "wait 1");
			Assert.Equal("1. 1013 Latvia", Row(0));
			Assert.Equal("15. " + Gc.recordScore + " Latvia", Row(14));
			// The player's own row is green and the others are white.
			Assert.Equal(Color.green, Find<GUIText>("Score_14").color);
			Assert.Equal(Color.white, Find<GUIText>("Score_0").color);

			// Raising the last two seeded scores to 2014 and 2015 puts 16 scores above the run, so
			// the player shows in the last row as rank 17.
			for (int i = 14; i < 16; i++)
				client.GetStringAsync(server + "AddScore.php?id=other" + i + "&score=" + (2000 + i)).Wait();
			Play("click Retry", "wait 200");
			Lose(100);
			Play("click LeaderboardButton", "wait 200");
			Assert.Equal("1. 2015 Latvia", Row(0));
			Assert.Equal("17. " + Gc.recordScore + " -----", Row(15));
			Assert.Equal(Color.green, Find<GUIText>("Rank_15").color);
		}
	}
}
