using UnityEngine;
using System.Collections;

public class MBMainCharacterUi : MonoBehaviour {
	public GameObject m_objRootCharacter;
	public Transform m_transCharFrame;						//캐릭터의 그림자
	public CapsuleCollider m_colliderCharacter;				//캐릭터 피킹용 Coillder
	public Animator m_animatorCharacter;					//캐릭터 Animation
	public ParticleEmitter m_ObjParticle;
	public GameObject m_objBestCard;
	public Animator m_aniDice;
	public MBDiceIdle m_shadowDice;
	public TweenPosition m_aniDiceBack;
	public GameObject m_DiceRoot;

	MBInfoCard m_BestCardInfo;
	public MBCardFrame m_cardFrame;
	
	private ParticleSystem[] m_particles;
	private NcDuplicator[] m_ncEffects;

	private NcEffectBehaviour[] m_ncCharacterEffects;

	public TweenAlpha m_forgroundAplha;

	//current character
	MBChessMan _chessmanCurrent;

	/// <summary>
	/// Name of the dice prefab last requested in SetDice. It is stored before loading, so it stays
	/// the requested name even when the fallback dice is loaded instead.
	/// </summary>
	string _strAniFileReady;
	private Transform _shadow;
	
	/// <summary>
	/// Adds 5 seconds to SetStar's random delay while true and 45 while false.
	/// </summary>
	bool first = true;

	public GameObject m_star;

	public Transform m_trCharLayer;
	public Transform m_trDiceLayer;
	public GameObject m_BG;

	/// <summary>
	/// Time.time of the last accepted character tap, used to ignore taps that arrive within one
	/// second of it.
	/// </summary>
	private float m_fTouchDelay;

	public Light m_lightDice;
	public Light m_lightChar;
	// Use this for initialization

	private Transform m_trmLightDice;

	/// <summary>
	/// Scales the layers by the absolute camera gap. Example: Gap -0.1 with an aspect ratio above
	/// the threshold sets both the character and dice layers to 1.1. Below the threshold, the
	/// background becomes 0.1*4+1 = 1.4. An aspect ratio exactly equal to the threshold, or a gap
	/// of 0.001 or less, changes nothing.
	/// </summary>
	void Start () {
		float gap = Mathf.Abs(MBCameraScale.Gap);
		if (MBCameraScale.AspectRatio > 0.5622189f && gap > 0.001f) {
            m_trCharLayer.localScale = Vector3.one * (gap + 1.0f);
            m_trDiceLayer.localScale = Vector3.one * (gap + 1.0f);
        } else if (MBCameraScale.AspectRatio < 0.5622189f &&  Mathf.Abs(MBCameraScale.Gap) > 0.001f) {
            m_BG.transform.localScale = Vector3.one * (gap * 4.0f + 1.0f);
		}
		m_trmLightDice = m_lightDice.transform;
	}

	void OnEnable() {
		// Registers this instance globally only if none is registered yet, so an existing
		// registration is kept.
		if (MBGlobal.Instance().m_objCharacterUi == null) {
			MBGlobal.Instance().m_objCharacterUi = this;
		}
		if (MBUserInfo.Instance.usingCharacter != null) {
			SetCharacter(MBUserInfo.Instance.usingCharacter.GetCharacterData());
		}
		if (MBUserInfo.Instance.usingDice != null) {
			SetDice(MBUserInfo.Instance.usingDice.GetDiceData().m_strAniFileReady);
		}
		// Reloads the user's current character and dice each time the object is enabled.
		// SetCharacter and SetDice return early when the same data is already shown.
		UpdateBestCard(false);
	}
	
	private void SetStar() {
		m_star.transform.localPosition = new Vector3 (0.092f, 1.421f, 0f);

		System.Random random = new System.Random ();
		// Example: Next() gives 23, so 23 % 10 = 3, and with first true the delay is 3 + 5 = 8
		// seconds.
		int delay = (random.Next() % 10) + (first ? 5 : 45);
		m_star.SetActive (false);
		MBGlobal.Instance ().DelayFunc((float)delay, ()=>{
			if (m_star != null)
			{
				m_star.SetActive (true);
				// The star is hidden until the delay ends, then moved for 20 seconds. On
				// completion, iTween calls SetStar on this object by name, which resets the
				// position and starts the cycle again.
				iTween.MoveTo(m_star, iTween.Hash("x", -2.178f, "y", -0.017f, "islocal", true, "time", 20f, "easytype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "SetStar"));
			}
		});
	}

	public void SetAllLight(bool enable)
	{
		m_lightChar.gameObject.SetActive (enable);
		m_lightDice.gameObject.SetActive (enable);
	}

	public void OnDiceLight()
	{
		m_DiceRoot.SetActive (true);
		m_lightDice.transform.localPosition = m_trmLightDice.localPosition;
		m_lightDice.transform.localRotation = m_trmLightDice.localRotation;
		m_lightDice.transform.localScale = m_trmLightDice.localScale;
		m_lightDice.gameObject.SetActive (true);
	}

	public void OffDiceLight()
	{
		m_lightDice.gameObject.SetActive (false);
	}

	public static void SetAni(Animator animatorCharacter, string state){
		if(null == animatorCharacter){ return; }
		// Clears the menu bool before every change, so a held menu state does not block the
		// trigger set next.
		animatorCharacter.SetBool ("menu", false);
		animatorCharacter.StopPlayback ();
		// The menu state is a bool that stays set. Every other state is fired once as a trigger.
		if(state == MBCharAniConst.MENU){
			animatorCharacter.SetBool(state, true);
		}else{
			animatorCharacter.SetTrigger(state);
		}
	}

	public void Idle () {
		SetAni (m_animatorCharacter, "menu");
	}

	public void UpdateBestCard(bool isForce = false) {
	}

	public void OnClickedCharacter(GameObject obj) {
		// Accepts at most one tap per second. Random.Range(0, 2) on ints returns 0 or 1, so each
		// idle variant has an even chance.
		if (Time.time - m_fTouchDelay > 1.0f)
		{
			m_fTouchDelay = Time.time;
			SetAni (m_animatorCharacter, Random.Range (0, 2) == 0 ? MBCharAniConst.IDLE02 : MBCharAniConst.IDLE03);
		}
	}

	public MBChessMan chessmanCurrent
	{
		get{ return _chessmanCurrent; }
	}


	public void SetDice(string dice){
		//에니메이션을 가지고 있는 오브젝트가 있단면
		if(null!=m_aniDice){
			//에니메이션이 현재 세팅할 에니메이션과 같다면
			if(null != _strAniFileReady && _strAniFileReady.Contains(dice)){
				return;
			}
			DestroyImmediate(m_aniDice.gameObject);
			m_aniDice = null;
		}

		_strAniFileReady = dice;

		string szName = MBResConst.dice_idle + "/" + dice;

		GameObject objDice = MBUtil.LoadPrefabInitTransform(szName, m_DiceRoot, false, false, true);
		if(null == objDice) {
			// If the requested prefab fails to load, dice_01 is loaded instead. If that also
			// fails, m_aniDice stays null.
			objDice = MBUtil.LoadPrefabInitTransform(MBResConst.dice_idle + "/dice_01", m_DiceRoot, false, false, true);
		}
		if(null != objDice){
			objDice.transform.localScale = Vector3.one * 0.8f;
			objDice.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 110f, 0f));
			objDice.SetActive(true);
			m_aniDice = objDice.GetComponent<Animator>();
			m_shadowDice = objDice.GetComponent<MBDiceIdle>();
			
			if(m_DiceRoot!=null){
				// These arrays are taken from the whole dice root, before the loop below
				// deactivates the new dice's particle objects.
				m_particles = m_DiceRoot.transform.GetComponentsInChildren<ParticleSystem>();
				m_ncEffects = m_DiceRoot.transform.GetComponentsInChildren<NcDuplicator>();
			}
			objDice.transform.localPosition = new Vector3(2.7f, 1.5f, -0.11f);

			ParticleSystem[] _particles = objDice.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; i < _particles.Length; i++)
			{
				_particles[i].gameObject.SetActive (false);
			}
		}
	}

	public void SetCharacter(MBCharacterData characterData){
		// Read before the old character is destroyed, so the new animator can later get the same
		// enabled state.
		bool isActiveAnimation = m_animatorCharacter == null ? true : m_animatorCharacter.enabled;
		//캐릭터 정보가 없으면
		if (characterData==null){
			return;
		}
		
		//현재 캐릭터와 셋팅할 캐릭터가 같은면
		if(_chessmanCurrent != null){
			// Compares by reference: the same data object means the character is already shown.
			if(_chessmanCurrent.CharacterData == characterData){
				return;
			}
			
			//캐릭터를 셋팅한적이 있다면
			if(null != m_objRootCharacter && m_objRootCharacter.transform.childCount > 0){
				int nMaxChild = m_objRootCharacter.transform.childCount;
				for(int i=0; i<nMaxChild; i++){
					// Always takes child 0. DestroyImmediate removes it at once and shifts the
					// rest down, so the count is captured before the loop.
					Transform transformChild = m_objRootCharacter.transform.GetChild(0);
					if(null != transformChild){
						DestroyImmediate(transformChild.gameObject);
					}
				}
			}
		}

		StartCoroutine (MBUtil.LoadChessmanObject (characterData, m_objRootCharacter, (chessMan) => {
			_chessmanCurrent = chessMan as MBChessMan;
			// The chessman component is turned off, so the menu model only displays and animates.
			_chessmanCurrent.enabled = false;
			_chessmanCurrent.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			//create shadow
			if(_shadow != null){
				DestroyImmediate(_shadow.gameObject);
			}

			GameObject objShadow = MBUtil.LoadPrefabInitTransform(string.Format("{0}chessman_shadow", MBResConst.BUNDLE_PREFAB_PATH), m_transCharFrame.parent.gameObject as GameObject);
			if(objShadow != null){
				_shadow = objShadow.transform;
				_shadow.localPosition = new Vector3(0.35f, 0.16f, 0f);
				_shadow.localScale = new Vector3(0.3f, 0.3f, 1f);
				_shadow.localRotation = Quaternion.Euler(new Vector3(80.00f, 0.45f, -2.0f));
			}
			
			m_animatorCharacter = _chessmanCurrent.GetComponent<Animator>();
			m_ncCharacterEffects =  _chessmanCurrent.GetComponentsInChildren<NcEffectBehaviour>();


			if(characterData.m_fCharScale > 0f){
				// Example: m_fCharScale 2 gives 0.45 * 2 = 0.9. Zero or negative values keep the
				// base 0.45.
				_chessmanCurrent.transform.localScale = Vector3.one * 0.45f * characterData.m_fCharScale;
			}else{
				_chessmanCurrent.transform.localScale = Vector3.one * 0.45f;
			}
			//캐릭터가 세팅될 때 idle 상태로 시작
			SetAni(m_animatorCharacter, "menu");
			MBSceneUIState sceneUIState = MBSceneManager.Instance ().GetCurrentSceneState ();
			if (sceneUIState is Scene010MainMenu)
				StartCoroutine (EnabledAnimtor (isActiveAnimation));

			chessMan.LoadChessmanEffect(false, m_trCharLayer.gameObject, new Vector3(-0.181f, -0.527f, -0.482f), new Vector3(1.8f, 1.8f, 1.8f), new Vector3(-0.2f, -0.167f, -0.7f), new Vector3(0.003f, 0.003f, 0.003f));
		}, false));
	}

	IEnumerator EnabledAnimtor(bool isActiveAnimation) {
		// Waits until the end of the frame, after the menu animation set above, before applying
		// the saved enabled flag.
		yield return new WaitForEndOfFrame ();

		m_animatorCharacter.enabled = isActiveAnimation;
	}
	public void StopBg(){
	}
	
	public void PlayBg(){
	}
	
	public void DeleteMainMenuCharacter(){
		// Uses the same index-0 destroy loop as SetCharacter. The dice object is removed as well.
		if(null != m_objRootCharacter && m_objRootCharacter.transform.childCount > 0){
			int nMaxChild = m_objRootCharacter.transform.childCount;
			for(int i=0; i<nMaxChild; i++){
				Transform transformChild = m_objRootCharacter.transform.GetChild(0);
				if(null != transformChild){
					DestroyImmediate(transformChild.gameObject);
				}
			}
		}
		
		//에니메이션을 가지고 있는 오브젝트가 있단면
		if(null!=m_aniDice){
			DestroyImmediate(m_aniDice.gameObject);
		}
	}
}
