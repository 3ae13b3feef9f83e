/*
 * Registers itself with MBGamePlayManager on Start and then hides itself. GetSprite returns the
 * UISprite of child "Char_" plus nSrcId + 1, or null when nSrcId is outside the child count.
 * GetSpriteName maps 0 to 3 to fixed names and falls back to "m_01" for any other value.
 */
using UnityEngine;

public class MBProfileImg : MonoBehaviour {

    void Awake() {

    }

	// Use this for initialization
	void Start () {
        MBGamePlayManager.Instance().m_objProfileImg = this;
        this.gameObject.SetActive( false );
	}

    public UISprite GetSprite( int nSrcId ) {

        int count = this.transform.childCount;
        if( nSrcId < 0 || nSrcId >= count ) {
            return null;
        }

        return this.transform.Find( "Char_" + ( nSrcId + 1 ) ).gameObject.GetComponent<UISprite>();
    }

    public string GetSpriteName( int nSrcId ) {

        switch( nSrcId ) {
            case 0: return "m_01";
            case 1: return "f_01";
            case 2: return "m_02";
            case 3: return "f_02";
            default: break;
        }

        return "m_01";
    }
}
