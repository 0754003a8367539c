// Stand-in for the game server's framing (the server side of wsProtoclBase.GetByteArray and of
// WebSocketInstance's parse).
// A frame: int32 body length, int16 command, int16 third field, the uuid's UTF-8 bytes, the protobuf body.
// Requests carry the client's server frame number in the third field, replies the error code (0 for
// none); the uuid of a reply is the uuid of the player it goes to. The uuid's length is what is left
// between the 8-byte header and the body.
using System;
using System.IO;
using System.Text;

namespace GameServer
{
	public struct Frame
	{
		public short command;
		/// <summary>The request's server frame number, or the reply's error code.</summary>
		public short third;
		public string uuid;
		public byte[] body;

		/// <summary>Reads a frame; false when the bytes are not one.</summary>
		public static bool TryParse(byte[] data, out Frame frame)
		{
			frame = default(Frame);
			if (data == null || data.Length < 8) return false;
			int length = BitConverter.ToInt32(data, 0);
			int uuidLength = data.Length - 8 - length;
			if (length < 0 || uuidLength < 0) return false;
			frame.command = BitConverter.ToInt16(data, 4);
			frame.third = BitConverter.ToInt16(data, 6);
			frame.uuid = Encoding.UTF8.GetString(data, 8, uuidLength);
			frame.body = new byte[length];
			Array.Copy(data, 8 + uuidLength, frame.body, 0, length);
			return true;
		}

		public static byte[] Build(short command, short third, string uuid, byte[] body)
		{
			byte[] uuidBytes = Encoding.UTF8.GetBytes(uuid ?? "");
			byte[] data = new byte[8 + uuidBytes.Length + body.Length];
			BitConverter.GetBytes(body.Length).CopyTo(data, 0);
			BitConverter.GetBytes(command).CopyTo(data, 4);
			BitConverter.GetBytes(third).CopyTo(data, 6);
			uuidBytes.CopyTo(data, 8);
			body.CopyTo(data, 8 + uuidBytes.Length);
			return data;
		}

		public static byte[] Serialize<T>(T message)
		{
			using (var stream = new MemoryStream())
			{
				ProtoBuf.Serializer.Serialize(stream, message);
				return stream.ToArray();
			}
		}

		public static T Deserialize<T>(byte[] body)
		{
			using (var stream = new MemoryStream(body ?? new byte[0]))
			{
				return ProtoBuf.Serializer.Deserialize<T>(stream);
			}
		}
	}
}
