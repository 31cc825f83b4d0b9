/*
 * Builds a GameInfo and a UserInfo, turns each into its line of text, parses that line back
 * through the string constructor, and checks that the text and the chosen fields come back
 * unchanged.
 */
using Xunit;

// The match settings and player loadouts that travel between clients as pipe-separated lines.
public class MatchDataTests
{
    [Fact]
    public void GameInfoAndUserInfoReadBackWhatTheyWrite()
    {
        GameInfo g = new GameInfo(GameModes.VER_2v2, NetModes.PHOTON, "2", "5", 240, true);
        // Equal texts show the parse loses nothing that ToString writes; the field checks below
        // tie the parsed values to the constructor's arguments.
        GameInfo g2 = new GameInfo(g.ToString());
        Assert.Equal(g.ToString(), g2.ToString());
        Assert.Equal(GameModes.VER_2v2, g2.gameMode);
        Assert.Equal(240, g2.roundTime);
        Assert.True(g2.cannonOnly);

        UserInfo u = new UserInfo("id1", "Ace", "avatar3", "P47", "V10", "G230", 7, 350, Camps.Blue, PersonType.virtualPerson);
        UserInfo u2 = new UserInfo(u.ToString());
        Assert.Equal(u.ToString(), u2.ToString());
        Assert.Equal(Camps.Blue, u2.camp);
        Assert.Equal(350, u2.vsRating);
    }
}
