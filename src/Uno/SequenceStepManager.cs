namespace Uno
{    
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// This class represents the SequenceStepManager. 
    /// It may be specialized to perform sequence 
    /// step related things.
    /// </summary>
    public class SequenceStepManager : ManagerBase
    {
        public static SequenceStepManager Instance { get { return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<SequenceStepManager>() : null; } }

        /// <summary>
        /// These paths are relative to a Resources folder, in the form Resources.LoadAll expects.
        /// </summary>
        public const string kGamesPath = "Uno/Data/Games/";
        public const string kSequenceStepsPath = "Uno/Data/SequenceSteps/";

        /// <summary>
        /// Every step by its id: the games' definitions and the other steps (results, episode parts).
        /// </summary>
        public Dictionary<string, ISequenceStep> SequenceStepData { get; private set; }

        public override IEnumerator Initialize()
        {
            SequenceStepData = new Dictionary<string, ISequenceStep>();
            foreach (GameDefinition game in Resources.LoadAll<GameDefinition>(kGamesPath))
            {
                SequenceStepData[game.CodeName] = game;
            }
            StepDefinition[] steps;
            Data.LoadResourceAll(kSequenceStepsPath, out steps);
            foreach (StepDefinition step in steps)
            {
                SequenceStepData[step.CodeName] = step;
            }
            yield break;
        }
    }
}
