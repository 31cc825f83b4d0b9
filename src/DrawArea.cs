/*
 * Draws a red rectangle of size viewableArea centred on the object's x/y position at z 0, with an
 * icon on each corner, when the object is selected in the editor.
 */
using UnityEngine;

public class DrawArea : MonoBehaviour {

public Transform myTransform;
public Vector2 viewableArea;
public Rect rect;
private Vector3 point1;
private Vector3 point2;
private Vector3 point3;
private Vector3 point4;


	void Awake()
	{
myTransform = transform;
	}

	// Use this for initialization
	void Start () {
	
		
	}
	
	
	
	void OnDrawGizmosSelected(){
		// Awake does not run in edit mode by default, so the transform is cached here too.
		if (myTransform == null)
			myTransform = transform;
		Gizmos.color = Color.red;
		// With the position at (0,0) and viewableArea (4,2), the corners are top-left (-2,1),
		// top-right (2,1), bottom-left (-2,-1) and bottom-right (2,-1).
		point1 = new Vector3(myTransform.position.x-viewableArea.x/2,myTransform.position.y+viewableArea.y/2, 0);
		point2 = new Vector3(myTransform.position.x+viewableArea.x/2,myTransform.position.y+viewableArea.y/2, 0);
		point3 = new Vector3(myTransform.position.x-viewableArea.x/2,myTransform.position.y-viewableArea.y/2, 0);
		point4 = new Vector3(myTransform.position.x+viewableArea.x/2,myTransform.position.y-viewableArea.y/2, 0);


		
		Gizmos.DrawIcon(point1, "iTweenIcon.tif");
		Gizmos.DrawIcon(point2, "iTweenIcon.tif");
		Gizmos.DrawIcon(point3, "iTweenIcon.tif");
		Gizmos.DrawIcon(point4, "iTweenIcon.tif");

        // The order 1-2-4-3 traces the outline without drawing the diagonals.
        Gizmos.DrawLine(point1, point2);
		Gizmos.DrawLine(point2, point4);
		Gizmos.DrawLine(point4, point3);
		Gizmos.DrawLine(point3, point1);



	}
}
