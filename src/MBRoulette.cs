/*
 * Runs a horizontal card roulette strip. AddElement parents item objects under a root, keeps them
 * hidden, and can mark one as the destination. StartRoulette rotates the list by a random spin
 * count, lays the items out centered, and starts a position tween that travels that many item
 * widths plus half the strip. Update turns each frame's change in tween value into movement for
 * every element, wraps elements that leave the left edge to the right, and plays a tick sound and
 * re-aims the arrow when an item boundary is crossed. When the tween finishes, the stop sound and
 * effects play, and after a delay the result appears and the callbacks run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MBRoulette : MonoBehaviour
{
	#region Data
	/// <summary>
	/// m_vCalPos is the element's logical x along the strip; ApplyTransform derives the on-screen
	/// position and horizontal scale from it.
	/// </summary>
	public class MBRouletteElement
	{
		public Transform m_trans;
		public Vector3 m_vCalPos = Vector3.zero;

		public MBRouletteElement(Transform trans)
		{
			m_trans = trans;
		}

		public void MoveAmount(float fAmount)
		{
			m_vCalPos = new Vector3(m_vCalPos.x + fAmount, m_vCalPos.y, m_vCalPos.z);
		}

		public void ApplyTransform(float fImgSize)
		{
			m_trans.localPosition = GetLocalPos(fImgSize);
			m_trans.localScale = GetScale(fImgSize);
		}

		Vector3 GetScale(float fImgSize)
		{
			// The fade distance is half the game width divided by SCALE_MIN, so with 0.4 the scale
			// bottoms out only 2.5 half-widths from the center.
			float halfWidth = MBConst.GAME_WIDTH * 0.5f;
			halfWidth /= SCALE_MIN;
			float ratio = Mathf.Abs(m_vCalPos.x) / (halfWidth) * (1f - GetMinScale());

			// At x=0 the ratio is 0 and fOrder is 1.1, clamped to 1. Near the far end, with ratio
			// 0.84, fOrder is about 0.163; squaring that falls under the 0.16 floor.
			float fOrder = (1f - ratio) + ((1f - ratio) * (1f - ratio)) * 0.1f; // 1f, 0
			fOrder = Mathf.Min(1f, fOrder);

			// Only x is scaled, so items narrow as they move away from the center but keep their
			// height.
			return new Vector3(Mathf.Max(GetMinScale(), fOrder * fOrder), 1f, 1f);
		}

		Vector3 GetLocalPos(float fImgSize)
		{
			Vector3 vTemp = m_vCalPos;
			float fScale, fRatioExclude, fRatioCalc;

			fScale = GetScale(fImgSize).x;
			fRatioExclude = 0.35f;
			// Scale is mapped to 0..1, inverted and blended into 0.35..0.5, so the smallest items
			// are pulled in hardest.
			fRatioCalc = (fScale - GetMinScale()) / (1f - GetMinScale());
			fRatioCalc = 1 - fRatioCalc;
			fRatioCalc = fRatioExclude + fRatioCalc * (0.5f - fRatioExclude);

			// A full-size item keeps its x. An item at minimum scale 0.16 gets a ratio of 0.5 and
			// moves to x*(1-0.84*0.5)=0.58x.
			vTemp = new Vector3(vTemp.x - vTemp.x * (1 - fScale) * fRatioCalc, vTemp.y, vTemp.z);

			return vTemp;
		}
	}
	#endregion

	/// <summary>
	/// The value is static, so it is shared by every roulette; the minimum scale is its square,
	/// 0.16.
	/// </summary>
	public static float SCALE_MIN = 0.4f;
	public static float GetMinScale()
	{
		return SCALE_MIN * SCALE_MIN;
	}

	public TweenPosition m_mainAni;

	public TweenRotation m_arrowAni;
	public ParticleSystem m_arrowParticle;

	/// <summary>
	/// Holds the tween x from the previous frame; Update moves elements by the difference.
	/// </summary>
	float _exMovePos = 0f;

	public GameObject m_objElementRoot;
	public GameObject m_objDestEffect;
	public GameObject m_objStartEffect;
	// Result popup
	public GameObject m_objResultBackground;
	public GameObject m_objResultLayer;
	public GameObject m_objResultOrg;
	GameObject m_objResult;

	public List<MBRouletteElement> m_listElement = new List<MBRouletteElement>();
	public float m_fElementImgSize;

	/// <summary>
	/// The number of item widths the strip travels. It is recomputed on each StartRoulette from the
	/// base count plus a random roll.
	/// </summary>
	int m_iAniCount = 40;
	public int m_iAniCountBase = 50;
	public int m_iAniCountRandomRange = 10;

	public float m_fDuration = 12f;
	public float m_fDurationRandomRange = 1f;

	bool _isPlaying = false;

	/// <summary>
	/// Larger values lengthen the arrow swing at a given speed; duration = ratio/(ratio+speed).
	/// </summary>
	public float ArrowAniSpeedRatio = 1000f;
	public float m_fEmissionRate = 100f;
	/// <summary>
	/// Shifts where tick boundaries fall relative to item edges.
	/// </summary>
	public int ArrowTickRatio = 0;

	MBRouletteElement m_objDestElement;

	/// <summary>
	/// The roulette starts done. StartRoulette clears the flag and the delayed finish callback sets
	/// it again; OnClicked acts only while it is true.
	/// </summary>
	public bool m_isDone = true;
	public System.Action m_onFinish;
	public System.Action m_onEndAni;  // Animation 끝

	#region Arrow
	public void SetArrowSpeedLevel(float speed)
	{
		float currEulerZ = m_arrowAni.transform.localRotation.eulerAngles.z;

		// Counter-rotates the particle emitter against the arrow's current tilt so the particles
		// keep their direction.
		m_arrowParticle.transform.localRotation = Quaternion.Euler(-currEulerZ, -90, 0);

		// The arrow swing is retuned only past its halfway point, so rapid ticks do not keep
		// restarting it. At ratio 1000 and speed 1000: duration 0.5 s, from -10°, to -60°.
		if(m_arrowAni.tweenFactor > 0.5f)
		{
			float duration = ArrowAniSpeedRatio / (ArrowAniSpeedRatio + speed);

			// Tweening 시작할때 화살표 각도
			float fromZ = 0f - (speed / 2000f) * 20;
			if (fromZ < -20)
			{
				fromZ = -20;
			}

			// Tweening 끝날때 화살표 각도
			float toZ = -40f - (speed / 2000f) * 40;
			if (toZ < -70)
			{
				toZ = -70;
			}

			m_arrowAni.from = new Vector3(0f, 0f, fromZ);
			m_arrowAni.to = new Vector3(0f, 0f, toZ);
			m_arrowAni.duration = duration;
			m_arrowAni.tweenFactor = 0;
			m_arrowAni.PlayForward();
		}

		if(speed > 0f)
		{
			m_arrowParticle.gameObject.SetActive(true);
			float fSpeed = (speed / 5000f) + 3f;
			// At speed 2000 and m_fEmissionRate 100, the emission rate is 150 and the start speed
			// is 3.4.
			float fRate = (speed * m_fEmissionRate / 2000f) + 50f;
			fRate = fRate < 0 ? 0 : fRate;

			m_arrowParticle.Play();
			m_arrowParticle.startSpeed = fSpeed;
			m_arrowParticle.emissionRate = fRate;
		}
		else
		{
			// A speed of 0, as StartRoulette passes, turns the particles off.
			m_arrowParticle.emissionRate = 0;
			m_arrowParticle.Stop();
		}
	}
	#endregion

	public void InitRoulette()
	{
		m_listElement.Clear();
		// Detaching before Destroy drops the child from childCount at once; Destroy itself is
		// deferred to the end of the frame, so without detaching the loop would not end.
		while(m_objElementRoot.transform.childCount > 0)
		{
			GameObject obj = m_objElementRoot.transform.GetChild(0).gameObject;
			obj.transform.parent = null;
			Destroy(obj);
		}
		
		m_objElementRoot.SetActive(false);
		_exMovePos = 0f;
	}

	public static string GetStopSound(MB_CARD_GRADE gradeLv, bool isEvolution)
	{
		// A NULL grade gets the bonus sound. Grades outside the listed levels fall through and
		// return null.
		if (gradeLv == MB_CARD_GRADE.NULL)
			return "get_plus";

		if (isEvolution)
		{
			switch (gradeLv)
			{
			case MB_CARD_GRADE.LV_1:
			case MB_CARD_GRADE.LV_2:
			case MB_CARD_GRADE.LV_3:
				return "evolution_1";
			case MB_CARD_GRADE.LV_4:
				return "evolution_2";
			case MB_CARD_GRADE.LV_5:
				return "evolution_3";
			case MB_CARD_GRADE.LV_6:
			case MB_CARD_GRADE.LV_7:
			case MB_CARD_GRADE.LV_8:
			case MB_CARD_GRADE.LV_9:
			case MB_CARD_GRADE.LV_10:
				return "evolution_4";
			}
		}
		else
		{
			switch (gradeLv)
			{
			case MB_CARD_GRADE.LV_1:
			case MB_CARD_GRADE.LV_2:
			case MB_CARD_GRADE.LV_3:
				return "stop_roulette_1";
			case MB_CARD_GRADE.LV_4:
				return "stop_roulette_2";
			case MB_CARD_GRADE.LV_5:
				return "stop_roulette_3";
			case MB_CARD_GRADE.LV_6:
			case MB_CARD_GRADE.LV_7:
			case MB_CARD_GRADE.LV_8:
			case MB_CARD_GRADE.LV_9:
			case MB_CARD_GRADE.LV_10:
				return "stop_roulette_4";
			}

		}
		return null;
	}
	public void StartRoulette(MB_CARD_GRADE gradeLv = MB_CARD_GRADE.NULL, bool isCardEvolution = false, System.Action onDone = null)
	{
		if (m_objResultLayer != null)
			m_objResultLayer.SetActive(false);
		if (m_objResultBackground != null)
			m_objResultBackground.SetActive(false);

		m_isDone = false;

		// Random 수만큼 움직임 증가
		int iRandomCount = UnityEngine.Random.Range(0, m_iAniCountRandomRange);
		float fRandomRate = (float)iRandomCount / m_iAniCountRandomRange;
		m_iAniCount = m_iAniCountBase + iRandomCount;
		// 마지막 항목이 가운데로 오도록
		int iStartIndex = m_iAniCount % m_listElement.Count;

		List<MBRouletteElement> listOriTemp = new List<MBRouletteElement>(m_listElement);

		for (int i = 0; i < listOriTemp.Count; ++i)
		{
			// With 5 elements and 57 steps, the start index is 2: original item 0 lands in slot 2,
			// and item 4 wraps to slot 1.
			int iSetIndex = (iStartIndex + i) % m_listElement.Count;

			m_listElement[iSetIndex] = listOriTemp[i];
		}
		listOriTemp.Clear();

		// 초기 위치 설정
		float fTotalLeft = m_listElement.Count * m_fElementImgSize * -0.5f;

		for (int i = 0; i < m_listElement.Count; ++i)
		{
			m_listElement[i].m_vCalPos = new Vector3(fTotalLeft + m_fElementImgSize * i, 0f, 0f);
			m_listElement[i].ApplyTransform(m_fElementImgSize);
		}

		m_objElementRoot.SetActive(true);
		m_mainAni.transform.position = Vector3.zero;
		// fTotalLeft is negative, so the travel is w*count + n*w/2. As the tween value rises,
		// Update moves the elements left.
		m_mainAni.to = new Vector3(m_fElementImgSize * m_iAniCount - fTotalLeft, 0f, 0f);
		m_mainAni.duration = m_fDuration + fRandomRate * m_fDurationRandomRange;
		m_mainAni.tweenFactor = 0f;
		_exMovePos = 0f;
		m_mainAni.PlayForward();
		_isPlaying = true;

		// Forcing the tween factor to 1 passes the halfway check, so the arrow is reset on this
		// first call.
		m_arrowAni.tweenFactor = 1;
		SetArrowSpeedLevel(0);

		// 시작 연출
		GameObject objStart = GameObject.Instantiate(m_objStartEffect) as GameObject;
		objStart.transform.parent = transform;
		objStart.transform.position = m_objStartEffect.transform.position;
		objStart.transform.localScale = m_objStartEffect.transform.localScale;
		objStart.transform.localRotation = m_objStartEffect.transform.localRotation;
		
		m_mainAni.SetOnFinished(() =>
		{
			// 결과 사운드
			MBSoundManager.Instance().PlayOneShot(GetStopSound(gradeLv, isCardEvolution), 1);

			// Evolution effect
			if (isCardEvolution && gradeLv > MB_CARD_GRADE.LV_3)
			{
				MBUtil.LoadPrefabOrigTransform(MBResConst.effects_common + "/Card_Effect01", this.gameObject, true, 1);
			}

			// 마지막 연출
			GameObject objEnd = GameObject.Instantiate(m_objDestEffect) as GameObject;
			// The end effect attaches to the element marked as the destination in AddElement.
			objEnd.transform.parent = m_objDestElement.m_trans;
			objEnd.transform.localPosition = Vector3.zero;
			objEnd.transform.localScale = m_objDestEffect.transform.localScale;
			objEnd.transform.localRotation = m_objDestEffect.transform.localRotation;

			// 연출 끝나고 버튼 클릭 가능하도록 약간 대기
			MBGlobal.Instance().DelayFunc(1.5f, () =>
			{
				if(m_objResultLayer != null) m_objResultLayer.SetActive(true);
				if(m_objResultBackground != null) m_objResultBackground.SetActive(true);

				// m_onEndAni is cleared after it fires, so it runs once per assignment; onDone
				// belongs to this single spin.
				if (m_onEndAni != null)
				{
					m_onEndAni();
					m_onEndAni = null;
				}

				if (onDone != null)
					onDone();
				
				// The flag is set last, so a click during the 1.5 s wait or before the callbacks
				// finish is ignored.
				m_isDone = true;
			});
		});

		foreach (MBRouletteElement element in m_listElement)
		{
			element.m_trans.gameObject.SetActive(true);
		}
	}

	public void AddElement(GameObject objSrc, bool blnDest = false)
	{
		if (objSrc == null) return;

		objSrc.transform.parent = m_objElementRoot.transform;
		MBUtil.SetLayerIncludeChild(objSrc, m_objElementRoot.layer);

		MBRouletteElement element = new MBRouletteElement(objSrc.transform);
		// Elements stay hidden until StartRoulette activates them.
		objSrc.SetActive(false);
		m_listElement.Add(element);
		
		if(blnDest)
		{
			m_objDestElement = element;
		}
	}

	public void SetResultObject(GameObject objSrc)
	{
		// The previous result is destroyed even when objSrc is null, so passing null just clears
		// it.
		if (m_objResult != null)
		{
			Destroy(m_objResult);
		}

		if (objSrc == null)
		{
			return;
		}

		m_objResult = objSrc;

		m_objResult.transform.parent = m_objResultLayer.transform;
		m_objResult.transform.localScale = new Vector3(1f, 1f, 1f);
		m_objResult.transform.localPosition = new Vector3(0, 0f, 0f);
	}

	public void OnClicked()
	{
		if (m_isDone)
		{
			MBRoulettePopup popup = this.GetComponent<MBRoulettePopup>();
			if (popup != null)
			{
				popup.CloseStart();
			}

			if (m_onFinish != null)
			{
				m_onFinish();
				// m_onFinish is one-shot; it must be assigned again before the next close.
				m_onFinish = null;
			}
		}
	}

	#region MonoBehaviour Methods
	void Update()
	{
		if (_isPlaying == false)
			return;

		float currEulerZ = m_arrowAni.transform.localRotation.eulerAngles.z;

		m_arrowParticle.transform.localRotation = Quaternion.Euler(-currEulerZ, -90, 0);

		float fCurMove = m_mainAni.value.x;
		// The tween value increases, so the gap is negative: elements move left, and speedX comes
		// out positive.
		float fGapMove = _exMovePos - fCurMove;
		
		// Ticks count item widths travelled. With width 200, moving from 390 to 410 changes the
		// tick from 1 to 2, which plays one click.
		int prevTick = (int)((_exMovePos + ArrowTickRatio) / m_fElementImgSize);
		int currTick = (int)((fCurMove + ArrowTickRatio) / m_fElementImgSize);

		_exMovePos = fCurMove;

		float fTotalWidth = m_listElement.Count * m_fElementImgSize;

		// Sound
		float speedX = -1 *fGapMove / Time.deltaTime;

		if (speedX > 0 && prevTick != currTick)
		{
			MBSoundManager.Instance().PlayOneShot("skill_roulette", 1);
			SetArrowSpeedLevel(speedX);
		}

		for (int i = 0; i < m_listElement.Count; ++i)
		{
			MBRouletteElement element = m_listElement[i];
			element.MoveAmount(fGapMove);

			// Elements move only leftward, so a single wrap check by the full strip width keeps
			// the loop continuous.
			if (element.m_vCalPos.x <= fTotalWidth * -0.5f)
			{
				// 왼쪽으로 다 넘어가면 오른쪽으로 보내버림
				element.m_vCalPos = new Vector3(element.m_vCalPos.x + fTotalWidth, element.m_vCalPos.y, element.m_vCalPos.z);
			}

			element.ApplyTransform(m_fElementImgSize);
		}
		
		// The frame that reaches the end is still applied above before playback stops.
		if (m_mainAni.tweenFactor >= 1)
			_isPlaying = false;
	}
	#endregion
}
