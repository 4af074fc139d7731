using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A twisty cube: its children are the 27 cubies at local positions -1, 0 or 1 on each axis. A
/// scramble is a random sequence of layer turns, played in Update at speed turns per second.
/// </summary>
public class CubeController : MonoBehaviour
{
    public float speed;

    private readonly Queue<int> turns = new Queue<int>();
    private float sinceTurn;

    public void onButtonClick(string action)
    {
        if (action == "scramble")
        {
            for (int i = 0; i < 20; i++)
            {
                turns.Enqueue(Random.Range(0, 9));
            }
        }
    }

    void Update()
    {
        if (turns.Count == 0)
        {
            return;
        }
        sinceTurn += speed * Time.deltaTime;
        if (sinceTurn >= 1f)
        {
            sinceTurn = 0f;
            Turn(turns.Dequeue());
        }
    }

    /// <summary>
    /// Turns one layer 90 degrees: turn / 3 is the axis (x, y, z), turn % 3 the layer (-1, 0, 1).
    /// </summary>
    private void Turn(int turn)
    {
        int axis = turn / 3;
        int layer = turn % 3 - 1;
        Vector3 axisVector = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform cubie = transform.GetChild(i);
            Vector3 p = cubie.localPosition;
            if ((axis == 0 ? p.x : axis == 1 ? p.y : p.z) != layer)
            {
                continue;
            }
            cubie.localPosition = axis == 0 ? new Vector3(p.x, -p.z, p.y) : axis == 1 ? new Vector3(p.z, p.y, -p.x) : new Vector3(-p.y, p.x, p.z);
            cubie.Rotate(axisVector, 90f);
        }
    }
}
