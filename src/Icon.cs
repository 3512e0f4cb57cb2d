/*
 * Shows a billboard icon that turns toward a camera and plays queued icons one at a time through a
 * timed enter, hold and exit cycle. The head of the queue list is the current icon. Update copies
 * that head into m_icon, advances the copy's state each frame, and at REMOVE drops the head and
 * promotes the next entry or clears the slot. Queue calls append behind the current icon. Start
 * calls and StopIcon make the current icon exit and discard everything after the head.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class Icon : MonoBehaviour
{
    public Camera m_camera;

    public bool m_rotateX;
    public bool m_rotateY = true;

    /// <summary>
    /// This is a struct, so m_icon is a copy of the queue entry; state and timer changes on m_icon
    /// never reach the list, which only holds names and timings in order.
    /// </summary>
    public struct IconInfo
    {
        public Icon owner;
        public string name;
        public State state;
        public float wait;
        public float duration;
        public float timer;

        public IconInfo(Icon ownerIn, string nameIn, float waitIn, float durationIn = INFINITE)
        {
            owner = ownerIn;
            name = nameIn;
            state = State.INACTIVE;
            wait = waitIn;
            duration = durationIn;
            timer = 0.0f;
        }

        /// <summary>
        /// The timer runs from the first WAIT frame through every later state, so duration counts
        /// from the same start as wait: with wait 1 and duration 3, the icon enters after 1 s and
        /// exits after 3 s in total. ENTER and EXIT each last one frame to fire their trigger, and
        /// REMOVE stays until the owner replaces the icon.
        /// </summary>
        public void Update()
        {
            timer += Time.deltaTime;

            switch (state)
            {
                case State.WAIT:
                    if (timer >= wait)
                    {
                        state = State.ENTER;
                    }
                    break;

                case State.ENTER:
                    SetAnimation("Enter");
                    state = State.ACTIVE;
                    break;

                case State.ACTIVE:
                    if (infinite == false && timer >= duration)
                    {
                        state = State.EXIT;
                    }
                    break;

                case State.EXIT:
                    SetAnimation("Exit");
                    state = State.REMOVE;
                    break;

                default:
                    break;
            }
        }

        public void SetAnimation(string name)
        {
            owner.m_animator.SetTrigger(name);
        }

        public bool valid
        {
            get { return !(string.IsNullOrEmpty(name)); }
        }

        public bool infinite
        {
            get { return (duration == INFINITE); }
        }

        public enum State
        {
            INACTIVE,
            WAIT,
            ENTER,
            ACTIVE,
            EXIT,
            REMOVE,
        }

        public const float INFINITE = -1.0f;
    }

    private Dictionary<string, Texture> m_iconTextures = new Dictionary<string, Texture>();

    private List<IconInfo> m_iconQueue = new List<IconInfo>();

    private IconInfo m_icon;

    public string Name
    {
        get { return m_icon.name; }
    }

    public IconInfo.State State
    {
        get { return m_icon.state; }
    }

    private Animator m_animator;
    private AudioSource m_audioSource;

    void Start()
    {
        Assert.raiseExceptions = true;

        // Every texture under the Resources Textures folder is keyed by its asset name; a later
        // texture with the same name replaces an earlier one.
        Texture[] textures = Resources.LoadAll<Texture>("Textures");
        for (int i = 0; i < textures.Length; i++)
        {
            m_iconTextures[textures[i].name] = textures[i];
        }

        m_animator = GetComponent<Animator>();

        m_audioSource = GetComponent<AudioSource>();

        if (m_camera == null)
        {
            m_camera = Camera.main;
        }
    }

    void Update()
    {
        // Points from this object to the camera; with m_rotateX off the vector is flattened to the
        // horizontal plane, and with m_rotateY off its x part is removed before the look rotation
        // is built.
        Vector3 forward = m_camera.transform.position - transform.position;

        if (m_rotateX == false)
        {
            forward.y = 0.0f;
        }

        if (m_rotateY == false)
        {
            forward.x = 0.0f;
        }

        transform.rotation = Quaternion.LookRotation(forward.normalized) * new Quaternion(0, 180.0f, 0, 1);

        // An empty name means there is no current icon: the queue head, if any, starts in WAIT and
        // is first updated on the next frame.
        if (string.IsNullOrEmpty(m_icon.name))
        {
            if (m_iconQueue.Count > 0)
            {
                m_icon = m_iconQueue[0];
                m_icon.state = IconInfo.State.WAIT;
            }
        }
        else
        {
            m_icon.Update();

            if (m_icon.state == IconInfo.State.REMOVE)
            {
                // The finished icon is still at index 0, so removing it exposes the next queued
                // entry.
                if (m_iconQueue.Count > 0)
                {
                    m_iconQueue.RemoveAt(0);
                }

                if (m_iconQueue.Count > 0)
                {
                    m_icon = m_iconQueue[0];
                    m_icon.state = IconInfo.State.WAIT;
                }
                else
                {
                    m_icon = new IconInfo();
                }
            }
        }
    }

    public void QueueIcon(string name, float wait, float duration = IconInfo.INFINITE)
    {
        // When the only entry is the current icon and it has no duration, it is told to exit so
        // that the new icon can follow.
        if ((m_iconQueue.Count == 1) && (m_icon.valid == true) && (m_icon.infinite == true))
        {
            m_icon.state = IconInfo.State.EXIT;
        }

        m_iconQueue.Add(new IconInfo(this, name, wait, duration));
    }

    public void QueueIcon(string[] names, float wait, float duration = IconInfo.INFINITE)
    {
        // With integers, Random.Range excludes the upper bound, so any of the names can be picked;
        // a name with no loaded texture is ignored.
        string name = names[Random.Range(0, names.Length)];

        if (m_iconTextures.ContainsKey(name))
        {
            if ((m_iconQueue.Count == 1) && (m_icon.valid == true) && (m_icon.infinite == true))
            {
                m_icon.state = IconInfo.State.EXIT;
            }

            m_iconQueue.Add(new IconInfo(this, name, wait, duration));
        }
    }

    public void StartIcon(string name, float wait = 0.0f, float duration = IconInfo.INFINITE)
    {
        if (m_icon.valid == true)
        {
            m_icon.state = IconInfo.State.EXIT;
        }

        // The loop stops at index 1, which keeps the current icon at the head so its exit and
        // removal still run before the new entry.
        for (int i = (m_iconQueue.Count - 1); i > 0; i--)
        {
            m_iconQueue.RemoveAt(i);
        }

        m_iconQueue.Add(new IconInfo(this, name, wait, duration));
    }

    public void StartIcon(string[] names, float wait = 0.0f, float duration = IconInfo.INFINITE)
    {
        string name = names[Random.Range(0, names.Length)];

        if (m_iconTextures.ContainsKey(name))
        {
            if (m_icon.valid == true)
            {
                m_icon.state = IconInfo.State.EXIT;
            }

            for (int i = (m_iconQueue.Count - 1); i > 0; i--)
            {
                m_iconQueue.RemoveAt(i);
            }

            m_iconQueue.Add(new IconInfo(this, name, wait, duration));
        }
    }

    public void StopIcon()
    {
        if (m_icon.valid == true)
        {
            m_icon.state = IconInfo.State.EXIT;
        }

        for (int i = (m_iconQueue.Count - 1); i > 0; i--)
        {
            m_iconQueue.RemoveAt(i);
        }
    }

    public void SetTexture()
    {
        if (m_icon.valid == true)
        {
            if (m_iconTextures.ContainsKey(m_icon.name))
            {
                GetComponent<Renderer>().material.mainTexture = m_iconTextures[m_icon.name];
            }
        }
    }

    public void PlaySound()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Play();
        }
    }
}
