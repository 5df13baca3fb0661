using MagmaFlow.Framework;
using UnityEngine;

/// <summary>
/// Lets the player grab a piece, turns it while it is held and throws it on release.
/// </summary>
public class DragRotator : BaseBehaviour
{
    [SerializeField] float rotationSpeed = 90f;

    public DNAPiece DNAPiece => GetComponent<DNAPiece>();

    private void OnMouseDown()
    {
        // A grabbed piece stops flying from an earlier throw.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        DNAPiece.OnDragStart();
        InputManager.Main.DragObject(this);
    }

    public void OnDragEnd()
    {
        DNAPiece.OnDragEnd();
    }

    public void AddImpulse(Vector3 direction, float force)
    {
        GetComponent<Rigidbody>().AddForce(direction * force, ForceMode.Impulse);
    }

    public void HandleRotation()
    {
        transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime, Space.Self);
    }
}
