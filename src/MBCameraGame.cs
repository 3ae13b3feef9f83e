/*
 * Keeps a set of layered orthographic cameras (board, pieces, highlights, dice, overlay UI,
 * effect) moving and zooming as one view. Awake records the default positions, snaps the layers
 * onto the board camera and stores the board-to-dice offset; later calls write the same local
 * position and orthographic size to each layer. Animated transitions are driven either by an
 * MBAnimation instance, whose callbacks read from/to fields set when the transition starts, or by
 * iTween tweens that call methods on this GameObject by name, so most transitions stop both before
 * starting. m_bResetCamera marks a reset in progress. A short white flash uses the effect camera
 * and a sprite.
 */
using UnityEngine;

public class MBCameraGame : MonoBehaviour {
	[HideInInspector]
	public GameObject m_objMainRoot;
	public Camera m_BoardCamera;
	public Camera m_BoardOverCameara;
	public Camera m_ChessManCamera;
	public Camera m_ChessManOverCameara;
	public Camera m_DiceCamera;
	/// Misellanious
	public Camera m_UICameara;
	public Camera m_UIOverGameCameara;
	public Camera m_HighlightCamera;
	public Camera m_HighlightOverCamera;
	public Camera m_EffectCameara;
	public Camera m_TutorialCameara;

	public UISprite m_WhiteEventSprite;

	private Vector3 m_vTwoCameraGap;
	private Vector3 m_vOrgPos;

	public MBAnimation m_ani;
	private Vector3 m_vCamDiceDefaultPos = Vector3.zero;
	private Vector3 m_vCamBoardDefaultPos = Vector3.zero;
    
	public Vector3 camDefaultPosition { get { return m_vCamBoardDefaultPos; } set { m_vCamBoardDefaultPos = value; } }

	public static readonly float MIN_ORTHO_CAMERA_SIZE = 0.65f;
	public static readonly float ZOOM_IN_VALUE = 0.95f;
    
	/// <summary>
	/// Fixed once, when the class is initialised, from MBCameraScale.AspectRatio: 1.14 when the
	/// ratio is at least 0.74, otherwise 1.25. It caps the size in UpdateCameraOrtho (scaled path)
	/// and UpdateOlympicSizeValue.
	/// </summary>
	public static readonly float MAX_ORTHO_CAMERA_SIZE = MBCameraScale.AspectRatio >= 0.74f ? 1.14f : 1.25f;
	/// <summary>
	/// Baseline orthographic size, read in Awake. Zoom factors are multiplied by it, and a reset
	/// tweens the size back to it.
	/// </summary>
	private float orthCamStandardSize = 1f;

	/// <summary>
	/// True from BeginCameraReset until CompleteCameraReset or CancelCamera; while set,
	/// SetComebackCamera refuses to start another reset.
	/// </summary>
	private bool m_bResetCamera = false;
	private float m_fCamSizeFrom = ZOOM_IN_VALUE;
	private float m_fCamSizeTo = 1.0f;

	/// <summary>
	/// Target size saved by ConAniZoomIn and used as the starting size by ConAniZoomOut; before any
	/// ConAniZoomIn it is 0.
	/// </summary>
	private float m_conAniZoom;
	/// <summary>
	/// Start and end positions captured when a transition begins and interpolated by the per-step
	/// update callbacks.
	/// </summary>
	private Vector3 m_vPosCameraFrom;
	private Vector3 m_vPosDiceCameraFrom;
	private Vector3 m_vPosCameraTo; 
	private float fOrthoSize = 0;
	void Awake () {
		// Read first so the standard size is known before any zoom or reset can use it.
		orthCamStandardSize = MBCameraScale.GetinGameSize();
		MBGamePlayManager.Instance().SetObjCameraGame(this);
		
		m_objMainRoot = MBUtil.GetGameObject();
        
		// Defaults captured before anything moves the cameras; the reset animation returns here.
		m_vCamDiceDefaultPos = m_DiceCamera.transform.localPosition;
		m_vCamBoardDefaultPos = m_BoardCamera.transform.localPosition;
        
		m_vOrgPos = m_BoardCamera.transform.localPosition;

		// Snaps the other layers onto the board camera's local position so they render aligned.
		// The dice camera keeps its own offset, and the effect camera follows in FixedUpdate.
		m_BoardOverCameara.transform.localPosition = m_vOrgPos;
		m_ChessManCamera.transform.localPosition = m_vOrgPos;
		m_ChessManOverCameara.transform.localPosition = m_vOrgPos;
		m_HighlightCamera.transform.localPosition = m_vOrgPos;
		m_HighlightOverCamera.transform.localPosition = m_vOrgPos;
		m_UIOverGameCameara.transform.localPosition = m_vOrgPos;

		// The Vector2 casts drop z, so the gap is only the world-space x/y offset from dice to
		// board. UpdateCameraMovePos reapplies it to keep the dice camera at the same relative
		// place.
		m_vTwoCameraGap = (Vector2)m_BoardCamera.transform.position - (Vector2)m_DiceCamera.transform.position;
		/// 보드판이 움직이든 안움직이든 이펙트 카메라만 보드판 카메라에 고정해둔다.
		m_EffectCameara.gameObject.SetActive(false);
		// The flash sprite stays hidden until ShowWhiteCamera.
		m_WhiteEventSprite.gameObject.SetActive(false);

		// This animator drives the reset and open-land moves; the other transitions use iTween.
		m_ani = MBAnimation.Create(gameObject);
	}
    
	void Start () {
	}

	/// <summary>
	/// Toggles rendering of every camera except m_UICameara. The tutorial camera is optional, hence
	/// the null check.
	/// </summary>
	public void EnabledCameraWithOutUICamera(bool enabled)
	{
		m_BoardCamera.enabled = enabled;
		m_BoardOverCameara.enabled = enabled;
		m_ChessManCamera.enabled = enabled;
		m_ChessManOverCameara.enabled = enabled;
		m_DiceCamera.enabled = enabled;
		m_UIOverGameCameara.enabled = enabled;
		m_HighlightCamera.enabled = enabled;
		m_HighlightOverCamera.enabled = enabled;
		m_EffectCameara.enabled = enabled;
		if (m_TutorialCameara != null)
			m_TutorialCameara.enabled = enabled;
	}

	/// <summary>
	/// Copying the world position each physics step keeps the effect camera on the board camera,
	/// whichever tween or call moved it; its orthographic size is set separately in
	/// UpdateCameraOrtho.
	/// </summary>
	void FixedUpdate() {
		m_EffectCameara.transform.position = m_BoardCamera.transform.position;
	}

	/// <summary>
	/// Both tweens are queued at once. The first waits 0.025 s, then raises alpha 0 to 0.6 over
	/// 0.025 s. The second waits 0.05 s (delay plus fade-in), then lowers it to 0 over 0.09 s. The
	/// flash ends about 0.14 s after the call, when WhiteCamEnd hides the camera and sprite again.
	/// </summary>
	public void ShowWhiteCamera() {
		m_EffectCameara.gameObject.SetActive(true);
		m_WhiteEventSprite.gameObject.SetActive(true);

		m_WhiteEventSprite.alpha = 0f;

		float inTime = 0.025f;
		float outTime = 0.09f;
		float dealyTime = inTime;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 0.6f, "easetype", iTween.EaseType.easeInSine, "onupdate", "UpdateWhiteEventColor", "time", inTime, "delay", dealyTime));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.6f, "to", 0f, "easetype", iTween.EaseType.easeOutSine, "onupdate", "UpdateWhiteEventColor", "time", outTime, "delay", dealyTime + inTime, "oncomplete", "WhiteCamEnd"));
	}

	/// <summary>
	/// Invoked by name through iTween's onupdate for both flash tweens.
	/// </summary>
	private void UpdateWhiteEventColor (float fValue) {
		m_WhiteEventSprite.alpha = fValue;
	}

	private void WhiteCamEnd() {
		m_EffectCameara.gameObject.SetActive(false);
		m_WhiteEventSprite.gameObject.SetActive(false);
	}

	public bool IsComebackCamera() {
		return m_bResetCamera;
	}

	/// <summary>
	/// Returns false and changes nothing while a reset is already running. Otherwise it stops both
	/// animators and starts the reset; the 1.6 s default is then divided by the move speed in
	/// BeginCameraReset.
	/// </summary>
	public bool SetComebackCamera(float fDuration = 1.6f)
	{
		if(gameObject == null ||
			IsComebackCamera()
			)
		{
			return false;
		}

		m_ani.Stop();

		iTween.Stop(gameObject);

		BeginCameraReset(fDuration);
		return true;
	}

	/// <summary>
	/// With is_scale, fValue is a factor of the standard size, capped at the maximum: standard 1.2
	/// and factor 1.0 give 1.2, cut to 1.14 when the aspect ratio is at least 0.74. With is_scale
	/// false the value is an absolute size, as the reset path passes. The UI and tutorial cameras
	/// are not resized.
	/// </summary>
	public void UpdateCameraOrtho(float fValue, bool is_scale = true)
	{
		if (is_scale == true)
		{
			fValue *= orthCamStandardSize;
			if (fValue > MAX_ORTHO_CAMERA_SIZE) fValue = MAX_ORTHO_CAMERA_SIZE;
		}

		m_DiceCamera.orthographicSize = fValue;
		m_EffectCameara.orthographicSize = fValue;
		m_BoardOverCameara.orthographicSize	= fValue;
		m_UIOverGameCameara.orthographicSize = fValue;
		m_ChessManCamera.orthographicSize = fValue;
		m_ChessManOverCameara.orthographicSize = fValue;
		m_HighlightCamera.orthographicSize = fValue;
		m_HighlightOverCamera.orthographicSize = fValue;

		m_BoardCamera.orthographicSize = fValue;
	}

	// 줌인 체크.
	public void ZoomInCamera()
	{
		// no zoom out status.
		if(m_BoardCamera.orthographicSize != orthCamStandardSize)
		{
			// Zoom-in only starts from exactly the standard size; this is an exact float
			// comparison, so any other size, including one mid-tween, skips it.
			return ;
		}

		BeginCameraZoomIn(0.3f);
	}
	/// <summary>
	/// A zero duration becomes 0.01 so the animation still runs and its completion still fires.
	/// Otherwise the duration is divided by m_MainFrame.fMoveSpeed when a main frame exists: 1.6 at
	/// speed 2 gives 0.8 s. This method does not stop running animations itself.
	/// </summary>
	public void BeginCameraReset(float duration)
	{
		float _duration = duration;
		if (_duration == 0)
			_duration = 0.01f;
		else
		{
			if (MBGlobal.Instance().m_MainFrame != null)
			{
				_duration = duration / MBGlobal.Instance().m_MainFrame.fMoveSpeed;
			}
			else
			{
				_duration = duration / 1.0f;
			}
		}

		// The current size and positions become the start of the reset, so a reset begun mid-move
		// eases from wherever the cameras are.
		m_fCamSizeFrom = m_BoardCamera.orthographicSize;
		m_fCamSizeTo = orthCamStandardSize;
		m_vPosCameraFrom = m_BoardCamera.transform.localPosition;
		m_vPosDiceCameraFrom = m_DiceCamera.transform.localPosition;

		m_bResetCamera = true;
		// Drives val from 0 to 1, calling UpdateCameraReset each step and CompleteCameraReset at
		// the end.
		m_ani.ValueTo(0.0f, 1.0f, UpdateCameraReset, CompleteCameraReset, _duration, 0.0f);
	}
	// 초기화만 체크.
	private void UpdateCameraReset(float val)
	{
		// inverse parabola.
		float fk = -((val - 1.0f) * (val - 1.0f)) + 1.0f;
		// fk = 1 - (1 - val)^2 eases out: at val 0.5, fk is 0.75. From size 0.7 to 1.0 that gives
		// 0.75 * 1.0 + 0.25 * 0.7 = 0.925. The size is passed unscaled because both ends are
		// already absolute.
		float fCurrent = fk * m_fCamSizeTo + (1 - fk) * m_fCamSizeFrom;

		UpdateCameraOrtho(fCurrent, false);

		// 카메라 중앙 정렬
		Vector3 vPos = fk * m_vCamBoardDefaultPos + (1 - fk) * m_vPosCameraFrom;

		// Only these seven layers are set here; the effect camera follows through FixedUpdate.
		m_BoardCamera.transform.localPosition = vPos;
		m_BoardOverCameara.transform.localPosition = vPos;
		m_UIOverGameCameara.transform.localPosition = vPos;
		m_ChessManCamera.transform.localPosition = vPos;
		m_ChessManOverCameara.transform.localPosition = vPos;
		m_HighlightCamera.transform.localPosition = vPos;
		m_HighlightOverCamera.transform.localPosition = vPos;

		// The dice camera blends toward its own default position instead of using the
		// board-to-dice gap.
		m_DiceCamera.transform.localPosition = fk * m_vCamDiceDefaultPos + (1 - fk) * m_vPosDiceCameraFrom;
	}

	/// <summary>
	/// Clearing the flag first and then forcing the val 1 frame leaves the cameras exactly at their
	/// defaults and standard size.
	/// </summary>
	private void CompleteCameraReset()
	{
		m_bResetCamera = false;
		UpdateCameraReset(1f);
	}

	// 애니를 무조건 끊어야할때 카메라 리셋된 상태로 초기화.
	public void CancelCamera()
	{
		// Leaves the cameras wherever the animation stopped; iTween tweens on this object keep
		// running.
		m_bResetCamera = false;
		m_ani.Stop();
	}

	public void BeginCameraZoomIn(float duration)
	{
		float fOrthoSize = m_BoardCamera.orthographicSize;

		// Tweens a zoom factor linearly from 1.0 to 0.7; each step goes through
		// UpdateCameraZoomIn, which scales it by the standard size. The duration is not divided by
		// the move speed.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f,				"to", 0.7f,
											   "easetype", iTween.EaseType.linear,		"onupdate", "UpdateCameraZoomIn",
											   "time", duration));
	}

	private void UpdateCameraZoomIn(float val)
	{
		UpdateCameraOrtho(val);
	}
	
	/// <summary>
	/// Applies the final zoom factor 0.7, scaled by the standard size.
	/// </summary>
	private void CompleteCameraZoomIn()
	{
		UpdateCameraOrtho(0.7f);
	}

	// 줌인, 줌아웃 체크 무시.
	public void ResetCompulsionCamera(float fDuration = 1.6f)
	{
		// reset cam ortho & seletc cam ortho
		m_ani.Stop();

		// Unlike SetComebackCamera, there is no in-progress check, so a running reset is restarted
		// from the cameras' current partial state.
		iTween.Stop(gameObject);

		BeginCameraReset(fDuration);
	}

	/// <summary>
	/// Takes an absolute size, capped at the maximum but not scaled. It resizes only these six
	/// layers; the dice, effect and UI-overlay cameras keep their size.
	/// </summary>
	public void UpdateOlympicSizeValue(float value)
	{
		if (value > MAX_ORTHO_CAMERA_SIZE) value = MAX_ORTHO_CAMERA_SIZE;

		m_BoardCamera.orthographicSize = value;
		m_BoardOverCameara.orthographicSize = value;
		m_ChessManCamera.orthographicSize = value;
		m_ChessManOverCameara.orthographicSize = value;
		m_HighlightCamera.orthographicSize = value;
		m_HighlightOverCamera.orthographicSize = value;
	}

	public Vector3 GetCameraPos()
	{
		return m_BoardCamera.transform.localPosition;
	}

	public float GetCameraOrtho()
	{
		return m_BoardCamera.orthographicSize;
	}

	/// <summary>
	/// Puts the layers at local x/y zero, keeps the default z and realigns the dice camera to the
	/// board.
	/// </summary>
	public void WarringCameraMove()
	{
		Vector3 tmpVec = Vector3.zero;
		UpdateCameraMovePos(tmpVec);
	}

	/// <summary>
	/// fNextZoomSize holds the target local x (_xPos) and fNextOrthoSize the target local y
	/// (_yPos). A _fZoomSize of 0 keeps the current size; any other value is a factor of the
	/// standard size, so 0.8 with standard 1.2 tweens to 0.96. Each layer keeps its own z, and the
	/// dice and UI-overlay cameras are not moved.
	/// </summary>
	public void AirBalloonZoomIn(float _fTime = 1f, float _xPos = 170f, float _yPos = 0, float _fZoomSize = 0)
	{
		// air balloon은 강제로 돌아가도록 한다.

		float fTime = _fTime;
		float fZoomSize = 0.5f;

		m_ani.Stop();
		iTween.Stop(gameObject);
		float fNextZoomSize = _xPos;
		float fNextOrthoSize = _yPos;

		// The starting size is stored in the fOrthoSize field and is the "from" end of the size
		// tween.
		fOrthoSize = m_BoardCamera.orthographicSize;
		if(_fZoomSize == 0)
		{
			fZoomSize = m_BoardCamera.orthographicSize;
		}
		else
		{
			fZoomSize = _fZoomSize * orthCamStandardSize;
		}


		iTween.ValueTo(gameObject, iTween.Hash("from", fOrthoSize, "to", fZoomSize, "easetype", iTween.EaseType.linear,
			"onupdate", "UpdateOlympicSizeValue", "time", fTime));


		// Each MoveTo uses local coordinates, so the targets are relative to the cameras' parent.
		iTween.MoveTo(m_BoardCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_BoardOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightOverCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightOverCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));
	}

	public void ConAniZoomOut(float _fTime = 0.3f, float fYpos = 400,float _fZoomSize = 0.55f)
	{
		// air balloon은 강제로 돌아가도록 한다.

		float fTime = _fTime;
		float fZoomSize = orthCamStandardSize;

		m_ani.Stop();
		iTween.Stop(gameObject);
		float fNextZoomSize = 0f;
		// Target y is fYpos * (2 - standard size): with fYpos 400 and standard 1.1, 400 - (440 -
		// 400) = 360. Target x is 0.
		float fNextOrthoSize = fYpos - (fYpos * orthCamStandardSize - fYpos);


		// Starts from the size ConAniZoomIn stored, not the board camera's current size, and eases
		// back to the standard size with easeInQuint.
		fOrthoSize = m_conAniZoom;

		iTween.ValueTo(gameObject, iTween.Hash("from", fOrthoSize, "to", fZoomSize, "easetype", iTween.EaseType.easeInQuint,
			"onupdate", "UpdateOlympicSizeValue", "time", fTime));

		iTween.MoveTo(m_BoardCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardCamera.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_BoardOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManCamera.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightCamera.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightOverCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightOverCamera.transform.localPosition.z), "easetype", iTween.EaseType.easeInQuint,
			"time", fTime, "islocal", true, "movetopath", false));
	}

	public void ConAniZoomIn(float _fTime = 0.5f, float fYpos = 450)
	{
		// air balloon은 강제로 돌아가도록 한다.

		float fTime = _fTime;
		// Zooms to half the standard size; the value is kept in m_conAniZoom so ConAniZoomOut can
		// start from it.
		float fZoomSize = orthCamStandardSize*0.5f;

		m_ani.Stop();
		iTween.Stop(gameObject);
		float fNextZoomSize = 0f;
		// Same y rule as ConAniZoomOut: with the default 450 and standard 1.0, the target y stays
		// 450.
		float fNextOrthoSize = fYpos - (fYpos * orthCamStandardSize - fYpos);

		m_conAniZoom = fZoomSize;

		fOrthoSize = m_BoardCamera.orthographicSize;

		iTween.ValueTo(gameObject, iTween.Hash("from", fOrthoSize, "to", fZoomSize, "easetype", iTween.EaseType.linear,
			"onupdate", "UpdateOlympicSizeValue", "time", fTime));

		iTween.MoveTo(m_BoardCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_BoardOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_BoardOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManOverCameara.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_ChessManOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightOverCamera.gameObject, iTween.Hash("position", new Vector3(fNextZoomSize, fNextOrthoSize, m_HighlightOverCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));
	}

	/// <summary>
	/// Stops both animators, then moves the six layers to local (0, 10) and tweens the size to
	/// fZoomSize times the standard size over fTime.
	/// </summary>
	public void OlympicZoomIn(float fTime, float fZoomSize)
	{
		// 올림픽이벤트는 강제로 돌아가도록.

		m_ani.Stop();
		iTween.Stop(gameObject);
		float x = 0;
		float y = 10;

		fOrthoSize = m_BoardCamera.orthographicSize;

		iTween.ValueTo(gameObject, iTween.Hash("from", fOrthoSize, "to", fZoomSize * orthCamStandardSize, "easetype", iTween.EaseType.linear,
	"onupdate", "UpdateOlympicSizeValue", "time", fTime));

		iTween.MoveTo(m_BoardCamera.gameObject, iTween.Hash("position", new Vector3(x, y, m_BoardCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_BoardOverCameara.gameObject, iTween.Hash("position", new Vector3(x, y, m_BoardOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManCamera.gameObject, iTween.Hash("position", new Vector3(x, y, m_ChessManCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_ChessManOverCameara.gameObject, iTween.Hash("position", new Vector3(x, y, m_ChessManOverCameara.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightCamera.gameObject, iTween.Hash("position", new Vector3(x, y, m_HighlightCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));

		iTween.MoveTo(m_HighlightOverCamera.gameObject, iTween.Hash("position", new Vector3(x, y, m_HighlightOverCamera.transform.localPosition.z), "easetype", iTween.EaseType.linear,
			"time", fTime, "islocal", true, "movetopath", false));
	}

	public void UpdateCameraMovePos(Vector3 vMovePos)
	{
		Vector3 vPos = vMovePos;
		// The incoming z is ignored; the board default z always wins.
		vPos.z = m_vCamBoardDefaultPos.z;

		m_BoardCamera.transform.localPosition = vPos;
		m_BoardOverCameara.transform.localPosition = vPos;
		m_UIOverGameCameara.transform.localPosition = vPos;
		m_ChessManCamera.transform.localPosition = vPos;
		m_ChessManOverCameara.transform.localPosition = vPos;
		m_HighlightCamera.transform.localPosition = vPos;
		m_HighlightOverCamera.transform.localPosition = vPos;
		/// 보드판이 움직이든 안움직이든 주사위 카메라만 보드판 카메라에 고정해둔다.
		m_DiceCamera.transform.position = new Vector3(m_BoardCamera.transform.position.x - m_vTwoCameraGap.x, m_BoardCamera.transform.position.y - m_vTwoCameraGap.y, m_DiceCamera.transform.position.z);
	}

	public Vector3 GetCameraPositionBound(Vector3 vPos)
	{
		// Moves only 43% of the way from the default toward the requested point: default (0, 0,
		// -10) and target (100, 50, 0) give (43, 21.5, -5.7). The z part is later replaced by
		// UpdateCameraMovePos.
		return m_vCamBoardDefaultPos + (vPos - m_vCamBoardDefaultPos) * 0.43f;
	}

	public void SetHighLightCameraDepth(int nDepth)
	{
		m_HighlightCamera.depth = nDepth;
	}
	/// <summary>
	/// A zero duration becomes 0.01; otherwise the duration is divided by the main frame's move
	/// speed. Only the MBAnimation is stopped, not iTween tweens.
	/// </summary>
	public void BeginCameraOpenLandMove(float duration, Vector3 pos)
	{
		float _duration = duration;
		if (_duration == 0)
			_duration = 0.01f;
		else
		{
			_duration = duration / MBGlobal.Instance().m_MainFrame.fMoveSpeed;
		}

		m_vPosCameraFrom = m_BoardCamera.transform.localPosition;
		m_vPosCameraTo = GetCameraPositionBound(pos);

		m_ani.Stop();
		// Completes through CompleteCameraMove, whose linear formula at val 1 lands on the same
		// m_vPosCameraTo as the eased update.
		m_ani.ValueTo(0.0f, 1.0f, UpdateCameraOpenLandMove, CompleteCameraMove, _duration, 0.0f);
	}

	private void UpdateCameraOpenLandMove(float val)
	{
		//카메라가 감속하도록 수정함
		float fk = -((val - 1.0f) * (val - 1.0f)) + 1.0f;
		// Same ease-out as the reset: at val 0.5 the camera has covered 75% of the distance.
		UpdateCameraMovePos(fk * m_vPosCameraTo + (1 - fk) * m_vPosCameraFrom);
	}

	//기본 
	public void BeginCameraMove(float duration, Vector3 pos)
	{
		m_vPosCameraFrom = m_BoardCamera.transform.localPosition;
		m_vPosCameraTo = GetCameraPositionBound(pos);

		m_ani.Stop();

		// Linear iTween from 0 to 1 with no completion callback; the duration is used as given,
		// not scaled by move speed.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1.0f, "easetype", iTween.EaseType.linear,
											   "onupdate", "UpdateCameraMove", "time", duration));
	}

	private void UpdateCameraMove(float val)
	{
		// Plain linear interpolation: from + (to - from) * val.
		Vector3 vResult = (m_vPosCameraTo - m_vPosCameraFrom) * (val / 1f);

		UpdateCameraMovePos(vResult + m_vPosCameraFrom);
	}
	
	private void CompleteCameraMove()
	{
		UpdateCameraMove(1.0f);
	}

	public void Enable(bool bln_Src)
	{
		// True returns seven layers to the position captured in Awake. False parks them at local
		// (0, 2000, 0). The dice, effect and tutorial cameras are left as they are.
		if(bln_Src)
		{
			m_BoardCamera.transform.localPosition = m_vOrgPos;
			m_BoardOverCameara.transform.localPosition = m_vOrgPos;
			m_ChessManCamera.transform.localPosition = m_vOrgPos;
			m_ChessManOverCameara.transform.localPosition = m_vOrgPos;
			m_HighlightCamera.transform.localPosition = m_vOrgPos;
			m_HighlightOverCamera.transform.localPosition = m_vOrgPos;
			m_UIOverGameCameara.transform.localPosition = m_vOrgPos;
		}
		else
		{
			m_BoardCamera.transform.localPosition = new Vector3(0, 2000, 0);
			m_BoardOverCameara.transform.localPosition = new Vector3(0, 2000, 0);
			m_ChessManCamera.transform.localPosition = new Vector3(0, 2000, 0);
			m_ChessManOverCameara.transform.localPosition = new Vector3(0, 2000, 0);
			m_HighlightCamera.transform.localPosition = new Vector3(0, 2000, 0);
			m_HighlightOverCamera.transform.localPosition = new Vector3(0, 2000, 0);
			m_UIOverGameCameara.transform.localPosition = new Vector3(0, 2000, 0);
		}
	}

	public void SetColor(Color color_Src)
	{
		// Uses the Camera component on this GameObject, not one of the referenced layer cameras.
		this.GetComponent<Camera>().backgroundColor = color_Src;
	}
}
