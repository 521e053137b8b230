// Stand-in for the Unity engine: sound, animation, cameras and lines. Sounds and triggers print a line; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine;

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float pitch = 1;

    public void Play() => Debug.Log($"{gameObject.name}: sound, pitch {pitch:F2}");
    public void PlayOneShot(AudioClip clip) => Debug.Log($"{gameObject.name}: sound {clip.name}, pitch {pitch:F2}");
}

public class Animator : Behaviour
{
    public void SetTrigger(string name) => Debug.Log($"{gameObject.name}: animation {name}");
}

public class Camera : Behaviour
{
    // The first camera on an active object tagged "MainCamera".
    public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
}

public class Shader : Object
{
    /// <summary>
    /// Always returns a shader, even for an unknown name, where Unity returns null.
    /// </summary>
    public static Shader Find(string name) => new Shader { name = name };
}

public class Material(Shader shader) : Object
{
    public Shader shader = shader;
    public Color color;
}

public class LineRenderer : Component
{
    public Material[] materials;
    public float startWidth, endWidth;
    public bool useWorldSpace = true;
    private Vector3[] positions = new Vector3[0];

    public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
    public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    public Vector3 GetPosition(int index) => positions[index];
}
