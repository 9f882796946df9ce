/*
 * Builds the tree node for an IO device or one of its modules. GenerateChildren picks a path from
 * the runtime type of PCLObject. A device gets a proxy node, submodule nodes, and, when PDEV
 * submodules are created, an interface node and port nodes. A module gets a proxy node, its
 * unshared real submodules, its virtual submodules and its ports. GenerateSubmodule then chooses
 * an IO node or a plain node for each submodule from its IoType. Compile adds the slot-number key
 * and then compiles the children through the base class.
 */
namespace PnConfigLib.Compiler.DataTypes
{
    using System.Linq;
    using PnConfigLib.DataModel.PCLObjects;
    internal class IODeviceModuleLean : ProjectTreeNodeBase
    {
        public IODeviceModuleLean(PclObject module)
        {
            Name = HWCNBL.Utilities.AttributeUtilities.GetName(module);
            ClassRID = CompilerConstants.ClassRid.ModuleLean;
            PCLObject = module;
        }
        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SlotNumber));
            base.Compile();
        }
        public override void GenerateChildren()
        {
            // An object that is neither a DecentralDevice nor a Module gets no children.
            if (PCLObject is DecentralDevice)
                GenerateIODeviceChildren();
            else if (PCLObject is Module)
                GenerateIODModuleChildren();
        }
        private void GenerateInterfaceSubmodule()
        {
            // Reached only from the device path, where the type check has already passed, so the
            // cast succeeds.
            var decentralDevice = (DecentralDevice)PCLObject;
            ChildNodes.Add(new IODeviceInterfaceSubmodule(decentralDevice.GetInterface()));
        }
        private void GenerateIODeviceChildren()
        {
            var decentralDevice = (DecentralDevice)PCLObject;
            if (decentralDevice != null)
            {
                var skippedIndexes = new System.Collections.Generic.List<string>();
                // If the PnIoSharedDeviceSupported attribute is missing, false is used. The value
                // is passed to the head-submodule lookup.
                bool createHwHeadAndVirtualSubmodules = decentralDevice.AttributeAccess.GetAnyAttribute<bool>(
                    "PnIoSharedDeviceSupported", 
                    new DataModel.AttributeUtilities.AttributeAccessCode(), 
                    false);
                // The call fills skippedIndexes through ref. Subtracting its count from
                // submodules.Count gives the number of head submodules that are not skipped.
                var submodules = HWCNBL.Common.PnNavigationUtility.GetHeadSubmodulesPN(decentralDevice, createHwHeadAndVirtualSubmodules, ref skippedIndexes);
                if (!CompileUtility.CheckIfCreatePdevSubmodules(decentralDevice.GetInterface()))
                {
                    // These counts drive the layout. With 3 head submodules and 1 skipped, the
                    // result is 2, so a proxy and the virtual submodules are generated. With 1 and
                    // 0 skipped, only the virtual submodules are generated. If all are skipped,
                    // nothing is generated. The nodes are created from GetVirtualSubmodules, not
                    // from the counted list.
                    if (submodules.Count - skippedIndexes.Count > 1)
                    {
                        GenerateModuleProxy();
                    }
                    if (submodules.Count - skippedIndexes.Count > 0)
                    {
                        GenerateSubmodule(decentralDevice.GetVirtualSubmodules());
                    }
                }
                else
                {
                    // When PDEV submodules are created, all four kinds are generated
                    // unconditionally in this order: proxy, virtual submodules, interface, then
                    // ports.
                    GenerateModuleProxy();
                    GenerateSubmodule(decentralDevice.GetVirtualSubmodules());
                    GenerateInterfaceSubmodule();
                    GeneratePortSubmodules();
                }
            }
        }
        private void GenerateIODModuleChildren()
        {
            var module = (Module)PCLObject;
            var submodulesToGenerate= new System.Collections.Generic.List<Submodule>();
            var realSubmodules = module.GetSubmodules();
            var subModListFixed = module.GetElements();
            var virtualSubmodules = module.GetVirtualSubmodules();

            // Counts the fixed elements whose SharedIoAssignment is 0, where a missing attribute
            // also counts as 0. A proxy is added only when more than one such element exists.
            if (subModListFixed != null)
                if (subModListFixed.Count(sm => sm.AttributeAccess.GetAnyAttribute<uint>(
                    "SharedIoAssignment", 
                    new DataModel.AttributeUtilities.AttributeAccessCode(), 
                    0) == 0) > 1)
                        GenerateModuleProxy();

            // Real submodules with a nonzero SharedIoAssignment are left out here.
            if (realSubmodules != null)
                foreach (var sm in realSubmodules)
                    if(sm.AttributeAccess.GetAnyAttribute<uint>(
                        "SharedIoAssignment", 
                        new DataModel.AttributeUtilities.AttributeAccessCode(), 
                        0) == 0)
                                submodulesToGenerate.Add(sm);

            // Virtual submodules are added without filtering at this point, but GenerateSubmodule
            // applies the same SharedIoAssignment check to them.
            if (virtualSubmodules != null)
                submodulesToGenerate.AddRange(virtualSubmodules);

            GenerateSubmodule(submodulesToGenerate);
            // Port nodes follow the submodule nodes in ChildNodes.
            GeneratePortSubmodules();
        }
        private void GenerateModuleProxy()
        {
            ChildNodes.Add(new IODeviceModuleProxy(PCLObject));
        }
        private void GeneratePortSubmodules()
        {
            // portList stays null for an object that is neither type, and then no port nodes are
            // added.
            System.Collections.Generic.IList<Port> portList = null;
            var dev = PCLObject as DecentralDevice;
            if (dev != null)
            {
                portList = dev.GetInterface().GetPorts();
            }
            else
            {
                var module = PCLObject as Module;
                if (module != null)
                {
                    portList = module.GetPorts();
                }
            }
            if (portList != null)
            {
                foreach (var portObj in portList)
                {
                    ChildNodes.Add(new IODevicePortSubmodule(portObj));
                }
            }
        }
        private void GenerateSubmodule(System.Collections.Generic.List<Submodule> submodulesToGenerate)
        {
            if (submodulesToGenerate != null)
            {
                foreach (var sm in submodulesToGenerate)
                {
                    // Any submodule with a nonzero SharedIoAssignment is skipped entirely.
                    if (sm.AttributeAccess.GetAnyAttribute<uint>(
                        "SharedIoAssignment", 
                        new DataModel.AttributeUtilities.AttributeAccessCode(), 
                        0) == 0)
                    {
                        // A missing IoType reads as 0, which has neither the Input nor the Output
                        // bit, so it leads to a plain SubmoduleNode.
                        var ioType = (HWCNBL.Constants.AttributeValues.IoTypes)sm.AttributeAccess.GetAnyAttribute<int>(
                            "IoType", 
                            new DataModel.AttributeUtilities.AttributeAccessCode(), 
                            0);

                        // Setting either the Input or the Output flag is enough to select
                        // IOSubmoduleNode.
                        if ((ioType & (HWCNBL.Constants.AttributeValues.IoTypes.Input | HWCNBL.Constants.AttributeValues.IoTypes.Output))
                            != 0)
                        {
                            ChildNodes.Add(new IOSubmoduleNode(sm, CompilerConstants.ClassRid.IOSubmodule));
                        }
                        else
                        {
                            ChildNodes.Add(new SubmoduleNode(sm, CompilerConstants.ClassRid.Submodule));
                        }
                    }
                }
            }
        }
    }
}
