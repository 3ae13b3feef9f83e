/*
 * Keeps one shared, size-capped list of chat strings: Instance creates it on first call, AddChat
 * appends and drops the oldest entry at the cap, and GetChatHistory joins entries oldest first
 * with " , ".
 */
using System.Collections.Generic;
using UnityEngine;

public class FMChatHistory  {

    private static FMChatHistory _Instance = null;

    public int m_nMaxChatCnt = 20;
	public List<string> m_listHistory;

	public FMChatHistory()
	{
		m_listHistory = new List<string>();
	}

    /// <summary>
    /// 인스턴스 생성
    /// </summary>
    public static FMChatHistory Instance()
    {
        if (_Instance == null) 
        {
            _Instance = new FMChatHistory();
        }
        return _Instance;
    }

	/// <summary>
	/// 히스토리 입력
	/// </summary>
	/// <param name="strChat"></param>
	public void AddChat( string strChat )
	{
		if( m_listHistory == null )
		{
			m_listHistory = new List<string>();
		}
		// With the default cap of 20, the 21st call removes index 0 and then appends, so the count
		// stays at 20.
		if( m_listHistory.Count >= m_nMaxChatCnt )
		{
            m_listHistory.RemoveAt( 0 );
			m_listHistory.Add( strChat );
		}
		else
		{
			m_listHistory.Add( strChat );	
		}
	}

	public void Clear()
	{
		if( m_listHistory != null ){
			m_listHistory.Clear();
		}else{
			m_listHistory = new List<string>();
		}
	}

	/// <summary>
	/// 히스토리 출력..
	/// </summary>
	/// <value>The chat history.</value>
	public string GetChatHistory()
	{
		// With no entries the result is null, not an empty string.
		string strResult = null;
		if( m_listHistory != null && m_listHistory.Count > 0  )
		{
			strResult = string.Empty;
			for( int i = 0; i < m_listHistory.Count; i++ )
			{
				if( i == 0 ){
					strResult = m_listHistory[ i ];
				}else{
					strResult = string.Format("{0} , {1}", strResult, m_listHistory[ i ] );
				}
			}
		}
		return strResult;
	}
}
