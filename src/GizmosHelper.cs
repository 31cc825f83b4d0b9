/*
 * Component that holds a radius and has a private helper that samples points on a circle in the XY
 * plane at the centre's z.
 */
using UnityEngine;

public class GizmosHelper : MonoBehaviour
{
		public float radius;
		// Use this for initialization
		void Start ()
		{
		}
		
	/// <summary>
	/// 圆的动态演示
	/// </summary>
	/// <returns>圆的点</returns>
    private Vector3[] Circle ( Vector3 center, float radius )
    {
        Vector3[] temp=new Vector3[200];
        // The loop moves x from center.x - radius in steps of radius/50, so with radius 50 x runs
        // from center.x - 50 to center.x + 49. Each upper point goes to index 2i and each lower
        // point to index 199 - 2i, which fills all 200 slots.
        for ( int i = 0; i < 100; i ++ )
        {
            float x = center.x - radius + radius * i / 50;
            float yp = center.y + Mathf.Sqrt ( radius * radius - ( x - center.x ) * ( x - center.x ) );
            float yn = center.y - Mathf.Sqrt ( radius * radius - ( x - center.x ) * ( x - center.x ) );
            temp[i + i] = new Vector3 ( x, yp, center.z );
            temp[200 - ( i + i + 1 )] = new Vector3 ( x, yn, center.z );
        }
        return temp;
    }
}
