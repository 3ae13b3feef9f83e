using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The game-room TCP client. Connection() opens a socket to MBBuildSetting.NETWORK_TCP_IP/PORT (set
/// from the login and room-server replies) on a background thread; once the socket is up the
/// manager sends COMM_CONNECT (MBNetworkTCP.SendCommConnect), and the session counts as connected
/// when the server's COMM_CONNECT reply calls SetConnect(true). Frames are
/// "u16 big-endian body length | u8 message type | body". The background thread only reads frames
/// into a queue; Update (every frame, main thread) hands them to MBNetworkTCP.AddRecvPacket, whose
/// dispatcher MBNetworkTCP.Update passes each to its reader.
/// </summary>
public class MBNetworkTcpManager
{
	private static MBNetworkTcpManager _instance;

	public static MBNetworkTcpManager Instance()
	{
		if (_instance == null)
		{
			_instance = new MBNetworkTcpManager();
		}
		return _instance;
	}

	private const int FRAME_HEADER_SIZE		= 3;		// u16 body length + u8 type
	private const int MAX_BODY_SIZE			= 0xFFFF;
	private const float PING_INTERVAL		= 5f;		// seconds between keep-alive pings while MBNetworkTCP.m_enablePing

	// Ping state, read and cleared by MBNetworkTCP.ReceivePing.
	public bool		m_blnPingDisconnected	= false;
	public long		m_longPingSendedTime	= -100;		// -100: no ping pending
	public int		m_ReceiveErrorCnt		= 0;

	// Name of the player whose leaving was reported in this game (null: none yet).
	public string	m_strRoomOutPlayerName	= null;

	private enum SocketEventType
	{
		CONNECTED,
		PACKET,
		CLOSED,
	}

	private class SocketEvent
	{
		public SocketEventType	eType;
		public int				nGeneration;
		public NetworkStream	stream;
		public MBTcpPacket		packet;
		public string			strReason;
	}

	private readonly object				m_lock			= new object();
	private readonly Queue<SocketEvent>	m_queueEvent	= new Queue<SocketEvent>();

	// Bumped by every connect and disconnect, so events of an abandoned socket are dropped.
	private int				m_nGeneration	= 0;
	private TcpClient		m_client		= null;
	private NetworkStream	m_stream		= null;
	private bool			m_bConnecting	= false;	// socket connect in progress
	private bool			m_bSocketOpen	= false;	// socket up
	private bool			m_bConnected	= false;	// session up (COMM_CONNECT answered)
	private bool			m_bLinkLost		= false;	// the server closed the socket; reported once the received packets are handled
	private string			m_strLostReason	= null;

	// Time checks: when each was added (seconds on a wall clock); one left longer than
	// MBConst.JOINROOM_PACKEY_DELAY counts as a network delay.
	private readonly Dictionary<SendTimeCheckType, float> m_dicTimeCheck = new Dictionary<SendTimeCheckType, float>();

	// Errors already reported since the last connect or ClearErrorDic (each kind is reported once).
	private readonly Dictionary<string, int> m_dicError = new Dictionary<string, int>();

	// Server change (invite to a room on another server).
	private ServerChangeState	m_eServerChangeState	= ServerChangeState.NULL;
	private Action				m_onServerChanged		= null;

	private float m_fLastPingTime = 0f;

	private static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();

	private static float Now()
	{
		return (float)s_clock.Elapsed.TotalSeconds;
	}

	/// <summary>
	/// Resets the session state kept beside the socket: time checks, ping marks, the reported
	/// leaver and the server change. The socket itself is closed by Disconnect.
	/// </summary>
	public void Init()
	{
		m_dicTimeCheck.Clear();
		m_blnPingDisconnected = false;
		m_longPingSendedTime = -100;
		m_ReceiveErrorCnt = 0;
		m_strRoomOutPlayerName = null;
		m_bLinkLost = false;
		m_strLostReason = null;
		m_eServerChangeState = ServerChangeState.NULL;
		m_onServerChanged = null;
	}

	/// <summary>
	/// Opens the socket to the game-room server. nPort 0 (or none) uses MBBuildSetting.NETWORK_TCP_PORT;
	/// another value is the port to use on the same host. An open socket is closed first.
	/// </summary>
	public void Connection(int nPort = 0)
	{
		int port = (nPort > 0) ? nPort : MBBuildSetting.NETWORK_TCP_PORT;
		Connect(MBBuildSetting.NETWORK_TCP_IP, port);
	}

	private void Connect(string strHost, int nPort)
	{
		CloseSocket(true);

		string host = string.IsNullOrEmpty(strHost) ? "127.0.0.1" : strHost.Trim();
		if (host.StartsWith("http://"))
			host = host.Substring("http://".Length);
		host = host.TrimEnd('/');

		int generation;
		lock (m_lock)
		{
			generation = ++m_nGeneration;
			m_queueEvent.Clear();
		}

		TcpClient client = new TcpClient();
		client.NoDelay = true;
		m_client = client;
		m_bConnecting = true;
		m_bLinkLost = false;
		m_dicError.Clear();		// errors are reported once per connection

		Debug.Log(string.Format("### TCP connect {0}:{1}", host, nPort));

		Thread thread = new Thread(() => RunSocket(client, host, nPort, generation));
		thread.IsBackground = true;
		thread.Name = "MBNetworkTcpManager";
		thread.Start();
	}

	// Background thread: connects, then reads whole frames until the socket closes.
	private void RunSocket(TcpClient client, string host, int port, int generation)
	{
		string reason = "closed by server";
		try
		{
			client.Connect(host, port);
			NetworkStream stream = client.GetStream();
			Post(new SocketEvent { eType = SocketEventType.CONNECTED, nGeneration = generation, stream = stream });

			byte[] header = new byte[FRAME_HEADER_SIZE];
			while (true)
			{
				if (!ReadFully(stream, header, FRAME_HEADER_SIZE))
					break;

				int bodyLength = (header[0] << 8) | header[1];
				byte[] body = new byte[bodyLength];
				if (bodyLength > 0 && !ReadFully(stream, body, bodyLength))
					break;

				Post(new SocketEvent
				{
					eType = SocketEventType.PACKET,
					nGeneration = generation,
					packet = new MBTcpPacket((MB_TCP_MSG_TYPE)header[2], body)
				});
			}
		}
		catch (Exception e)
		{
			reason = e.Message;
		}
		Post(new SocketEvent { eType = SocketEventType.CLOSED, nGeneration = generation, strReason = reason });
	}

	private static bool ReadFully(NetworkStream stream, byte[] buffer, int count)
	{
		int read = 0;
		while (read < count)
		{
			int n = stream.Read(buffer, read, count - read);
			if (n <= 0)
				return false;
			read += n;
		}
		return true;
	}

	private void Post(SocketEvent ev)
	{
		lock (m_lock)
		{
			if (ev.nGeneration == m_nGeneration)
				m_queueEvent.Enqueue(ev);
		}
	}

	/// <summary>
	/// Closes the socket. A live session is told first (COMM_DISCONNECT). Frames not yet handed
	/// over are dropped.
	/// </summary>
	public void Disconnect()
	{
		CloseSocket(true);
		if (m_eServerChangeState == ServerChangeState.REQUEST_DISCONNECT || m_eServerChangeState == ServerChangeState.WAITING_DISCONNECT)
			m_eServerChangeState = ServerChangeState.REQUEST_CONNECT;
	}

	private void CloseSocket(bool bNotify)
	{
		if (bNotify && m_bSocketOpen && m_stream != null)
		{
			WriteFrame(MB_TCP_MSG_TYPE.COMM_DISCONNECT, new byte[0], false);
		}

		lock (m_lock)
		{
			m_nGeneration++;
			m_queueEvent.Clear();
		}

		if (m_client != null)
		{
			try { m_client.Close(); } catch (Exception) { }
		}
		m_client = null;
		m_stream = null;
		m_bConnecting = false;
		m_bSocketOpen = false;
		m_bConnected = false;
		m_bLinkLost = false;
		m_strLostReason = null;
	}

	/// <summary>
	/// True while the session is up: the socket is open and the server answered COMM_CONNECT.
	/// </summary>
	public bool IsConnected()
	{
		return m_bConnected && m_bSocketOpen;
	}

	/// <summary>
	/// Marks the session up or down (the COMM_CONNECT reply sets it). The room-making screen
	/// waits for this flag before it joins a room.
	/// </summary>
	public void SetConnect(bool bConnect)
	{
		m_bConnected = bConnect && m_bSocketOpen;

		Scene011MakeRoom makeRoom = FindMakeRoom();
		if (makeRoom != null)
		{
			makeRoom.TcpConnect = m_bConnected;
		}
	}

	// The room-making panel (channel choice) of the wait room scene, if it is open.
	private static Scene011MakeRoom FindMakeRoom()
	{
		Scene012WaitRoom waitRoom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
		if (waitRoom != null && waitRoom.m_objChannel != null)
			return waitRoom.m_objChannel;
		return UnityEngine.Object.FindObjectOfType(typeof(Scene011MakeRoom)) as Scene011MakeRoom;
	}

	public void Send(MB_TCP_MSG_TYPE eType)
	{
		Send(eType, null);
	}

	/// <summary>
	/// Sends one message on a live session; without one the message is dropped (logged).
	/// </summary>
	public void Send(MB_TCP_MSG_TYPE eType, byte[] body)
	{
		if (!IsConnected())
		{
			Debug.LogWarning(string.Format("### TCP send {0} dropped: not connected", eType));
			return;
		}
		WriteFrame(eType, body, true);
	}

	/// <summary>
	/// Sends as soon as the socket is open, before the session is up (COMM_CONNECT itself).
	/// </summary>
	public void SendWithoutConnectCheck(MB_TCP_MSG_TYPE eType, byte[] body)
	{
		if (!m_bSocketOpen || m_stream == null)
		{
			Debug.LogWarning(string.Format("### TCP send {0} dropped: no socket", eType));
			return;
		}
		WriteFrame(eType, body, true);
	}

	private void WriteFrame(MB_TCP_MSG_TYPE eType, byte[] body, bool bReportError)
	{
		if (body == null)
			body = new byte[0];

		if (body.Length > MAX_BODY_SIZE)
		{
			Debug.LogError(string.Format("### TCP send {0}: body of {1} bytes is too long", eType, body.Length));
			return;
		}

		byte[] frame = new byte[FRAME_HEADER_SIZE + body.Length];
		frame[0] = (byte)(body.Length >> 8);
		frame[1] = (byte)(body.Length & 0xFF);
		frame[2] = (byte)eType;
		Buffer.BlockCopy(body, 0, frame, FRAME_HEADER_SIZE, body.Length);

		try
		{
			m_stream.Write(frame, 0, frame.Length);
		}
		catch (Exception e)
		{
			if (bReportError)
			{
				m_bLinkLost = true;
				m_strLostReason = e.Message;
				m_bSocketOpen = false;
				m_bConnected = false;
			}
		}
	}

	#region time checks

	public void AddTimeCheck(SendTimeCheckType eType)
	{
		m_dicTimeCheck[eType] = Now();
	}

	public void RemoveTimeCheck(SendTimeCheckType eType)
	{
		m_dicTimeCheck.Remove(eType);
	}

	public void RemoveAllTimeCheck()
	{
		m_dicTimeCheck.Clear();
	}

	/// <summary>
	/// Seconds since AddTimeCheck(eType); 0 when that check is not running.
	/// </summary>
	public float GetPassTime(SendTimeCheckType eType)
	{
		float start;
		if (m_dicTimeCheck.TryGetValue(eType, out start))
			return Now() - start;
		return 0f;
	}

	private void UpdateTimeChecks()
	{
		if (m_dicTimeCheck.Count == 0)
			return;

		float now = Now();
		foreach (KeyValuePair<SendTimeCheckType, float> check in m_dicTimeCheck)
		{
			if (now - check.Value > MBConst.JOINROOM_PACKEY_DELAY)
			{
				SendTimeCheckType eType = check.Key;
				m_dicTimeCheck.Remove(eType);
				Debug.LogWarning(string.Format("### TCP time check {0} expired", eType));
				ReportError("timecheck_" + eType, MBText.tcp_error_delay);
				return;
			}
		}
	}

	#endregion

	public void ClearErrorDic()
	{
		m_dicError.Clear();
	}

	// Hands a lost connection or an expired time check to the game's network-error handling: in
	// the game and in a room the popup manager's error queue (it disconnects and reconnects or
	// leaves the room); elsewhere (e.g. the channel panel while joining) the socket is closed here,
	// the panel's connect state is reset and a popup tells the player.
	private void ReportError(string strKey, string strText)
	{
		m_ReceiveErrorCnt++;
		if (m_dicError.ContainsKey(strKey))
			return;
		m_dicError[strKey] = 1;

		if (string.IsNullOrEmpty(strText))
			strText = MBText.tcp_error_Instability;

		MB_SCENE eScene = MBSceneManager.Instance().GetCurrentScene();
		Scene012WaitRoom waitRoom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
		bool bInRoom = waitRoom != null && !waitRoom.IsOpenSelectChannel();
		if (eScene == MB_SCENE._013_GAME || bInRoom)
		{
			MBPopupManager.Instance().m_listNetworkError.Add(new MBNetworkError(MBText.popup_error_network_title, strText, false));
			return;
		}

		Init();
		Disconnect();

		Scene011MakeRoom makeRoom = FindMakeRoom();
		if (makeRoom != null)
		{
			makeRoom.TcpConnectInit();
		}
		MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_network_title, strText, true);
	}

	#region server change

	public void SetServerChangeState(ServerChangeState eState)
	{
		m_eServerChangeState = eState;

		if (eState == ServerChangeState.COMPLETE_CONNECT)
		{
			Action onChanged = m_onServerChanged;
			m_onServerChanged = null;
			if (onChanged != null)
				onChanged();
		}
		else if (eState == ServerChangeState.ERROR)
		{
			m_onServerChanged = null;
		}
	}

	/// <summary>
	/// Moves the session to another room server: the current socket is closed, the new address
	/// becomes the TCP setting, a new session is opened there, and onConnected runs once that
	/// server has answered COMM_CONNECT.
	/// </summary>
	public void StartServerChangeProcess(string strIp, int nPort, Action onConnected)
	{
		m_onServerChanged = onConnected;
		m_eServerChangeState = ServerChangeState.REQUEST_DISCONNECT;

		Disconnect();

		if (!string.IsNullOrEmpty(strIp))
			MBBuildSetting.NETWORK_TCP_IP = strIp.TrimEnd('\0').Trim();
		if (nPort > 0)
			MBBuildSetting.NETWORK_TCP_PORT = nPort;

		m_eServerChangeState = ServerChangeState.REQUEST_CONNECT;
		Connection(0);
		m_eServerChangeState = ServerChangeState.WAITING_CONNECT;
	}

	#endregion

	/// <summary>
	/// Every frame (main thread): applies what the socket thread saw (connected, frames, closed),
	/// then the time checks and the keep-alive ping.
	/// </summary>
	public void Update()
	{
		List<SocketEvent> events = null;
		lock (m_lock)
		{
			if (m_queueEvent.Count > 0)
			{
				events = new List<SocketEvent>(m_queueEvent);
				m_queueEvent.Clear();
			}
		}

		if (events != null)
		{
			for (int i = 0; i < events.Count; i++)
			{
				SocketEvent ev = events[i];
				if (ev.nGeneration != m_nGeneration)
					continue;

				switch (ev.eType)
				{
					case SocketEventType.CONNECTED:
						m_stream = ev.stream;
						m_bConnecting = false;
						m_bSocketOpen = true;
						m_fLastPingTime = Now();
						MBNetworkTCP.SendCommConnect();
						break;

					case SocketEventType.PACKET:
						MBNetworkTCP.AddRecvPacket(ev.packet);
						break;

					case SocketEventType.CLOSED:
						Debug.LogWarning("### TCP socket closed: " + ev.strReason);
						m_bLinkLost = m_bConnecting || m_bSocketOpen;
						m_strLostReason = ev.strReason;
						m_bConnecting = false;
						m_bSocketOpen = false;
						m_bConnected = false;
						if (m_eServerChangeState == ServerChangeState.WAITING_CONNECT)
							SetServerChangeState(ServerChangeState.ERROR);
						break;
				}
			}
		}

		// A lost link is reported after the packets that came before it have been handled, since
		// one of them may already have ended the session on purpose.
		if (m_bLinkLost && MBNetworkTCP.l_RecvedPacket.Count == 0)
		{
			m_bLinkLost = false;
			Debug.LogWarning("### TCP connection lost: " + m_strLostReason);
			ReportError("link", MBText.tcp_error_Instability);
		}

		UpdateTimeChecks();

		if (MBNetworkTCP.m_enablePing && IsConnected() && Now() - m_fLastPingTime > PING_INTERVAL)
		{
			m_fLastPingTime = Now();
			m_longPingSendedTime = (long)Now();
			MBNetworkTCP.SendPing();
		}
	}
}
