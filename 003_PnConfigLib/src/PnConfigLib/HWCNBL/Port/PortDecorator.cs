using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.Topology;

namespace PnConfigLib.HWCNBL.PortBL
{
    /// <summary>
    /// A layer of port business logic around another one: the catalogue's decoration list wraps
    /// the plain port logic in one decorator after the other. Configuring goes on to the inner
    /// layers; each decorator adds its own attributes, methods and checks in InitBL.
    /// </summary>
    internal abstract class PortDecorator : IPortBL
    {
        private readonly IPortBL m_DecoratedPort;

        protected PortDecorator(IPortBL decoratedPort)
        {
            m_DecoratedPort = decoratedPort;
        }

        public PnConfigLib.DataModel.PCLObjects.Port Port => m_DecoratedPort.Port;

        public virtual void Configure(PortType xmlPort, TopologyTypePortInterconnection xmlPortInterconnection, int numberOfPorts, bool isLocal)
        {
            m_DecoratedPort.Configure(xmlPort, xmlPortInterconnection, numberOfPorts, isLocal);
        }

        public abstract void InitBL();
    }
}
