/*
 * Checks User's league and star rules without any scene. Player recreates the singleton and sets
 * league, maxLeague and stars. Lower league numbers are higher leagues, down to 0, the legend
 * league.
 */
using Xunit;

public class UserTests
{
    static User Player(int league, int stars)
    {
        // Remove comes before instance so each case gets a fresh User.
        User.Remove();
        User user = User.instance;
        user.league = user.maxLeague = league;
        user.stars = stars;
        return user;
    }

    /// <summary>
    /// Columns are league, stars, expected league and expected stars; for example, league 9 with 3
    /// stars goes up to 8 with 0.
    /// </summary>
    [Theory]
    [InlineData(20, 1, 20, 2)]   // one more star
    [InlineData(20, 2, 19, 0)]   // all the league's stars and one more: promoted
    [InlineData(9, 3, 8, 0)]
    [InlineData(1, 5, 0, 0)]     // into the legend league
    [InlineData(0, 0, 0, 0)]     // the legend league has no stars
    public void WinningAddsAStarAndCompletingTheLeaguePromotes(int league, int stars, int newLeague, int newStars)
    {
        User user = Player(league, stars);
        user.IncreaseStars();
        Assert.Equal(newLeague, user.league);
        Assert.Equal(newStars, user.stars);
        Assert.Equal(newLeague, user.maxLeague);
    }

    /// <summary>
    /// ReduceStars returns whether anything was taken. League 15 with 0 stars falls to 16 with 1,
    /// while leagues 20 and 0 keep everything and return false.
    /// </summary>
    [Theory]
    [InlineData(15, 2, true, 15, 1)]
    [InlineData(15, 0, true, 16, 1)]   // relegated, one star short of full
    [InlineData(14, 0, true, 15, 1)]
    [InlineData(20, 0, false, 20, 0)]  // nothing below the lowest league
    [InlineData(0, 0, false, 0, 0)]
    public void LosingTakesAStarOrRelegatesWhereTheRulesAllow(int league, int stars, bool lost, int newLeague, int newStars)
    {
        User user = Player(league, stars);
        Assert.Equal(lost, user.ReduceStars());
        Assert.Equal(newLeague, user.league);
        Assert.Equal(newStars, user.stars);
    }

    [Fact]
    public void TournamentsOpenAtTheConfiguredLeagueAndThePromotionIsReportedOnce()
    {
        // This static setting is shared by all tests, which run one at a time.
        Config.tournamentMinLeague = 15;
        User user = Player(16, 2);
        Assert.False(user.CanAccessTournament());
        // One more star takes league 16 into 15, the configured tournament league.
        user.IncreaseStars();
        Assert.True(user.CanAccessTournament());
        Assert.True(user.JustAllowAccessTournaments());
        user.ResetPreviousDivision();
        Assert.False(user.JustAllowAccessTournaments());
    }
}
