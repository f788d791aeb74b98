/*
 * Checks that leaderboard and score calls log nothing before authentication. Steam achievements
 * and stats are recorded only until the SteamManager component is removed.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class SocialPlatformTests {
	[Fact]
	public void SignInOpensBoardAndReportsScore() {
		var m = Play.Scene().socialPlatformManager;
		m.ShowLeaderboard();
		m.ReportScore(5, "b");
		Assert.False(Play.Logged("Social:"));
		m.Autheticate();
		Assert.True(Social.localUser.authenticated && Play.Logged("Player: logged in?True"));
		m.ShowLeaderboard();
		m.ReportScore(5, "b");
		Assert.True(Play.Logged("showing the leaderboard") && Play.Logged("Player: reported score?True"));
	}

	[Fact]
	public void SteamStatsAndAchievements() {
		var m = Play.Scene().socialPlatformManager;
		var a = SteamUserStats.achievements;
		a.Clear();
		m.ReportStat(3, "t");
		m.ReportAchievement(99, "x");
		// A value of 99 unlocks nothing, while 100 in the next call unlocks "x".
		Assert.Empty(a);
		m.ReportAchievement(100, "x");
		Assert.True(a["x"] && Play.Logged("x: Steam achievement report succcess!"));
		// DestroyImmediate removes the component at once rather than at frame end, so the reports
		// that follow already see it gone.
		Object.DestroyImmediate(m.GetComponent<SteamManager>());
		m.ReportStat(4, "t");
		m.ReportAchievement(100, "y");
		Assert.Equal(3, SteamUserStats.storedStats["t"]);
		Assert.False(a.ContainsKey("y"));
	}
}
