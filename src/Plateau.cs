/*
 * Spins its object continuously about one local axis at speed degrees per second.
 */
using UnityEngine;

public class Plateau : MonoBehaviour {

    bool visible;
    public enum Axis { X,Y,Z}

    public Axis axis;

    public float speed = 10;

    void FixedUpdate()
    {
        if (axis == Axis.Z)
        {
            // Rotate uses local space by default, and inside FixedUpdate Time.deltaTime is the
            // fixed step, so speed 10 with a 0.02 s step turns 0.2 degrees per step.
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
        if (axis == Axis.X)
        {
            transform.Rotate(Vector3.right, speed * Time.deltaTime);
        }
        if (axis == Axis.Y)
        {
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }

    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }
	
}
