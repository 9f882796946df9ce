using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.Gsd.Interpreter
{
    /// <summary>
    /// Reads a GSDML device description (LINQ to XML) into its device access points, modules,
    /// submodules, ports, parameter records and diagnoses, with the texts of one language.
    /// </summary>
    public class Interpreter
    {
        /// <summary>
        /// The language of the PrimaryLanguage texts.
        /// </summary>
        private const string s_PrimaryLanguage = "en";

        private XDocument m_Document;
        private GsdDescription m_Description;
        private DeviceAccessPoint[] m_AccessPoints = new DeviceAccessPoint[0];
        private VirtualSubmodule[] m_VirtualSubmodules = new VirtualSubmodule[0];
        private PortSubmodule[] m_PluggablePorts = new PortSubmodule[0];
        private SystemDefinedSubmoduleObject[] m_SystemDefinedSubmodules = new SystemDefinedSubmoduleObject[0];
        private ChannelDiagnostic[] m_ChannelDiagnostics = new ChannelDiagnostic[0];
        private ChannelDiagnostic[] m_SystemDefinedChannelDiagnostics = new ChannelDiagnostic[0];
        private ProfileChannelDiagnostic[] m_ProfileChannelDiagnostics = new ProfileChannelDiagnostic[0];
        private UnitDiagnosticType[] m_UnitDiagnosticTypes = new UnitDiagnosticType[0];

        /// <summary>
        /// The language whose texts are read: the one asked for when the description has it,
        /// else that of the primary texts; empty before a description is assigned.
        /// </summary>
        public string ActualLanguage { get; private set; } = string.Empty;

        /// <summary>
        /// Reads the description at the path. False when it is not a GSDML device description
        /// (no ISO15745Profile root in the GSDML namespace, or no device access point); a file
        /// that is not XML throws. The last argument has no meaning for this reader.
        /// </summary>
        public bool AssignGsd(string path, ModelOptions options, string language, bool reserved)
        {
            XDocument document;
            using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                document = XDocument.Load(reader);
            }

            if (document.Root == null || document.Root.Name != GsdDescription.Ns + "ISO15745Profile"
                || !document.Root.Descendants(GsdDescription.Ns + "DeviceAccessPointItem").Any())
            {
                return false;
            }

            m_Document = document;
            return ChangeLanguage(language);
        }

        /// <summary>
        /// Reads the assigned description again with the texts of the language (an ISO code such
        /// as "en" or "de"). False when no description is assigned.
        /// </summary>
        public bool ChangeLanguage(string language)
        {
            if (m_Document == null)
            {
                return false;
            }

            XNamespace ns = GsdDescription.Ns;
            var description = new GsdDescription(m_Document, language);
            foreach (XElement item in description.List("SubmoduleList", "SubmoduleItem"))
            {
                description.Submodules[(string)item.Attribute("ID")] = new VirtualSubmodule(item, description);
            }

            foreach (XElement item in description.List("SubmoduleList", "PortSubmoduleItem"))
            {
                description.Submodules[(string)item.Attribute("ID")] = new PortSubmodule(item, description);
            }

            foreach (XElement item in description.List("ModuleList", "ModuleItem"))
            {
                description.Modules[(string)item.Attribute("ID")] = new Module(item, description);
            }

            m_Description = description;
            m_AccessPoints = description.List("DeviceAccessPointList", "DeviceAccessPointItem").Select(item => new DeviceAccessPoint(item, description)).ToArray();
            IEnumerable<Module> modules = m_AccessPoints.Concat(description.Modules.Values);
            m_VirtualSubmodules = modules.SelectMany(module => module.VirtualSubmodules.Cast<VirtualSubmodule>())
                .Concat(description.Submodules.Values.OfType<VirtualSubmodule>()).ToArray();
            m_PluggablePorts = description.Submodules.Values.OfType<PortSubmodule>().ToArray();
            m_SystemDefinedSubmodules = modules.SelectMany(module => module.InterfaceSubmodules.Cast<SystemDefinedSubmoduleObject>().Concat(module.PortSubmodules)).ToArray();
            m_ChannelDiagnostics = description.List("ChannelDiagList", "ChannelDiagItem").Select(item => new ChannelDiagnostic(item, description)).ToArray();
            m_SystemDefinedChannelDiagnostics = description.List("ChannelDiagList", "SystemDefinedChannelDiagItem").Select(item => new ChannelDiagnostic(item, description)).ToArray();
            m_ProfileChannelDiagnostics = description.List("ChannelDiagList", "ProfileChannelDiagItem").Select(item => new ProfileChannelDiagnostic(item, description)).ToArray();
            m_UnitDiagnosticTypes = description.List("UnitDiagTypeList", "UnitDiagTypeItem").Select(item => new UnitDiagnosticType(item, description)).ToArray();
            bool hasLanguage = m_Document.Root.Descendants(ns + "Language").Any(
                element => string.Equals((string)element.Attribute(XNamespace.Xml + "lang"), language, StringComparison.OrdinalIgnoreCase));
            ActualLanguage = hasLanguage ? language : s_PrimaryLanguage;
            return true;
        }

        /// <summary>
        /// The text of a TextId in the language read, or null.
        /// </summary>
        public string GetText(string textId)
        {
            return m_Description?.Text(textId);
        }

        public DeviceInfo GetDeviceInfo()
        {
            return m_Description?.Device;
        }

        /// <summary>
        /// The <see cref="DeviceAccessPoint"/>s of the description.
        /// </summary>
        public Array GetDeviceAccessPoints()
        {
            return m_AccessPoints;
        }

        public DeviceAccessPoint GetDeviceAccessPoint(string gsdId)
        {
            return m_AccessPoints.FirstOrDefault(dap => dap.GsdID == gsdId);
        }

        /// <summary>
        /// The <see cref="Module"/>s of the ModuleList.
        /// </summary>
        public Array GetAllModules()
        {
            return m_Description?.Modules.Values.ToArray() ?? new Module[0];
        }

        public Module GetModule(string gsdId)
        {
            return gsdId != null && m_Description != null && m_Description.Modules.TryGetValue(gsdId, out Module module) ? module : null;
        }

        /// <summary>
        /// Every <see cref="VirtualSubmodule"/>: those of the access points and modules, and the
        /// pluggable submodules of the SubmoduleList.
        /// </summary>
        public Array GetAllVirtualSubmodules()
        {
            return m_VirtualSubmodules;
        }

        public VirtualSubmodule GetVirtualSubmodule(string gsdId)
        {
            return m_VirtualSubmodules.FirstOrDefault(submodule => submodule.GsdID == gsdId);
        }

        /// <summary>
        /// The <see cref="PortSubmodule"/>s of the SubmoduleList.
        /// </summary>
        public Array GetAllPluggablePorts()
        {
            return m_PluggablePorts;
        }

        public PortSubmodule GetPluggablePort(string gsdId)
        {
            return m_PluggablePorts.FirstOrDefault(port => port.GsdID == gsdId);
        }

        /// <summary>
        /// The order and release data of any submodule (virtual, pluggable, port or interface)
        /// by ID, or null.
        /// </summary>
        public SubmoduleStructureElement GetSubmoduleStructureElement(string gsdId)
        {
            ModuleObject submodule = m_VirtualSubmodules.Cast<ModuleObject>().Concat(m_PluggablePorts).Concat(m_SystemDefinedSubmodules)
                .FirstOrDefault(item => item.GsdID == gsdId);
            return submodule == null ? null : new SubmoduleStructureElement(submodule);
        }

        /// <summary>
        /// The manufacturer's <see cref="ChannelDiagnostic"/>s (ChannelDiagItem); null when none.
        /// </summary>
        public Array GetChannelDiagnostics()
        {
            return ChannelDiagnostic.OrNull(m_ChannelDiagnostics);
        }

        public ChannelDiagnostic GetChannelDiagnostic(uint errorType)
        {
            return m_ChannelDiagnostics.FirstOrDefault(diagnostic => diagnostic.ErrorType == errorType);
        }

        /// <summary>
        /// The texts a description gives for error types of the standard
        /// (SystemDefinedChannelDiagItem); null when none.
        /// </summary>
        public Array GetSystemDefinedChannelDiagnostics()
        {
            return ChannelDiagnostic.OrNull(m_SystemDefinedChannelDiagnostics);
        }

        public ChannelDiagnostic GetSystemDefinedChannelDiagnostic(uint errorType)
        {
            return m_SystemDefinedChannelDiagnostics.FirstOrDefault(diagnostic => diagnostic.ErrorType == errorType);
        }

        /// <summary>
        /// The <see cref="ProfileChannelDiagnostic"/>s (ProfileChannelDiagItem); null when none.
        /// </summary>
        public Array GetProfileChannelDiagnostics()
        {
            return ChannelDiagnostic.OrNull(m_ProfileChannelDiagnostics);
        }

        public UnitDiagnosticType GetUnitDiagnosticType(uint userStructureIdentifier)
        {
            return m_UnitDiagnosticTypes.FirstOrDefault(unit => unit.UserStructureIdentifier == userStructureIdentifier);
        }
    }
}
