using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// A layer of interface business logic around another one: the catalogue's decoration list
    /// wraps the interface logic in one decorator after the other. Configuring goes on to the
    /// inner layers; each decorator adds its own attributes, methods and checks in InitBL.
    /// </summary>
    internal abstract class IFDecorator : HwcnBusinessLogic, IInterfaceBusinessLogic
    {
        private readonly IInterfaceBusinessLogic m_DecoratedInterface;

        protected IFDecorator(IInterfaceBusinessLogic decoratedInterface)
        {
            m_DecoratedInterface = decoratedInterface;
        }

        public Interface Interface => m_DecoratedInterface.Interface;

        public virtual void Configure(IConfigInterface xmlDeviceInterface)
        {
            m_DecoratedInterface.Configure(xmlDeviceInterface);
        }

        public virtual void Configure(IConfigInterface xmlDeviceInterface, SyncDomainType syncDomainType)
        {
            m_DecoratedInterface.Configure(xmlDeviceInterface, syncDomainType);
        }

        public abstract void InitBL();
    }
}
