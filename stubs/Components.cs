// Stand-in for Unity's 2D physics, animation, rendering, particle and camera components, written
// for this project's scripts: they keep the values the scripts set, and nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.deltaTime / mass);
        }
    }

    /// <summary>A circle of radius times the object's localScale.x.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal bool Touches(Vector2 centre, float otherRadius) =>
            Vector2.Distance(transform.position, centre) < radius * transform.localScale.x + otherRadius;

        internal bool Touches(Collider2D other) => Touches(other.transform.position, other.radius * other.transform.localScale.x);
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Colliders().Where(c => c.Touches(point, radius)).ToArray();
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class LineRenderer : Component
    {
        public readonly Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
        public float shapeRadius = 1;

        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        /// <summary>Like Unity's module structs, a copy writes straight through to its system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rateOverTime { get => system.emissionRate; set => system.emissionRate = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }
    }

    /// <summary>An orthographic camera; Camera.main is the one tagged "MainCamera".</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Fixed at 800 by 600 here, while Unity's pixelWidth and pixelHeight give the size the
        /// camera actually renders at.
        /// </summary>
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (screen.x - pixelWidth / 2f) * unitsPerPixel, centre.y + (screen.y - pixelHeight / 2f) * unitsPerPixel, centre.z + screen.z);
        }
    }
}
