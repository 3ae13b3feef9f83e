/*
 * Fills a card-shaped list item from an MBInfoCharacterData and switches its tag and frame objects
 * on or off. Every UI reference is checked for null before use, so a prefab can leave any part
 * out. SetCharacter sets the content, and SetState sets the selection look.
 */
using UnityEngine;

/// <summary>
/// A character card in a list: thumbnail, name and level, the "new" and "in use" tags, the lock
/// mark, and the frame state (none, main selection, material, selected material, untouchable).
/// </summary>
public class CharacterIcon : MonoBehaviour
{
    public UITexture m_texThumb;
    public UILabel m_lbName;
    public UILabel m_lbLevel;
    public GameObject m_objNewTag;
    public GameObject m_objUsingTag;
    public GameObject m_objLock;
    public GameObject m_objCloseButton;
    public GameObject m_objSEffect;
    public GameObject m_objCheck;
    public GameObject m_objMain;
    public GameObject m_objDim;
    public BoxCollider m_collider;

    // Inventory id of the character shown (0: none).
    [System.NonSerialized] public long ID = 0;
    [System.NonSerialized] public MBInfoCharacterData m_infoCharacter;
    [System.NonSerialized] public CARDFRAME_STATE m_eState = CARDFRAME_STATE.NONE;

    /// <summary>
    /// Shows a character in a scroll list at the given scale.
    /// </summary>
    public void SetCharacterInScroll ( MBInfoCharacterData info, float scale = 1f, bool showName = false, bool showLevel = false, bool isEvent = false )
    {
        SetCharacter ( info, scale, showName, showLevel, isEvent );
    }

    /// <summary>
    /// A null info clears the labels and sets ID to 0. Each call overwrites all earlier content.
    /// </summary>
    public void SetCharacter ( MBInfoCharacterData info, float scale, bool showName, bool showLevel, bool isEvent )
    {
        m_infoCharacter = info;
        ID = info != null ? info.m_i64InvenId : 0;
        // Only x and y are scaled; z stays 1.
        transform.localScale = new Vector3 ( scale, scale, 1f );

        MBCharacterData data = info != null ? info.GetCharacterData () : null;
        if ( m_lbName != null )
            m_lbName.text = data != null ? data.m_strName : string.Empty;
        if ( m_lbLevel != null )
            m_lbLevel.text = info != null ? info.m_nLevel.ToString () : string.Empty;
        // With no character data the thumbnail is left as it was.
        if ( m_texThumb != null && data != null )
            MBGlobal.SetCharacter ( m_texThumb.gameObject, (int)data.m_eGrade, data.m_strThumbFile );
        // The "in use" tag is a reference comparison with the user's current character.
        if ( m_objUsingTag != null )
            m_objUsingTag.SetActive ( info != null && info == MBUserInfo.Instance.usingCharacter );
        if ( m_objLock != null )
            m_objLock.SetActive ( info != null && info.m_isLockMaterial != 0 );
    }

    /// <summary>
    /// Only MAIN, SUB_SELECT and UNTOUCH have their own objects. NONE, or any other state, hides
    /// all three.
    /// </summary>
    public void SetState ( CARDFRAME_STATE state )
    {
        m_eState = state;
        if ( m_objMain != null )
            m_objMain.SetActive ( state == CARDFRAME_STATE.MAIN );
        if ( m_objCheck != null )
            m_objCheck.SetActive ( state == CARDFRAME_STATE.SUB_SELECT );
        if ( m_objDim != null )
            m_objDim.SetActive ( state == CARDFRAME_STATE.UNTOUCH );
    }

    public void SetNewTag ( bool bNew )
    {
        if ( m_objNewTag != null )
            m_objNewTag.SetActive ( bNew );
    }

    public void SetLock ( bool bLock )
    {
        if ( m_objLock != null )
            m_objLock.SetActive ( bLock );
    }

    public void OffUsingTag ()
    {
        if ( m_objUsingTag != null )
            m_objUsingTag.SetActive ( false );
    }

    public void Off_S_Effect ()
    {
        if ( m_objSEffect != null )
            m_objSEffect.SetActive ( false );
    }

    public void CloseBT ( bool bShow )
    {
        if ( m_objCloseButton != null )
            m_objCloseButton.SetActive ( bShow );
    }

    /// <summary>
    /// The collider is looked up on this GameObject the first time and cached for later calls.
    /// </summary>
    public void SetBoxColliderSize ( Vector3 size )
    {
        if ( m_collider == null )
            m_collider = GetComponent<BoxCollider> ();
        if ( m_collider != null )
            m_collider.size = size;
    }

    /// <summary>
    /// Moves the selection check mark.
    /// </summary>
    public void SetPosCheck ( Vector3 pos )
    {
        if ( m_objCheck != null )
            m_objCheck.transform.localPosition = pos;
    }
}
