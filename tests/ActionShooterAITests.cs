// ActionShooterAI through its scene builder: the turret's behaviour tree, its shooting tasks (Aim, Lock, Shoot, ExitAim
// on ShootingAI) and its data tasks (owner, health, commands, maths, random target, animation).
using ActionShooter;
using BehaviorDesigner.Runtime;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    public class ActionShooterAITests : EngineTest
    {
        /// <summary>Loads the scene, dismisses the instructions and runs until the turret has spawned (7.0 s).</summary>
        private static BehaviorTree StartTurret(float seconds)
        {
            // Every test rebuilds the scene from scratch through its registered builder, so no
            // state carries over from an earlier test.
            Scenes.RegisterAll();
            SceneManager.LoadNow("ActionShooterAI");
            // Player one's glasses and right wand get a pose before the first frame, and the
            // glasses stand 0.5 up and 0.6 back, roughly where the turret will aim.
            Host.Connect(PlayerIndex.One);
            Host.SetGlassesPose(PlayerIndex.One, new Vector3(0, 0.5f, -0.6f), Quaternion.identity);
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0, 0.15f, -0.5f), Quaternion.identity);
            EngineLoop.RunFor(1f);
            // A trigger press held for 0.2 s and then released dismisses the instructions; without
            // the release the trigger would stay at 1 for the rest of the test.
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.2f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            // The three runs add up to the requested time: for 8 s they are 1 + 0.2 + 6.8.
            EngineLoop.RunFor(seconds - 1.2f);
            return GameObject.Find("Turret(Clone)").GetComponent<BehaviorTree>();
        }

        /// <summary>
        /// Values come back boxed, so Assert.Equal compares them with object.Equals and the
        /// expected literal must have the variable's type, 3 for an int and 3f for a float.
        /// </summary>
        private static object Var(BehaviorTree tree, string name) => tree.GetVariable(name).GetValue();

        [Fact]
        public void TheTurretAimsAtTheHeadLocksThenShootsAndTheBoltCostsAPenalty()
        {
            StartTurret(8f);
            var gun = GameObject.Find("Gun").transform;
            // Build.Get reads the private field by name.
            Assert.Equal(ShootingAI.eState.Locked, Build.Get(gun.GetComponent<ShootingAI>(), "m_state"));
            var head = GameObject.Find("Player Head").transform;
            Assert.True(Vector3.Angle(gun.forward, head.position - gun.position) < 3f);
            // Output holds the log captured so far, so at 8 s no shot has been logged yet.
            Assert.DoesNotContain("SE_Blaster", Output.ToString());
            EngineLoop.RunFor(3f);
            Assert.Contains("sound: SE_Blaster", Output.ToString());
            Assert.Contains("sound: ZyBorgIntruders_Commentary_Penalty", Output.ToString());
        }

        [Fact]
        public void TheTreeReadsItsOwnerHealthAndCommandsAndLoopsThemWithItsSums()
        {
            var tree = StartTurret(8f);
            Assert.Same(tree.gameObject, Var(tree, "Self"));
            Assert.Equal(3, Var(tree, "HP"));
            Assert.Equal(AICommand.eCommandType.Attack, Var(tree, "Command"));
            Assert.Equal(1, Var(tree, "CommandIndex"));
            Assert.Equal(3f, Var(tree, "LockTime"));
            Assert.Same(GameObject.Find("Player Head"), Var(tree, "Target"));
            EngineLoop.RunFor(3.5f);
            // After 3.5 s more the tree has changed LockTime from 3 to 2 and set the animator's
            // Action to 1.
            Assert.Equal(1, tree.transform.Find("Model").GetComponent<Animator>().GetInteger("Action"));
            Assert.Equal(2f, Var(tree, "LockTime"));
            // The last argument rounds both values to 4 decimal places before comparing.
            Assert.Equal(0.02f, ((Vector3)Var(tree, "AimOffset")).y, 4);
            EngineLoop.RunFor(2.5f);
            Assert.Equal(1, Var(tree, "CommandIndex"));
        }

        [Fact]
        public void TheLaserFlashesAsTheTurretLocksAndAZappedBoltTurnsBackIntoTheTurret()
        {
            var tree = StartTurret(8f);
            Assert.Contains("sound: SE_LaserFlash", Output.ToString());
            // This runs until the engine clock reads 12.2 s, however long StartTurret took: 12.2 -
            // 8 = 4.2 s here.
            EngineLoop.RunFor(12.2f - Time.time);
            // The wand is moved 0.1 s before the Y press.
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0, 0.47f, -0.4f), Quaternion.Euler(4.7f, 0, 0));
            EngineLoop.RunFor(0.1f);
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.Y, true);
            EngineLoop.RunFor(0.5f);
            // The turret starts with 3 HP, so 2 means the bolt turned back into it, and the
            // player's hit-penalty text never appears.
            Assert.Equal(2, tree.GetComponent<Health>().HP);
            Assert.DoesNotContain("text Hits: -2", Output.ToString());
        }
    }
}
