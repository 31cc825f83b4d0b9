/*
 * Tech-tree node; PlaneObject.CreateTree fills the references from the indices, -1 meaning none.
 */
using UnityEngine;

//用于科技树。
[System.Serializable]
public class Node {
    public Tech techData;
    public Node parentTechNode;
    public Node lChildTechNode;
    public Node rChildTechNode;
    public int parentIndex = -1;
    public int lIndex = -1;
    public int rIndex = -1;
}
