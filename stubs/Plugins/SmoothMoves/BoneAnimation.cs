// Stand-in for the SmoothMoves bone animation asset: a bone-animated character. Animation is
// art and plays nothing here: the component keeps which clip was asked for (a clip takes no
// time, so a queued clip follows on the next frame) and the user trigger delegates the game
// registers; texture swaps change nothing that is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class BoneAnimation : MonoBehaviour
    {
        public List<TextureAtlas> textureAtlases = new List<TextureAtlas>();

        Animation mAnimationComponent;
        Renderer mRendererComponent;
        string mCurrentClip;
        readonly List<string> mQueue = new List<string>();
        UserTriggerDelegate mUserTriggerDelegate;

        // The engine animation the clips would run on (the game sets its wrap mode).
        public Animation mAnimation
        {
            get
            {
                if (mAnimationComponent == null)
                {
                    mAnimationComponent = GetComponent<Animation>();
                    if (mAnimationComponent == null) mAnimationComponent = gameObject.AddComponent<Animation>();
                }
                return mAnimationComponent;
            }
        }

        // The renderer that draws the character (the game sets its sorting layer and order).
        public Renderer mRenderer
        {
            get
            {
                if (mRendererComponent == null)
                {
                    mRendererComponent = GetComponent<Renderer>();
                    if (mRendererComponent == null) mRendererComponent = gameObject.AddComponent<MeshRenderer>();
                }
                return mRendererComponent;
            }
        }

        // True while a clip has been asked for and not stopped.
        public bool isPlaying
        {
            get { return mCurrentClip != null; }
        }

        public bool IsPlaying(string clipName)
        {
            return mCurrentClip != null && mCurrentClip == clipName;
        }

        // Starts clipName at once; whatever was queued is dropped.
        public void Play(string clipName)
        {
            mQueue.Clear();
            mCurrentClip = clipName;
        }

        // Plays clipName after the current clip and those queued before it; at once when
        // nothing plays.
        public void PlayQueued(string clipName)
        {
            if (mCurrentClip == null) mCurrentClip = clipName;
            else mQueue.Add(clipName);
        }

        // The current clip is over (clips take no time here): the next queued one starts.
        protected virtual void Update()
        {
            if (mQueue.Count == 0) return;
            mCurrentClip = mQueue[0];
            mQueue.RemoveAt(0);
        }

        public void Stop()
        {
            mQueue.Clear();
            mCurrentClip = null;
        }

        // Would draw newTexture of newAtlas in place of original of originalAtlas (art: nothing
        // is drawn here).
        public void SwapTexture(string originalAtlas, string original, string newAtlas, string newTexture) { }

        // Would draw the bone boneName with its own texture again (art: nothing is drawn here).
        public void RestoreBoneTexture(string boneName) { }

        // The transform of the bone named boneName; the rig is art, so a missing bone is made as
        // a child named after it.
        public Transform GetBoneTransform(string boneName)
        {
            Transform bone = FindDeep(transform, boneName);
            if (bone == null)
            {
                GameObject go = new GameObject(boneName);
                bone = go.transform;
                bone.parent = transform;
                bone.localPosition = Vector3.zero;
                bone.localRotation = Quaternion.identity;
                bone.localScale = Vector3.one;
            }
            return bone;
        }

        static Transform FindDeep(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                Transform child = t.GetChild(i);
                if (child.name == name) return child;
                Transform found = FindDeep(child, name);
                if (found != null) return found;
            }
            return null;
        }

        // The delegate is called by the clips' user trigger frames (none play here).
        public void RegisterUserTriggerDelegate(UserTriggerDelegate del)
        {
            mUserTriggerDelegate += del;
        }
    }
}
