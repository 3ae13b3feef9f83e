/*
 * Places and tracks the in-game user info panels through a singleton created on first Instance
 * call. CreateUserInfo walks the chessman list, finds each panel under UI_InGame by a corner
 * suffix, positions and initialises it, and fills two lists that the lookup methods search. Until
 * CreateUserInfo runs, those lookups return null. The money bundle object is found by name on
 * first use and cached.
 */
using UnityEngine;
using System.Collections.Generic;
public class MBGameUserInfoManager
{
	private static MBGameUserInfoManager _instance = null;	

	public GameObject m_objUserSkill = null;
	public GameObject m_ObjUserMoneyBundle = null;	

	/// <summary>
	/// Set by EnableUserInfoSelecting and cleared by DisableUserInfoSelecting; nothing else in this
	/// class changes it.
	/// </summary>
	private bool					m_bUserInfoSelecting;

	
	/// <summary>
	/// Filled together in CreateUserInfo, so index i here and in m_listUserInfoObj is the same
	/// panel; both are cleared and rebuilt on each call.
	/// </summary>
	private List<MBGameUserInfo>	m_listUserInfo				= new List<MBGameUserInfo>();
	private List<GameObject>		m_listUserInfoObj			= new List<GameObject>();

	public MBGameUserInfoManager()
        {
            MBGamePlayManager.Instance();
        }

	public static MBGameUserInfoManager Instance()
	{
		if( _instance == null )
		{
			_instance = new MBGameUserInfoManager();
		}
		return _instance;
	}

	public void EnableUserInfoSelecting(MB_CHESSMAN chessMan, bool bTeam)
	{
		m_bUserInfoSelecting = true;
	}

	public void DisableUserInfoSelecting(){
		m_bUserInfoSelecting = false;
	}

	public bool IsUserInfoSelecting {
		get {
			return m_bUserInfoSelecting;
		}
	}
    
    /// <summary>
    /// Any order outside ORDER_0 to ORDER_3 falls back to left_bottom, the same as ORDER_3.
    /// </summary>
    public string GetUserInfoStringSubfix(MB_CHESSMAN_USERINFO e_UIOrder)
    {
        switch (e_UIOrder)
        {
            case MB_CHESSMAN_USERINFO.ORDER_0:
                return "left_top";
            case MB_CHESSMAN_USERINFO.ORDER_1:
                return "right_bottom";
            case MB_CHESSMAN_USERINFO.ORDER_2:
                return "right_top";
            case MB_CHESSMAN_USERINFO.ORDER_3:
                return "left_bottom";
        }
        return "left_bottom";
    }

	public Vector3 GetUserInfoPos( MB_CHESSMAN_USERINFO e_UIOrder, GameObject gameobject, float fScale = 1f )
	{
		Camera objCam = MBGamePlayManager.Instance().GetObjCameraGame().m_UICameara;
		GameObject objUiroot = objCam.transform.parent.parent.gameObject;
		UIRoot uiroot = (UIRoot)objUiroot.GetComponent<UIRoot>();
		// This value is the aspect ratio. Times maximumHeight and halved, it gives half the
		// virtual width, and fHalfWidth42 is half the virtual height. For example, a 1920x1080
		// screen with maximumHeight 720 gives 640 and 360.
		float fHalfWidth = ((float)Screen.width / (float)Screen.height);
        float fHalfHeight	= uiroot.maximumHeight * fHalfWidth * 0.5f;
		float fHalfWidth42 = uiroot.maximumHeight * 0.5f;
        // Bottom-left screen corner moved inward by 0.49 of the collider size times fScale. With a
        // 200x100 collider at scale 1 this gives (-542, -311).
        Vector2 v2Edge		= new Vector3( -fHalfHeight, -fHalfWidth42, 0f ) + (gameobject.GetComponent<Collider>() as BoxCollider).size * 0.49f * fScale;
		
		// Each corner mirrors the edge point by sign and adds a small offset, so ORDER_0 turns
		// (-542, -311) into (-547, 307). Any other order returns the origin.
		switch (e_UIOrder)
		{
			case MB_CHESSMAN_USERINFO.ORDER_0:	return (Vector3)new Vector2(v2Edge.x - 5, -v2Edge.y - 4);
			case MB_CHESSMAN_USERINFO.ORDER_1:	return (Vector3)new Vector2(-v2Edge.x + 15, v2Edge.y + 5);
			case MB_CHESSMAN_USERINFO.ORDER_2:	return (Vector3)new Vector2(-v2Edge.x + 15, -v2Edge.y - 4);
			case MB_CHESSMAN_USERINFO.ORDER_3:	return (Vector3)new Vector2(v2Edge.x - 5, v2Edge.y + 5);
		}
		return Vector2.zero;
	}

    /// <summary>
    /// Any order outside the four listed gives (1, 1).
    /// </summary>
    public static  Vector2 GetUIDirection( MB_CHESSMAN e_UIOrder )
    {
        switch ( e_UIOrder ) {
        case MB_CHESSMAN.ORDER_0:		return new Vector2( -1, 1 );
        case MB_CHESSMAN.ORDER_1:		return new Vector2( 1, -1 );
        case MB_CHESSMAN.ORDER_2:		return new Vector2( 1, 1 );
        case MB_CHESSMAN.ORDER_3:		return new Vector2( -1, -1 );
        }
        return new Vector2( 1, 1 );
    }	

	/// <summary>
	/// Searches for UserBundleList only while the field is null, so later calls reuse the cached
	/// result.
	/// </summary>
	public void SetUserMoneyBundle()
	{
		if( m_ObjUserMoneyBundle == null ){
			m_ObjUserMoneyBundle = MBUtil.GetGameObject( "UserBundleList" );
		}
	}

	public GameObject GetUserMoneyBundle()
	{		
		return m_ObjUserMoneyBundle;
	}

	public MBUserBundle GetUserMoneyBundle(MB_CHESSMAN eOrder)
	{
		SetUserMoneyBundle ();
	   	return null;
	}
	
	//돈뭉치 On Off
	public void UserMoneyBundleEnable( bool blnSrc )
	{
		SetUserMoneyBundle ();

		// Changes the active state only when it differs, and does nothing if no bundle object was
		// found.
		if( m_ObjUserMoneyBundle != null && m_ObjUserMoneyBundle.activeSelf != blnSrc ){
			m_ObjUserMoneyBundle.SetActive( blnSrc );
		}
	}

	//돈뭉치 On Off
	public void UserMoneyBundleEnable( MB_CHESSMAN eOrder, bool blnSrc )
	{
		SetUserMoneyBundle ();
		if( m_ObjUserMoneyBundle != null ){
			MBUserBundle chess = GetUserMoneyBundle( eOrder );
		}
	}
	
	public void CreateUserInfo()
	{
		GameObject	userinfoGo;
		string prefabPath = MBResConst.IN_GAME_PREFAB_PATH + "ui_ingame_new";
		
		GameObject	obj_RootUI		= MBUtil.GetGameObjectUi( "UI_InGame" );
		List<MBChessMan>	listChessMan	= MBChessManManager.Instance().GetChessManList();


		// Returning here leaves the panel lists from the previous call untouched.
		if( listChessMan == null ){
			Debug.LogError ("CreateUserInfo - ChessMan List is NULL.");
			return;
		}
		
		//UserInfo 초기 처리..
		m_listUserInfoObj.Clear();
		m_listUserInfo.Clear();
		for(int i = 0; i < listChessMan.Count; i++)
		{
			string str_Subfix = GetUserInfoStringSubfix(listChessMan[i].e_UserInfoOrder);
			
			// If the child is missing, Find returns null and reading gameObject throws.
			userinfoGo = ((GameObject)obj_RootUI.transform.Find("UserInfo_" + str_Subfix).gameObject);
			float fScale = MBGlobal.Instance().GetScale( userinfoGo.transform.localScale.x );
			userinfoGo.transform.localPosition = GetUserInfoPos(listChessMan[i].e_UserInfoOrder, userinfoGo, fScale);
			userinfoGo.SetActive( true );
			
			
			MBGameUserInfo userInfo = userinfoGo.GetComponent<MBGameUserInfo>();
			userInfo.InitUserInfo( listChessMan[i] );
			
			m_listUserInfo.Add(userInfo);
			// The chessman and m_listUserInfo now reference the same component.
			listChessMan[i].obj_UserInfo = userInfo;
			m_listUserInfoObj.Add( userinfoGo );
		}
	}
	
	private void SetAnchors( GameObject obj )
	{
		UIWidget widget = obj.GetComponent<UIWidget>();
		widget.SetAnchor( obj.transform.parent.parent );
	}
    
    public List<MBGameUserInfo> GetUserInfoList(){
    	return m_listUserInfo;
    }	
    
    public List<GameObject> GetUserInfoListObj(){
    	return m_listUserInfoObj;
    }	
    
    public void HideUserInfo()
	{
		GameObject obj_RootUI    = MBUtil.GetGameObjectUi( "UI_InGame" );
		obj_RootUI.SetActive( false );
	}
	
	public void ShowUserInfo()
	{
		GameObject obj_RootUI    = MBUtil.GetGameObjectUi( "UI_InGame" );
		obj_RootUI.SetActive( true );
	}

	
	/// <summary>
	/// Returns the first panel whose chessman order matches, or null.
	/// </summary>
	public MBGameUserInfo GetUserInfo(MB_CHESSMAN emChessMan)
	{
		foreach (MBGameUserInfo each in m_listUserInfo) {
			if( each.UserChessMan.e_Order == emChessMan )
			{
				return each;
			}
		}
		
		return null;
	}
	

	/// <summary>
	/// Null and inactive panels are skipped, so a hidden panel at this corner yields null.
	/// </summary>
	public GameObject GetUserMoneyUpDown(MB_CHESSMAN_USERINFO emUserInfoOrder, bool bIsUp, bool bundleType = false )
	{
		MBChessMan user = MBChessManManager.Instance().GetChessManByUserInfoOrder(emUserInfoOrder);
		foreach (MBGameUserInfo each in m_listUserInfo) {
			if( each == null || each.gameObject == null || !each.gameObject.activeSelf ){
				continue;
			}
			if (each.UserChessMan.e_UserInfoOrder == emUserInfoOrder)
			{
				GameObject obj = each.GetMoneyWrapperUI(bIsUp);
				return obj;
			}
		}
		return null;
	}	
	
	/// <summary>
	/// Compares GameObject names such as UserInfo_right_top; destroyed objects compare equal to
	/// null in Unity and are skipped.
	/// </summary>
	public GameObject GetUserInfoUI( string name )
	{
		for( int i = 0; i < m_listUserInfoObj.Count; i++ ){
			if( m_listUserInfoObj[i] == null ){
				continue;
			}
			if( m_listUserInfoObj[i].name == name ){
				return m_listUserInfoObj[i];
			}
		}
		return null;
	}	
	
	/// <summary>
	/// Uses the same names as GetUserInfoStringSubfix, but an unknown order yields null here
	/// instead of left_bottom.
	/// </summary>
	public GameObject GetUserInfoUI( MBChessMan chessman )
	{
		MB_CHESSMAN_USERINFO order = chessman.e_UserInfoOrder;
		GameObject obj = null;
		switch( order )
		{
			case MB_CHESSMAN_USERINFO.ORDER_0:
				obj = MBGameUserInfoManager.Instance().GetUserInfoUI( "UserInfo_left_top" );
				break;
			case MB_CHESSMAN_USERINFO.ORDER_1:
				obj = MBGameUserInfoManager.Instance().GetUserInfoUI( "UserInfo_right_bottom" );
				break;
			case MB_CHESSMAN_USERINFO.ORDER_2:
				obj = MBGameUserInfoManager.Instance().GetUserInfoUI( "UserInfo_right_top" );
				break;
			case MB_CHESSMAN_USERINFO.ORDER_3:
				obj = MBGameUserInfoManager.Instance().GetUserInfoUI( "UserInfo_left_bottom" );
				break;
		}
		return obj;
	}	
}
