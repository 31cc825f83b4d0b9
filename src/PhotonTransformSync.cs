/*
 * Streams a networked object's pose over Photon and smooths it on remote copies. The owner writes
 * the position and/or rotation of its "Fighter" child in OnPhotonSerializeView. Receivers push
 * each snapshot into a newest-first buffer of ten states, and Update replays them a fixed delay
 * behind network time, easing this object's own transform toward the interpolated pose. syncOption
 * picks which channels are sent, buffered and applied, so sender and receivers must agree on it.
 */
using UnityEngine;

public class PhotonTransformSync : Photon.MonoBehaviour
{

    /// <summary>
    /// Static, so every instance shares one delay, in seconds like PhotonNetwork.time. At ten sends
    /// per second, the ten buffer slots cover about one second.
    /// </summary>
    [SerializeField]
    public static double m_InterpolationBackTime = 1;

    /// <summary>
    /// timestamp is the sender's PhotonMessageInfo time, the same clock Update compares against.
    /// </summary>
    internal struct State
    {
        internal double timestamp;
        internal Vector3 pos;
        internal Quaternion rot;
    }

    // We store ten states with "playback" information
    State[] m_BufferedState = new State[10];
    // Keep track of what slots are used
    int m_TimestampCount;

    Transform myTransform;

    /// <summary>
    /// The owner reads the pose it sends from this child, but receivers write into this object's
    /// own transform.
    /// </summary>
    Transform fighter;
    public enum SyncOption { Pos, Rot, Trans };
    public SyncOption syncOption = SyncOption.Trans;

    void Awake()
    {
        myTransform = transform;

        // Registering as observed is what makes Photon call OnPhotonSerializeView. Unreliable sync
        // drops lost packets instead of resending them, leaving gaps that interpolation bridges.
        photonView.observed = this;

        photonView.synchronization = ViewSynchronization.Unreliable;

        fighter = myTransform.Find("Fighter");

        // Offline there are no remote copies, so the script stays off.
        if (PhotonNetwork.offlineMode)
        {
            enabled = false;
        }
        else
        {
            enabled = true;
        }
    }

    void Start()
    {
        // This is a global rate shared by every PhotonView, not only this one.
        PhotonNetwork.sendRateOnSerialize = 10;
    }

    void Update()
    {
        if (PhotonNetwork.connected)
        {
            if (!photonView.isMine)
            {
                var interpolationTime = PhotonNetwork.time - m_InterpolationBackTime;

                // Use interpolation.  Check if there's enough buffer to actually interpolate.
                if (m_BufferedState[0].timestamp > interpolationTime)
                {
                    // The buffer runs newest first, so the first state at or before the target
                    // time is the older bracket. The last filled slot is the fallback.
                    for (int i = 0; i < m_TimestampCount; i++)
                    {
                        // Find the state which matches the interpolation time (time+0.1) or use last state
                        if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount - 1)
                        {
                            // rhs is the newer neighbour. Mathf.Max keeps i-1 in range; at i=0 rhs
                            // equals lhs, length is 0 and t stays 0.
                            State rhs = m_BufferedState[Mathf.Max(i - 1, 0)];
                            State lhs = m_BufferedState[i];

                            var length = rhs.timestamp - lhs.timestamp;
                            var t = 0.0F;
                            // Example: lhs at 10.0, rhs at 10.1, target 10.05 gives t = 0.5. Lerp
                            // clamps t outside 0..1.
                            if (length > 0.0001)
                                t = (float)((interpolationTime - lhs.timestamp) / length);

                            if (syncOption == SyncOption.Trans)
                            {
                                // Each frame moves only physInterp of the way toward the
                                // interpolated pose, which damps jitter.
                                myTransform.position = Vector3.Lerp(myTransform.position, Vector3.Lerp(lhs.pos, rhs.pos, t), physInterp);
                                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.Lerp(lhs.rot, rhs.rot, t), physInterp);
                            }
                            else if (syncOption == SyncOption.Pos)
                            {
                                myTransform.position = Vector3.Lerp(myTransform.position, Vector3.Lerp(lhs.pos, rhs.pos, t), physInterp);
                            }
                            else if (syncOption == SyncOption.Rot)
                            {
                                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.Lerp(lhs.rot, rhs.rot, t), physInterp);
                            }
                            return;
                        }
                    }
                }
                else//无缓冲数据则不进行插值
                {
                    // The newest state is not newer than the target time, so the transform snaps
                    // to it.
                    if (m_TimestampCount > 0 && syncOption != SyncOption.Rot)
                        myTransform.position = m_BufferedState[0].pos;

                    if (m_TimestampCount > 0 && syncOption != SyncOption.Pos)
                        myTransform.rotation = m_BufferedState[0].rot;
                }
            }
        }
        else
            enabled = false;
    }
    float physInterp = 0.5f;

    /// <summary>
    /// These persist between callbacks. In Pos or Rot mode, the channel not sent keeps its last
    /// received value, or zero/identity, when buffered.
    /// </summary>
    Vector3 position = Vector3.zero;
    Quaternion roattion = Quaternion.identity;

    #region 发部份Keyframe CallBack
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The order of SendNext calls must match the ReceiveNext order below.
            if (syncOption == SyncOption.Trans)
            {
                stream.SendNext(fighter.position);

                stream.SendNext(fighter.rotation);
            }
            else if (syncOption == SyncOption.Pos)
            {
                stream.SendNext(fighter.position);
            }
            else if (syncOption == SyncOption.Rot)
            {
                stream.SendNext(fighter.rotation);
            }
        }
        else
        {
            // Read transform values and buffer them
            if (syncOption == SyncOption.Trans)
            {
                position = (Vector3)stream.ReceiveNext();
                roattion = (Quaternion)stream.ReceiveNext();

            }
            else if (syncOption == SyncOption.Pos)
            {
                position = (Vector3)stream.ReceiveNext();
            }
            else if (syncOption == SyncOption.Rot)
            {
                roattion = (Quaternion)stream.ReceiveNext();
            }

            // Shift buffer contents, oldest data erased, 8 becomes 9, ... , 0 becomes 1
            for (int i = m_BufferedState.Length - 1; i >= 1; i--)
            {
                // Shifting drops slot 9 and frees slot 0 for the new state.
                m_BufferedState[i] = m_BufferedState[i - 1];
            }

            // Save currect received state as 0 in the buffer, safe to overwrite after shifting
            State state;
            state.pos = position;
            state.rot = roattion;
            state.timestamp = info.timestamp;
            m_BufferedState[0] = state;

            // Increment state count but never exceed buffer size
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);
        }
    }
    #endregion
}
