using UnityEngine;
using System.Globalization;

/// <summary>
/// Carries a plane's fire, damage and death events to its copies on the other clients, where the
/// *_Remote handlers of Fighter, FighterRemote and AIFighter replay them. Photon rooms use RPCs on
/// this plane's PhotonView; GameKit sessions send to the object of the same name. Single-player,
/// offline or unconnected games send nothing.
/// </summary>
public class PlayerEventSync : Photon.MonoBehaviour
{
    /// <summary>
    /// "target|traceDegree|x2Attack|damage|missileName|viewID|ownerPlayerID|missileType"; target is
    /// the target's object name or "null", viewID the full id. The owner id is the view id's
    /// allocating player, which the receivers subtract back out.
    /// </summary>
    public void MissileFireEvent(Transform target, float traceDegree, float x2Attack, float damage, string missileName, PhotonViewID viewID, string missileType)
    {
        string param = (target ? target.name : "null") + "|" + traceDegree.ToString(CultureInfo.InvariantCulture) + "|" + x2Attack.ToString(CultureInfo.InvariantCulture) + "|" + damage.ToString(CultureInfo.InvariantCulture) + "|" + missileName
            + "|" + viewID.ID + "|" + (viewID.ID / PhotonNetwork.MAX_VIEW_IDS) + "|" + missileType;
        SendToOthers("MissileFire_RPC", "MissileFire_Remote", param);
    }

    /// <summary>
    /// The player's guns start or stop firing: "True" or "False".
    /// </summary>
    public void CannonFireEvent(bool isCannonFire)
    {
        SendToOthers("CannonFire_RPC", "CannonFire_Remote", isCannonFire.ToString());
    }

    /// <summary>
    /// One AI burst: "True|target", target being the object name or "null".
    /// </summary>
    public void CannonFireEventAI(bool isCannonFire, Transform target)
    {
        SendToOthers("CannonFire_RPC", "CannonFire_Remote", isCannonFire + "|" + (target ? target.name : "null"));
    }

    /// <summary>
    /// "damage|damageModulus|whoCauseDamage|weaponFlag|alias|camp".
    /// </summary>
    public void ApplyDamageEvent(float damage, float damageModulus, string whoCauseDamage, int weaponFlag, string alias, Camps camp)
    {
        SendToOthers("ApplyDamage_RPC", "ApplyDamage_Remote", damage.ToString(CultureInfo.InvariantCulture) + "|" + damageModulus.ToString(CultureInfo.InvariantCulture) + "|" + whoCauseDamage + "|" + weaponFlag + "|" + alias + "|" + camp);
    }

    /// <summary>
    /// "whoCauseDamage|alias|camp".
    /// </summary>
    public void DestroyGameObjectEvent(string whoCauseDamage, string alias, Camps camp)
    {
        SendToOthers("DestroyGameObject_RPC", "DestroyGameObject_Remote", whoCauseDamage + "|" + alias + "|" + camp);
    }

    /// <summary>
    /// Chooses the link as GameManager does for its own messages.
    /// </summary>
    void SendToOthers(string rpcName, string methodName, string param)
    {
        NetModes netMode = MonoSingleton<UserProfile>.inst.gameInfo.netMode;
        if (netMode == NetModes.PHOTON && !PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            photonView.RPC(rpcName, PhotonTargets.Others, param);
        }
        else if (netMode == NetModes.BLUETOOTH || netMode == NetModes.GAMECENTER || netMode == NetModes.WIFI)
        {
            if (GKSessionController.inst.isConnected)
            {
                GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, methodName, param);
            }
        }
    }

    // The copy of this plane on another client receives the RPC and hands it to its handler.
    [RPC]
    void MissileFire_RPC(string param)
    {
        SendMessage("MissileFire_Remote", param);
    }

    [RPC]
    void CannonFire_RPC(string param)
    {
        SendMessage("CannonFire_Remote", param);
    }

    [RPC]
    void ApplyDamage_RPC(string param)
    {
        SendMessage("ApplyDamage_Remote", param);
    }

    [RPC]
    void DestroyGameObject_RPC(string param)
    {
        SendMessage("DestroyGameObject_Remote", param);
    }
}
