// Stand-in for the Unity engine: assets and the engine components that draw or sound nothing here.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { }

        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour { }
}
