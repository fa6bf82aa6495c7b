/*
 * Button handlers that switch scenes: one returns to the start scene, and one loads the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonScript : MonoBehaviour {
    public void Restart() {
        SceneManager.LoadScene("Start");
        SceneManager.UnloadSceneAsync("Level01");
    }
    public void LoadGame() {
        SceneManager.LoadScene("Level01");//Scene loading
    }
}
