/*
 * An ownable item asset that adds trophy-specific presentation data: sound group names for before
 * and after it is earned, a preview description, a full description and a prefab. All are set in
 * the inspector and read-only at runtime, and the asset menu entry lets new ones be created as
 * manifests.
 */
using UnityEngine;

namespace Uno {
    [CreateAssetMenu(fileName = "TrophyDefinition", menuName = "Manifests/TrophyDefinition", order = 300)]
    public class TrophyDefinition : OwnableItem {
        [SerializeField]
        [Header("Trophy Specific")]
        string _ToGetSoundGroup;

        public string ToGetSoundGroup {
            get {
                return _ToGetSoundGroup;
            }
        }

        [SerializeField]
        string _PreviewDescription;

        public string PreviewDescription {
            get {
                return _PreviewDescription;
            }
        }

        [SerializeField]
        string _HaveGottenSoundGroup;

        public string HaveGottenSoundGroup {
            get {
                return _HaveGottenSoundGroup;
            }
        }


        [SerializeField]
        string _Description;

        public string Description {
            get {
                return _Description;
            }
        }


        [SerializeField]
        GameObject _TrophyPrefab;

        public GameObject TrophyPrefab {
            get {
                return _TrophyPrefab;
            }
        }
    }
}
