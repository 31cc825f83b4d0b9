// Stand-in for EZ GUI's UIButton: a tappable button holding its label, state and click sound.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
    public AudioSource soundOnClick;
    [SerializeField] int m_state;

    // 0 normal, 1 over, 2 active, 3 disabled, as the art's states go.
    public void SetState(int s) { m_state = s; }

    protected override void OnInvoke() { CallChangeDelegate(); }
}
