/*
 * Builds the JSON parameter string for each Kakao action request. Each subclass passes its
 * KakaoAction to the base constructor, keeps its arguments in fields, and overrides
 * getParamString. That override starts from makeDefaultParam, adds its own keys, and then
 * serializes with ToString. Most optional strings and byte arrays are written only when non-null,
 * so the key is left out rather than sent empty. Numbers are always written as decimal strings.
 * Byte arrays become text either by UTF-8 decoding or by Base64, depending on the class.
 */
using UnityEngine;
using System.Text;
using SimpleJSON;
using System.Collections.Generic;

public class KakaoParamBase
{
	protected KakaoAction action;
	
	public KakaoParamBase(KakaoAction _action)
	{
		action = _action;
		
	}
	
	public KakaoAction getAction()
	{
		return action;
	}
	
	/// <summary>
	/// Returns a fresh JSONClass on every call, holding the enum name of action under the action
	/// key. Every override starts here, so the action key is present in each output.
	/// </summary>
	protected JSONClass makeDefaultParam()
	{
		JSONClass param = new JSONClass();
		
		param [KakaoStringKeys.Params.action] = action.ToString();	
			
		return param;
	}
	
	/// <summary>
	/// With no override, the output carries only the action, for example {"action":"Init"}-style
	/// content with no other keys.
	/// </summary>
	public virtual string getParamString()
	{
		JSONClass param = makeDefaultParam();
		
		return param.ToString();
	}
}

public class KakaoParamInit : KakaoParamBase
{
	public string accessToken;
	public string refreshToken;

	public KakaoParamInit(string _accessToken, string _refreshToken) : base(KakaoAction.Init)
	{
		accessToken = _accessToken;
		refreshToken = _refreshToken;
	}
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	
		
		
		// Null and empty tokens are both skipped. For example, an accessToken of "" with a
		// refreshToken of "abc" yields only the action and refresh_token keys.
		if(accessToken != null && accessToken.Length > 0)
		{
			param [KakaoStringKeys.Params.access_token] = accessToken;	
		}
		
		if(refreshToken != null && refreshToken.Length > 0)
		{
			param [KakaoStringKeys.Params.refresh_token] = refreshToken;	
		}
	
		return param.ToString();
	}
}

public class KakaoParamGameMessage : KakaoParamBase
{
	private string receiverId;
    private string talkMessage;
    private string gameMessage;
    private int heart;
    private string executeUrl;
    byte[] data;

    public KakaoParamGameMessage(
		string _receiverId,
        string _talkMessage,
        string _gameMessage,
        int _heart,
        string _executeUrl,
		byte[] _data)
		: base(KakaoAction.SendGameMessage)
    {
		receiverId = _receiverId;
		talkMessage = _talkMessage;
		gameMessage = _gameMessage;
		heart = _heart;
		executeUrl = _executeUrl;
		data = _data;
    }
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	

		// receiverId and heart are written without a null check, unlike the fields that follow.
		param[KakaoStringKeys.Params.Leaderboard.receiverId] = receiverId;
		// heart goes out as a string rather than a JSON number, so 3 is written as "3".
		param[KakaoStringKeys.Params.Leaderboard.heart] = heart.ToString();
		
		if(talkMessage != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.talkMessage] = this.talkMessage;
		}

		if(gameMessage != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.gameMessage] = this.gameMessage;
		}
        
		if(executeUrl != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.executeUrl] = executeUrl;
		}
        
		if (data != null)
		{
			// The bytes are decoded as UTF-8, so the caller must supply UTF-8 encoded text. Byte
			// sequences that are not valid UTF-8 do not round-trip through this decoding.
			param[KakaoStringKeys.Params.Leaderboard.data] = Encoding.UTF8.GetString(data);
		}

		return param.ToString();
	}
}

public class KakaoParamInviteGameMessage : KakaoParamBase
{
	private string receiverId;
	private string talkMessage;
	private string executeUrl;
	
	public KakaoParamInviteGameMessage(string _receiverId, string _talkMessage, string _executeUrl)
		: base(KakaoAction.SendInviteGameMessage)
    {
		receiverId = _receiverId;
		talkMessage = _talkMessage;
		executeUrl = _executeUrl;
    }
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	
		
		// For invites, every field is optional, including receiverId.
		if(receiverId != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.receiverId] = receiverId;
		}
		
		if(talkMessage != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.talkMessage] = talkMessage;
		}

		if(executeUrl != null)
		{
			param[KakaoStringKeys.Params.Leaderboard.executeUrl] = executeUrl;
		}
        
		return param.ToString();
	}
}

public class KakaoParamUpdateMultipleResults : KakaoParamBase
{
	private Dictionary<string, int> scores;
	private int exp;
	private byte[] publicData;
	private byte[] privateData;
	
	public KakaoParamUpdateMultipleResults(Dictionary<string, int> _scores, int _exp, byte[] _publicData, byte[] _privateData)
		: base(KakaoAction.UpdateMultipleResults)
	{
		scores = _scores;
		exp = _exp;
		publicData = _publicData;
		privateData = _privateData;
	}
	
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	
		
		if(scores != null)
		{		
	        // Each leaderboard key becomes a child of the single multipleLeaderboards object, with
	        // its score as a decimal string. For example, {"a":10,"b":5} gives
	        // multipleLeaderboards {"a":"10","b":"5"}.
	        foreach(string key in scores.Keys)
	        {
	            param[KakaoStringKeys.Params.Leaderboard.multipleLeaderboards][key] = scores[key].ToString();
	        }
        }
		
		// exp is written even when scores is null.
		param[KakaoStringKeys.Params.Leaderboard.exp] = exp.ToString();
		
		if (publicData !=null)
		{
			// This class Base64-encodes its byte data, unlike UpdateResult and UpdateUser, which
			// decode it as UTF-8. Base64 preserves arbitrary bytes; for example, bytes 1, 2, 3
			// become "AQID".
			param[KakaoStringKeys.Params.Leaderboard.publicData] = System.Convert.ToBase64String(publicData);        	
		}
        
		if (privateData !=null)
		{
			param[KakaoStringKeys.Params.Leaderboard.privateData] = System.Convert.ToBase64String(privateData);        	
		}
		
		return param.ToString();
	}
}

public class KakaoParamUpdateResult : KakaoParamBase
{
	private string leaderboardKey;
	private int score;
	private int exp;
	private byte[] publicData;
	private byte[] privateData;
	
	public KakaoParamUpdateResult(string _leaderboardKey, int _score, int _exp, byte[] _publicData, byte[] _privateData)
		: base(KakaoAction.UpdateResult)
    {
		leaderboardKey = _leaderboardKey;
		score = _score;
		exp = _exp;
		publicData =  _publicData;
		privateData = _privateData;
    }
	
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	
		// leaderboardKey, score and exp are always written. A null leaderboardKey is assigned
		// as-is, without a check.
		param[KakaoStringKeys.Params.Leaderboard.leaderboardKey] = leaderboardKey;
		param[KakaoStringKeys.Params.Leaderboard.score] = score.ToString();
		param[KakaoStringKeys.Params.Leaderboard.exp] = exp.ToString();
		
		if(publicData != null)
		{
        	// The bytes are decoded as UTF-8 here, so the payload must be UTF-8 text, not raw
        	// binary.
        	param[KakaoStringKeys.Params.Leaderboard.publicData] = Encoding.UTF8.GetString(publicData);
		}
        
		if(privateData != null)
		{
        	param[KakaoStringKeys.Params.Leaderboard.privateData] = Encoding.UTF8.GetString(privateData);
		}
		
		return param.ToString();
	}
}

public class KakaoParamUpdateUser : KakaoParamBase
{
	private int additionalHeart;
	private byte[] publicData;
	private byte[] privateData;
	
	public KakaoParamUpdateUser(int _additionalHeart, byte[] _publicData, byte[] _privateData)
		: base(KakaoAction.UpdateUser)
    {
		additionalHeart = _additionalHeart;
		publicData =  _publicData;
		privateData = _privateData;
    }
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();	
		param[KakaoStringKeys.Params.Leaderboard.additionalHeart] = additionalHeart.ToString();	
		// currentHeart is read from the KakaoGameUserInfo singleton when getParamString runs, not
		// at construction. It therefore reflects the heart count at serialization time, and it
		// requires that Instance be available then.
		param[KakaoStringKeys.Params.Leaderboard.currentHeart] = KakaoGameUserInfo.Instance.heart.ToString();	
		
		if(publicData != null)
		{
        	param[KakaoStringKeys.Params.Leaderboard.publicData] = Encoding.UTF8.GetString(publicData);
		}
        
		if(privateData != null)
		{
        	param[KakaoStringKeys.Params.Leaderboard.privateData] = Encoding.UTF8.GetString(privateData);
		}
		
		return param.ToString();
	}
}

public class KakaoParamTest : KakaoParamBase
{
	private int test;

	public KakaoParamTest(int _test)
		: base(KakaoAction.Test)
    {
		test = _test;
    }
	
	public override string getParamString()
	{
		JSONClass param = makeDefaultParam();
		// The single integer is sent as a decimal string, so 42 becomes "42".
		param[KakaoStringKeys.Params.test] = test.ToString();
		
		return param.ToString();
	}
}
