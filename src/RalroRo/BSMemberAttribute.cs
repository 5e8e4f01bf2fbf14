using System;

namespace RalroRo
{
    /// <summary>
    /// The binary serializer's member number, as ProtoMember's for protobuf-net.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BSMemberAttribute : Attribute
    {
        public readonly int Tag;

        public BSMemberAttribute(int tag)
        {
            this.Tag = tag;
        }
    }
}
