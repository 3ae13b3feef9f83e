/*
 * Drives the Animator on a piece's model. Awake caches the Animator and Start fires "gamestart".
 * When bRandAnim is set, FixedUpdate changes the walk state or fires "goodTriger" every 2 to 4
 * seconds. SetMove turns the model toward the land the chess man steps onto next, and SetAnimation
 * passes any trigger name to the Animator.
 */
using UnityEngine;

public class MBMecanimTest : MonoBehaviour
{
    public bool bRandAnim;
    Animator anim;
    /// <summary>
    /// Seconds until the next random change. Random.Range with int bounds excludes the upper bound,
    /// so this is 2, 3 or 4.
    /// </summary>
    int nAniChangeTime;
    float fCurTime;
	// Use this for initialization
    void Awake()
    {
        anim = GetComponent<Animator>();
    }
	void Start ()
    {
        anim.SetTrigger("gamestart");
        if (bRandAnim)
        {
            // Real time keeps running while Time.timeScale is zero, so the random changes continue
            // during a pause.
            fCurTime = Time.realtimeSinceStartup;
            nAniChangeTime = Random.Range(2, 5);
        }
	}
	
	void Update ()
    {
	
	}

    public void SetMove(MBChessMan chessMan)
    {
        anim.SetFloat("walk", 1.0f);
        int nMoveLand;
        // A positive remaining move count faces the next land; zero or a negative count faces the
        // previous one.
        if (chessMan.n_LandMoveRemainNum > 0)
            nMoveLand = MBLandManager.Instance().GetNextLandId(chessMan.n_LandId);
        else
            nMoveLand = MBLandManager.Instance().GetPrevLandId(chessMan.n_LandId);

        Vector3 vCurLand = chessMan.GetCurrentLand().transform.position;
        Vector3 nextLandPos = MBLandManager.Instance().GetLandById(nMoveLand).transform.position;
        Vector3 vDir = nextLandPos - vCurLand;
        Vector3 vMoveDir = Vector3.Normalize(vDir);
        float fAngle = 0;
        // Heading from the x and y of the move direction, applied below as a rotation about the up
        // axis.
        fAngle = Mathf.Atan2(vMoveDir.x, vMoveDir.y) * 57.29578f;
        this.gameObject.transform.position = chessMan.transform.position;
        this.gameObject.transform.localRotation = Quaternion.AngleAxis(fAngle, Vector3.up);
    }

    public void SetAnimation(string trigerName)
    {
        anim.SetTrigger(trigerName);
    }

    void FixedUpdate()
    {
        // Fires once the interval has passed; for example, fCurTime 10 with an interval of 3 fires
        // after real time 13.
        if (bRandAnim&&fCurTime + nAniChangeTime < Time.realtimeSinceStartup)
        {
            // From a negative walk value it either sets walk to 1 or fires "goodTriger", each half
            // the time, since Random.Range(0,2) gives 0 or 1. From any other value it sets walk to
            // -1.
            if (anim.GetFloat("walk") < 0)
            {
                if(Random.Range(0,2)>0)
                    anim.SetFloat("walk", 1.0f);
                else
                    anim.SetTrigger("goodTriger");
            }
            else
                anim.SetFloat("walk", -1.0f);
            // The timer restarts with a fresh 2 to 4 second interval after every change.
            fCurTime = Time.realtimeSinceStartup;
            nAniChangeTime = Random.Range(2, 5);
        }
    }
}
