/*
 * Drives the round's UI: an HP fill bar, a score text and a replay button, all fetched once in
 * Awake and reached through the static Main. DNAController and ScoreManager call in at turn start,
 * at turn end and on damage.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasContrller : BaseBehaviour
{
    public static CanvasContrller Main;
    Image hp;
    TextMeshProUGUI score;
    Button replayBtn;

    private void Awake()
    {
        Main = this;
        hp = GetSubcomponent<Image>(transform, "HP");
        score = GetSubcomponent<TextMeshProUGUI>(transform, "Score");
        replayBtn = GetSubcomponent<Button>(transform, "Replay");
        replayBtn.onClick.AddListener(() =>
        {
            // Replay starts a turn directly, without moving the camera.
            DNAController.Main.StartTurn();
        });
    }

    public void SetHp(float amount)
    {
        // Maps hp on a 0 to 100 scale to a fill fraction, so 70 tweens the bar to 0.7 over half a
        // second.
        hp.DOFillAmount(amount / 100f, 0.5f);
    }

    public void OnTurnStart()
    {
        DisplayHp(true);
        score.text = "";
        replayBtn.gameObject.SetActive(false);
    }

    public void OnEndTurn()
    {
        DisplayHp(false);
        score.text = "Genetic repair over!\nYou managed " + ScoreManager.Main.timeSurvived + " seconds";
        replayBtn.gameObject.SetActive(true);
    }

    public void DisplayHp(bool value)
    {
        hp.transform.parent.gameObject.SetActive(value);
    }
}
