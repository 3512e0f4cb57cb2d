namespace Uno
{    
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// This class represents the SequenceStepManager. 
    /// It may be specialized to perform sequence 
    /// step related things.
    /// </summary>
    public class SequenceStepManager : MonoBehaviour
    {
        /// <summary>
        /// These paths are relative to a Resources folder, in the form Resources.LoadAll expects.
        /// </summary>
        public const string kGamesPath = "Uno/Data/Games/";
        public const string kSequenceStepsPath = "Uno/Data/SequenceSteps/";

        /// <summary>
        /// The setter is private, so this stays null unless this class assigns it.
        /// </summary>
        public Dictionary<string, ISequenceStep> SequenceStepData { get; private set; }
    }
}
