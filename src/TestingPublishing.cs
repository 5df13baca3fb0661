/*
 * Key-driven harness for the framework: keys 1 to 4 subscribe matching float handlers to
 * "player_landed" on the MagmaFramework publisher, Q, W, E and R unsubscribe them, and C and P
 * request pooled objects by name.
 */
using MagmaFlow.Framework;
using UnityEngine;

public class TestingPublishing : BaseBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            MagmaFramework.Main.Publisher.Subscribe<float>("player_landed", SubOne);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            MagmaFramework.Main.Publisher.Subscribe<float>("player_landed", SubTwo);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            MagmaFramework.Main.Publisher.Subscribe<float>("player_landed", SubThree);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            MagmaFramework.Main.Publisher.Subscribe<float>("player_landed", SubFour);
        }



        // Each letter removes the handler its number key added: Q for 1, W for 2, E for 3, R for
        // 4.
        if (Input.GetKeyDown(KeyCode.Q))
        {

            MagmaFramework.Main.Publisher.Unsubscribe<float>("player_landed", SubOne);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            MagmaFramework.Main.Publisher.Unsubscribe<float>("player_landed", SubTwo);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            MagmaFramework.Main.Publisher.Unsubscribe<float>("player_landed", SubThree);
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            MagmaFramework.Main.Publisher.Unsubscribe<float>("player_landed", SubFour);
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            // The pooled object is requested by the name "Cube"; P below does the same with
            // "Sphere".
            InstantiatePooled<GameObject>("Cube");
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            InstantiatePooled<GameObject>("Sphere");
        }
    }

    void SubOne(float value)
    {
        Debug.Log("SubOne says: " + value);
    }

    void SubTwo( float value)
    {
        Debug.Log("SubTwo says: " + value);
    }

    void SubThree(float value)
    {
        Debug.Log("SubThree says: " + value);
    }

    void SubFour( float value)
    {
        Debug.Log("SubFour says: " + value);
        // SubFour is the only handler that also calls ClearTransform after logging.
        ClearTransform();
    }

    void SubFive( float value)
    {
        Debug.Log("SubFive says: " + value);
    }
}
