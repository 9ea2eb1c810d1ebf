using System.Runtime.Serialization;

namespace Obratia.Soa.Contract
{
    /// <summary>
    /// The point of an execution's life that a supervisor is told of.
    /// </summary>
    [DataContract]
    public enum ExecutionLifecycleType
    {
        [EnumMember]
        Completed
    }
}
