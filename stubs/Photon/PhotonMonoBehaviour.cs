// Stand-in for Photon PUN 1.x's Photon.MonoBehaviour: a MonoBehaviour with a shortcut to the PhotonView on its GameObject.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}
