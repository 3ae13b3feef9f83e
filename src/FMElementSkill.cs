/*
 * Holds references to a label and an icon sprite for one skill element.
 */
using UnityEngine;

public class FMElementSkill : MonoBehaviour
{
    public UILabel  m_lbText;
    public UISprite m_sprIcon;
    
    void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
