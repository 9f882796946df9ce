/*
 * Turns a GSD interpreter PortSubmodule into a PortCatalog. Convert makes a new catalog on each
 * call, stores the GsdID, lets AddAttributes fill it in a fixed order, copies the parameter record
 * data and finally lists business-logic types in InitDecorators. Every private helper writes into
 * m_Port, so they only work once Convert has set it. Two port facts steer several places at once:
 * a nonzero MaxPortRxDelay (IsIrt) brings the IRT delay and preamble attributes and the IRT
 * decorator, and MRP support brings both the MRP attributes and the MRP decorator.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using PnConfigLib;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using GSDI = PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL.PortBL;
using PnConfigLib.GSDImport;

namespace PnConfigLib.GSDImport.ComponentConverters
{
    internal sealed class PortSubmoduleConverter
    {
        /// <summary>
        /// Catalog being built; replaced on each Convert call and written by all the Add* helpers,
        /// which would throw on a null field if run before Convert assigns it.
        /// </summary>
        private PortCatalog m_Port;
        private PortSubmodule m_PortSubmoduleItem;

        /// <summary>
        /// Constant representing the value for "Automatic" in the ParaDefs
        /// </summary>
        private const uint s_AutomaticMautypeValue = 8u;

        /// <summary>
        /// Constant representing the format specifier of the "0000000400000003" tuple
        /// </summary>
        private const string s_FoTemplateString = "0000000{0}0000000{1}";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portSubmoduleItem">
        /// </param>
        public PortSubmoduleConverter(PortSubmodule portSubmoduleItem)
        {
            this.m_PortSubmoduleItem = portSubmoduleItem;
        }

        /// <summary>
        /// A port counts as IRT exactly when the GSD gives a nonzero maximum receive delay;
        /// AddPnBasicPortAttributes and InitDecorators both read this, so the IRT attributes and
        /// the IRT decorator always come together.
        /// </summary>
        private bool IsIrt
        {
            get
            {
                return (this.m_PortSubmoduleItem.MaxPortRxDelay != 0);
            }
        }

        public PortCatalog Convert(string fileName)
        {
            this.m_Port = new PortCatalog();

            // store gsd id in return object
            this.m_Port.GsdId = this.m_PortSubmoduleItem.GsdID;

            this.AddAttributes(fileName);

            if (this.m_PortSubmoduleItem != null)
            {
                this.m_Port.ParameterRecordDataList = this.m_PortSubmoduleItem.ParameterRecordData;
            }

            this.InitDecorators();

            return this.m_Port;
        }

        #region BusinessLogic

        #region AddAttributes
        /// <summary>
        /// Most helpers write only when the GSD data calls for it, so the attribute set varies per
        /// port; only PnSubmoduleIdentNumber, Name, PnEthernetMediumDuplex and GSDFileName are
        /// written in every case.
        /// </summary>
        private void AddAttributes(string fileName)
        {
            this.AddPnBasicPortAttributes();

            this.AddNameAttribute();
            this.AddTypeNameAttribute();
            this.AddInvariantTypeNameAttribute();
            this.AddIoTypeAttribute();
            this.AddPnFiberOpticAttribute();
            this.AddPnLinkStateDiagnosisCapabilityAttribute();
            this.AddPnPowerBudgetControlSupportedAttribute();
            this.AddPnEthernetMediumDuplexAttribute();
            this.AddCatalogInfoVariables();
            this.AddPnSubslotNumberAttribute();

            this.ConvertMrp();
            this.RedefineGeneralMenu(fileName);
        }

        /// <summary>
        /// Both MRP attributes are written only for MRP-capable ports; otherwise neither appears,
        /// whatever the GSD says about default ring ports.
        /// </summary>
        private void ConvertMrp()
        {
            // check: "PnMrpIsDefaultRingPort" depends on "PnMrpSupportsRingConfig"
            if (this.m_PortSubmoduleItem.IsMrpSupported)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnMrpIsDefaultRingPort", this.m_PortSubmoduleItem.IsDefaultRingport);
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnMrpSupportsRingConfig", this.m_PortSubmoduleItem.SupportsRingportConfig);
            }
        }

        /// <summary>
        /// A subslot number of 0 counts as not given and leaves the attribute out; any other value
        /// is stored as int.
        /// </summary>
        private void AddPnSubslotNumberAttribute()
        {
            if (this.m_PortSubmoduleItem.SubslotNumber != 0)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<int>("PnSubslotNumber", (int)(this.m_PortSubmoduleItem.SubslotNumber));
            }
        }

        private void AddCatalogInfoVariables()
        {
            if (this.m_PortSubmoduleItem.Info != null)
            {
                string description = Converter.GetTextFromTextId(this.m_PortSubmoduleItem.Info.InfoTextID);
                this.m_Port.AttributeAccess.AddAnyAttribute<string>("Description", description);
                this.m_Port.AttributeAccess.AddAnyAttribute<string>("OrderNumber", this.m_PortSubmoduleItem.Info.OrderNumber);
                this.m_Port.AttributeAccess.AddAnyAttribute<string>("FwVersion", this.m_PortSubmoduleItem.Info.SoftwareRelease);
                this.m_Port.AttributeAccess.AddAnyAttribute<string>("HwVersion", this.m_PortSubmoduleItem.Info.HardwareRelease);
            }
        }

        /// <summary>
        /// MAU types come from the first source that applies: MAUTypeList items if that list exists
        /// (even if empty), else the MAUTypes array if it has entries, else the single MAUType if
        /// nonzero. Then 16 is added for ports without fiber-optic types and 8 (Automatic) is
        /// always ensured, each without duplicates. Example: MAUTypes {16} and no fiber types gives
        /// {16, 8}; no MAU data and no fiber types also gives {16, 8}.
        /// </summary>
        private void AddPnEthernetMediumDuplexAttribute()
        {
            Enumerated enumerated = new Enumerated(); // returnValue
            if (this.m_PortSubmoduleItem.MAUTypeList != null)
            {
                foreach (MauTypeItem mauItem in this.m_PortSubmoduleItem.MAUTypeList.MAUTypeItems)
                {
                    enumerated.List.Add(mauItem.Value);
                }
            }
            else if (m_PortSubmoduleItem.MAUTypes != null && m_PortSubmoduleItem.MAUTypes.Length > 0)
            {
                foreach (uint mauTypeItem in this.m_PortSubmoduleItem.MAUTypes)
                {
                    enumerated.List.Add(mauTypeItem);
                }
            }
            else
            {
                if (this.m_PortSubmoduleItem.MAUType != 0)
                {
                    GSDI.MauTypes mauType = this.m_PortSubmoduleItem.MAUType;
                    enumerated.List.Add((uint)mauType);
                }
            }

            // Default - if no catalog entry exists
            if (this.m_PortSubmoduleItem.FiberOpticTypes == null || this.m_PortSubmoduleItem.FiberOpticTypes.Length == 0)
            {
                if (enumerated.List.Contains(16u) == false)
                {
                    enumerated.List.Add(16u);
                }
            }

            if (!enumerated.List.Contains(s_AutomaticMautypeValue))
            {
                enumerated.List.Add(s_AutomaticMautypeValue); // PnEthernetMediumDuplex supports "Automatic" as a value
            }
            enumerated.DefaultValue = s_AutomaticMautypeValue;

            this.m_Port.AttributeAccess.AddAnyAttribute<Enumerated>("PnEthernetMediumDuplex", enumerated);
        }

        /// <summary>
        /// Written only when true, so the stored value is always true.
        /// </summary>
        private void AddPnPowerBudgetControlSupportedAttribute()
        {
            if (this.m_PortSubmoduleItem.IsPowerBudgetControlSupported)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnPowerBudgetControlSupported", this.m_PortSubmoduleItem.IsPowerBudgetControlSupported);
            }
        }

        /// <summary>
        /// Zero leaves the attribute out. Up, Down and UpAndDown map to 1, 2 and 3; any other
        /// nonzero value matches no case and is stored as 0.
        /// </summary>
        private void AddPnLinkStateDiagnosisCapabilityAttribute()
        {
            if (this.m_PortSubmoduleItem.LinkStateDiagnosisCapability != 0)
            {
                uint pnLinkStateDiagnosisCapability = 0;
                switch (this.m_PortSubmoduleItem.LinkStateDiagnosisCapability)
                {
                    case GSDI.LinkStateDiagnosisCapabilities.Up:
                        pnLinkStateDiagnosisCapability = 1;
                        break;
                    case GSDI.LinkStateDiagnosisCapabilities.Down:
                        pnLinkStateDiagnosisCapability = 2;
                        break;
                    case GSDI.LinkStateDiagnosisCapabilities.UpAndDown:
                        pnLinkStateDiagnosisCapability = 3;
                        break;
                }
                this.m_Port.AttributeAccess.AddAnyAttribute<uint>("PnLinkStateDiagnosisCapability", pnLinkStateDiagnosisCapability);
            }
        }

        /// <summary>
        /// AddIoTypeAttribute
        /// </summary>
        private void AddIoTypeAttribute()
        {
            // IoType 64, which SubmoduleConverter uses for no I/O, is set only when
            // parameterization is allowed; otherwise IoType is left out.
            if (!this.m_PortSubmoduleItem.IsParameterizationDisallowed)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<int>("IoType", 64);
            }
        }

        /// <summary>
        /// Uses Info.NameTextID, the same text as TypeName, and is skipped when Info is null.
        /// </summary>
        private void AddInvariantTypeNameAttribute()
        {
            if (this.m_PortSubmoduleItem.Info != null)
            {
                string invariantTypeName = Converter.GetTextFromTextId(this.m_PortSubmoduleItem.Info.NameTextID);
                this.m_Port.AttributeAccess.AddAnyAttribute<string>("InvariantTypeName", invariantTypeName);
            }
        }

        /// <summary>
        /// Unlike TypeName, Name comes from the submodule's own NameTextID and is written even
        /// without an Info block.
        /// </summary>
        private void AddNameAttribute()
        {
            string name = Converter.GetTextFromTextId(this.m_PortSubmoduleItem.NameTextID);
            this.m_Port.AttributeAccess.AddAnyAttribute<string>("Name", name);
        }

        /// <summary>
        /// RedefineGeneralMenu
        /// </summary>
        /// <param name="fileName"></param>
        private void RedefineGeneralMenu(string fileName)
        {
            this.AddCatalogInformationMenu(fileName);
        }

        /// <summary>
        /// AddCatalogInformationMenu
        /// </summary>
        /// <param name="fileName"></param>
        private void AddCatalogInformationMenu(string fileName)
        {
            this.m_Port.AttributeAccess.AddAnyAttribute<string>("GSDFileName", fileName);
        }

        /// <summary>
        /// Each GSD fiber-optic type is combined with suffixes 1 to 3 through s_FoTemplateString
        /// and kept only if the result is one of these listed combinations.
        /// </summary>
        private void AddPnFiberOpticAttribute()
        {
            IList<string> possibilities = new List<string>()
            {
                "0000000100000001",
                "0000000100000002",
                "0000000100000003",
                "0000000200000001",
                "0000000200000002",
                "0000000200000003",
                "0000000300000001",
                "0000000300000002",
                "0000000400000001",
                "0000000400000002",
                "0000000500000001",
                "0000000500000002"
            };

            // The same empty-or-null test makes AddPnEthernetMediumDuplexAttribute add MAU type
            // 16.
            if (this.m_PortSubmoduleItem.FiberOpticTypes != null && this.m_PortSubmoduleItem.FiberOpticTypes.Length > 0)
            {
                Enumerated enumerated = new Enumerated();

                foreach (uint fibOpItem in this.m_PortSubmoduleItem.FiberOpticTypes)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        // Example: type 4 gives "0000000400000001", "...02" and "...03"; the first
                        // two match, the third is not listed. A type of 0, 6 to 9, or 10 and above
                        // (a longer string) matches nothing.
                        string fo = string.Format(CultureInfo.InvariantCulture, s_FoTemplateString, fibOpItem, i);

                        if (possibilities.Contains(fo))
                        {
                            // The 16 digits are read as hex, so "0000000400000001" becomes
                            // 0x0000000400000001 = 17179869185, with the type in the upper 32 bits
                            // and the suffix in the lower.
                            enumerated.List.Add(long.Parse(fo, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                        }
                    }
                }

                // Requires at least one match; if no listed type yields an allowed combination the
                // attribute is left out.
                if (enumerated.List.Count > 0)
                {
                    // The default is the first match: the lowest matching suffix of the first
                    // listed type that matched.
                    enumerated.DefaultValue = enumerated.List[0];
                    this.m_Port.AttributeAccess.AddAnyAttribute<Enumerated>("PnFiberOptic", enumerated);
                }
            }
        }

        /// <summary>
        /// PnIrtGenerateAdjustPreambleLengthV14
        /// </summary>
        private void AddPnIrtGenerateAdjustPreambleLengthV14Attribute()
        {
            // True whenever the GSD states the short-preamble capability at all, supported or not,
            // and always written, unlike the next attribute; both are reached only through
            // ConvertPreambleShortening for IRT ports.
            bool generateAdjustPreambleLengthV14 = (this.m_PortSubmoduleItem.IsShortPreamble100MBitSupportedExt != GSDI.ShortPreamble100MBitSupported.Unspecified);
            this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnIrtGenerateAdjustPreambleLengthV14", generateAdjustPreambleLengthV14);
        }

        private void AddPnIrtShortPreamble100MBitSupportedAttribute()
        {
            // Left out when Unspecified; otherwise true only for Supported.
            if (this.m_PortSubmoduleItem.IsShortPreamble100MBitSupportedExt != GSDI.ShortPreamble100MBitSupported.Unspecified)
            {
                bool shortPreamble100MBitSupported = (this.m_PortSubmoduleItem.IsShortPreamble100MBitSupportedExt == GSDI.ShortPreamble100MBitSupported.Supported);
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnIrtShortPreamble100MBitSupported", shortPreamble100MBitSupported);
            }
        }

        private void AddPnBasicPortAttributes()
        {
            // The ident number is always written; the flags below are only written when true.
            this.m_Port.AttributeAccess.AddAnyAttribute<uint>("PnSubmoduleIdentNumber", this.m_PortSubmoduleItem.IdentNumber);

            if (this.m_PortSubmoduleItem.IsPortDeactivationSupported)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnPortDeactivationSupported", this.m_PortSubmoduleItem.IsPortDeactivationSupported);
            }

            if (this.m_PortSubmoduleItem.IsParameterizationDisallowed)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnParameterizationDisallowed", this.m_PortSubmoduleItem.IsParameterizationDisallowed);
            }

            if (this.m_PortSubmoduleItem.IsCheckMauTypeSupported)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnCheckMAUTypeSupported", this.m_PortSubmoduleItem.IsCheckMauTypeSupported);
            }
            else
            {
                // Without MAU-type checking, a false PnCheckMAUTypeRecordSupported is written if
                // the GSD states the attribute explicitly or the port cannot be deactivated; with
                // the attribute absent and deactivation supported, nothing is written.
                if (this.m_PortSubmoduleItem.IsCheckMauTypeSupportedAttributePresent || !this.m_PortSubmoduleItem.IsPortDeactivationSupported)
                {
                    this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnCheckMAUTypeRecordSupported", false);
                }
            }

            // Presence, not value, decides: when stated, the GSD value (true or false) is stored;
            // when not, RemoveAttribute makes sure the catalog carries no such attribute.
            if (this.m_PortSubmoduleItem.IsCheckMauTypeDifferenceSupportedAttributePresent)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<bool>("PnCheckMAUTypeDifferenceSupported", this.m_PortSubmoduleItem.IsCheckMauTypeDifferenceSupported);
            }
            else
            {
                this.m_Port.AttributeAccess.RemoveAttribute("PnCheckMAUTypeDifferenceSupported"); // PROFINET-CHG 2371
            }

            // IRT ports get both GSD delay maxima unchanged plus the preamble attributes.
            if (this.IsIrt)
            {
                this.m_Port.AttributeAccess.AddAnyAttribute<uint>("PnIrtPortRxDelay", this.m_PortSubmoduleItem.MaxPortRxDelay);
                this.m_Port.AttributeAccess.AddAnyAttribute<uint>("PnIrtPortTxDelay", this.m_PortSubmoduleItem.MaxPortTxDelay);
                this.ConvertPreambleShortening();
            }
        }

        private void AddTypeNameAttribute()
        {
            if (this.m_PortSubmoduleItem.Info != null)
            {
                // set the TypeName to the value of the NameTextId in the GSD file
                string typeName = Converter.GetTextFromTextId(this.m_PortSubmoduleItem.Info.NameTextID);

                this.m_Port.AttributeAccess.AddAnyAttribute<string>("TypeName", typeName);
            }
        }

        private void ConvertPreambleShortening()
        {
            this.AddPnIrtShortPreamble100MBitSupportedAttribute();
            this.AddPnIrtGenerateAdjustPreambleLengthV14Attribute();
        }
        #endregion

        /// <summary>
        /// InitDecorators
        /// </summary>
        private void InitDecorators()
        {
            // IO port logic goes on every port, followed by IRT logic for IRT ports and MRP logic
            // for MRP ports, in that order.
            this.m_Port.DecorationList.Add(typeof(PnIoPortBusinessLogic));

            if (this.IsIrt)
            {
                this.m_Port.DecorationList.Add(typeof(PnIrtPortBusinessLogic));                    //PNIO-6094 add as little decorators as possible 
            }
            #region Multiple ports statement

            // PROFINET-CHG 2285/2330 : check MRP/IRT before adding this decorator
            if (this.m_PortSubmoduleItem.IsMrpSupported)
            {
                this.m_Port.DecorationList.Add(typeof(PNMrpPortBL));
            }

            #endregion
        }
        #endregion
    }
}
