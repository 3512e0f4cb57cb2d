/*
 * Holds display prefabs and the active player. Initialize loads one prefab per eDisplayID from
 * Resources and sets player to the first entry of PlayerManager's list. It then reports the login
 * to an UnoEventManager on the same object. The static CreateDisplayObject helpers instantiate a
 * prefab and return one of its components. DisplayPoints uses them with the POINTS prefab and
 * starts the display playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class GameDirector : ManagerBase
	{
	    public enum eDisplayID
	    {
	        TEXT,
            ARROW,
	        IMAGE,
	        JOYSTICK,
	        POINTS
	    }

		[SerializeField]
		private string m_pathName = "Display/";

        public Dictionary<eDisplayID, GameObject> registry { get; set; }

        /// <summary>
        /// Null until ServiceLocator exists and this manager has been registered with it.
        /// </summary>
        public static GameDirector Instance
        {
            get { return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<GameDirector>() : null; }
        }

        public SessionBase session { get; set; }

        public GamePlayer player { get; set; }

        /// <summary>
        /// Fills the display registry from the prefabs under m_pathName (named as eDisplayID), and
        /// logs in the first saved profile, which plays until a profile screen picks another.
        /// </summary>
        public override IEnumerator Initialize()
        {
            registry = new Dictionary<eDisplayID, GameObject>();
            foreach (eDisplayID id in System.Enum.GetValues(typeof(eDisplayID)))
            {
                // The path uses the enum name, such as "Display/POINTS"; an id without a prefab
                // gets no registry key.
                GameObject prefab = Resources.Load<GameObject>(m_pathName + id);
                if (prefab != null) registry[id] = prefab;
            }

            // Needs at least one entry in players.
            player = PlayerManager.Instance.players[0];
            UnoEventManager eventManager = GetComponent<UnoEventManager>();
            if (eventManager != null) eventManager.OnPlayerLogin(player);
            yield break;
        }

        public static T CreateDisplayObject<T>(GameObject prefab, Transform parent, Vector3 localPosition) 
        {
            GameObject instance = GameObject.Instantiate(prefab);
            // SetParent keeps the world position, so localPosition is set afterwards to place the
            // object relative to parent.
            instance.transform.SetParent(parent);
            instance.transform.localPosition = localPosition;
            return instance.GetComponent<T>();
        }

        public static T CreateDisplayObject<T> (GameObject prefab, Vector3 position) 
        {
            GameObject instance = GameObject.Instantiate(prefab, position, Quaternion.identity);
            instance.transform.localScale = Vector3.one;
            return instance.GetComponent<T>();
        }

        public GameDisplay DisplayPoints (int points, Transform parent, Vector3 localPosition)
        {
            // Needs the POINTS prefab to have loaded; a missing key throws KeyNotFoundException.
            GameDisplay display = GameDirector.CreateDisplayObject<GameDisplay> (registry[eDisplayID.POINTS], parent, localPosition);
            display.Play();
            return display;
		}

        public GameDisplay DisplayPoints(int points, Vector3 position)
        {
            GameDisplay display = GameDirector.CreateDisplayObject<GameDisplay> (registry[eDisplayID.POINTS], position);
            display.Play();
            return display;
        }
    }
}
