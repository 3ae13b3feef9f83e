/*
 * Result payload holding the character data returned by a network request.
 */
using UnityEngine;


public class MBCharacterInfoNetworkResult : NetResponse
{
	public MBInfoCharacterData m_infoCard;
}
