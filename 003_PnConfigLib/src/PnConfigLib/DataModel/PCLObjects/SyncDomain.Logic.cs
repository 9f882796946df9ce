using System.Collections.Generic;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class SyncDomain
    {
        private readonly List<Interface> m_Interfaces = new List<Interface>();

        /// <summary>
        /// The interfaces in the domain, in the order they joined.
        /// </summary>
        public List<Interface> GetInterfaces()
        {
            // A copy, so callers that edit the list leave the domain's membership unchanged.
            return new List<Interface>(m_Interfaces);
        }

        internal void AddInterface(Interface pnInterface)
        {
            // Joining twice is ignored, so each interface stays once, at the place it first
            // joined.
            if (!m_Interfaces.Contains(pnInterface))
            {
                m_Interfaces.Add(pnInterface);
            }
        }

        internal void RemoveInterface(Interface pnInterface)
        {
            m_Interfaces.Remove(pnInterface);
        }
    }
}
