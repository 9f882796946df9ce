using System;
using System.Collections.Generic;
using PnConfigLib;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using GSDI = PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.GSDImport.Helper;
using PnConfigLib.GSDImport;

namespace PnConfigLib.GSDImport.ComponentConverters
{
    /// <summary>
    /// Converts one module entry of the device description into a ModuleCatalog, collecting its
    /// subslot layout in a fresh SubslotHelper on each call to Convert.
    /// </summary>
    internal sealed class ModuleConverter : ModuleBaseConverter
    {
        private Module m_Module;

        private ModuleCatalog m_ModuleCatalog;

        /// <summary>
        /// overrides the existing property in the base class ModuleBaseConverter
        /// </summary>
        protected override string GsdId
        {
            get { return m_Module.GsdID; }
        }
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="moduleItem">the Module from the GSD Interpreter library</param>
        public ModuleConverter(Module moduleItem)
        {
            m_Module = moduleItem;
        }
        #endregion

        public ModuleCatalog Convert(string fileName)
        {
            // A new helper per call keeps subslot data from an earlier conversion out of this
            // module.
            SubslotHelper = new SubslotHelper();

            // 1) handle subslots
            // 1.1) handle virtual submodules with their plug data
            if (m_Module.VirtualSubmodules != null)
            {
                foreach (VirtualSubmodule vSub in m_Module.VirtualSubmodules)
                {
                    // use the plug (usage) data, if defined:
                    ModulePlugData data = m_Module.GetSubmodulePlugData(vSub.GsdID);
                    // Plug data declared in the module's usage list wins; the submodule's own plug
                    // data is only the fallback when the module gives none.
                    if (data == null)
                    {
                        // use the submodules native data:
                        data = vSub.PlugData;
                    }
                    SubslotHelper.AddVirtualSubmodulePlugData(vSub.GsdID, data);
                    SubslotHelper.AddVirtualSubmodule(vSub.GsdID, vSub);
                }
            }

            // 1.2) available subslots (physical submodules)
            Array physicalSubslots = m_Module.PhysicalSubslots;
            List<uint> userDefinedList = new List<uint>();
            List<uint> systemDefinedList = new List<uint>();
            if (physicalSubslots != null)
            {
                foreach (uint subslot in physicalSubslots)
                {
                    // Subslot numbers 32768 and above go to the system defined list and the rest
                    // to the user defined list; for example 1 is user defined and 32769 is system
                    // defined.
                    if (subslot < 32768u)
                    {
                        userDefinedList.Add(subslot);
                    }
                    else
                    {
                        systemDefinedList.Add(subslot);
                    }
                }
            }
            // Both lists are filled even when PhysicalSubslots is null, so the helper then gets
            // two empty lists.
            SubslotHelper.SystemDefinedSubslots.AddRange(systemDefinedList);
            SubslotHelper.AddAllPhysicalSubslots(userDefinedList);

            // 1.3) Physical submodules with plug and ident number
            if (m_Module.PhysicalSubmodules != null)
            {
                foreach (ModuleObject physSub in m_Module.PhysicalSubmodules)
                {
                    ModulePlugData data = m_Module.GetSubmodulePlugData(physSub.GsdID);
                    // Unlike virtual submodules there is no fallback here, so data may be null
                    // when the module declares no plug data for this submodule.
                    SubslotHelper.AddPhysicalSubmodulePlugData(physSub.GsdID, data);
                    SubslotHelper.AddPhysicalSubmodule(physSub.GsdID, physSub);
                }
            }

            // 1.4) Subslot definitions in the <Module> part:
            if (m_Module.Subslots != null)
            {
                foreach (Subslot subSlot in m_Module.Subslots)
                {
                    SubslotHelper.AddSubslotDescription(subSlot);
                }
            }

            // 1.5) Remember system defined ports.
            if (m_Module.HasSystemDefinedSubmodules(Gsd.Interpreter.SystemDefinedSubmoduleTypes.port))
            {
                // Only system defined submodules of the port type are passed to the helper; other
                // system defined types are not recorded here.
                Array sodSubmodules = m_Module.GetSystemDefinedSubmodules(Gsd.Interpreter.SystemDefinedSubmoduleTypes.port);
                foreach (SystemDefinedSubmoduleObject sod in sodSubmodules)
                {
                    SubslotHelper.AddSystemDefinedSubmodule(sod);
                }
            }

            // 2) define module object
            m_ModuleCatalog = new ModuleCatalog();
            // store the gsd file name for later checks
            m_ModuleCatalog.AttributeAccess.AddAnyAttribute<string>("GSDFileName", fileName);
            // This is the same array the physical subslots were read from above, so the catalog
            // and the helper see the same subslots.
            m_ModuleCatalog.AvailableSubSlots = physicalSubslots;

            // 3) add attributes (if defined)
            AddAttributes();
            return m_ModuleCatalog;
        }

        private void AddAttributes()
        {
            AddCatalogInfoVariables();
            AddPnModuleIdentNumberAttribute();
        }

        private void AddCatalogInfoVariables()
        {
            DefineInfoVariables(m_Module.Info, m_ModuleCatalog);
        }


        /// <summary>
        /// The ident number is always written, even when it is zero.
        /// </summary>
        private void AddPnModuleIdentNumberAttribute()
        {
            m_ModuleCatalog.AttributeAccess.AddAnyAttribute<uint>("PnModuleIdentNumber", m_Module.IdentNumber);
        }
    }
}
