using Xunit;

public class StartTests
{
    /// <summary>The example's start as a user types it: the title's clip event and the fade lead to
    /// the menu, Return plays, and the first level's tutorial and enemy answer the keys.</summary>
    [Fact]
    public void TypedKeysGoFromTitleThroughMenuIntoTheTutorial()
    {
        Program.Begin();
        Assert.StartsWith("[1 MainMenu]", Program.Run("160"));
        Assert.StartsWith("[2 Level1] player (0.00, 0.00) health 100 food 100 score 0", Program.Run("Enter 60").Split('\n')[^1]);
        Program.Run("D 30");
        string status = Program.Run("D K 20");
        Assert.Contains("enemy", status);
        Assert.Contains("health 20", status);
        Assert.Contains("says: \"Strike with J.\"", status);
    }
}
