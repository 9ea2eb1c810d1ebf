using System;
using System.Collections.Generic;
using System.ServiceModel;
using Obratia.Soa.Contract;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using File = Obratia.Soa.Vocabulary.File;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform
{
    /// <summary>
    /// The operations a host calls on the conform service process: configure with a composition,
    /// run it, read status, result and output files, and control or end the process.
    /// </summary>
    [ServiceContract]
    public interface ISubtitleConform : IProcessIsolation
    {
        [OperationContract]
        void ConfigureWithString(string assembleString);

        [OperationContract]
        void Configure(Composition conform);

        [OperationContract]
        void Start();

        [OperationContract]
        string GetStatusString();

        [OperationContract]
        SubtitleConformStatus GetStatus();

        [OperationContract]
        string GetResultString();

        [OperationContract]
        Composition GetResult();

        [OperationContract]
        List<string> GetOutputMediaString(Guid mediaIdentifier);

        [OperationContract]
        List<File> GetOutputMedia(Guid mediaIdentifier);

        [OperationContract]
        bool Pause();

        [OperationContract]
        void Resume();

        [OperationContract]
        void Truncate();

        [OperationContract]
        void Shutdown();

        [OperationContract]
        void Terminate();

        [OperationContract]
        List<string> CreateComponent(Guid kind);
    }
}
