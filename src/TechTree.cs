using System;

/// <summary>
/// 战机科技树
/// </summary>
[Serializable]
public class TechTree
{
    /// <summary>
    /// Nodes making up the fighter tech tree; Node's shape is defined elsewhere.
    /// </summary>
    public Node[] tree;
}
