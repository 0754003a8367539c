/*
 * Base for every command handler. GetByteArray frames an outgoing protobuf message and GetObject
 * reads an incoming one. Subclasses supply GetRequest, which reads positional arguments, and
 * SetRespone, which returns true once a payload is handled or false to have wsProtocalManager
 * retry it next frame.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;

namespace TALTATOR
{
    public abstract class wsProtoclBase
    {

        /// <summary>
        /// 封裝數據，加入數據類型，數據長度，請求編號
        /// </summary>
        protected byte[] GetByteArray<T>(T obj, int cmd)
        {
            byte[] protocalArray = null;

            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize<T>(stream, obj);

                protocalArray = stream.ToArray();
            }
            byte[] uuids = Encoding.UTF8.GetBytes(DataCenter.Save().GetUUID());
            int dataLength = protocalArray.Length;
            // Layout: a 4-byte payload length at 0, a 2-byte command at 4, the frame number from
            // 6, the UUID text from 8 and the payload after the UUID, with numbers in the
            // machine's byte order. With a 3-byte UUID and a 10-byte payload, the buffer is 21
            // bytes and the payload starts at offset 11.
            byte[] protocalContent = new byte[dataLength + 4 + 2 + uuids.Length + 2]; ;

            //4字节整型 数据长度
            byte[] lengthBytes = BitConverter.GetBytes(dataLength);
            lengthBytes.CopyTo(protocalContent, 0);

            //2字节short类型数据类型
            byte[] aliasBytes = BitConverter.GetBytes((short)cmd);
            aliasBytes.CopyTo(protocalContent, 4);

            #region -------frame num-------
            byte[] frameBytes = BitConverter.GetBytes(DataCenter.State().serverFrameNum);
            frameBytes.CopyTo(protocalContent, 6);
            #endregion
            //uuid缓存 
            uuids.CopyTo(protocalContent, 8);

            //真正数据
            protocalArray.CopyTo(protocalContent, 6 + uuids.Length + 2);
            return protocalContent;
        }


        protected T GetObject<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {

                // The whole array is read as one message, so it must hold the payload only.
                T pak = ProtoBuf.Serializer.Deserialize<T>(stream);

                return pak;
            }
        }

        public abstract byte[] GetRequest(params object[] args);

        public abstract bool SetRespone(byte[] data);
    }
}
