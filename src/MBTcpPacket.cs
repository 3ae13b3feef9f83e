/// <summary>
/// One TCP message as it came off the wire: its type byte and exactly its body bytes (the frame
/// header, u16 big-endian body length and u8 type, is not part of the body). The readers in
/// MBNetworkTCP parse byte_Body from offset 0.
/// </summary>
public class MBTcpPacket
{
	public MB_TCP_MSG_TYPE	e_Type	= MB_TCP_MSG_TYPE.COMM_NULL;
	public byte[]			byte_Body;

	public MBTcpPacket()
	{
		byte_Body = new byte[0];
	}

	public MBTcpPacket(MB_TCP_MSG_TYPE eType, byte[] body)
	{
		e_Type = eType;
		byte_Body = (body != null) ? body : new byte[0];
	}
}
