/*
 * Reparents this object under tempParent, reads the nodes of the FighterPath on its child "Paths",
 * and has iTween move it through their local positions over 20 seconds.
 */
using UnityEngine;

public class DynamicPath : MonoBehaviour 
{
    public Transform[] path;
    public Transform tempParent;
  
    void Start () 
    {
        this.StartPath();
    }

    void Update () 
    {
	
    }

    public void StartPath()
    {
        this.transform.parent = tempParent;
        this.path =this.tempParent.Find("Paths").GetComponent<FighterPath>().nodes;
        Vector3[] p =new Vector3[this.path.Length];

        for(int i = 0; i<p.Length;i++)
        {
            p[i] = this.path[i].localPosition;
        }
        iTween.MoveTo(base.gameObject, iTween.Hash("path",p,"time", 20,"islocal",true));
    }
}
