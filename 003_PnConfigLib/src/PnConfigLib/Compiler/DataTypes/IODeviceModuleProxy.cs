/*
 * Produces the module-proxy node for a device or module. Compile adds four variables in order: a
 * fixed module-proxy key, a logical address, the decentral data-records configuration and its
 * transfer sequence. A DecentralDevice takes its address from its station address. Any other
 * object gets its address from CompileUtility. The node has no children, since GenerateChildren is
 * the empty base version and Compile does not call the base.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using SlotNumber = PnConfigLib.Compiler.DataTypes.CompilerConstants.Keys;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using System;
using System.Globalization;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class IODeviceModuleProxy : ProjectTreeNodeBase
    {
        public IODeviceModuleProxy(PclObject pclObject)
        {
            Name = HWCNBL.Utilities.AttributeUtilities.GetName(pclObject);
            ClassRID = ClassRid.ModuleProxy;
            PCLObject = pclObject;
        }
        public override void Compile()
        {
            Variables.Add(new Key(Convert.ToInt32(CompilerConstants.AttributeId.ModuleProxy, CultureInfo.InvariantCulture),
                Convert.ToInt32(CompilerConstants.Keys.ModuleProxy, CultureInfo.InvariantCulture)));

            var device = PCLObject as DecentralDevice;

            if (device != null)
                Variables.Add(GetModuleProxyLAddr(device));
            else
                Variables.Add(CompileUtility.GetLaddr(PCLObject));

            Variables.Add(CompileUtility.GetDataRecordsConfDecentral(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsTransferSequenceDecentral(PCLObject));
        }
        private IVariable GetModuleProxyLAddr(DecentralDevice device)
        {
            // The station address is cast to ushort, so only its low 16 bits are kept. The
            // variable is then marked as a UINT16 scalar.
            var lAddrVariable = new SimpleVariable<ushort>(CompilerConstants.AttributeId.LADDR, (ushort)device.StationLAddress.LAddressValue);
            lAddrVariable.ValueType = Variable.ValueType.UINT16;
            lAddrVariable.DataType = DataType.Scalar;

            return lAddrVariable;
        }
    }
}
