/*
 * Action that reads the command at the current index of a shared AI command array. It copies the
 * command's type and payload fields into whichever outputs are bound. When the index has run past
 * the end, it either rewinds to the loop start index or fails, which lets a tree step through a
 * command script. The task never advances the index itself.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace ActionShooter
{
    [TaskCategory("Uno/AI")]
    [TaskDescription("Update values according to next command")]
    public class GetCommandData : Action
    {
        public SharedAICommandArray commands;

        public SharedInt commandIndex;

        public SharedCommandType commandValue;

        public SharedFloat floatValue;

        public SharedFloat floatValue2;

        public SharedBool boolValue;

        public SharedVector3 vector3Value;

        public SharedTransform transformValue;

        public SharedBool loopCommands;

        public SharedInt loopStartIndex;

        private const float kDefaultRotSpeed = 175f;

        public override TaskStatus OnUpdate()
        {
            // Only indices at or past the end are handled here. With 5 commands, looping on and a
            // loop start of 2, an index of 5 becomes 2 and command 2 is read.
            if (commandIndex.Value >= commands.Value.Length)
            {
                if (loopCommands.Value && commands.Value.Length > 0)
                {
                    // The loop start is used as given and is not range-checked, so it must lie
                    // inside the array or the read below throws.
                    commandIndex.Value = loopStartIndex.Value;
                }
                else
                {
                    return TaskStatus.Failure;
                }
            }

            AICommand command = commands.Value[commandIndex.Value];

            // Each output is written only when bound to a shared variable, so a tree can bind just
            // the fields its command type uses.
            if (commandValue.IsShared)
            {
                commandValue.Value = command.type;
            }

            if (floatValue.IsShared)
            {
                floatValue.Value = command.fVal;
            }

            if (floatValue2.IsShared)
            {
                floatValue2.Value = command.fVal2;
            }

            if (boolValue.IsShared)
            {
                boolValue.Value = command.bVal;
            }

            if (vector3Value.IsShared)
            {
                vector3Value.Value = command.vVal;
            }

            if (transformValue.IsShared)
            {
                transformValue.Value = command.tVal;
            }

            return TaskStatus.Success;
        }
    }
}
