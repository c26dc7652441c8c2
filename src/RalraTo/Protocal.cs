/*
 * Fixed event ids that SocketClient queues through NetworkManager.AddEvent when the connection
 * state changes.
 */
namespace RalraTo
{
	using UnityEngine;

	public class Protocal
	{
		public const int Connect = 100001;  //连接服务器
		public const int Exception = 100002;  //异常掉线
		public const int Disconnect = 100003;  //正常掉线
		public const int ConnectPlayerServer = 100004; //连接游戏服务器
	}

}
