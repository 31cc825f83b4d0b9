// Stand-in for HOTween's own updater (Holoville.HOTween.Core): moves the running tweens on in the player loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

        internal static void Add(ABSTweenComponent t)
        {
            tweens.Add(t);
            if (instance == null)
            {
                GameObject go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
        }

        void Update()
        {
            // Every tween moves in Update by scaled time here; HOTween's other update types are
            // not served.
            foreach (ABSTweenComponent t in tweens.ToArray())
                if (!t.isPaused && !t.Step(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
