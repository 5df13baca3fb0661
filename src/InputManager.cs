/*
 * Holds the drag state for pieces. DragObject begins a drag, each frame the dragged object eases
 * toward the cursor at its grab depth, and on mouse release the piece is thrown along its last
 * movement and a raycast under the cursor looks for a slot to attach it to. Reset clears the state
 * when a held piece is destroyed.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager Main;

    public DragRotator currentlyDragged;
    
    Vector3 screenSpace;
    Vector3 offset;
    bool isDragging = false;
    [SerializeField] LayerMask whatIsSlot;
    Vector3 mouseDragPos;

    private void Awake()
    {
        Main = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDragging)
            OnDrag();

        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            FixedDNA toAttatch;
            if (currentlyDragged != null)
            {
                // OnDragEnd runs before AssignProtein so the piece no longer counts as dragged
                // when AddPiece destroys it.
                currentlyDragged.OnDragEnd();
                // mouseDragPos holds the position from the end of the previous frame, so dir is
                // the last frame's movement.
                var dir = currentlyDragged.transform.position - mouseDragPos;
                currentlyDragged.AddImpulse(dir, 70);
            }

            toAttatch = RaycastForSlot();
            if(toAttatch != null && currentlyDragged != null)
            {
                toAttatch.AssignProtein(currentlyDragged.DNAPiece);
            }
            
        }

        if (currentlyDragged != null)
        {
            mouseDragPos = currentlyDragged.transform.position;
        }
    }

    FixedDNA RaycastForSlot()
    {
        // The ray follows the mouse, not the piece, and only hits layers in whatIsSlot within 400
        // units.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 400, whatIsSlot))
        {
            Debug.Log(hit.collider.name);
            return hit.collider.GetComponent<FixedDNA>();
        }
        return null;
    }

    void OnDrag()
    {
        if (currentlyDragged == null)
            return;
        Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
        // Lerping by 8 times frame time closes about 13% of the gap per frame at 60 fps, so the
        // piece trails the cursor smoothly.
        currentlyDragged.transform.position = Vector3.Lerp(currentlyDragged.transform.position, curPosition, 8 * Time.deltaTime);
        currentlyDragged.HandleRotation();
    }

    public void Reset()
    {
        isDragging = false;
        currentlyDragged = null;
    }

    public void DragObject(DragRotator target)
    {
        currentlyDragged = target;
        isDragging = true;
        screenSpace = Camera.main.WorldToScreenPoint(target.transform.position);
        // Storing the offset keeps the grabbed point under the cursor instead of snapping the
        // centre to it.
        offset = target.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
    }
}
