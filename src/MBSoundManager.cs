/*
 * One sound service for the game. The component is found in the scene or created on a new
 * "SoundManager" object, and Awake gives it six AudioSources: music, one-shot effects, loops,
 * voices, a common channel and a held "middle" one-shot. Clips come from two caches, one filled
 * from Resources under "sound/" and one from asset bundles, each loading on first request. Awake
 * mutes every source, and the effect, voice and loop methods return at once while their source is
 * silent. Music is tracked by name, so asking for the tune already playing does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MBSoundManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance, resolved lazily by Instance().
    /// </summary>
    private static MBSoundManager m_Inst;
    //object Section
    AudioSource m_BGMPlaySound;
    AudioSource m_OncePlaySound;
    AudioSource m_LoopPlaySound;
    AudioSource m_VoicePlaySound;
    AudioSource m_CommonPlaySound;
    /// <summary>
    /// Plays a reserved one-shot that stays muted until MiddlePlayOneShot raises its volume.
    /// </summary>
    AudioSource m_MiddlePlaySound;

    /// <summary>
    /// Clips loaded from Resources, keyed by clip name. A null entry is loaded again on the next
    /// request.
    /// </summary>
    Dictionary<string, AudioClip> m_dic_AudioClip = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Clips loaded from asset bundles, keyed as "bundle/clip" so the same clip name in two bundles
    /// stays separate.
    /// </summary>
    Dictionary<string, AudioClip> m_dic_AudioClipForBundle = new Dictionary<string, AudioClip>();

    string m_strDelayVoiceAssetBundleName = string.Empty;

    string m_strDelayVoiceName = string.Empty;

    /// <summary>
    /// Name of the music last started; empty when none. A play request with this name is ignored.
    /// </summary>
    string m_curPlayBGMSoundName = string.Empty;

    /// <summary>
    /// True while a middle one-shot is waiting to be unmuted; it blocks further reservations.
    /// </summary>
    bool m_bReserveMiddlePlaySound = false;

    readonly bool SHOW_LOG = false;

    //------------------------------------------------//
    //  New Version
    //------------------------------------------------//
    public static MBSoundManager Instance()
    {
        // An existing component is preferred; a new object is made only when none is found. Its
        // Awake runs inside AddComponent and sets up the sources.
        if (m_Inst == null)
        {
            m_Inst = FindObjectOfType(typeof(MBSoundManager)) as MBSoundManager;

            if (m_Inst == null)
            {
                GameObject newSound = new GameObject("SoundManager");
                m_Inst = newSound.AddComponent<MBSoundManager>();
            }
        }

        return m_Inst;
    }

    public void SoundOnOff(bool bOn)
    {
        // Pausing keeps the music's position, so turning sound back on resumes it rather than
        // restarting. Only the music source is affected.
        if (bOn == true)
        {
            m_BGMPlaySound.UnPause();
        }
        else
        {
            m_BGMPlaySound.Pause();
        }
    }


    public float BGMVolume
    {
        get
        {
            return m_BGMPlaySound.volume;
        }
        set
        {
            m_BGMPlaySound.volume = value;

            // A zero or negative volume also stops the music and clears its name, so a later
            // request for the same tune starts it again.
            if (value <= 0)
            {
                if (m_BGMPlaySound.isPlaying)
                    StopBGM();
            }
        }
    }

    public bool isPlayingBGM
    {
        get { return m_BGMPlaySound.isPlaying; }
    }

    public float EffectVolume
    {
        get
        {
            // Reads only the one-shot source; the setter below keeps all five effect sources
            // equal.
            return m_OncePlaySound.volume;
        }
        set
        {
            m_OncePlaySound.volume = value;
            m_LoopPlaySound.volume = value;
            m_VoicePlaySound.volume = value;
            m_CommonPlaySound.volume = value;
            m_MiddlePlaySound.volume = value;
        }
    }

    public string CurPlayBGMSoundName
    {
        get { return m_curPlayBGMSoundName; }
    }

    AudioClip GetSoundFileFromResource(string strName)
    {
        // The first call for "a" loads "sound/a" and stores it, and later calls return the stored
        // clip. A stored null is loaded again.
        if (m_dic_AudioClip.ContainsKey(strName))
        {
            if (m_dic_AudioClip[strName] == null)
            {
                m_dic_AudioClip[strName] = Resources.Load("sound/" + strName, typeof(AudioClip)) as AudioClip;
            }
        }
        else
        {
            m_dic_AudioClip[strName] = Resources.Load("sound/" + strName, typeof(AudioClip)) as AudioClip;
        }
        return m_dic_AudioClip[strName];

    }

    AudioClip GetSoundFileInEditor(string path)
    {
        Debug.LogError("Don't Load EditorAsset");
        return null;
    }

    AudioClip GetSoundFileFromAssetBundle(string bundleName, string strName)
    {
        string strkey = bundleName + "/" + strName;
        if (m_dic_AudioClipForBundle.ContainsKey(strkey))
        {
            if (m_dic_AudioClipForBundle[strkey] == null)
            {
                // MBUtil does the loading; the result is cached even when null.
                AudioClip audioClip = MBUtil.LoadSoundBundleOrPath(bundleName, strName);
                m_dic_AudioClipForBundle[strkey] = audioClip;
            }
        }
        else
        {
            AudioClip audioClip = MBUtil.LoadSoundBundleOrPath(bundleName, strName);
            m_dic_AudioClipForBundle[strkey] = audioClip as AudioClip;
        }
        AudioClip resAudioClip = m_dic_AudioClipForBundle[strkey];
        return resAudioClip;
    }
    
    public void PlayBGMInitailSound(string strClipName, float _fVolume = 1.0f)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" ----- PlayBGMInitailSound : " + strClipName);
        }
        // The same name returns before anything else. With the local music option off, the current
        // music keeps playing, because this check comes before the stop.
        if (m_curPlayBGMSoundName.Equals(strClipName))
        {
            return;
        }

        if (strClipName.Length == 0)
        {
            return;
        }

        if (MBSettingData.m_bLocalBGSoundOption == false)
        {
            return;
        }

        if (m_BGMPlaySound.isPlaying)
        {
            StopBGM();
        }

        // Overrides BGMVolume with the given level, 1 by default.
        m_BGMPlaySound.volume = _fVolume;

        m_curPlayBGMSoundName = strClipName;
        // Unlike the other music methods, this loads from Resources rather than a bundle.
        AudioClip clip = GetSoundFileFromResource(strClipName);

        m_BGMPlaySound.clip = clip;
        m_BGMPlaySound.Play();
    }
    
    public void ReserveMiddlePlayOneShot(string strName)
    {
        if (m_bReserveMiddlePlaySound)
        {
            return;
        }
        if (SHOW_LOG)
        {
            Debug.LogError(" ----- ReserveMiddlePlayOneShot : " + strName);
        }
        if (m_OncePlaySound.volume == 0.0f)
        {
            return;
        }
        if (strName.Length == 0)
        {
            return;
        }
        // The clip starts now but the source is muted right after, so MiddlePlayOneShot can make
        // it heard partway in without restarting it.
        m_bReserveMiddlePlaySound = true;

        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.sound, strName);
        m_MiddlePlaySound.PlayOneShot(clip);
        m_MiddlePlaySound.volume = 0.0f;
    }

    public void MiddlePlayOneShot()
    {
        if (m_bReserveMiddlePlaySound == false)
        {
            return;
        }
        // Unmutes to the effect level; without a pending reservation it does nothing.
        m_MiddlePlaySound.volume = m_OncePlaySound.volume;
        m_bReserveMiddlePlaySound = false;
    }

    public void StopMiddlePlayOneShot()
    {
        m_MiddlePlaySound.Stop();
        // Clears the reservation so a new one can be made.
        m_bReserveMiddlePlaySound = false;
    }

    public void PlayOneEffectDelay(string strName, float fDelay)
    {
        // MBGlobal's DelayFunc runs the play call later; the volume and name checks happen only
        // when it fires.
        MBGlobal.Instance().DelayFunc(fDelay, () =>
        {
            PlayOneEffect(strName);
        });
    }

    public void PlayOneEffect(string strName, bool bLocal = false, MBChessMan curChessman = null, float fVolumeScale = 1.0f)
    {
        if (m_OncePlaySound.volume == 0.0f)
        {
            return;
        }

        if (strName.Length == 0)
        {
            return;
        }

        if (bLocal)
        {
            // With bLocal, the sound plays only when curChessman has the local user's e_Order, so
            // curChessman must not be null then.
            if (MBChessManManager.Instance().GetLocalUser().e_Order != curChessman.e_Order)
            {
                return;
            }
        }

        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.soundEffect, strName);
        if (clip == null)
        {
            // A missing clip is logged but still handed to PlayOneShot.
            Debug.LogError("No Have Sound File :" + strName);
        }
        m_OncePlaySound.PlayOneShot(clip, fVolumeScale);
    }

    public bool IsOriSoundFile(string strSoundFile)
    {
        bool bOri = false;

        // Names containing "nar_dice_" have no numbered variants, so PlayOneVoice always loads
        // them by the plain name.
        if (strSoundFile.Contains("nar_dice_"))
        {
            bOri = true;
        }
        return bOri;
    }

    public void PlayOneVoice(string strName, bool bLocal = false, MBChessMan curChessman = null, float fVolumeScale = 1.0f, bool randomSound = true)
    {
        if (m_OncePlaySound.volume == 0.0f)
        {
            return;
        }

        if (strName.Length == 0)
        {
            return;
        }

        if (bLocal)
        {
            if (MBChessManManager.Instance().GetLocalUser().e_Order != curChessman.e_Order)
            {
                return;
            }
        }

        // With randomSound, "jump" becomes "jump_0" or "jump_1". If that clip is missing, or the
        // name is a plain one per IsOriSoundFile, "jump" itself is loaded.
        int randomIndex = Random.Range(0, 2);
        bool bOri = false;

        string soundName = (randomSound) ? string.Format("{0}_{1}", strName, randomIndex) : strName;
        bOri = IsOriSoundFile(strName);
        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.soundVoice, soundName);

        if (clip == null || bOri)
        {
            clip = GetSoundFileFromAssetBundle(MBResConst.soundVoice, strName);
            if (clip == null)
            {
                Debug.LogError("No Have Sound File :" + strName);
            }
        }

        // Voices play on the one-shot source, not the voice source, so they share its volume check
        // and PlayOneVoiceToNext can wait on it.
        m_OncePlaySound.PlayOneShot(clip, fVolumeScale);
    }

    // A character's voice line ("<character id>_<name>") and a voice line every character shares.
    public void PlayCharacterVoice(int nCharacterId, string strName, int nIndex = 0) { PlayOneVoice(string.Format("{0}_{1}", nCharacterId, strName)); }
    public void PlayVoiceCommon(string strName) { PlayOneVoice(strName); }

    public void PlayOneVoiceToNext(string strName, bool bLocal = false, MBChessMan curChessman = null, float fVolumeScale = 1.0f)
    {
        // Each call made while the source is busy starts its own waiting coroutine, so several
        // queued voices all play in the frame the source goes quiet.
        if (m_OncePlaySound.isPlaying)
        {
            StartCoroutine(coPlayOneVoidNext(strName, bLocal, curChessman, fVolumeScale));
        }
        else
        {
            PlayOneVoice(strName, bLocal, curChessman, fVolumeScale);
        }
    }
    
    IEnumerator coPlayOneVoidNext(string strName, bool bLocal = false, MBChessMan curChessman = null, float fVolumeScale = 1.0f)
    {                
        while (m_OncePlaySound.isPlaying)
        {
            // Polls once per frame until the one-shot source is silent.
            yield return null;
        }
        PlayOneVoice(strName, bLocal, curChessman, fVolumeScale);
    }

    public void PlayOneShot(string strName, float fVolumeScale = 1.0f)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" ----- PlayOneShot : " + strName);
        }
        if (m_OncePlaySound.volume == 0.0f)
        {
            return;
        }
        if (strName.Length == 0)
        {
            return;
        }
        // General one-shots come from the MBResConst.sound bundle.
        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.sound, strName);
        m_OncePlaySound.PlayOneShot(clip, fVolumeScale);
    }
    
    public void PlayOneShotDelay(string strName, float fDelay)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" -----PlayOneShotDelay  SoundName : " + strName + " delay : " + fDelay);
        }
        // Volume is checked when scheduling and again inside PlayOneShot when the delay ends.
        if (m_OncePlaySound.volume == 0.0f)
        {
            return;
        }

        MBGlobal.Instance().DelayFunc(fDelay, () =>
        {
            PlayOneShot(strName);
        });
    }
    
    public void StopOneShot()
    {
        m_OncePlaySound.Stop();
    }

    public void StopLoop()
    {
        // Stopping is skipped when the source is missing or already idle.
        if (null != m_LoopPlaySound)
        {
            if (m_LoopPlaySound.isPlaying)
            {
                m_LoopPlaySound.Stop();
            }
        }
    }

    public bool IsVoicePlaying()
    {
        return m_VoicePlaySound.isPlaying;
    }

    public void PlayLoop(string strName)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" ----- PlayLoop : " + strName);
        }
        if (m_LoopPlaySound.volume == 0.0f)
        {
            return;
        }

        if (strName.Length == 0)
        {
            return;
        }

        // Only one loop plays at a time; a new loop replaces the current one.
        if (m_LoopPlaySound.isPlaying)
        {
            m_LoopPlaySound.Stop();
        }

        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.sound, strName);

        m_LoopPlaySound.clip = clip;
        m_LoopPlaySound.Play();
    }

    public void PlayLoopEffect(string strName)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" ----- PlayLoop : " + strName);
        }
        if (m_LoopPlaySound.volume == 0.0f)
        {
            return;
        }

        if (strName.Length == 0)
        {
            return;
        }

        if (m_LoopPlaySound.isPlaying)
        {
            m_LoopPlaySound.Stop();
        }
        // Same as PlayLoop, but the clip comes from the effect bundle.
        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.soundEffect, strName);

        m_LoopPlaySound.clip = clip;
        m_LoopPlaySound.Play();
    }

    public void PlayLoopDelay(string strName, float fDelay)
    {
        if (SHOW_LOG)
        {
            Debug.LogError(" -----PlayLoopDelay  SoundName : " + strName);
        }
        // Checked again by PlayLoop when the delay ends.
        if (m_LoopPlaySound.volume == 0.0f)
        {
            return;
        }

        MBGlobal.Instance().DelayFunc(fDelay, () =>
        {
            PlayLoop(strName);
        });
    }

    public void CheckCharacterVoice(int nCharacterId, string strName, float fDelay = 0.0f)
    {

    }

    void UpdatePlayCharacterVoice()
    {
        // Returns early during the in-game tutorial, or while no delayed voice name or bundle name
        // is set.
        if (MBTutorialManager.Instance().IsIngameTutorial)
            return;

        if (m_strDelayVoiceName.Length == 0)
        {
            return;
        }

        if (m_strDelayVoiceAssetBundleName.Length == 0)
        {
            return;
        }

        if (false == m_VoicePlaySound.isPlaying)
        {
        }
    }

    public void PlayBGM_N(string strClipName, bool bWav = false)
    {
        if (m_curPlayBGMSoundName.Equals(strClipName))
        {
            return;
        }

        // The current tune stops before the option check, so with music off, a change of tune
        // leaves silence and an empty name.
        if (m_BGMPlaySound.isPlaying)
        {
            StopBGM();
        }

        if (MBSettingData.m_bLocalBGSoundOption == false)
        {
            return;
        }

        m_curPlayBGMSoundName = strClipName;

        // Loads from the background-music bundle. A missing clip is logged, and Play is still
        // called.
        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.soundBg, strClipName);

        if (clip == null)
        {
            Debug.LogError("clip Name: " + strClipName);
        }

        m_BGMPlaySound.clip = clip;
        m_BGMPlaySound.Play();
    }

    public void PlayBGM(string strClipName, bool bWav = false)
    {
        if (m_curPlayBGMSoundName.Equals(strClipName))
        {
            return;
        }

        if (m_BGMPlaySound.isPlaying)
        {
            StopBGM();
        }

        if (MBSettingData.m_bLocalBGSoundOption == false)
        {
            return;
        }

        m_curPlayBGMSoundName = strClipName;
        // Same flow as PlayBGM_N, but the clip comes from the general MBResConst.sound bundle.
        AudioClip clip = GetSoundFileFromAssetBundle(MBResConst.sound, strClipName);

        if (clip == null)
        {
            Debug.LogError("clip Name: " + strClipName);
        }

        m_BGMPlaySound.clip = clip;
        m_BGMPlaySound.Play();
    }

    public void StopBGM()
    {
        // The name is cleared even when nothing is playing, so the next PlayBGM for any tune goes
        // ahead.
        m_curPlayBGMSoundName = string.Empty;

        if (m_BGMPlaySound.isPlaying == false)
        {
            return;
        }
        m_BGMPlaySound.Stop();
    }

    public string GetLoopPlayName()
    {
        AudioClip curSndClip = m_LoopPlaySound.clip;

        // "NONE" is returned both when no clip is set and when the loop has stopped.
        if (curSndClip == null || m_LoopPlaySound.isPlaying == false)
        {
            return "NONE";
        }

        return curSndClip.name;
    }

    void Awake()
    {       
        // Keeps the sources and caches alive across scene loads.
        DontDestroyOnLoad(gameObject);
        
        m_curPlayBGMSoundName = string.Empty;

        m_OncePlaySound = gameObject.AddComponent<AudioSource>();
        m_LoopPlaySound = gameObject.AddComponent<AudioSource>();
        m_BGMPlaySound = gameObject.AddComponent<AudioSource>();
        m_VoicePlaySound = gameObject.AddComponent<AudioSource>();
        m_CommonPlaySound = gameObject.AddComponent<AudioSource>();
        m_MiddlePlaySound = gameObject.AddComponent<AudioSource>();

        // Only loops and music repeat; playOnAwake is turned off for music so assigning a clip
        // doesn't start it.
        m_LoopPlaySound.loop = true;
        m_BGMPlaySound.loop = true;
        m_BGMPlaySound.playOnAwake = false;

        // Every source starts muted. Effects stay silent until SettingVolume or EffectVolume
        // raises them, and music until BGMVolume or PlayBGMInitailSound sets its level.
        m_MiddlePlaySound.volume = m_LoopPlaySound.volume = m_OncePlaySound.volume 
            = m_VoicePlaySound.volume = m_BGMPlaySound.volume = m_CommonPlaySound.volume = 0.0f;
    }

    void Start()
    {
        m_curPlayBGMSoundName = string.Empty;
    }

    //전체 볼륨을 체크하는 것을 추가 함.
    public void SettingVolume()
    {
        //전체 볼륨을 측정해서, 볼륨을 세팅...
        if (MBGlobal.Instance().SettingData != null)
        {
            // The sound-effect flag sets the five non-music sources to full or silent. Music
            // volume is left alone, and nothing changes while SettingData is null.
            if (MBGlobal.Instance().SettingData.m_bSoundEffect)
            {
                m_MiddlePlaySound.volume = m_VoicePlaySound.volume = m_CommonPlaySound.volume =
                    m_LoopPlaySound.volume = m_OncePlaySound.volume = 1.0f;
            }
            else
            {
                m_MiddlePlaySound.volume = m_VoicePlaySound.volume = m_CommonPlaySound.volume =
                    m_LoopPlaySound.volume = m_OncePlaySound.volume = 0.0f;
            }
        }
    }

    public void Update()
    {
        // The voice check runs only while the voice source isn't muted.
        if (m_VoicePlaySound.volume != 0.0f)
        {
            UpdatePlayCharacterVoice();
        }
    }
}
