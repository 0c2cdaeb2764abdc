// Stand-in for the NGUI library: SpinWithMouse, which turns a model as the touch drags across it.
using UnityEngine;

/// <summary>A drag across the object turns target (its own transform when none) about its y axis.</summary>
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
    public float speed = 1f;

    private void OnDrag(Vector2 delta)
    {
        Transform t = target == null ? transform : target;
        t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
    }
}
