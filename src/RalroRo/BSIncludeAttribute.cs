using System;

namespace RalroRo
{
    /// <summary>
    /// A subtype known to the binary serializer under its number, as ProtoInclude for protobuf-net.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BSIncludeAttribute : Attribute
    {
        public readonly int Tag;
        public readonly Type KnownType;

        public BSIncludeAttribute(int tag, Type knownType)
        {
            this.Tag = tag;
            this.KnownType = knownType;
        }
    }
}
