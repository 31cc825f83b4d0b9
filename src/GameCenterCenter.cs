using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

public class MessageItem
{
    public float timestamp;
    public Vector3 pos;
    public Quaternion rot;
}

public class GameCenterCenter : MonoBehaviour
{
	private int sendRate;
	private float sendInterval;
    private float interval;
	public static Dictionary<string, MessageItem[]> gameObjectsData = new Dictionary<string, MessageItem[]>();
	public static Dictionary<string, int> gameObjectsDataCount = new Dictionary<string, int>();
    private static int m_TimestampCount = 0;
	public List<Transform> list = new List<Transform>();

	void Awake () 
    {
        Messenger<Transform>.AddListener("AddTransform", AddTransform);
        Messenger<Transform>.AddListener("RemoveTransform", RemoveTransform);

		if(!GKSessionController.inst.isConnected)
		{
            enabled = false;
			return;
        }
        
        enabled = true;
	}

	void OnDestroy()
	{
        Messenger<Transform>.RemoveListener("AddTransform", AddTransform);
        Messenger<Transform>.RemoveListener("RemoveTransform", RemoveTransform);
        
	}
	void RemoveTransform( Transform  trans )
	{
		if(list.Contains(trans))
			list.Remove(trans);
        
		// remove destroyed entries
		List<int>  removeList = new List<int>();
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i] == null)
				removeList.Add(i);
		}
		
		for(int i = 0; i < removeList.Count; i++)
		{
			list.RemoveAt(removeList[i] - i);
		}
	}
	void AddTransform( Transform trans )
	{
		if(!list.Contains(trans))
			list.Add(trans);
	}
	
	void Start()
	{
		sendRate = 15;
        sendInterval = 1f / sendRate;
	}

	void Update()
	{
        if (GKSessionController.inst.isConnected)
        {
            if(interval <= 0)
            {
#if !UNITY_EDITOR                
                SendData();
#endif
                interval = sendInterval;
            }
            interval -= Time.deltaTime;
        }
        else
        {
            enabled  = false;
        }
	}

    StringBuilder sb = new StringBuilder();
	public void SendData()
	{
        sb = new StringBuilder();
		foreach(Transform trans in list)
		{
			if(trans)
			{
				sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8}", trans.parent.name, trans.position.x, trans.position.y, trans.position.z, trans.rotation.x, trans.rotation.y, trans.rotation.z, trans.rotation.w, GameManager.inst.NetworkTime()));
				sb.Append("|");
			}
		}
		if(sb.Length != 0)
		{
            sb.Remove(sb.Length - 1, 1);
            if (GKSessionController.inst.isConnected)
                GKSessionBinding.SendRawMessageToAllPeers(this.name, "ReceiveData", sb.ToString(), false);
		}
	}
    public static void ReceiveData( byte[] bytes  )
    {
        string[] array1 = System.Text.Encoding.UTF8.GetString(bytes).Split('|');
        
        foreach(string s in array1)
        {
            var array2 = s.Split(',');
            if (array2.Length < 9)
                continue;
            float px, py, pz, rx, ry, rz, rw, ts;
            if (!float.TryParse(array2[1], NumberStyles.Float, CultureInfo.InvariantCulture, out px) ||
                !float.TryParse(array2[2], NumberStyles.Float, CultureInfo.InvariantCulture, out py) ||
                !float.TryParse(array2[3], NumberStyles.Float, CultureInfo.InvariantCulture, out pz) ||
                !float.TryParse(array2[4], NumberStyles.Float, CultureInfo.InvariantCulture, out rx) ||
                !float.TryParse(array2[5], NumberStyles.Float, CultureInfo.InvariantCulture, out ry) ||
                !float.TryParse(array2[6], NumberStyles.Float, CultureInfo.InvariantCulture, out rz) ||
                !float.TryParse(array2[7], NumberStyles.Float, CultureInfo.InvariantCulture, out rw) ||
                !float.TryParse(array2[8], NumberStyles.Float, CultureInfo.InvariantCulture, out ts))
                continue;
            MessageItem[] data = new MessageItem[ 15];
            m_TimestampCount = 0;
            
            if (gameObjectsData.ContainsKey(array2[0]))
            {
                data = gameObjectsData[array2[0]];
                m_TimestampCount = gameObjectsDataCount[ array2[0] ];
            }
            else
            {
                gameObjectsData.Add(array2[0], data);
                gameObjectsDataCount.Add( array2[0], m_TimestampCount );
            }
            Vector3 vec3 = Vector3.zero;
            Quaternion quat = Quaternion.identity;
            MessageItem timeItem = new MessageItem();
            
            for( int i = data.Length - 1; i >= 1; i-- )
            {
                data[i] = data[i-1];
            }
            vec3.x= px;
            vec3.y= py;
            vec3.z= pz;
            quat.x = rx;
            quat.y = ry;
            quat.z = rz;
            quat.w = rw;
            timeItem.timestamp = ts;
            timeItem.pos = vec3;
            timeItem.rot = quat;
            
            data[0] = timeItem;
            
            gameObjectsData[array2[0]] = data;

            m_TimestampCount = Mathf.Min( m_TimestampCount + 1, data.Length );
            gameObjectsDataCount[ array2[0] ] = m_TimestampCount;
        }
    }
}
