/*
 * Converts objects read by the GSD interpreter (plug data, modules, submodules, device access
 * points, timing, isochrone and I/O data) into the configuration types used by the MicroWin layer,
 * as extension methods on the interpreter types. Most converters return null for a null input and
 * copy fields across one by one. Array-typed members pass through ArrayToList, which also accepts
 * a null receiver. The slot-map builders return dictionaries keyed by slot or subslot number,
 * where later writes overwrite earlier ones, so the order of the fixed, used and physical passes
 * decides each entry. GenerateFlatDapModuleContext is the main assembly path: it calls several of
 * the other converters and merges the DAP, virtual, interface, port and physical submodules into
 * one list sorted by slot number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.GSDImport.ComponentConverters;
using GSDI = PnConfigLib.Gsd.Interpreter;
using HWC = PnConfigLib.HWCNBL;

namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// Holds no state. Every member is a static extension method, so calls chain directly on
    /// interpreter objects and can be made in any order.
    /// </summary>
    static class WrapperExtension
    {
        /// <summary>
        /// Copies the elements of a non-generic Array into a List&lt;T&gt;, keeping only those that
        /// pass the `is T` test. Null elements fail that test and are dropped, and so are boxed
        /// values of another type; a boxed int, for example, is not kept by
        /// ArrayToList&lt;uint&gt;. Because this is an extension method, it can be called on a null
        /// array reference, and then it returns null rather than an empty list. Example: {3u, null,
        /// 5u} gives [3, 5].
        /// </summary>
        public static List<T> ArrayToList<T>(this Array array)
        {
            if (array == null){
                return null;
            }
            List<T> result = new List<T>();
            foreach (var value in array)
            {
                if (value is T)
                {
                    var t = (T)value;
                    result.Add(t);
                }
            }
            return result;
        }

        /// <summary>
        /// Convert Slot type
        /// </summary>
        /// <param name="plugData"></param>
        /// <returns></returns>
        public static SlotRelation ToSlotRelation(this PnConfigLib.Gsd.Interpreter.Common.ModulePlugData plugData)
        {
            if (plugData == null)
                return null;

            // Each of the three slot lists is assigned only when the interpreter supplies that
            // array. Otherwise the list is left as SlotRelation initializes it, so a missing array
            // is not turned into an empty list here.
            SlotRelation slotRelation = new SlotRelation();
            Array allowedInSlots = plugData.AllowedInSlots;
            if (allowedInSlots != null)
            {
                slotRelation.AllowedInSlots = ArrayToList<uint>(allowedInSlots);
            }

            Array fixedInSlots = plugData.FixedInSlots;
            if (fixedInSlots != null)
            {
                slotRelation.FixedInSlots = ArrayToList<uint>(fixedInSlots);
            }

            Array usedInSlots = plugData.UsedInSlots;
            if (usedInSlots != null)
            {
                slotRelation.UsedInSlots = ArrayToList<uint>(usedInSlots);
            }

            return slotRelation;
        }

        /// <summary>
        /// Builds a NodeBaseInfo from a module's identity and catalog text and attaches the GSD
        /// file name supplied by the caller. Info must be set, because each text field reads it
        /// directly, unlike the null-conditional reads in the converters below.
        /// </summary>
        public static NodeBaseInfo ToNodeBaseInfo(this  PnConfigLib.Gsd.Interpreter.Common.ModuleObject moduleObject, string gsdName)
        {
            if (moduleObject == null)
                return null;
            var nodeBaseInfo = new NodeBaseInfo
            {
                GsdName = gsdName,
                GsdId = moduleObject.GsdID,
                Name = moduleObject.Info.Name,
                Category = moduleObject.Info.Category,
                Description = moduleObject.Info.InfoText,
                OrderNumber = moduleObject.Info.OrderNumber,
                SoftwareRelease = moduleObject.Info.SoftwareRelease,
                SubCategory = moduleObject.Info.SubCategory1
            };
            return nodeBaseInfo;
        }

        /// <summary>
        /// Copies identity and catalog fields from a system-defined submodule, such as the
        /// interface and port submodules passed in further down. GsdID, IdentNumber and
        /// SubslotNumber are always copied, while the Info-based fields become null when Info is
        /// absent. The callers in this class then overwrite SubMoudleName with the submodule's own
        /// Name.
        /// </summary>
        public static SubMoudleBaseInfo GenerateSubModuleBaseInfo(this PnConfigLib.Gsd.Interpreter.Common.SystemDefinedSubmoduleObject interfaceSub)
        {
            if (interfaceSub == null)
                return null;

            var subMod = new SubMoudleBaseInfo
            {
                SubModuleID = interfaceSub.GsdID,
                OrderNumber = interfaceSub.Info?.OrderNumber,
                SubMoudleName = interfaceSub.Info?.Name,
                FirmwareVersion = interfaceSub.Info?.SoftwareRelease,
                SubModuleIdentNumber = interfaceSub.IdentNumber,
                FixedInsubSlot = interfaceSub.SubslotNumber
            };

            return subMod;
        }

        /// <summary>
        /// Maps a module's catalog data into ModuleDataBaseInfo. SoftwareVerison receives
        /// Info.SoftwareRelease, and FirmwareVersion receives Info.HardwareRelease. Every
        /// Info-based field is read null-conditionally, so a module without Info yields only GsdID
        /// and IdentNumber.
        /// </summary>
        public static ModuleDataBaseInfo GenerateModuleDataBaseInfo(this ModuleObject modObj)
        {
            if (modObj == null)
                return null;
            var modInfo = new ModuleDataBaseInfo
            {
                GsdID = modObj.GsdID,
                Name = modObj.Info?.Name,
                OrderNumber = modObj.Info?.OrderNumber,
                SoftwareVerison = modObj.Info?.SoftwareRelease,
                FirmwareVersion = modObj.Info?.HardwareRelease,
                Description = modObj.Info?.InfoText,
                IdentNumber = modObj.IdentNumber
            };
            return modInfo;
        }

        /// <summary>
        /// Reuses the ModuleObject mapping. The explicit `as ModuleObject` selects that overload
        /// instead of calling this one again, and it yields null, and so a null result, when the
        /// object is not a ModuleObject.
        /// </summary>
        public static ModuleDataBaseInfo GenerateModuleDataBaseInfo(this SystemDefinedSubmoduleObject sysSubmoduel)
        {
            if (sysSubmoduel == null)
                return null;
            return GenerateModuleDataBaseInfo(sysSubmoduel as ModuleObject);
        }

        /// <summary>
        /// Copies the four timing arrays into uint lists and adds the maximum reduction ratio for
        /// isochrone mode. Only a null TimingProperties produces a null result.
        /// </summary>
        public static SendClockFactor GenerateSendClockFactor(this TimingProperties tmProps)
        {
            if (tmProps == null)
                return null;

            var sendpa = new SendClockFactor();
            // All four lists are created before any copying, so a missing source array leaves an
            // empty list rather than null.
            sendpa.SendClock = new List<uint>();
            sendpa.ReductionRatio = new List<uint>();
            sendpa.ReductionRatioPow2 = new List<uint>();
            sendpa.ReductionRatioNonPow2 = new List<uint>();
            var sendClockfactor = tmProps.SendClock;
            if (sendClockfactor != null)
            {
                foreach (var item in sendClockfactor)
                {
                    sendpa.SendClock.Add((uint)item);
                }
            }

            var reductionRatioArry = tmProps.ReductionRatio;
            if (reductionRatioArry != null)
            {
                foreach (var item in reductionRatioArry)
                {
                    sendpa.ReductionRatio.Add((uint)item);
                }
            }

            var ReductionRatioPow2Arry = tmProps.ReductionRatioPow2;
            if (ReductionRatioPow2Arry != null)
            {
                foreach (var item in ReductionRatioPow2Arry)
                {
                    sendpa.ReductionRatioPow2.Add((uint)item);
                }
            }

            var ReductionRatioNonPow2Arry = tmProps.ReductionRatioNonPow2;
            if (ReductionRatioNonPow2Arry != null)
            {
                foreach (var item in ReductionRatioNonPow2Arry)
                {
                    sendpa.ReductionRatioNonPow2.Add((uint)item);
                }
            }
           
            sendpa.MaxReductionRatioIsochroneMode = tmProps.MaxReductionRatioIsochroneMode;
            return sendpa;
        }

        /// <summary>
        /// Copies the isochrone timing factors and the "required" flag, then derives three scaled
        /// times from them. Returns null when the GSD gives no isochrone block.
        /// </summary>
        public static IsochroneParameters GetIsochroneMode(this PnConfigLib.Gsd.Interpreter.Common.IsochroneMode gsdIsochroneMode)
        {
            if (gsdIsochroneMode == null)
                return null;
            var isochroneParameters = new IsochroneParameters
            {
                T_DC_Base = gsdIsochroneMode.T_DC_Base,
                T_DC_Min = gsdIsochroneMode.T_DC_Min,
                T_DC_Max = gsdIsochroneMode.T_DC_Max,
                T_IO_Base = gsdIsochroneMode.T_IO_Base,
                T_IO_InputMin = gsdIsochroneMode.T_IO_InputMin,
                T_IO_OutputMin = gsdIsochroneMode.T_IO_OutputMin,
                IsIsochroneModeRequired = gsdIsochroneMode.IsIsochroneModeRequired
            };
            // The minimum cycle is the product of the minimum data-cycle factor, its base and
            // GsdWrapper.s_PNTimeBase. For example, T_DC_Min 2 and T_DC_Base 8 give 16 ×
            // s_PNTimeBase.
            isochroneParameters.T_Cycle_MinMs = isochroneParameters.T_DC_Min * isochroneParameters.T_DC_Base * GsdWrapper.s_PNTimeBase;
            // Each I/O minimum is its factor times T_IO_Base, divided by 1000. The 1000.0F literal
            // makes the division floating point: InputMin 500 with base 4 gives 2000 / 1000 = 2,
            // and 750 with base 1 gives 0.75 rather than 0.
            isochroneParameters.T_IO_InputMinMs = isochroneParameters.T_IO_InputMin * isochroneParameters.T_IO_Base / 1000.0F;
            isochroneParameters.T_IO_OutputMinMs = isochroneParameters.T_IO_OutputMin * isochroneParameters.T_IO_Base / 1000.0F;
            return isochroneParameters;
        }

        /// <summary>
        /// Selects the DAP virtual submodules that are placed by default. A submodule qualifies
        /// when the DAP-level plug data for it lists at least one fixed subslot. When the DAP
        /// declares exactly one virtual submodule, that one qualifies regardless of plug data.
        /// Returns null when the DAP or its virtual-submodule array is missing, and an empty list
        /// when none qualify.
        /// </summary>
        public static List<VirtualSubmodule> GetDapDefaultVirtualSubmodules(this DeviceAccessPoint dap)
        {
            if (dap == null)
                return null;

            Array virtualaubmodulesArray = dap.VirtualSubmodules;
            if (virtualaubmodulesArray == null)
                return null;

            List<VirtualSubmodule> specifiedDefaultVirtualSubmodles = new List<VirtualSubmodule>();
            foreach (VirtualSubmodule virtualSubmodule in virtualaubmodulesArray)
            {
                if (virtualSubmodule == null)
                    continue;
                ModulePlugData plugData = dap.GetSubmodulePlugData(virtualSubmodule.GsdID);
                if (plugData != null && plugData.FixedInSlots != null && plugData.FixedInSlots.Length > 0)
                {
                    specifiedDefaultVirtualSubmodles.Add(virtualSubmodule);
                    continue;
                }
                // Length counts null entries too, so an array of two elements, one of them null,
                // does not trigger this single-submodule rule.
                if (virtualaubmodulesArray.Length == 1)
                {
                    specifiedDefaultVirtualSubmodles.Add(virtualSubmodule);
                }
            }

            return specifiedDefaultVirtualSubmodles;
        }

        /// <summary>
        /// Applies the same selection as GetDapDefaultVirtualSubmodules to a Module, using the
        /// module's own submodule plug data.
        /// </summary>
        public static List<VirtualSubmodule> GetModuleDefaultVirtualSubmodules(this Module dap)
        {
            if (dap == null)
                return null;

            Array virtualaubmodulesArray = dap.VirtualSubmodules;
            if (virtualaubmodulesArray == null)
                return null;

            List<VirtualSubmodule> specifiedDefaultVirtualSubmodles = new List<VirtualSubmodule>();
            foreach (VirtualSubmodule virtualSubmodule in virtualaubmodulesArray)
            {
                if (virtualSubmodule == null)
                    continue;
                ModulePlugData plugData = dap.GetSubmodulePlugData(virtualSubmodule.GsdID);
                if (plugData != null && plugData.FixedInSlots != null && plugData.FixedInSlots.Length > 0)
                {
                    specifiedDefaultVirtualSubmodles.Add(virtualSubmodule);
                    continue;
                }
                if (virtualaubmodulesArray.Length == 1)
                {
                    specifiedDefaultVirtualSubmodles.Add(virtualSubmodule);
                }
            }

            return specifiedDefaultVirtualSubmodles;
        }

        /// <summary>
        /// Returns all the DAP virtual submodules as a list, with one exception. When there is
        /// exactly one and isSmartGSDTemp is false, a submodule whose input and output lengths are
        /// both zero yields null. With isSmartGSDTemp true, a single submodule is always returned.
        /// </summary>
        public static List<VirtualSubmodule> GetDapDefinedVirtaulSubmodule(this DeviceAccessPoint dap, bool isSmartGSDTemp)
        {
            if (dap == null)
                return null;
            if (dap.VirtualSubmodules == null)
                return null;

            // ArrayToList drops elements that are not VirtualSubmodule instances, so the count
            // below reflects only typed, non-null entries.
            List<VirtualSubmodule> virtualSubmoduleList = dap.VirtualSubmodules.ArrayToList<VirtualSubmodule>();
            if (virtualSubmoduleList.Count() == 1)
            {
                if (isSmartGSDTemp)
                    return virtualSubmoduleList;
                // When isSmartGSDTemp is false, a single submodule without I/O is left out here.
                // GenerateFlatDapModuleContext records that same case through virSubmoduleRefId
                // instead.
                if (virtualSubmoduleList[0].IOData.InputLength == 0 && virtualSubmoduleList[0].IOData.OutputLength == 0)
                    return null;
            }
            return virtualSubmoduleList;
        }

        /// <summary>
        /// Sums the DataLength of the input items into Isize and of the output items into Osize.
        /// For each direction with a positive total, it sets the matching flag on IoType. Returns
        /// null when both item arrays are null or empty. Example: input items of lengths 2 and 4
        /// and no output items give Isize 6, Osize 0, and only the Input flag.
        /// </summary>
        public static IoData GsdIOData2IoData(this IOData gsdIOData)
        {
            if (gsdIOData == null)
                return null;

            Array gsdInputDataItems = gsdIOData.InputDataItems;
            Array gsdOutputDataItems = gsdIOData.OutputDataItems;
            if ((gsdInputDataItems == null || gsdInputDataItems.Length == 0))
            {
                if (gsdOutputDataItems == null || gsdOutputDataItems.Length == 0)
                    return null;
            }

            IoData ioData = new IoData();
            ioData.Isize = 0;
            if (gsdInputDataItems != null && gsdInputDataItems.Length != 0)
            {
                // The foreach casts each element to DataItem, so an element of another type throws
                // InvalidCastException, while null entries are skipped.
                foreach (DataItem item in gsdInputDataItems)
                {
                    if (item != null)
                        ioData.Isize += item.DataLength;
                }
            }
            // A total of zero leaves the Input flag clear even when the array was not empty. This
            // happens when every item is null or has length 0.
            if (ioData.Isize > 0)
                ioData.IoType |= HWC.Constants.AttributeValues.IoTypes.Input;

            ioData.Osize = 0;
            if (gsdOutputDataItems != null && gsdOutputDataItems.Length != 0)
            {
                foreach (DataItem item in gsdOutputDataItems)
                {
                    if (item != null)
                        ioData.Osize += item.DataLength;
                }
            }
            if (ioData.Osize > 0)
                ioData.IoType |= HWC.Constants.AttributeValues.IoTypes.Output;

            return ioData;
        }

        /// <summary>
        /// Builds one entry for each isochrone interface submodule of the DAP. Each entry holds the
        /// interface's base info, its parameterization flag, its RT and RT class 3 timing, and the
        /// DAP's port submodules. Returns null when the DAP has no isochrone system-defined
        /// submodules.
        /// </summary>
        public static List<SystemDefinedSubModuleList> GenerateSystemDefinedSubmoduleList(this DeviceAccessPoint dap)
        {
            if (dap == null)
                return null;

            if (!dap.HasSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.isochrone))
                return null;
            List<SystemDefinedSubModuleList> sysDefinedSubmoduleForDap = new List<SystemDefinedSubModuleList>();
            foreach (PnConfigLib.Gsd.Interpreter.Common.InterfaceSubmodule interfaceSub in dap.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.isochrone))
            {
                if (interfaceSub == null)
                    continue;
                var sysDefInterface = new SystemDefinedSubModuleList();
                sysDefInterface.InterfaceSubModuleItem = new InterfaceSubModuleItem();
                sysDefInterface.InterfaceSubModuleItem.SubModuleBaseInfo = interfaceSub.GenerateSubModuleBaseInfo();
                // The base info first takes Info.Name. It is then replaced by the submodule's own
                // Name, the same override that the other builders in this class apply.
                sysDefInterface.InterfaceSubModuleItem.SubModuleBaseInfo.SubMoudleName = interfaceSub.Name;
                sysDefInterface.InterfaceSubModuleItem.ParamterlizationDisallowed = interfaceSub.IsParameterizationDisallowed;
                if (interfaceSub.ApplicationRelations != null)
                {
                    // GenerateSendClockFactor returns null for a missing timing block, so either
                    // timing property can stay null while the other is set.
                    sysDefInterface.InterfaceSubModuleItem.TimingProperties = interfaceSub.ApplicationRelations.TimingProperties.GenerateSendClockFactor();
                    sysDefInterface.InterfaceSubModuleItem.RT_Class3TimingProperties = interfaceSub.ApplicationRelations.RTClass3TimingProperties.GenerateSendClockFactor();
                }
               

                // The port list is rebuilt for each interface from all of the DAP's port
                // submodules. With several interfaces, each entry therefore holds the same full
                // set of ports.
                List<SubMoudleBaseInfo> ports = new List<SubMoudleBaseInfo>();
                if (dap.HasSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.port))
                {
                    foreach (PnConfigLib.Gsd.Interpreter.Common.PortSubmodule portMod in dap.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.port))
                    {
                        if (portMod == null)
                            continue;
                        var port = portMod.GenerateSubModuleBaseInfo();
                        port.SubMoudleName = portMod.Name;
                        ports.Add(port);
                    }
                }
                sysDefInterface.PortSubMoudleItem = ports;
                sysDefinedSubmoduleForDap.Add(sysDefInterface);
            }

            return sysDefinedSubmoduleForDap;
        }

        /// <summary>
        /// Combines the DAP's base info, its physical slot numbers and its system-defined submodule
        /// list. The last is null when the DAP has no isochrone interface.
        /// </summary>
        public static DapModuleData GenerateDapModuleData(this DeviceAccessPoint dap)
        {
            if (dap == null)
                return null;
            var dapModuleData = new DapModuleData();
            dapModuleData.DapBaseInfo = dap.GenerateModuleDataBaseInfo();
            Array phySlotArry = dap.PhysicalSlots;
            if (phySlotArry != null)
            {
                foreach (var item in phySlotArry)
                {
                    // Appends to the PhysicalSlots list of the new object. Each element is unboxed
                    // as uint, so an element of another boxed type throws.
                    dapModuleData.PhysicalSlots.Add((uint)item);
                }
            }

            dapModuleData.SystemDefinedSubModuleList = dap.GenerateSystemDefinedSubmoduleList();

            return dapModuleData;
        }

        /// <summary>
        /// Maps slot numbers to the DAP's default modules. The flag is true where the module is
        /// fixed in that slot and false where it is only used there by default. Modules without DAP
        /// plug data are skipped. Returns null when the DAP lists no default modules.
        /// </summary>
        public static Dictionary<uint, (Module gMod, bool isMandatory)> GetDefaultPluggedModule(this DeviceAccessPoint dap)
        {
            if (dap == null)
                return null;

            Array modArray = dap.GetDefaultModules();
            if (modArray == null || modArray.Length == 0)
                return null;

            // The local tuple names differ from those in the return type. This is allowed because
            // tuple element names do not affect conversion, and callers see gMod and isMandatory.
            Dictionary<uint, (Module module, bool isFixedModule)> dic = new Dictionary<uint, (Module module, bool isFixedModule)>();

            foreach (Module mod in modArray)
            {
                if (mod == null)
                    continue;

                ModulePlugData plugData = dap.GetModulePlugData(mod.GsdID);
                if (plugData == null)
                    continue;

                Array fixedInSlots = plugData.FixedInSlots;
                if (fixedInSlots != null)
                {
                    foreach (uint fixedSlot in fixedInSlots)
                    {
                        dic[fixedSlot] = (mod, true);
                    }
                }


                // Used slots are written after fixed slots, and entries are overwritten. A slot
                // listed in both for the same module ends up false, and a slot claimed by two
                // modules keeps the later module. Example: fixed {1} and used {1, 2} give 1 →
                // (mod, false) and 2 → (mod, false).
                Array usedInSlots = plugData.UsedInSlots;
                if (usedInSlots != null)
                {
                    foreach (uint usedSlot in usedInSlots)
                    {
                        dic[usedSlot] = (mod, false);
                    }
                }
            }

            return dic;
        }

        /// <summary>
        /// Maps subslot numbers to a module's submodules, virtual ones first and physical ones
        /// second, with true for fixed and false for used placement. A virtual submodule's plug
        /// data comes from the module, falling back to the submodule's own PlugData. With neither,
        /// it is placed in subslot 1 as mandatory. A module without submodules gives an empty
        /// dictionary, not null.
        /// </summary>
        public static Dictionary<uint, (VirtualSubmodule gsdSubMod, bool isMandatory)> GetDefaultPluggedSubmodule(this Module mod)
        {
            if (mod == null)
                return null;

            Dictionary<uint, (VirtualSubmodule submodule, bool isFixed)> dic = new Dictionary<uint, (VirtualSubmodule submodule, bool isFixed)>();
            Array virtuals = mod?.VirtualSubmodules;
            if (virtuals != null)
            {
                foreach (VirtualSubmodule vs in virtuals)
                {
                    if (vs == null)
                        continue;

                    ModulePlugData plugData = mod.GetSubmodulePlugData(vs.GsdID);
                    if (plugData == null)
                        plugData = vs.PlugData;
                    if (plugData == null)
                    {
                        dic[1] = (vs, true); //Application Process
                        continue;
                    }

                    Array fixedInSlots = plugData.FixedInSlots;
                    if (fixedInSlots != null)
                    {
                        foreach (uint FixSlot in fixedInSlots)
                        {
                            dic[FixSlot] = (vs, true);
                        }
                    }
                    else if (virtuals.Length == 1)
                    {
                        // When no fixed subslots are given and the module declares a single
                        // virtual submodule, that submodule defaults to subslot 1, and its used
                        // subslots are still applied below.
                        dic[1] = (vs, true); //Application Process
                    }
                    // Used placements overwrite earlier entries, including a subslot 1 entry set
                    // just above, so a subslot listed as both fixed and used ends up false.
                    Array usedInSlots = plugData.UsedInSlots;
                    if (usedInSlots != null)
                    {
                        foreach (uint usedInSlot in usedInSlots)
                        {
                            dic[usedInSlot] = (vs, false);
                        }
                    }
                }
            }

            // Physical submodules are processed after all the virtual ones and overwrite any
            // subslot they share with them. They have no PlugData fallback: without module plug
            // data, the null-conditional reads leave them out.
            Array physicalApis = mod?.PhysicalSubmodules;
            if (physicalApis != null)
            {
                foreach (VirtualSubmodule api in physicalApis)
                {
                    if (api == null)
                        continue;
                    ModulePlugData plugData = mod.GetSubmodulePlugData(api.GsdID);
                    Array fixedInSlots = plugData?.FixedInSlots;
                    if (fixedInSlots != null)
                    {
                        foreach (uint FixSlot in fixedInSlots)
                        {
                            dic[FixSlot] = (api, true);
                        }
                    }
                    Array usedInSlots = plugData?.UsedInSlots;
                    if (usedInSlots != null)
                    {
                        foreach (uint usedInSlot in usedInSlots)
                        {
                            dic[usedInSlot] = (api, false);
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Maps the subslots that a module's virtual and physical submodules use by default
        /// (UsedInSlots only) to those submodules, ignoring fixed placements. Unlike
        /// GetDefaultPluggedSubmodule, a virtual submodule without module-level plug data is
        /// skipped, with no fallback to its own PlugData. Later entries, with physical ones last,
        /// overwrite earlier ones.
        /// </summary>
        public static Dictionary<uint, VirtualSubmodule> GetUesedSubmodule(this Module mod)
        {
            if (mod == null)
                return null;

            Dictionary<uint, VirtualSubmodule> dic = new Dictionary<uint, VirtualSubmodule>();
            Array virtuals = mod?.VirtualSubmodules;
            if (virtuals != null)
            {
                foreach (VirtualSubmodule vs in virtuals)
                {
                    if (vs == null)
                        continue;

                    ModulePlugData plugData = mod.GetSubmodulePlugData(vs.GsdID);
                    if (plugData == null)
                        continue;

                    Array usedInSlots = plugData.UsedInSlots;
                    if (usedInSlots != null)
                    {
                        foreach (uint usedInSlot in usedInSlots)
                        {
                            dic[usedInSlot] = vs;
                        }
                    }
                }
            }

            Array physicalApis = mod?.PhysicalSubmodules;
            if (physicalApis != null)
            {
                foreach (VirtualSubmodule api in physicalApis)
                {
                    if (api == null)
                        continue;
                    ModulePlugData plugData = mod.GetSubmodulePlugData(api.GsdID);
                    Array usedInSlots = plugData?.UsedInSlots;
                    if (usedInSlots != null)
                    {
                        foreach (uint usedInSlot in usedInSlots)
                        {
                            dic[usedInSlot] = api;
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Builds a SubModuleItem with base info and I/O sizes. Info.Name is read directly, so Info
        /// must be set. GsdIOData2IoData is an extension, so a null IOData, or one without data
        /// items, yields a null IoData.
        /// </summary>
        public static SubModuleItem GenerateSubModuleItem(this VirtualSubmodule virSubmod)
        {
            if (virSubmod == null)
                return null;
            var item = new SubModuleItem
            {
                SubModuleBaseInfo = new SubMoudleBaseInfo
                {
                    SubModuleID = virSubmod.GsdID,
                    SubMoudleName = virSubmod.Info.Name,
                    OrderNumber = virSubmod.Info?.OrderNumber,
                    FirmwareVersion = virSubmod.Info?.SoftwareRelease,
                    SubModuleIdentNumber = virSubmod.IdentNumber
                },
                IoData = virSubmod.IOData.GsdIOData2IoData()
            };
            return item;
        }

        /// <summary>
        /// Assembles a flat, slot-sorted view of a DAP: the DAP item itself plus sub items for its
        /// defined virtual submodules, its isochrone interfaces with the DAP's ports, the pluggable
        /// ports that have a fixed or used subslot, and its physical submodules. The DAP is not
        /// null-checked, and its PlugData is read directly. A single default virtual submodule
        /// without I/O is recorded through virSubmoduleRefId and subslot 1.
        /// </summary>
        public static FlatDapModuleContext GenerateFlatDapModuleContext(this DeviceAccessPoint dap, List<PortSubmodule> pluggablePorts, bool isSmartGSDTemp)
        {
            //module
            var flatDapModule = new FlatDapModuleContext();
            flatDapModule.Item = new PlugModuleDataItem();

            flatDapModule.Item.Type = PlugModuleType.DapModule;
            flatDapModule.Item.Info = dap.GenerateModuleDataBaseInfo();
            // Slot 0 is the fallback when the DAP plug data lists no fixed slot. Otherwise the
            // first fixed slot replaces it below.
            flatDapModule.Item.SlotNumber = 0;
            flatDapModule.Item.IsMandatory = true;
            flatDapModule.Item.Info.IdentNumber = dap.IdentNumber;
            var dapPlugdata = dap.PlugData;
            // ArrayToList accepts a null receiver, so a missing FixedInSlots gives null here
            // instead of throwing.
            var dapSlotList = dapPlugdata.FixedInSlots.ArrayToList<uint>();
            if (dapSlotList != null && dapSlotList.Count() > 0)
            {
                flatDapModule.Item.SlotNumber = dapSlotList[0];
            }

            //virtualSubmodule
            flatDapModule.SubItems = new List<PlugModuleDataItem>();
            // Null means no virtual sub items are added: either the DAP has no virtual submodules,
            // or a single submodule without I/O was filtered out.
            var virtualSubmoduleList = dap.GetDapDefinedVirtaulSubmodule(isSmartGSDTemp);
            if (virtualSubmoduleList != null)
            {
                foreach (var virtualSubmodule in virtualSubmoduleList)
                {
                    var vSubmodule = new PlugModuleDataItem();
                    vSubmodule.IoData = virtualSubmodule.IOData.GsdIOData2IoData();
                    vSubmodule.Type = PlugModuleType.VirtualSubmodule;
                    vSubmodule.Info = virtualSubmodule.GenerateModuleDataBaseInfo();
                    // Each virtual submodule takes the first fixed subslot from its own PlugData.
                    // Without one, SlotNumber keeps the value the new PlugModuleDataItem starts
                    // with.
                    var virtualSlotList = virtualSubmodule.PlugData.FixedInSlots.ArrayToList<uint>();
                    if (virtualSlotList != null && virtualSlotList.Count() > 0)
                    {
                        vSubmodule.SlotNumber = virtualSlotList[0];
                    }
                    vSubmodule.IsMandatory = true;
                    flatDapModule.SubItems.Add(vSubmodule);
                }
            }

            List<VirtualSubmodule> virDefaultModules = dap.GetDapDefaultVirtualSubmodules();
            // GetDapDefaultVirtualSubmodules can return null when the DAP has no virtual
            // submodules, so that case is skipped.
            if (virDefaultModules != null && virDefaultModules.Count() == 1)
            {
                // Only a default submodule with zero input and zero output length is referenced
                // here. Its subslot is set to 1 instead of being read from plug data.
                VirtualSubmodule virSubmod = virDefaultModules[0];
                if (virSubmod.IOData.InputLength == 0 && virSubmod.IOData.OutputLength == 0)
                {
                    flatDapModule.virSubmoduleRefId = virDefaultModules[0].GsdID;
                    flatDapModule.virSubSlotNumber = 1;
                }
            }


            // Lookup from subslot number to the declared Subslot, used below to fill SlotName on
            // interface, port and physical items. If a number is declared twice, the last
            // declaration wins.
            Dictionary<uint, Subslot> subslotNumDic = new Dictionary<uint, Subslot>();
            Array dapSubslots = dap.Subslots;
            if (dapSubslots != null)
            {
                foreach (Subslot subslot in dapSubslots)
                {
                    if (subslot == null)
                        continue;
                    subslotNumDic[subslot.SubslotNumber] = subslot;
                }
            }

            //System
            Array systemDefinedSubmodules = dap.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.isochrone);
            // Each isochrone interface gets one mandatory item at its own subslot. All of the
            // DAP's system-defined ports are added again for every interface, so a DAP with two
            // interfaces and two ports yields four port items.
            if (systemDefinedSubmodules != null)
            {
                foreach (PnConfigLib.Gsd.Interpreter.Common.InterfaceSubmodule isoSub in systemDefinedSubmodules)
                {
                    if (isoSub == null)
                        continue;
                    var sysInterMod = new PlugModuleDataItem();
                    sysInterMod.Type = PlugModuleType.InterfaceSubmodule;
                    sysInterMod.Info = isoSub.GenerateModuleDataBaseInfo();
                    sysInterMod.Info.Name = isoSub.Name;
                    sysInterMod.IsMandatory = true;
                    sysInterMod.SlotNumber = isoSub.SubslotNumber;
                    // SlotName is filled only when a Subslot is declared for that number.
                    // Otherwise it stays unset.
                    if (subslotNumDic.ContainsKey(isoSub.SubslotNumber))
                    {
                        sysInterMod.SlotName = subslotNumDic[isoSub.SubslotNumber]?.Name;
                    }
                    flatDapModule.SubItems.Add(sysInterMod);

                    if (dap.HasSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.port))
                    {
                        Array portSubArray = dap.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.port);
                        foreach (PnConfigLib.Gsd.Interpreter.Common.PortSubmodule portSub in portSubArray)
                        {
                            if (portSub == null)
                                continue;

                            var sysPortMod = new PlugModuleDataItem();
                            sysPortMod.Type = PlugModuleType.PortSubmodule;
                            sysPortMod.Info = portSub.GenerateModuleDataBaseInfo();
                            sysPortMod.Info.Name = portSub.Name;
                            sysPortMod.IsMandatory = true;
                            sysPortMod.SlotNumber = portSub.SubslotNumber;
                            if (subslotNumDic.ContainsKey(portSub.SubslotNumber))
                            {
                                sysPortMod.SlotName = subslotNumDic[portSub.SubslotNumber]?.Name;
                            }
                            flatDapModule.SubItems.Add(sysPortMod);
                        }
                    }
                }
            }

            //plugable port

            if (pluggablePorts != null)
            {
                // A pluggable port is considered only if the DAP allows it in at least one
                // subslot. It is then placed at its first fixed subslot as mandatory, or else at
                // its first used subslot as optional, and it is skipped when it has neither.
                foreach (PortSubmodule port in pluggablePorts)
                {
                    if (port == null)
                        continue;


                    ModulePlugData plugData = dap.GetSubmodulePlugData(port.GsdID);
                    var alowedInList = plugData?.AllowedInSlots?.ArrayToList<uint>();
                    if (alowedInList == null || alowedInList.Count() == 0)
                        continue;

                    uint port_Slot = 0x8001;
                    // plugData is known to be non-null here, because a null plugData makes the
                    // allowed-slot list null and the loop continues above.
                    var fixedInlist = plugData.FixedInSlots.ArrayToList<uint>();
                    var usedInlist = plugData.UsedInSlots.ArrayToList<uint>();

                    bool hasMandatorySlot = false;
                    if ((fixedInlist != null && fixedInlist.Count() > 0) ||
                    (usedInlist != null && usedInlist.Count() > 0))
                    {
                        // Fixed placement takes priority. With fixed {0x8002} and used {0x8003},
                        // the port goes to 0x8002 and is mandatory.
                        if (fixedInlist != null && fixedInlist.Count() > 0)
                        {
                            port_Slot = fixedInlist[0];
                            hasMandatorySlot = true;
                        }
                        else
                        {
                            port_Slot = usedInlist[0];
                        }

                        var port_attri = new PlugModuleDataItem();
                        port_attri.Type = PlugModuleType.PortSubmodule;
                        port_attri.Info = port.GenerateModuleDataBaseInfo();
                        port_attri.Info.Name = port.Name;
                        port_attri.IsMandatory = hasMandatorySlot;
                        port_attri.SlotNumber = port_Slot;
                        if (subslotNumDic.ContainsKey(port_attri.SlotNumber))
                        {
                            port_attri.SlotName = subslotNumDic[port_attri.SlotNumber]?.Name;
                        }

                        flatDapModule.SubItems.Add(port_attri);

                        PortSubmoduleConverter parameterlizableApSubmodule = new PortSubmoduleConverter(port);
                    }


                }
            }


            //process Subitems
            AddDapPhysicalSubmodulesToDapModule(dap, flatDapModule, subslotNumDic);


            // Orders all sub items by ascending slot number. List.Sort is not stable, so items
            // that share a slot number, such as a subslot claimed by both a pluggable port and a
            // physical submodule, can end up in either relative order.
            flatDapModule.SubItems.Sort((x, y) =>
            {
                if (x.SlotNumber < y.SlotNumber)
                    return -1;

                else if (x.SlotNumber > y.SlotNumber)
                    return 1;
                else
                {
                    return 0;
                }
            });


            return flatDapModule;
        }

        /// <summary>
        /// For each DAP physical submodule that has DAP-level plug data, adds one PhysicalSubmodule
        /// item per fixed subslot (mandatory) and one per used subslot (optional). Submodules
        /// without such plug data are skipped. All items for one submodule share a single
        /// ModuleDataBaseInfo instance, so changing Info on one changes it on all. The final order
        /// comes from the sort that follows in GenerateFlatDapModuleContext.
        /// </summary>
        private static void AddDapPhysicalSubmodulesToDapModule(this DeviceAccessPoint dap, FlatDapModuleContext dapModule, Dictionary<uint, Subslot> subslotNumDic)
        {
            // ArrayToList returns null for a null array, so a DAP with no physical submodules adds
            // nothing.
            List<VirtualSubmodule> physicalSubmudoleslist = dap.PhysicalSubmodules.ArrayToList<VirtualSubmodule>();
            if (physicalSubmudoleslist == null)
                return;
            foreach (var mod in physicalSubmudoleslist)
            {
                if (mod == null)
                    continue;
                ModulePlugData plugdata = dap.GetSubmodulePlugData(mod.GsdID);
                if (plugdata == null)
                    continue;
                ModuleDataBaseInfo itemInfo = mod.GenerateModuleDataBaseInfo();
                List<uint> fixSlot = plugdata.FixedInSlots.ArrayToList<uint>();
                if (fixSlot != null)
                {

                    foreach (var slot in fixSlot)
                    {
                        PlugModuleDataItem subItem = new PlugModuleDataItem();
                        subItem.Type = PlugModuleType.PhysicalSubmodule;
                        subItem.Info = itemInfo;
                        subItem.IsMandatory = true;
                        subItem.SlotNumber = slot;
                        if (subslotNumDic.ContainsKey(slot))
                        {
                            subItem.SlotName = subslotNumDic[slot]?.Name;
                        }
                        dapModule.SubItems.Add(subItem);
                    }

                }

                // A subslot listed as both fixed and used produces two items, one mandatory and
                // one optional, because nothing here removes duplicates.
                List<uint> usedSlot = plugdata.UsedInSlots.ArrayToList<uint>();
                if (usedSlot != null)
                {
                    foreach (var slot in usedSlot)
                    {
                        PlugModuleDataItem subItem = new PlugModuleDataItem();
                        subItem.Type = PlugModuleType.PhysicalSubmodule;
                        subItem.Info = itemInfo;
                        subItem.IsMandatory = false;
                        subItem.SlotNumber = slot;
                        if (subslotNumDic.ContainsKey(slot))
                        {
                            subItem.SlotName = subslotNumDic[slot]?.Name;
                        }
                        dapModule.SubItems.Add(subItem);
                    }

                }

            }
        }

        /// <summary>
        /// Classifies a virtual submodule. Without isochrone support it is RT only. With support it
        /// is RT and IRT, or IRT only when isochrone mode is required. A null submodule gives
        /// noattr.
        /// </summary>
        public static supportRTType GetSupportRTType(this VirtualSubmodule virtualSubmodule)
        {
            if (virtualSubmodule == null)
            {
                return supportRTType.noattr;
            }
            supportRTType type = supportRTType.onlySupportRT;
            if (virtualSubmodule.IsIsochroneModeSupported)
            {
                type = supportRTType.supportRTAndIRT;
                // IsochroneMode is read whenever IsIsochroneModeSupported is true, so it must be
                // present in that case.
                if (virtualSubmodule.IsochroneMode.IsIsochroneModeRequired)
                {
                    type = supportRTType.onlySupportIRT;
                }
            }
            return type;
        }
        /// <summary>
        /// Classifies a DAP. A null DAP gives noattr; otherwise the result is RT only, unless all
        /// three of these hold, in which case it is RT and IRT:
        /// DeviceIrtTypeFilter.DeviceCanSupportIrt accepts the DAP, the DAP has isochrone
        /// interfaces, and one of them lists RT_CLASS_3. This overload never returns
        /// onlySupportIRT.
        /// </summary>
        public static supportRTType GetSupportRTType(this DeviceAccessPoint dap)
        {
            supportRTType type = supportRTType.noattr;
            if (dap == null)
            {
                return type;
            }
            type = supportRTType.onlySupportRT;
            if ((DeviceIrtTypeFilter.DeviceCanSupportIrt(dap) && dap.HasSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.isochrone)))
            {
                List<InterfaceSubmodule> interfaceSubmoduleList =  dap.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.isochrone).ArrayToList<InterfaceSubmodule>();
                if(interfaceSubmoduleList == null)
                {
                    // An empty list replaces a null conversion result, so the loop below simply
                    // does nothing.
                    interfaceSubmoduleList = new List<InterfaceSubmodule>();
                }
                foreach (var item in interfaceSubmoduleList)
                {
                    if (item != null && item.SupportedRTClasses != null)
                    {
                        foreach (var rtClassstr in item.SupportedRTClasses)
                        {
                            // Classes are compared by their ToString text. The break leaves only
                            // the inner loop, and later interfaces can only set the same value
                            // again.
                            if(rtClassstr.ToString() == "RT_CLASS_3")
                            {
                                type = supportRTType.supportRTAndIRT;
                                break;
                            }
                                
                        }
                    }
                }
            }
            return type;
        }
    }
}
