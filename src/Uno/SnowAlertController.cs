/*
 * At Start, instantiates one alert prefab per description under this object and indexes each
 * SnowAlert by its id, starting inactive, so scanners can look alerts up by tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class SnowAlertController : MonoBehaviour
    {
        [System.Serializable]
        public struct AlertDescription
        {
            public string id;
            public GameObject prefab;
        }

        [SerializeField]
        private List<AlertDescription> m_alertDescriptions = new List<AlertDescription>();

        public Dictionary<string, SnowAlert> alerts { get; set; }

        private void Awake()
        {
            // Created in Awake, so it exists before Start fills it.
            alerts = new Dictionary<string, SnowAlert>();
        }

        private void Start()
        {
            for (int i = 0; i < m_alertDescriptions.Count; ++i)
            {
                AlertDescription description = m_alertDescriptions[i];
                GameObject instance = Instantiate(description.prefab, transform);
                // A repeated id overwrites the earlier entry, while the earlier instance stays in
                // the scene. Each prefab needs a SnowAlert component.
                alerts[description.id] = instance.GetComponent<SnowAlert>();
                alerts[description.id].active = false;
            }
        }
    }
}
