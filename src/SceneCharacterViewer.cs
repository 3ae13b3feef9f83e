/*
 * Runs a character viewer scene that tries to load each entry of MBCharacterData.s_listCharacter
 * as a hidden model under one root, then lets the user step through models and their animator
 * parameters. Start fills a fixed list of names for check mode and starts the LoadChessman
 * coroutine. That coroutine builds m_dicChessman and m_listModelOptions while driving a progress
 * slider, then shows the input panel and selects the current character. ChangeCharacter shows the
 * one model whose key matches the chosen name, UpdateUI rebuilds the animation list from that
 * model's Animator, and ChangeAnimation fires the chosen parameter. The prev/next handlers wrap
 * the two indices and reuse these methods, so m_chSelect must be set by UpdateUI before any
 * animation call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneCharacterViewer : MonoBehaviour 
{
    /// <summary>
    /// Hidden from Start until LoadChessman has filled the dictionary, then shown.
    /// </summary>
    public GameObject m_objInput;
    public Slider m_sliderLoad;
    public Text m_textCharacterName;
    public Text m_textAnimName;
    public Camera m_camCharacter;
    public Transform m_tfCharacterRoot;
    public Text m_textCheckButton;

    /// <summary>
    /// Model keys in load order without duplicates; this is the navigation list when IsCheckMode is
    /// false.
    /// </summary>
    private List<string> m_listModelOptions = new List<string>();
    
    /// <summary>
    /// Null until LoadChessman runs, and a non-null value makes later LoadChessman calls return at
    /// once; each value is a hidden instance under m_tfCharacterRoot, keyed by its model string.
    /// </summary>
    private Dictionary<string, MBChessMan> m_dicChessman;

    /// <summary>
    /// Set only by UpdateUI and read by ChangeAnimation.
    /// </summary>
    private MBChessMan m_chSelect;
    /// <summary>
    /// Index into whichever name list IsCheckMode selects, wrapped into range by the prev/next
    /// character handlers.
    /// </summary>
    private int m_nSelectCharacter;
    /// <summary>
    /// Not reset when the character changes, so the same position is tried again on the new model's
    /// list.
    /// </summary>
    private int m_nSelectAnim;

    /// <summary>
    /// Filled in Start; a name with no loaded model leaves every model hidden when selected.
    /// </summary>
    private List<string> m_listCheckModelOptions = new List<string>();
    /// <summary>
    /// Trigger and Bool parameter names of the selected model, rebuilt by UpdateUI.
    /// </summary>
    private List<string> m_listAnimOptions = new List<string>();

    /// <summary>
    /// Chooses which name list ChangeCharacter and the prev/next character handlers index.
    /// </summary>
    bool IsCheckMode = true;

    private void Start()
    {
        m_objInput.SetActive(false);

        // Cleared before filling so the list holds exactly these names in this order; with
        // m_nSelectCharacter at 0, the first model shown after loading is the one keyed "M05", if
        // it loaded.
        m_listCheckModelOptions.Clear();

        // 카드검수를 위해서 옵션 선택창만 변경 - 190307
        m_listCheckModelOptions.Add("M05");
        m_listCheckModelOptions.Add("M06");
        m_listCheckModelOptions.Add("M07");
        m_listCheckModelOptions.Add("M08");
        m_listCheckModelOptions.Add("M09");

        m_listCheckModelOptions.Add("M10");
        m_listCheckModelOptions.Add("M11");
        m_listCheckModelOptions.Add("M12");
        m_listCheckModelOptions.Add("M13");
        m_listCheckModelOptions.Add("M14");

        m_listCheckModelOptions.Add("M15");
        m_listCheckModelOptions.Add("M16");
        m_listCheckModelOptions.Add("M17");
        m_listCheckModelOptions.Add("M18");
        m_listCheckModelOptions.Add("M19");

        m_listCheckModelOptions.Add("M20");
        m_listCheckModelOptions.Add("M21");
        m_listCheckModelOptions.Add("M22");
        m_listCheckModelOptions.Add("M23");
        m_listCheckModelOptions.Add("M24");

        m_listCheckModelOptions.Add("M25");
        m_listCheckModelOptions.Add("M27");
        m_listCheckModelOptions.Add("M28");
        m_listCheckModelOptions.Add("M29");
        m_listCheckModelOptions.Add("M30");

        m_listCheckModelOptions.Add("M31");
        m_listCheckModelOptions.Add("M32");
        m_listCheckModelOptions.Add("M33");
        m_listCheckModelOptions.Add("M35");
        m_listCheckModelOptions.Add("M36");

        m_listCheckModelOptions.Add("M41");
        m_listCheckModelOptions.Add("M42");
        m_listCheckModelOptions.Add("M43");
        m_listCheckModelOptions.Add("M44");
        m_listCheckModelOptions.Add("M45");

        m_listCheckModelOptions.Add("M46");
        m_listCheckModelOptions.Add("M47");
        m_listCheckModelOptions.Add("M48");
        m_listCheckModelOptions.Add("M49");
        m_listCheckModelOptions.Add("M50");

        m_listCheckModelOptions.Add("M51");
        m_listCheckModelOptions.Add("M52");
        m_listCheckModelOptions.Add("M53");
        m_listCheckModelOptions.Add("M54");
        m_listCheckModelOptions.Add("M55");

        m_listCheckModelOptions.Add("M56");
        m_listCheckModelOptions.Add("M57");
        m_listCheckModelOptions.Add("M58");
        m_listCheckModelOptions.Add("M59");
        m_listCheckModelOptions.Add("M60");

        m_listCheckModelOptions.Add("M61");
        m_listCheckModelOptions.Add("M62");
        m_listCheckModelOptions.Add("M63");
        m_listCheckModelOptions.Add("M64");
        m_listCheckModelOptions.Add("M65");
        
        IsCheckMode = true;
        // The button label follows the mode flag.
        m_textCheckButton.text = IsCheckMode ? "검수" : "일반";

        // Runs as a coroutine so the slider can update between model loads.
        StartCoroutine(LoadChessman());
	}

    IEnumerator LoadChessman()
    {
        // A second call after a load has begun does nothing.
        if (m_dicChessman != null)
        {
            yield break;
        }

        m_objInput.SetActive(false);

        m_sliderLoad.value = 0.0f;
        m_sliderLoad.gameObject.SetActive(true);

        m_dicChessman = new Dictionary<string, MBChessMan>();
        m_listModelOptions.Clear();

        // Each load coroutine is awaited with yield return, so the next entry starts only after
        // the previous load finishes.
        for (int i = 0; i < MBCharacterData.s_listCharacter.Count; ++i)
        {
            yield return StartCoroutine(MBUtil.LoadChessmanObject(MBCharacterData.s_listCharacter[i],
                    m_tfCharacterRoot.gameObject, chessMan =>
                    {
                        // A null result is skipped and leaves that entry out of both collections.
                        if (chessMan != null)
                        {
                            Debug.Log(string.Format("Model:{0}", MBCharacterData.s_listCharacter[i].m_strModel));

                            // Animator 가 처음 Enable 될때 Idle 이 재생이 되서.. 아예 애니메이션이 없는 오브젝트를 만듬.
                            chessMan.enabled = false;
                            // Each model starts hidden at the root origin, turned 177 degrees
                            // about Y and scaled to 0.4; ChangeCharacter later activates only the
                            // chosen one.
                            chessMan.gameObject.SetActive(false);
                            chessMan.transform.localPosition = Vector3.zero;
                            chessMan.transform.localRotation = Quaternion.Euler(0f, 177f, 0f);
                            chessMan.transform.localScale = Vector3.one * 0.4f;

                            // When two entries share a model key, the first loaded instance is
                            // kept and the later one just stays hidden under the root.
                            if(!m_dicChessman.ContainsKey(chessMan.CharacterData.m_strModel))
                            {
                                m_dicChessman.Add(chessMan.CharacterData.m_strModel, chessMan);
                                m_listModelOptions.Add(chessMan.CharacterData.m_strModel);
                            }
                        }
                    }, false));

            // With 10 entries the slider reads 0.0 after the first load and 0.9 after the last,
            // which is why it is set to 1.0 after the loop.
            m_sliderLoad.value = (float)i / MBCharacterData.s_listCharacter.Count;
        }

        m_sliderLoad.value = 1.0f;

        // Waits one frame with the slider at full before hiding it.
        yield return null;

        m_sliderLoad.gameObject.SetActive(false);

        m_objInput.SetActive(true);

        // One more frame passes after the panel appears before the first character is selected.
        yield return null;
        
        // m_nSelectCharacter is 0 unless changed, so this shows the first name of the active list.
        ChangeCharacter(m_nSelectCharacter);
    }


    public void OnValueChanged()
    {
    }

    void TestSetting()
    {
        // Data is loaded only when the static list is null or empty, and both JSON files must
        // parse or nothing is loaded.
        if (MBCharacterData.s_listCharacter == null || MBCharacterData.s_listCharacter.Count <= 0)
        {
            // character data
            JSONNode jNodeChar = JsonParseBundle(MBResConst.textassets, "Character@kor");
            if (jNodeChar == null)
            {
                return;
            }

            // default data
            JSONNode jNodeBasic = JsonParseBundle(MBResConst.data, "characterlist");
            if (jNodeBasic == null)
            {
                return;
            }

            MBCharacterData.LoadData(jNodeChar, jNodeBasic);
        }
    }

    public JSONNode JsonParseBundle(string bundleName, string assetName)
    {
        // Every "{a}" in the text becomes "@" before SimpleJSON parses it, and the asset is
        // unloaded after parsing; a missing asset yields null.
        TextAsset textAsset = GetTextBundle(bundleName, assetName);

        if (textAsset == null)
        {
            return null;
        }

        string text = textAsset.ToString();
        text = text.Replace("{a}", "@");


        JSONNode jsonNode = JSON.Parse(text);

        Resources.UnloadAsset(textAsset);

        return jsonNode;
    }

    public TextAsset GetTextBundle(string bundleName, string assetName, string ext = ".json")
    {
        // Logs an error and returns null when MBUtil finds no asset.
        TextAsset textAsset = MBUtil.LoadTextAssetBundleOrPath(bundleName, assetName);
        if (textAsset == null)
        {
            Debug.LogError(bundleName + " : " + assetName + " is not exist!");
            return null;
        }

        return textAsset;
    }

    /// <summary>
    /// animation.
    /// </summary>
    public void ChangeAnimation(int index)
    {
        // Out-of-range indexes, including -1 from an empty list, are ignored.
        if (index < 0 || m_listAnimOptions.Count <= index)
        {
            return;
        }

        // Needs m_chSelect set by UpdateUI; the Animator is looked up on the model's own
        // transform.
        Animator component = m_chSelect.transform.GetComponent<Animator>();

        // if bool type then set false first.
        for (int i = 0; i < component.parameters.Length; ++i)
        {
            AnimatorControllerParameterType paramType = component.parameters[i].type;
            if (paramType != AnimatorControllerParameterType.Bool)
            {
                continue;
            }

            // Clearing every Bool first means that afterwards at most the chosen Bool is true.
            component.SetBool(component.parameters[i].name, false);
        }

        for (int i = 0; i < component.parameters.Length; ++i)
        {
            string paraName = component.parameters[i].name;
            // The first parameter with a matching name wins, and the loop stops after handling it.
            if (m_listAnimOptions[index].CompareTo(paraName) == 0)
            {
                switch (component.parameters[i].type)
                {
                    case AnimatorControllerParameterType.Trigger:
                        m_textAnimName.text = paraName;
                        component.SetTrigger(paraName);
                        break;

                    case AnimatorControllerParameterType.Bool:
                        m_textAnimName.text = paraName;
                        component.SetBool(paraName, true);
                        break;
                }

                // 이 친구들은 계속 제자리 걷기를 하고 있어서..
                if (paraName.CompareTo("Start01") == 0 || paraName.CompareTo("Run01") == 0) 
                {
                    // These two names also jump straight to the Animator state of the same name,
                    // besides setting the parameter.
                    component.Play(paraName);
                }
                break;
            }
        }
    }

    public void UpdateUI(MBChessMan chessman)
    {
        // The list is cleared and rebuilt for each new model, keeping only Trigger and Bool
        // parameters.
        m_listAnimOptions.Clear();
        m_chSelect = chessman;

        Animator component = m_chSelect.transform.GetComponent<Animator>();
        for (int i = 0; i < component.parameters.Length; ++i)
        {
            switch (component.parameters[i].type)
            {
                case AnimatorControllerParameterType.Trigger:
                case AnimatorControllerParameterType.Bool:

                    // 인게임에서 플레이되지 않는 것들은 지워주신다고함.
                    string data = component.parameters[i].name.ToLower();
                    // Names are compared lower-cased, so "Idle001" and "IDLE001" are both dropped;
                    // this break leaves the switch without adding the name.
                    if (data.CompareTo("bad001") == 0 || data.CompareTo("jumpfinish") == 0 || data.CompareTo("idle001") == 0 || data.CompareTo("idle2") == 0 || data.CompareTo("idle3") == 0|| 
                        data.CompareTo("gamestart001") == 0 || data.CompareTo("good001") == 0 || data.CompareTo("provoke001") == 0 || data.CompareTo("lose001") == 0 || 
                        data.CompareTo("runend") == 0)
                        break;
                    
                    m_listAnimOptions.Add(component.parameters[i].name);
                    break;
            }
        }

        m_textCharacterName.text = chessman.CharacterData.m_strName;
        // The label stays "Default" until ChangeAnimation finds a matching parameter.
        m_textAnimName.text = "Default";
    }

    public void ChangeCharacter(int index)
    {
        if (index < 0)
        {
            return;
        }
        
        // The bounds check uses the list of the active mode.
        if(IsCheckMode)
        {
            if(m_listCheckModelOptions.Count <= index)
            {
                return;
            }
        }
        else
        {
            if(m_listModelOptions.Count <= index)
            {
                return;
            }        
        }
        
        string Character = IsCheckMode ? m_listCheckModelOptions[index] : m_listModelOptions[index];

        // Every loaded model is visited and hidden except the one whose key equals the chosen
        // name; if none matches, all stay hidden and m_chSelect keeps the previous model.
        var iterator = m_dicChessman.GetEnumerator();
        while (iterator.MoveNext())
        {
            bool isActive = (iterator.Current.Key.CompareTo(Character) == 0);
            iterator.Current.Value.gameObject.SetActive(isActive);

            if (isActive)
            {
                UpdateUI(iterator.Current.Value);
                // m_tfCharacterRoot must carry a SpinWithMouse component, which receives the model
                // key.
                m_tfCharacterRoot.GetComponent<SpinWithMouse>().SetPosition(iterator.Current.Value.CharacterData.m_strModel);
            }
        }
        
        // Replays the stored animation index on the new model; if that index is past the new list,
        // nothing changes.
        ChangeAnimation(m_nSelectAnim);
    }

    public void OnClickedPrevAnimation()
    {
        m_nSelectAnim--;
        if (m_nSelectAnim < 0)
        {
            // With 5 options, going back from 0 lands on 4; with an empty list this gives -1,
            // which ChangeAnimation ignores.
            m_nSelectAnim = m_listAnimOptions.Count - 1;
        }

        ChangeAnimation(m_nSelectAnim);
    }

    public void OnClickedNextAnimation()
    {
        m_nSelectAnim++;
        if (m_nSelectAnim >= m_listAnimOptions.Count)
        {
            // With 5 options, going forward from 4 wraps to 0.
            m_nSelectAnim = 0;
        }

        ChangeAnimation(m_nSelectAnim);
    }

    public void OnClickedPrevCharacter()
    {
        m_nSelectCharacter--;
        if (m_nSelectCharacter < 0)
        {
            // Going back from 0 wraps to the last index of the list for the active mode.
            m_nSelectCharacter = IsCheckMode ? m_listCheckModelOptions.Count - 1 : m_listModelOptions.Count - 1;
        }

        ChangeCharacter(m_nSelectCharacter);
    }

    public void OnClickedNextCharacter()
    {
        m_nSelectCharacter++;

        if(IsCheckMode)
        {
            if (m_nSelectCharacter >= m_listCheckModelOptions.Count)
            {
                m_nSelectCharacter = 0;
            }
        }
        else
        {
            if (m_nSelectCharacter >= m_listModelOptions.Count)
            {
                m_nSelectCharacter = 0;
            }
        }

        ChangeCharacter(m_nSelectCharacter);
    }

    public void OnClickedExit()
    {
        // The button does nothing without a main frame; otherwise it restores the main frame and
        // menu camera, then unloads this scene by name.
        if(null != MBGlobal.Instance().m_MainFrame)
        {
            MBGlobal.Instance().m_MainFrame.gameObject.SetActive(true);
            MBCommonUIManager.Instance.OnOffMenuCamera(true);
            SceneManager.UnloadScene("Scene_CharacterViewer");
        }
    }

    public void OnClickedCheck()
    {
    }
}
