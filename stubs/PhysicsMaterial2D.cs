// Plain stand-in for the Unity engine (headless): a 2D physics material. A bouncy one on a collider sends a Dynamic
// body back off a solid collider instead of stopping it.
using System;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public abstract partial class Collider2D { public PhysicsMaterial2D sharedMaterial; }

    public static partial class Physics2D
    {
        // The speed into a surface after the push-out: reversed and scaled by the bouncier of the two materials, else 0.
        static float Rebound(Collider2D a, Collider2D b, float v)
        {
            float k = Math.Max(Bounciness(a), Bounciness(b));
            return k > 0 ? -v * k : 0;
        }

        static float Bounciness(Collider2D c) => c.sharedMaterial?.bounciness ?? 0;
    }
}
