// Stand-in for DarkTonic.MasterAudio.DynamicSoundGroupCreator (Master Audio's prefab that adds sound groups at run
// time): when it wakes it registers the groups it lists (name, clip length, variation count) that do not exist yet,
// and removes them again when destroyed if removeGroupsOnSceneChange is set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class DynamicSoundGroupCreator : MonoBehaviour
    {
        [Serializable]
        public class GroupSpec
        {
            public string name;
            public float clipLength = 1f;
            public int variations = 1;
        }

        public List<GroupSpec> groups = new List<GroupSpec>();
        public bool removeGroupsOnSceneChange = true;
        [NonSerialized] List<string> m_Added = new List<string>();

        /// <summary>Host helper: lists a group for this creator to add.</summary>
        public DynamicSoundGroupCreator AddGroup(string groupName, float clipLength, int variations = 1)
        {
            groups.Add(new GroupSpec { name = groupName, clipLength = clipLength, variations = variations });
            return this;
        }

        void Awake()
        {
            if (m_Added == null) m_Added = new List<string>();
            foreach (var g in groups)
            {
                if (g == null || string.IsNullOrEmpty(g.name)) continue;
                if (MasterAudio.SoundGroupExists(g.name)) { Debug.LogWarning("MasterAudio: Sound Group '" + g.name + "' already exists; the dynamic group is not added."); continue; }
                MasterAudio.RegisterGroup(g.name, g.clipLength, g.variations);
                m_Added.Add(g.name);
            }
        }

        void OnDestroy()
        {
            if (!removeGroupsOnSceneChange || m_Added == null) return;
            foreach (var n in m_Added) MasterAudio.RemoveGroup(n);
            m_Added.Clear();
        }
    }
}
