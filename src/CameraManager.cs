/*
 * Moves the camera between placed transforms with DOTween: it starts at StartCamLocation, glides
 * to the menu pose, and MoveToGame starts a round and carries the camera to the game pose. The
 * shared isAnimating flag blocks new moves and quitting until the current move finishes.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using UnityEngine;

public class CameraManager : BaseBehaviour
{
    public static CameraManager Main;

    public Transform GameCamLocation;
    public Transform MenuCamLocation;

    public Transform StartCamLocation;

    bool isAnimating = false;

    private void Awake()
    {
        Main = this;

        transform.position = StartCamLocation.position;
        transform.rotation = StartCamLocation.rotation;

        // The first menu move is a 15-second tween rather than the 2-second default, handed to
        // BaseBehaviour's Invoke with an argument of 1.
        Invoke(() => { MoveToMenu(15); }, 1);
    }

    public void MoveToGame()
    {
        if (!isAnimating)
        {
            // The round starts when the move begins, so play is under way before the camera
            // arrives.
            DNAController.Main.StartTurn();
            isAnimating = true;
            transform.DOMove(GameCamLocation.position, 2).OnComplete(() =>
            {
                // Only the move tween clears the flag; the rotation has the same duration, so both
                // finish together.
                isAnimating = false;
                CanvasContrller.Main.DisplayHp(true);
            });
            transform.DORotateQuaternion(GameCamLocation.rotation, 2);
        }
    }

    public void MoveToMenu(float speed = 2)
    {
        if (!isAnimating)
        {
            CanvasContrller.Main.DisplayHp(false);
            isAnimating = true;
            transform.DOMove(MenuCamLocation.position, speed).OnComplete(() =>
            {
                isAnimating = false;
            });
            transform.DORotateQuaternion(MenuCamLocation.rotation, speed);
        }
    }

    public void QuitGame()
    {
        if (!isAnimating)
        {
            Debug.Log(" Quitting game ");
            Application.Quit();
        }
    }
}
