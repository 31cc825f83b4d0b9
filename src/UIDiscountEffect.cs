/*
 * Loops a ping-pong ScaleFrom on start and, every five seconds of Update, shakes the rotation by
 * 15 on z; when the object becomes invisible, its tweens and the timer pause.
 */
using UnityEngine;

public class UIDiscountEffect : MonoBehaviour {

    public iTween.EaseType easeType ;

    public Vector3 scale = new Vector3(1.2f,1.2f,1.2f);

    public float time = 1.5f;

    public iTween.LoopType loopType = iTween.LoopType.pingPong;
   

    float intervalTime = 5f;

	// Use this for initialization
	void Start () {       
        ScaleEffect();
	}
	
	// Update is called once per frame
	void Update () {

        // The check comes before the decrement, so the first shake fires after about five seconds
        // of enabled frames.
        if(intervalTime <= 0)
        {
            ShakeEffect();
            intervalTime = 5;
        }

        intervalTime -= Time.deltaTime;
	}

    void ScaleEffect()
    {
        // ScaleFrom animates from the scale vector back to the object's current scale, and
        // pingPong repeats it both ways.
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", scale, "time", time, "looptype", loopType ,"easetype",easeType));
    }

    void ShakeEffect()
    {
        iTween.ShakeRotation(gameObject, iTween.Hash("z", 15, "time", time));
    }

    void OnBecameVisible()
    {
        iTween.Resume(gameObject);
        enabled = true;
    }

    void OnBecameInvisible()
    {
        iTween.Pause(gameObject);
        enabled = false;
    }
}
