// Stand-in for FullSerializer's fsPropertyAttribute: marks the fields that WelteLor.Serialization.JsonIO writes.
using System;

namespace FullSerializer {
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute {
        public fsPropertyAttribute() { }
    }
}
