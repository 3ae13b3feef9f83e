/*
 * Shows one character card made of a 2D front image, a level badge and a 3D model loaded under a
 * parent transform. SetCardInfo refreshes the image on every call but loads a new model only when
 * the character object changes. The model is placed by a per-model position table or by the
 * m_trans3D template.
 */
using UnityEngine;

public class MBCharacterCard3D : MonoBehaviour
{
    [System.Serializable]
    public class MBCharPosition
    {
        public string m_strName;
        public Vector3 m_vPos;
    }
    
    public MBInfoCharacterData data;
    public Transform m_trans3DParent;
    public Transform m_trans3D;
    
    public GameObject m_obj3D;
    public GameObject m_objFront;

    /// <summary>
    /// Local positions keyed by model name; models not listed use m_trans3D's position.
    /// </summary>
    public MBCharPosition[] m_listCharPos;



    #region mono
    void Start()
    {
        
    }
    #endregion

    /// <summary>
    /// Returns the first entry whose name matches, or null.
    /// </summary>
    MBCharPosition GetCharLoaclPos(string strName)
    {
        for (int i = 0; i < m_listCharPos.Length; i++)
        {
            if (m_listCharPos[i].m_strName.Equals(strName))
            {
                return m_listCharPos[i];
            }
        }
        return null;
    }



    /// <summary>
    /// The level is zero-based and UI slot 4 of the front binder holds the badge label; e.g. lv 0
    /// shows Lv.1.
    /// </summary>
    public void ChangeLv(int lv)
    {
        
        MBUIBinder binder = m_objFront.GetComponent<MBUIBinder>();
        binder.GetUI(4).SetActive(true);
        binder.GetUI(4).GetComponent<UILabel>().text = string.Format("Lv.{0}", lv + 1);
    }

    

    public void SetCardInfo(MBInfoCharacterData objInfoCharacter)
    {   
        if( objInfoCharacter == null )
        {
            return;
        }

        MBUtil.SetCharacterSmallImg(m_objFront.GetComponent<MBUIBinder>(), objInfoCharacter, true);
        // data is set before loading finishes, so a repeat call with the same character during a
        // load does not start a second one.
        if ( data == objInfoCharacter )
        {
            return;
        }
        data = objInfoCharacter;

        if( m_obj3D != null )
        {
            GameObject.DestroyImmediate( m_obj3D );
        }

        StartCoroutine(MBUtil.LoadChessmanObject( objInfoCharacter.GetCharacterData() , this.m_trans3DParent.gameObject , (chessMan) =>
        {
            m_obj3D = chessMan.gameObject;
            m_obj3D.GetComponent<MBChessMan>().enabled = false;

            MBCharPosition pos = GetCharLoaclPos(objInfoCharacter.GetCharacterData().m_strModel);
            if (pos == null)
            {
                m_obj3D.transform.localPosition = m_trans3D.localPosition;
            }
            else
            {
                m_obj3D.transform.localPosition = pos.m_vPos;
            }

            m_obj3D.transform.localRotation = Quaternion.identity;
            float x = m_obj3D.transform.localScale.x;
            float y = m_obj3D.transform.localScale.y;
            float z = m_obj3D.transform.localScale.z;

            // Only the sign of the loaded scale is kept, so mirroring survives while size comes
            // from the template; e.g. loaded (-2,1,1) with template 50 gives (-50,50,50).
            if (x < 0) x = -1f; else x = 1f;
            if (y < 0) y = -1f; else y = 1f;
            if (z < 0) z = -1f; else z = 1f;
            
            m_obj3D.transform.localScale = new Vector3(m_trans3D.localScale.x * x, m_trans3D.localScale.y * y, m_trans3D.localScale.z * z);
            m_obj3D.transform.localRotation = m_trans3D.localRotation;

            // 마지막에 콜 하자.
            m_obj3D.SetActive(true);
            
        }, false));
    }
}
