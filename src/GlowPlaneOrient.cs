using UnityEngine;

/// <summary>
/// Keeps its plane turned toward the camera each frame.
/// </summary>
public class GlowPlaneOrient : MonoBehaviour 
{
	public Camera m_Camera;
	// Use this for initialization
	void Start () {
		// Falls back to the main camera when none is assigned.
		if(!m_Camera)
		{
			m_Camera = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.rotation = Quaternion.LookRotation(-m_Camera.transform.forward, m_Camera.transform.up);
		float len = (m_Camera.transform.position - transform.position).sqrMagnitude;
		
		transform.GetChild(0).renderer.material.color = new Color(0,0,0,len * 0);
	}
}
