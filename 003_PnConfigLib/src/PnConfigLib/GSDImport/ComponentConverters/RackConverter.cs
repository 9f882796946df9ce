/*
 * Copies the slot list of a device access point onto an existing decentral device catalog.
 */
using System;
using System.Collections.Generic; //List<T>

using PnConfigLib;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.GSDImport.ComponentConverters
{
    internal class RackConverter
    {
        private DeviceAccessPoint m_DAP;
        private DecentralDeviceCatalog m_Device;

        public RackConverter(DeviceAccessPoint dap)
        {
            this.m_DAP = dap;
        }

        /// <summary>
        /// Fills and returns the caller's own catalog rather than a new one; a null argument throws
        /// at the AvailableSlots assignment.
        /// </summary>
        public DecentralDeviceCatalog Convert(DecentralDeviceCatalog decentralDevice)
        {
            this.m_Device = decentralDevice;
            this.m_Device.AvailableSlots = this.m_DAP.Slots;

            return this.m_Device;
        }
    }
}
