using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests {

    [Fact]
    public void EachPlayerIsDealtItsOwnFourKeysOnce()
    {
        GameInputManager manager1 = new GameInputManager("Player1");
        GameInputManager manager2 = new GameInputManager("Player2");
        KeyCode[] player1 = manager1.getRandomKeys();
        KeyCode[] player2 = manager2.getRandomKeys();

        // Sorting both sides ignores the order in which keys are dealt. The expected keys are four
        // distinct values, so any missing, extra or repeated key makes the sequences differ.
        Assert.Equal(new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }.OrderBy(k => k), player1.OrderBy(k => k));
        // The second manager must yield only the arrow keys, so the two player names must select
        // separate key sets.
        Assert.Equal(new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow }.OrderBy(k => k), player2.OrderBy(k => k));
    }
}
