using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.HWCNBL.Basics;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// An object of the configured project: its attributes, the methods its business logic
    /// registers, and its place in the object tree.
    /// </summary>
    public partial class PclObject
    {
        private readonly List<PclObject> m_Elements = new List<PclObject>();

        public PclObject()
        {
            AttributeAccess = new AttributeAccess();
            BaseActions = new Actions();
        }

        public PclObject(string id) : this()
        {
            Id = id;
        }

        public string Id { get; set; }

        public AttributeAccess AttributeAccess { get; }

        public Actions BaseActions { get; }

        public PclObject ParentObject { get; internal set; }

        /// <summary>
        /// The catalogue entry the object was made from.
        /// </summary>
        public PclCatalogObject PCLCatalogObject { get; set; }

        public LAddress LAddress { get; set; }

        /// <summary>
        /// The objects that belong to this one, in the order they were added.
        /// </summary>
        public List<PclObject> GetElements()
        {
            return new List<PclObject>(m_Elements);
        }

        /// <summary>
        /// The central or decentral device the object belongs to; a device is its own device.
        /// </summary>
        public PclObject GetDevice()
        {
            PclObject current = this;
            while (current != null && !(current is CentralDevice) && !(current is DecentralDevice))
            {
                current = current.ParentObject;
            }

            return current;
        }

        /// <summary>
        /// The PROFINET interface the object belongs to: the interface above it, else the
        /// interface of its device.
        /// </summary>
        public virtual Interface GetInterface()
        {
            for (PclObject current = this; current != null; current = current.ParentObject)
            {
                if (current is Interface pnInterface)
                {
                    return pnInterface;
                }
            }

            PclObject device = GetDevice();
            return device?.m_Elements.OfType<Interface>().FirstOrDefault();
        }

        internal void AddElement(PclObject element)
        {
            element.ParentObject = this;
            m_Elements.Add(element);
        }

        internal IEnumerable<T> Elements<T>() where T : PclObject
        {
            return m_Elements.OfType<T>();
        }

        /// <summary>
        /// The named methods an object's business logic registers for others to call.
        /// </summary>
        public class Actions
        {
            private readonly Dictionary<string, MethodCallback> m_Methods = new Dictionary<string, MethodCallback>();

            /// <summary>
            /// A second registration under a name replaces the first.
            /// </summary>
            public void RegisterMethod(string name, MethodCallback method)
            {
                m_Methods[name] = method;
            }

            /// <summary>
            /// Calls the method registered under the data's name with the data; false when none
            /// is registered.
            /// </summary>
            public bool CallMethod(IMethodData methodData)
            {
                if (methodData?.Name == null || !m_Methods.TryGetValue(methodData.Name, out MethodCallback method))
                {
                    return false;
                }

                method(methodData);
                return true;
            }
        }
    }
}
