/*
 * Battle camera rig that publishes itself and its child Camera through static properties, holds
 * the camera's Animator frozen until a clip is played, and drives moves and shakes through iTween
 * on the rig.
 */
using UnityEngine;

using Battle;
using Dabuger;

public class BattleCamera : MonoBehaviour {

    static BattleCamera instance;
    public static BattleCamera Instance
    {
        get { return instance; }
    }

    static Camera myCamera;
    public static Camera MyCamera
    {
        get { return myCamera; }
    }

    Transform trans;

    Animator animator;

    void Awake()
    {
        instance = this;

        trans = transform;

        myCamera = trans.FindChild("Camera").GetComponent<Camera>();

        myCamera.gameObject.AddComponent<UICamera>();

        animator = myCamera.GetComponent<Animator>();

        // Speed 0 holds Battle_Camera1 on its first frame until playForward or playReverse sets
        // speed 1.
        if (animator != null)
        {
            animator.Play("Battle_Camera1", 0);
            animator.speed = 0f;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Clearing the statics makes Instance and MyCamera return null once the rig is gone.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        myCamera = null;
    }

    public void moveNext()
    {

        Vector3 pos = trans.position;
        // Centres between the current left and right bounds: left 10 and right 30 give x 20, with
        // y and z unchanged. The move takes 5 seconds while Battle_Camera2 plays.
        pos.x = (BattleManager.Instance.getCurLeft() + BattleManager.Instance.getCurRight()) / 2f;
        iTween.MoveTo(gameObject, pos, 5f);

        playReverse();
    }

    public void playForward()
    {
        if (animator != null)
        {
            animator.speed = 1f;
            animator.Play("Battle_Camera1", 0);
        }
    }

    public void playReverse()
    {
        if (animator != null)
        {
            animator.speed = 1f;
            animator.Play("Battle_Camera2", 0);
        }
    }

    public void smallShake()
    {
        iTween.ShakePosition(this.gameObject, new Vector3(0.2f, 0.2f, 0), 0.3f);
    }

    public void bigShake()
    {
        Dabug.Log("bigShake");
        iTween.ShakePosition(this.gameObject, new Vector3(0.8f, 0.8f, 0), 0.5f);
    }

    /// <summary>
    /// Pauses or resumes every iTween on the rig, so the moveNext slide stops along with any shake.
    /// </summary>
    public void pauseShake(bool b)
    {
        if (b)
        {
            iTween.Pause(gameObject);
        }
        else
        {
            iTween.Resume(gameObject);
        }
    }

    void OnGUI()
    {
    }
}
