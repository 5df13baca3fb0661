/*
 * Keyboard debug shortcuts: L and K asynchronously load build-index scenes 1 and 0, and Return
 * publishes a random float on the player_landed event.
 */
using MagmaFlow.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTest : BaseBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            SceneManager.LoadSceneAsync(1);
        }
        
        if (Input.GetKeyDown(KeyCode.K))
        {
            SceneManager.LoadSceneAsync(0);
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Float Random.Range includes both ends, so the published value lies in 0 to 100
            // inclusive.
            MagmaFramework.Main.Publisher.Publish<float>("player_landed", UnityEngine.Random.Range(0.0f, 100.0f));
        }
    }
}
