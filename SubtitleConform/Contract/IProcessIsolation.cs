using System.ServiceModel;

namespace Obratia.Soa.Contract
{
    /// <summary>
    /// Implemented by a service that runs in a process of its own, so the host can tell which
    /// process serves it.
    /// </summary>
    [ServiceContract]
    public interface IProcessIsolation
    {
        [OperationContract]
        int GetProcessId();
    }
}
