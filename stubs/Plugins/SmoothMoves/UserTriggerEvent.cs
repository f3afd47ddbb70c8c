// Stand-in for the SmoothMoves bone animation asset: the event a clip's user trigger frame sends
// to the delegates registered on its BoneAnimation.
using UnityEngine;

namespace SmoothMoves
{
    public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

    public class UserTriggerEvent
    {
        public string boneName;
        public Transform boneTransform;
        public string tag;
    }
}
