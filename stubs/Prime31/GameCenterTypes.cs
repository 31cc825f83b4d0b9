// Stand-in for Prime31's Game Center data classes (GameCenterPlayer, GameCenterAchievement, GameCenterAchievementMetadata, GameCenterScore): the fields the game reads.
public class GameCenterPlayer
{
    public string playerId;
}

public class GameCenterAchievement
{
    public string identifier;
}

public class GameCenterAchievementMetadata
{
}

public class GameCenterScore
{
}
