// Stand-in for the Unity engine: Collider2D, BoxCollider2D and Rigidbody2D. No forces or solver run:
// after FixedUpdate, while time runs, boxes that overlap (axis-aligned, at their world position and
// scale) are contacts, and every contact counts as a trigger: OnTriggerEnter2D, OnTriggerStay2D and
// OnTriggerExit2D go to both colliders' objects (and to the object of the Rigidbody2D each belongs
// to). As in the engine, two colliders touch only when at least one has a Rigidbody2D and they don't
// share it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // Touching, at the last physics step, a collider on one of these layers.
        public bool IsTouchingLayers(int layerMask = -1)
        {
            foreach (KeyValuePair<Collider2D, Collider2D> pair in Physics2D.s_Contacts)
            {
                Collider2D other = pair.Key == this ? pair.Value : pair.Value == this ? pair.Key : null;
                if (other != null && !other.m_Destroyed && (layerMask & (1 << other.gameObject.layer)) != 0) return true;
            }
            return false;
        }

        // The Rigidbody2D on this object or its nearest parent that has one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D body = t.m_GameObject.FindOwn(typeof(Rigidbody2D)) as Rigidbody2D;
                    if (body != null && !body.m_Destroyed) return body;
                }
                return null;
            }
        }

        // The world box; none for a shape the stand-in doesn't know.
        internal virtual bool WorldBox(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            float cx = center.x + offset.x * scale.x, cy = center.y + offset.y * scale.y;
            float hx = Mathf.Abs(m_Size.x * scale.x) / 2f, hy = Mathf.Abs(m_Size.y * scale.y) / 2f;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
            return true;
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public static class Physics2D
    {
        // Contacts of the last step, each pair once.
        internal static readonly List<KeyValuePair<Collider2D, Collider2D>> s_Contacts = new List<KeyValuePair<Collider2D, Collider2D>>();

        // One physics step: the new contacts, then the trigger messages.
        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (Object o in Engine.FindObjects(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled) colliders.Add(c);
            }

            List<KeyValuePair<Collider2D, Collider2D>> previous = new List<KeyValuePair<Collider2D, Collider2D>>(s_Contacts);
            s_Contacts.Clear();
            for (int i = 0; i < colliders.Count; i++)
            {
                Vector2 aMin, aMax;
                if (!colliders[i].WorldBox(out aMin, out aMax)) continue;
                Rigidbody2D aBody = colliders[i].attachedRigidbody;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector2 bMin, bMax;
                    if (!colliders[j].WorldBox(out bMin, out bMax)) continue;
                    Rigidbody2D bBody = colliders[j].attachedRigidbody;
                    if ((aBody == null && bBody == null) || aBody == bBody) continue;
                    if (aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y)
                        s_Contacts.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
                }
            }

            foreach (KeyValuePair<Collider2D, Collider2D> pair in previous)
                if (!s_Contacts.Contains(pair)) Tell(pair, "OnTriggerExit2D");
            foreach (KeyValuePair<Collider2D, Collider2D> pair in new List<KeyValuePair<Collider2D, Collider2D>>(s_Contacts))
                Tell(pair, previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        static void Tell(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            Tell(pair.Key, pair.Value, message);
            Tell(pair.Value, pair.Key, message);
        }

        static void Tell(Collider2D to, Collider2D other, string message)
        {
            if (to.m_Destroyed || other.m_Destroyed) return;
            Messages.Send(to.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver, 0);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
                Messages.Send(body.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver, 0);
        }

        internal static void Reset() { s_Contacts.Clear(); }
    }
}
