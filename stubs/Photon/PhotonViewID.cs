// Stand-in for Photon PUN 1.x's PhotonViewID: a view's number, made of its owner's id times MAX_VIEW_IDS plus a sub id (scene views have no owner).
public class PhotonViewID
{
    readonly int subId;
    readonly PhotonPlayer ownerPlayer;

    public static readonly PhotonViewID unassigned = new PhotonViewID(0, null);

    public PhotonViewID(int ID, PhotonPlayer owner)
    {
        subId = ID;
        ownerPlayer = owner;
    }

    public int ID
    {
        get { return ownerPlayer == null ? subId : ownerPlayer.ID * PhotonNetwork.MAX_VIEW_IDS + subId; }
    }

    public PhotonPlayer owner
    {
        get { return ownerPlayer; }
    }

    public override string ToString()
    {
        return "(" + ID + ")";
    }
}
