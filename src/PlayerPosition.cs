using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the cell centres the player's body takes up, so Pickaxe can refuse to place a block there.
/// </summary>
public class PlayerPosition : MonoBehaviour
{
    public Generator generator;
    public Vector3 size = new Vector3(1, 2, 1);
    public ArrayList occupiedSpaces = new ArrayList(1);

    void Update()
    {
        occupiedSpaces = generator.TestPlayerPosition(transform.position, size);
    }
}
