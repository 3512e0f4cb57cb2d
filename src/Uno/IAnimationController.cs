namespace Uno
{
    /// <summary>
    /// Plays named animations on a character, whatever drives its Animator.
    /// </summary>
    public interface IAnimationController
    {
        bool PlayAnimation(string animation);
        void StopAnimation();
        string GetCurrentAnimation();
        string[] GetAnimations();
    }
}
