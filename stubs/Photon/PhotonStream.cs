// Stand-in for Photon PUN 1.x's PhotonStream and PhotonMessageInfo: the values a view writes or reads in OnPhotonSerializeView, and who sent a message when.
using System.Collections.Generic;

public class PhotonStream
{
    readonly bool write;
    readonly Queue<object> data = new Queue<object>();

    public PhotonStream(bool write)
    {
        this.write = write;
    }

    public bool isWriting
    {
        get { return write; }
    }

    public void SendNext(object obj)
    {
        data.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        return data.Count > 0 ? data.Dequeue() : null;
    }
}

public class PhotonMessageInfo
{
    public readonly double timestamp;
    public readonly PhotonPlayer sender;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp)
    {
        this.sender = sender;
        this.timestamp = timestamp;
    }
}
