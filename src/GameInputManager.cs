/*
 * Builds a four-key table for one player and hands out shuffled copies of it, so the same keys can
 * be given different roles. The constructor fills the table once from the player name.
 * getRandomKeys then draws from the table without changing it.
 */
using UnityEngine;

/// <summary>
/// Each manager holds its own key table, set for the player name it is built with.
/// </summary>
public class GameInputManager {

    KeyCode[] keys = new KeyCode[4];

    public GameInputManager(string playerName)
    {
        if (playerName.Equals("Player1"))
        {
            keys[0] = KeyCode.W;
            keys[1] = KeyCode.A;
            keys[2] = KeyCode.S;
            keys[3] = KeyCode.D;
        }
        else if (playerName.Equals("Player2"))
        {
            keys[0] = KeyCode.UpArrow;
            keys[1] = KeyCode.DownArrow;
            keys[2] = KeyCode.RightArrow;
            keys[3] = KeyCode.LeftArrow;
        }
	}

    public KeyCode[] getRandomKeys() {
        KeyCode[] randomKeys = new KeyCode[4];

        // Each later slot is redrawn until it differs from every earlier pick, so the result is an
        // ordering of the four table keys.
        randomKeys[0] = keys[Random.Range(0, 4)];
        do
        {
            randomKeys[1] = keys[Random.Range(0, 4)];
        }
        while (randomKeys[1].Equals(randomKeys[0]));

        do
        {
            randomKeys[2] = keys[Random.Range(0, 4)];
        }
        while (randomKeys[2].Equals(randomKeys[0]) || randomKeys[2].Equals(randomKeys[1]));

        do
        {
            randomKeys[3] = keys[Random.Range(0, 4)];
        }
        while (randomKeys[3].Equals(randomKeys[0]) || randomKeys[3].Equals(randomKeys[1]) || randomKeys[3].Equals(randomKeys[2]));

        return randomKeys;
    }
}
