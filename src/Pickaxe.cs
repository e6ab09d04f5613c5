/*
 * Each frame, casts a ray from this transform along its forward axis and snaps removeCube and
 * placementCube to the centres of grid cells. A pending click is applied only while Time.timeScale
 * is exactly 1, so clicks are held while paused. Removal and placement both send UpdateBlock up
 * the hierarchy of the object that was hit, with a target position and a block index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Casts up to 5 units forward to mark the targeted block and the empty cell in front of it. Clicks
/// from LeftMouse and RightMouse stay pending in pendingClick until Update applies them.
/// </summary>
public class Pickaxe : MonoBehaviour
{
    public bool useRemoveCube = true;

    public PlayerPosition playerPositionScript;
    public Inventory inventory;

    public Transform removeCube;
    public Transform placementCube;
    public LayerMask mask;

    bool canPlaceBlock = true;

    Transform thisTransform;

    Renderer removeCubeRenderer;
    Vector3 fwd;

    int pendingClick = 0;

    public void LeftMouse()
    {
        pendingClick = 1;
    }
    public void RightMouse()
    {
        pendingClick = 2;
    }

    void Start()
    {
        thisTransform = transform;
        removeCubeRenderer = removeCube.GetComponent<Renderer>();
    }

    void Update()
    {
        fwd = transform.TransformDirection(Vector3.forward);
        RaycastHit h;
        if (Physics.Raycast(thisTransform.position, fwd, out h, 5, mask))
        {
            if (useRemoveCube)
            {
                removeCubeRenderer.enabled = true;
            }
            // Shifting the hit point by 0.2 along the normal picks a cell on either side of the
            // face. Example: a hit at x 3.0 with normal (1,0,0) gives 2.8, which floors to the
            // block at 2.5, and 3.2, which floors to the empty cell at 3.5.
            Vector3 p = h.point - 0.2f * h.normal;
            removeCube.position = new Vector3(Mathf.Floor(p.x)+ 0.5f, Mathf.Floor(p.y)+ 0.5f, Mathf.Floor(p.z)+ 0.5f);
            
            Vector3 p2 = h.point + 0.2f * h.normal;
            placementCube.position = new Vector3(Mathf.Floor(p2.x)+ 0.5f, Mathf.Floor(p2.y)+ 0.5f, Mathf.Floor(p2.z)+ 0.5f);
        }
        else if (useRemoveCube)
        {
            removeCubeRenderer.enabled = false;
        }

        // This is an exact comparison with 1, so any other time scale leaves pendingClick waiting.
        if (Time.timeScale == 1)
        {
            // The ray is cast again here. If it misses, the click is still cleared and dropped.
            if (pendingClick == 1)
            {
                pendingClick = 0;

                fwd = transform.TransformDirection(Vector3.forward);
                RaycastHit hit;
                if (Physics.Raycast(thisTransform.position, fwd, out hit, 5, mask))
                {
                    // The second vector's x carries the block index; 0 is sent for removal.
                    Vector3[] info = { removeCube.position, new Vector3(0, 0, 0) };
                    hit.transform.SendMessageUpwards("UpdateBlock", info, SendMessageOptions.DontRequireReceiver);
                }
            }

            if (pendingClick == 2)
            {
                pendingClick = 0;
                // A negative blockIndex can't be placed, and the click is dropped.
                if (inventory.itemLibrary[inventory.selection - 1].blockIndex > -1)
                {
                    fwd = transform.TransformDirection(Vector3.forward);
                    canPlaceBlock = true;
                    // Placement is blocked if placementCube's cell equals any cell that
                    // playerPositionScript lists as occupied. This uses Vector3 equality, which
                    // tolerates tiny float differences.
                    for (int i = 0; i < playerPositionScript.occupiedSpaces.Count; i++)
                    {
                        if ((Vector3)playerPositionScript.occupiedSpaces[i] == placementCube.position)
                        {
                            canPlaceBlock = false;
                            break;
                        }
                    }
                    RaycastHit hit;
                    if (Physics.Raycast(thisTransform.position, fwd, out hit, 5, mask) && canPlaceBlock)
                    {
                        // The selected item's blockIndex is written into x of the second vector,
                        // and the snapped empty cell is the target.
                        Vector3[] info = { placementCube.position, new Vector3(inventory.itemLibrary[inventory.selection - 1].blockIndex, 0, 0) };
                        hit.transform.SendMessageUpwards("UpdateBlock", info, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
