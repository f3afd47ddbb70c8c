// Stand-in for the Unity engine: the UnityEngine.Events namespace (only what callers name).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
