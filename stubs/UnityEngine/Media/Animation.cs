// Stand-in for the Unity engine: Animation, Animator and their clips and controllers; they keep what is set and play nothing.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9,
    }

    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        // A blank clip has no frames.
        public float length { get { return 0f; } }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; }
        public AnimatorControllerParameterType type { get; }
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode { get; set; }

        // Playing is instant: the call succeeds and nothing moves.
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_Controller = new RuntimeAnimatorController();

        // The blank controller declares no parameters.
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }
        public int parameterCount { get { return parameters.Length; } }

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } }
        public AnimatorUpdateMode updateMode { get; set; }

        // The blank controller has no states for parameters to drive.
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }

        public void Play(string stateName) { }
        public void StopPlayback() { }
    }
}
