/*
 * Only the locally owned copy claims inst in Awake. Update returns early on every other copy, so
 * just that one falls under gravity and moves by its velocity.
 */
using Mirror;
using UnityEngine;

public class PlayerMovement : NetworkBehaviour
{
    public static PlayerMovement inst;
    public bool grounded;
    public Vector3 velocity;
    public const float gravity = 20f;

    private void Awake()
    {
        if (hasAuthority)
        {
            inst = this;
        }
    }

    private void Update()
    {
        if (inst != this)
        {
            return;
        }
        // From y 1 the 1.1 ray reaches the floor top at y 0.
        grounded = Physics.Raycast(transform.position, Vector3.up * -1f, out _, 1.1f);
        if (!grounded)
        {
            velocity += Vector3.up * -gravity * Time.deltaTime;
        }
        else if (velocity.y < 0f)
        {
            velocity.y = 0f;
        }
        transform.position += velocity * Time.deltaTime;
    }
}
