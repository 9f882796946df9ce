namespace Siemens.ES.OmsPlus
{
    /// <summary>One session with a drive and the services that run over it.</summary>
    public interface IConnection
    {
        bool IsConnected();

        OnlineError Reconnect();

        IBasicService BasicService { get; }

        IBicoService BicoService { get; }

        IApplicationService ApplicationService { get; }

        ITraceService TraceService { get; }

        IFKGService FKGService { get; }
    }
}
