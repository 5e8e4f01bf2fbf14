using System;

namespace RalroRo
{
    /// <summary>
    /// Marks a class for the binary serializer, as ProtoContract does for protobuf-net.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BSContractAttribute : Attribute
    {
    }
}
