/*
 * Runs float tweens on a GameObject. Create adds this component, ValueTo queues a unit, and each
 * frame Update advances every unit and drops any unit that returns false. A unit waits out its
 * delay, then interpolates linearly from start to end over the duration, passing each value to the
 * update callback. Once the duration is passed it calls the completion callback one time. Stop
 * discards queued units without completing them.
 */
using System.Collections.Generic;
using UnityEngine;

// 사용 방법
// MBAnimation.Create(_GameObject).ValueTo(fFrom, fTo, OnValueTo(), 1.0f);
public class MBAnimation : MonoBehaviour
{
	List<MBAnimationUnit>	m_lAni = new List<MBAnimationUnit>();

	public class MBAnimationUnit
	{
		float fFrom;
		float fTo;
		float fTimeDuration;
		float fTimeDelay;
		DelegateUpdateFunc UpdateFunc;
		DelegateCompleteFunc CompleteFunc;

		float	fTimeElapse;
		bool	bUpdated;


		public MBAnimationUnit(float _fFrom, float _fTo, DelegateUpdateFunc _updateFunc, DelegateCompleteFunc _completeFunc, float _fTimeDuration, float _fTimeDelay)
		{
			fFrom = _fFrom;
			fTo = _fTo;
			fTimeDuration = _fTimeDuration;
			fTimeDelay = _fTimeDelay;
			UpdateFunc = _updateFunc;
			CompleteFunc = _completeFunc;
			fTimeElapse = 0.0f;
			bUpdated = true;
		}

		public bool Update()
		{
			fTimeElapse += Time.deltaTime;
			// Time spent in the delay counts toward elapsed, but the value is computed from the
			// end of the delay.
			if (fTimeElapse < fTimeDelay)
				return true;
			// Example: delay 0.5 and elapsed 1.5 give fTime 1.0.
			float fTime = fTimeElapse - fTimeDelay;

			if (fTimeDuration < fTime)
			{
				// bUpdated stays true until completion, so the callback fires once and the unit
				// then reports false.
				if (bUpdated)
				{
					if (CompleteFunc != null)
						CompleteFunc();
					bUpdated = false;
				}
			}
			else
			{
				// Example: from 0 to 10 over 2 seconds at fTime 1.0 yields 5.
				UpdateFunc(fFrom + ((fTo - fFrom) * fTime / fTimeDuration));
			}
			
			return bUpdated;
		}
	}


	public void ValueTo(float _fFrom, float _fTo, DelegateUpdateFunc _updateFunc, DelegateCompleteFunc _completeFunc, float _fTimeDuration, float _fTimeDelay = 0.0f)
	{
		m_lAni.Add(new MBAnimationUnit(_fFrom, _fTo, _updateFunc, _completeFunc, _fTimeDuration, _fTimeDelay));
	}


	public void ValueTo(float _fFrom, float _fTo, DelegateUpdateFunc _updateFunc, float _fTimeDuration, float _fTimeDelay = 0.0f)
	{
		m_lAni.Add(new MBAnimationUnit(_fFrom, _fTo, _updateFunc, null, _fTimeDuration, _fTimeDelay));
	}


	public void Stop()
	{
		m_lAni.Clear();
	}


	// Update is called once per frame
	void Update ()
	{
		// Iterating backwards lets RemoveAt drop a unit without skipping the one after it.
		for (int i = m_lAni.Count - 1; i >= 0; i--)
		{
			if (m_lAni[i].Update() == false)
				m_lAni.RemoveAt(i);
		}
	}


	public static MBAnimation Create(GameObject _gameObject)
	{
		return _gameObject.AddComponent<MBAnimation>();
	}
}
