/*
 * Carries one network payload tagged with a string type. The size and length constants describe a
 * type-plus-length framing, but the constructor stores only the type and the byte array it is
 * given.
 */
using System.Text;

namespace jalrorio
{
    /// 网络异地传输的数据包<br/>
    /// 数据包有两种：<br/>
    /// - 通常都是一种消息类型+一个长度(由服务器根据消息类型获得对应数据包的组合)+数据包<br/>
    /// - 部分消息只有消息类型(客户端在接收到服务器消息需要发起请求等)
    public class Message
    {
        /// 消息类型的长度
        public const int MsgTypeLen = 2;
        /// 可变长度数据包中长度所占的字节(默认为2, 暂时无法修改)
        public const int MsgSizeLen = 2;

        /// 最小数据包长度(消息类+消息长度)
        public const int MinMsgLen = 4;

        /// 最大数据包长度(同上)
        public const int MaxMsgLen = 32768; //short

        private static readonly Encoding DefaultEncoding = Encoding.UTF8;

        private string mType;

        //可变长度数据包
        private int mLength;
        private byte[] mPayload;

        /// <summary>
        /// The array is kept as the same reference, so later changes by the caller show up in
        /// Payload.
        /// </summary>
        public Message(string type, byte[] mPayload) {
            mType = type;
            
            this.mPayload = mPayload;
        }

        public string Type { get { return mType; } }

        public int Length { get { return mLength; } }

        public byte[] Payload { get { return mPayload; } }

        
    }
}
