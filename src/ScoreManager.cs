/*
 * Holds the turn's hp and timing. timeSurvived holds the start timestamp during a turn and the
 * elapsed seconds after OnTurnEnd, so a start at 12.0 and an end at 47.5 gives 35.5. TakeDamage
 * ends the turn at zero or below.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Main;

    public float hp;

    public float timeSurvived;

    private void Awake()
    {
        Main = this;
    }

    public void OnTurnStarted()
    {
        hp = 100;
        CanvasContrller.Main.SetHp(100);
        timeSurvived = Time.time;
    }

    public void OnTurnEnd(float timeAtEnd)
    {
        timeSurvived = timeAtEnd - timeSurvived;
    }

    public void TakeDamage(float amount)
    {
        hp -= amount;
        Debug.Log("Taken " + amount + " damage. New Hp: " + hp);

        CanvasContrller.Main.SetHp(hp);
        if (hp <= 0)
        {
            DNAController.Main.EndTurn();
        }
    }
}
