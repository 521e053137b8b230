// Stand-in for the Unity engine: box colliders, raycasts and rigidbodies that fall, are pushed and rest on colliders.
using System;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;

    // The box of its transform's scale around its position.
    internal Vector3 min => transform.position - transform.localScale / 2;
    internal Vector3 max => transform.position + transform.localScale / 2;
}

public class BoxCollider : Collider { }

public class CapsuleCollider : Collider { }

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public enum ForceMode { Force, Impulse }

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
        Raycast(origin, direction, out _, maxDistance, layerMask);

    // The nearest collider the ray enters within maxDistance; a ray that starts inside a box does not hit it.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        direction = direction.normalized;
        foreach (var collider in Host.Live<Collider>())
        {
            if (!collider.enabled || (layerMask & 1 << collider.gameObject.layer) == 0) continue;
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float a = (collider.min[i] - origin[i]) / direction[i], b = (collider.max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > 0 && near <= far)
            {
                hitInfo = new RaycastHit { collider = collider, point = origin + direction * near };
                maxDistance = near;
            }
        }
        return hitInfo.collider != null;
    }
}

public class Rigidbody : Component
{
    public float mass = 1, linearDamping;
    public Vector3 linearVelocity;
    private Vector3 force, impulse;

    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        if (mode == ForceMode.Impulse) impulse += force;
        else this.force += force;
    }

    // One physics step; a body that sinks into a collider with no Rigidbody is put back on its top.
    internal void Step()
    {
        linearVelocity += (Physics.gravity + force / mass) * Time.fixedDeltaTime + impulse / mass;
        linearVelocity /= 1 + linearDamping * Time.fixedDeltaTime;
        force = impulse = default;
        transform.position += linearVelocity * Time.fixedDeltaTime;

        var body = GetComponent<Collider>();
        if (body == null || !body.enabled) return;
        foreach (var ground in Host.Live<Collider>())
            if (ground.enabled && ground.GetComponentInParent<Rigidbody>() == null && transform.position.y > ground.max.y
                && Enumerable.Range(0, 3).All(i => body.min[i] < ground.max[i] && body.max[i] > ground.min[i]))
            {
                transform.position = new Vector3(transform.position.x, ground.max.y + transform.localScale.y / 2, transform.position.z);
                linearVelocity.y = Math.Max(linearVelocity.y, 0);
            }
    }
}
