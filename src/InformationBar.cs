/*
 * Scrolls a ticker of Information entries across a clipped area. Start seeds PlayerPrefs
 * "Information" from the inspector list if it is missing, rebuilds the list from that JSON plus
 * four random localized loading texts, shows the first entry and requests more from the server.
 * Update moves the text each frame. When it leaves past the left edge, the next entry (wrapping to
 * index 0) is shown and the text restarts at the right edge. Server replies and "UpdateInfomation"
 * messages add entries not already in the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InformationBar : MonoBehaviour
{
	/// <summary>
	/// Width and height of the visible strip in local units, centred on this object.
	/// </summary>
	public Vector2 viewableArea;
	 //滚出屏幕的距离和时间间隔
	public List<Information> informations = new List<Information>();
	
    public float interval = 0.2f;
	private float updateInterval = 0.2f;
    /// <summary>
    /// Units per second along local x; a negative value scrolls left.
    /// </summary>
    public float moveDistance = -50.0f;
    private Transform informationTrans;
    private Vector3 localPosition;
    public InformationText informationText;
	private Transform myTransform;
	private Information currentInformation;
	private int currentIndex;
	public Information defaultInformation;
	private Rect3D clientClippingRect;
	
	private Vector3 myLocalPosition;


	void Awake()
	{
		myTransform = transform;
		 
		Messenger<Information>.AddListener("UpdateInfomation",UpdateInfomation);
	}
	
	void OnDestroy()
	{
		Messenger<Information>.RemoveListener("UpdateInfomation",UpdateInfomation);
	}
	
	void UpdateInfomation(Information i)
	{
		// Contains relies on Information equality, so an equal entry is not added twice.
		if (!informations.Contains(i))
		{
			informations.Add(i);
		}
	}
	
    // Use this for initialization
    void Start()
    {
        informationTrans = informationText.transform;
        localPosition = informationTrans.localPosition;
		myLocalPosition = myTransform.localPosition;
		
		if (!PlayerPrefs.HasKey("Information")) 
		{
			// Stored on first run so the read below always finds a value.
			PlayerPrefs.SetString("Information", JsonParse.Json.Serialize(informations));
		}
		
		AddInformationLocal(PlayerPrefs.GetString("Information"));
		
		currentIndex = 0;
		// The list is never empty here, because AddInformationLocal always adds four loading
		// texts.
		SetInformation(informations[currentIndex]);
		
	    GetInformation();
    }
	

    // Update is called once per frame
    void Update()
    {
        informationTrans.Translate(moveDistance * Time.deltaTime, 0, 0, Space.Self);
		// For example, with this object at x 0, a 400-wide area and 200-wide text, the switch
		// happens below -300 and the text restarts at +300, fully off screen on each side.
		if (informationTrans.localPosition.x < myLocalPosition.x-(viewableArea.x+informationText.TextLength)*0.5f)
        {
            SetInformation(GetNextInformation());
			localPosition.x = myLocalPosition.x+(viewableArea.x+informationText.TextLength)*0.5f;
            informationTrans.localPosition = localPosition;
        }
    }
	
	private Information GetNextInformation()
	{
		// Advances through the list and wraps to 0 after the last entry.
		if (currentIndex < informations.Count-1)
		{
			currentIndex++;
		}
		else
		{
			currentIndex = 0;
		}
		
		return informations[currentIndex];
	}
	
	public void SetInformation(Information info)
	{
		currentInformation = info;
		
		informationText.Text = currentInformation.text;
		
		informationText.URL = currentInformation.url;
	}
	
	protected void CalcClippingRect()
	{
		// Top-left, top-right and bottom-left corners in local space, then transformed to world
		// space for the text's clipping.
		clientClippingRect.FromPoints(
			new Vector3(-viewableArea.x*0.5f,viewableArea.y*0.5f,0),
			new Vector3(viewableArea.x*0.5f,viewableArea.y*0.5f,0),
			new Vector3(-viewableArea.x*0.5f,-viewableArea.y*0.5f,0)
			);
		clientClippingRect.MultFast(myTransform.localToWorldMatrix);
		informationText.spriteText.ClippingRect = clientClippingRect;
	}
	
	
	private void GetInformation()
	{
		// Cancels any earlier WaitForWWW on this component before starting a new request.
		StopAllCoroutines();
		
		WWWForm form = new WWWForm();
		
		// The AppId is sent encrypted with the configured server key.
		form.AddField ("AppId", Utils.PassportEncrypt(AppController.inst.config.appId,AppController.inst.config.serverKey));
		
		WWW www = new WWW(AppController.inst.config.url_information, form);
		
		StartCoroutine(WaitForWWW(www));
	}
	
	IEnumerator WaitForWWW(WWW www)
	{
		yield return www;

		// On error the message is logged and the list is left as it is.
		if (www.error != null) {
			Debug.Log (www.error);
		}
		else
		{
			AddInformation(www.text);
		}
	}
	
	private void AddInformationLocal(string text)
	{
		// Replaces the whole list with the stored entries, each built from the item's string form.
		informations.Clear();
		List<System.Object> datas = JsonParse.Json.Deserialize(text) as List<System.Object>;
		
		foreach (System.Object data in datas)
		{
			Information information = new Information(data.ToString());
			informations.Add(information);
		}
		
	  
		// Draws four distinct numbers from 1 to 12 (the upper bound of Random.Range is exclusive
		// for ints), redrawing duplicates. Each is then used as a "LoadingText"+n language key
		// with no URL.
		int[] num = new int[4]; 
	 	bool flag = false; 
	  	for(int i=0;i<4;i++){ 
		 	flag = false;  
		  	while(!flag){ 
			   num[i] = Random.Range(1, 13); 
				flag = true; 
			   	for(int j=0;j<i;j++){ 
				 	if (num[i]==num[j]) 
					  { flag = false; break; }
			   	} 
			} 
	  	}
		for(int i=0;i<4;i++){ 
			Information information = new Information(MonoSingleton<LanguageManager>.inst.GetValue("LoadingText"+num[i]),
				string.Empty
			);
			informations.Add(information);
		}
	}
	
	private void AddInformation(string text)
	{
		List<System.Object> datas = JsonParse.Json.Deserialize(text) as List<System.Object>;
		
		if (datas != null)
		{
			foreach (System.Object data in datas)
			{
				Dictionary<string, System.Object> temp = (Dictionary<string, System.Object>)data;
				// Each server item must carry "text" and "url" keys.
				Information information = new Information(temp["text"].ToString(),temp["url"].ToString());
				if (!informations.Contains(information))
				{
					informations.Add(information);
				}
				
				// Keeps at most 100 entries by dropping the oldest from the front; 103 entries
				// lose the first 3.
				if (informations.Count > 100)
				{
					informations.RemoveRange(0,informations.Count-100);
				}
			}
		}
		datas = null;
	}
}
