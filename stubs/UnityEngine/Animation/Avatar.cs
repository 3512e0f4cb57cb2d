// Stand-in for UnityEngine.Avatar (Unity's humanoid/generic rig description): an asset with a name; no rig is held.
namespace UnityEngine
{
    public class Avatar : Object
    {
        public bool isHuman { get; set; }
    }
}
