// Stand-in for the Unity engine, which does not run here: camera, sprites with blank art, 2D
// colliders, animation states with their events, particle systems, audio and text meshes. Nothing is
// drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera over a screen of pixelWidth x pixelHeight pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 540, pixelHeight = 960;

        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unitsPerPixel, c.y + (p.y - pixelHeight / 2f) * unitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + pixelWidth / 2f, (p.y - c.y) / unitsPerPixel + pixelHeight / 2f, p.z - c.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public int sortingOrder;
        /// <summary>The sprite's size in world units at scale 1.</summary>
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    /// <summary>A trigger the size of its object's sprite.</summary>
    public class Collider2D : Behaviour
    {
        public Bounds bounds => GetComponent<SpriteRenderer>().bounds;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>
    /// Plays named states; a state's events are sent as messages to its object when their time has
    /// passed. The default state plays whenever the animator is enabled on an active object.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, AnimationEvent[]> events = new Dictionary<string, AnimationEvent[]>();
        public string defaultState = "Empty";
        float stateTime;
        int nextEvent;

        /// <summary>The state playing, or null once stopped.</summary>
        public string state { get; private set; }

        public void AddState(string name, params AnimationEvent[] stateEvents) => events[name] = stateEvents.OrderBy(e => e.time).ToArray();

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            nextEvent = 0;
        }

        /// <summary>0 plays the current state again from its start.</summary>
        public void Play(int stateNameHash) => Play(state ?? defaultState);

        public void StopPlayback() => state = null;

        void OnEnable() => Play(defaultState);

        internal override void Advance(float deltaTime)
        {
            stateTime += deltaTime;
            var playing = state;
            while (playing != null && playing == state && events.TryGetValue(playing, out var list) && nextEvent < list.Length && list[nextEvent].time <= stateTime)
                Engine.SendMessage(gameObject, list[nextEvent++].functionName);
        }
    }

    /// <summary>Plays for startDelay + duration seconds of scaled time; no particles are drawn.</summary>
    public class ParticleSystem : Behaviour
    {
        float elapsed, duration = 5, startDelay, rate, startSize = 1, forceX, forceY;
        Vector3 shapeScale = Vector3.one;
        bool playing, paused;

        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);

        public void Play()
        {
            if (!IsAlive())
                elapsed = 0;
            playing = true;
            paused = false;
        }

        public void Pause() => paused = true;
        public void Stop() => playing = paused = false;
        public bool IsAlive() => playing && elapsed < startDelay + duration;
        public bool isPlaying => playing && !paused;

        internal override void Advance(float deltaTime)
        {
            if (isPlaying)
                elapsed += deltaTime;
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) => this.constant = constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constant; }
            public float rateOverTimeMultiplier { get => system.rate; set => system.rate = value; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public float duration { get => system.duration; set => system.duration = value; }
            public MinMaxCurve startDelay { get => system.startDelay; set => system.startDelay = value.constant; }
            public float startSizeMultiplier { get => system.startSize; set => system.startSize = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system) => this.system = system;

            public Vector3 scale { get => system.shapeScale; set => system.shapeScale = value; }
        }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ForceOverLifetimeModule(ParticleSystem system) => this.system = system;

            public float xMultiplier { get => system.forceX; set => system.forceX = value; }
            public float yMultiplier { get => system.forceY; set => system.forceY = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
