using Xunit;

/// <summary>
/// One test for each job of the game, played from the start as the player plays it.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartAGame()
    {
        Assert.Equal("World/Item receipt\nWorld/Item glove\nWorld/Character chef\nWorld/Character courier", Run());
        Assert.Contains("chef_name_rus;Марко Росси", Game.Instance.DataFileCSV);
        Assert.Empty(Game.Instance.GameState.CluesData);
    }
}
