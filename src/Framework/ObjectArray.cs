/*
 * Asset holding an array of GameObjects, made from the editor's Create menu.
 */
using UnityEngine;

namespace Framework
{
    [CreateAssetMenu(fileName = "ObjectArray", menuName = "Object Array", order = 1)]
    public class ObjectArray : ScriptableObject
    {
        public GameObject[] Objects;
    }
}
