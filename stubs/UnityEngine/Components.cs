// Plain stand-in for the Unity engine, written for this game: the components that the scripts use,
// sprites and clips as blank named placeholders, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>No controller asset exists: the state changes only by Play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        string state;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name) => parameters[name] = true;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { shortNameHash = StringToHash(state ?? "") };

        public static int StringToHash(string name) => name.GetHashCode();

        internal override string Describe() =>
            string.Concat(parameters.Where(p => p.Value).Select(p => " " + p.Key)) + (state == null ? "" : " state=" + state);
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Prints a line for each clip played; isPlaying holds for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        float playingUntil;

        public bool isPlaying => Engine.clock < playingUntil;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Console.WriteLine("[audio] " + gameObject.name + ": " + clip?.name);
            playingUntil = Math.Max(playingUntil, Engine.clock + (clip?.length ?? 0));
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;

        internal override string Describe() => (sprite == null ? "" : " sprite=" + sprite.name) + (flipX ? " flipX" : "");
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;

        internal override string Describe() => string.Format(CultureInfo.InvariantCulture, " size={0:0.00}", orthographicSize);
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of size around the object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Transform transform { get; internal set; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;

        internal override string Describe() => " text=" + text;
    }
}
