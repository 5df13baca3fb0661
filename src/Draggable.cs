/*
 * Lets the mouse drag an object at its original screen depth, keeping the offset from the grab
 * point so the object does not jump to the cursor.
 */
using UnityEngine;

public class Draggable : MonoBehaviour
{
    private Vector3 screenSpace;
    private Vector3 offset;

    void OnMouseDown()
    {
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
    }

    void OnMouseDrag()
    {
        Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
        transform.position = curPosition;
    }
}
