/*
 * Holds a list of AI commands as an editable Unity component field.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActionShooter
{
    public class AIActionManager : MonoBehaviour
    {
        public List<AICommand> actions;
    }
}
