/*
 * Spins the ball about its local x axis at speed degrees per second while a run is active, and
 * lets other code switch the Rigidbody's gravity on or off.
 */
using UnityEngine;

public class RotateBall : MonoBehaviour
{
    public float speed = 10f;

    public Rigidbody rb;

    private GameManager gameManager;

    private void Start()
    {
        gameManager = FindObjectOfType<GameManager>();

        rb = GetComponent<Rigidbody>();
    }

    public void ActivateGravity()
    {
        rb.useGravity = true;
    }

    public void DeactivateGravity()
    {
        rb.useGravity = false;
    }

    void Update()
    {
        if (gameManager.gameStarted)
        {
            transform.Rotate(Vector3.right, speed * Time.deltaTime);
        }

    }
}
