// Stand-in for HOTween's ABSTweenComponent (Holoville.HOTween.Core): what a tween shares (play, pause).
namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        bool paused;

        public bool isPaused { get { return paused; } }

        public void Play() { paused = false; }

        public void Pause() { paused = true; }

        // Moves the tween on by dt; false once it has ended.
        internal abstract bool Step(float dt);
    }
}
