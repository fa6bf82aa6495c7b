using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests {

    [Fact]
    public void EachPlayerIsDealtItsOwnFourKeysOnce()
    {
        KeyCode[] player1 = new GameInputManager("Player1").getRandomKeys();
        KeyCode[] player2 = new GameInputManager("Player2").getRandomKeys();

        Assert.Equal(new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }.OrderBy(k => k), player1.OrderBy(k => k));
        Assert.Equal(new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow }.OrderBy(k => k), player2.OrderBy(k => k));
    }
}
