/*
 * Holds a list of elements, created empty in Awake so readers after that never see null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.StackAttack
{
    public class Elements : MonoBehaviour
    {
        public List<Element> elements { get; set; }

        private void Awake()
        {
            elements = new List<Element>();
        }
    }
}
