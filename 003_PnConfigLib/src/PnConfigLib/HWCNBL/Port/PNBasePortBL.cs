using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace PnConfigLib.HWCNBL.PortBL
{
	using Port = PnConfigLib.DataModel.PCLObjects.Port;
	using Interface = PnConfigLib.DataModel.PCLObjects.Interface;

	/// <summary>
	/// Business logic for standard port.
	/// </summary>
	internal class PNBasePortBL : HwcnBusinessLogic, IPortBL
	{
		/// <summary>
		/// Instantiate a new <see cref="PNBasePortBL"/> instance.
		/// </summary>
		/// <param name="port">The port for which the bl is needed.</param>
		/// <exception cref="ArgumentNullException">
		/// 	<para><paramref name="port"/> is null.</para>
		/// </exception>
		internal PNBasePortBL (Port port)
		{
            // The port must be assigned before InitBL, because every init step reads and writes
            // attributes through Port.
            this.Port = port;
			InitBL();
		}

        /// <summary>
        /// Gets the <see cref="PnConfigLib.DataModel.PCLObjects.Port"/> for this BL instance.
        /// </summary>
        public Port Port { get; private set; }

		/// <summary>
		/// Create a <see cref="PNBasePortBL"/> instance.
		/// </summary>
		/// <param name="port">The port for which the BL is needed.</param>
		/// <exception cref="ArgumentNullException"> <paramref name="port"/> is null.</exception>
		internal static IPortBL PortBLCreator (Port port)
		{
			// The plain port logic is the innermost layer; each catalog decoration type with a
			// constructor taking IPortBL wraps the result so far, so the last type in
			// DecorationList ends up outermost.
			IPortBL returnValue = new PNBasePortBL(port);

			foreach (Type objType in ((PortCatalog)port.PCLCatalogObject).DecorationList)
			{
				ConstructorInfo methodInfo = objType.GetConstructor(new Type[] { typeof(IPortBL) });

				// Types in DecorationList without an IPortBL constructor are skipped silently
				// rather than failing.
				if (methodInfo != null)
				{
					returnValue = (IPortBL)methodInfo.Invoke(BindingFlags.Default, null, new object[] { returnValue }, CultureInfo.InvariantCulture);
				}
			}

			return returnValue;
		}

        #region Configuration
        /// <summary>
        /// Configures the <see cref="PnConfigLib.DataModel.PCLObjects.Port"/> for this BL instance.
        /// </summary>
        public void Configure(PortType xmlPort, TopologyTypePortInterconnection xmlPortInterconnection,
            int numberOfPorts, bool isLocal)
        {
            // The default name is built from the XML port number, e.g. port number 2 gives "Port
            // 2".
            FillGeneralAttributes(Port, xmlPort.General, String.Format(CultureInfo.InvariantCulture, "Port {0}", xmlPort.PortNumber));

            // Set explicit port number attribute (required for view model).
            Port.AttributeAccess.SetAnyAttribute<int>("PnPortNumber", xmlPort.PortNumber);

            // Set explicit position number attribute (required for MCTool).
            Port.AttributeAccess.SetAnyAttribute<int>("PositionNumber", xmlPort.PortNumber);

            // Set PortOptions.
            if (!xmlPort.PortOptions.ActivateThisPortForUse)
            {
                // If port is deactivated, check markup and/or add port deactivation flag.
                if (PortUtility.GetPortDeactivationCapability(Port))
                {
                    // When the device model supports deactivation the attribute already exists and
                    // is set; otherwise it is added so the deactivated state is still recorded and
                    // can be reported by the deactivation consistency check.
                    Port.AttributeAccess.SetAnyAttribute<bool>("PnPortDeactivated", true);
                }
                else
                {
                    Port.AttributeAccess.AddAnyAttribute<bool>("PnPortDeactivated", true);
                }

                // A deactivated port only gets an error when options other than the defaults were
                // given; the defaults are monitoring off, autonegotiation on and all boundaries
                // off.
                if (IsDisabledFieldsConfigured(xmlPort.PortOptions))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.XML_InvalidPortSettingsForDeactivatedPort,
                        PortUtility.GetPortName(Port));
                }
            }
            else
            {
                Port.AttributeAccess.SetAnyAttribute<bool>("PnPortDeactivated", false);

                // Connection, boundary and parameter record settings are applied only to active
                // ports; on a deactivated port they stay at their initial values.
                ConfigurePortOptions(xmlPort, numberOfPorts);

                Dictionary<uint, byte[]> datasets = FillParameterRecordDataItems(Port, xmlPort.ParameterRecordDataItems, String.Format(CultureInfo.InvariantCulture, "Port number {0}", xmlPort.PortNumber));
                Port.SetParameterRecordDataItems(datasets);
            }

            // Cable data and fibre type are applied whether or not the port is active.
            ConfigurePortInterconnections(xmlPortInterconnection);
            ConfigureFiberOpticTypes(xmlPortInterconnection, isLocal);
        }

        /// <summary>
        /// Configures <see cref="PnConfigLib.ConfigReader.Configuration.PortTypePortOptions"/> for this BL instance.
        /// </summary>
        /// <param name="xmlPort">Port from XML document.</param>
        /// <param name="numberOfPorts">Number of ports of this port's interface.</param>
        private void ConfigurePortOptions(PortType xmlPort, int numberOfPorts)
        {
            ConfigureConnection(xmlPort);

            ConfigureBoundaries(xmlPort, numberOfPorts);
        }

        /// <summary>
        /// Configures with <see cref="PnConfigLib.ConfigReader.Topology.TopologyTypePortInterconnection"/> for this BL instance.
        /// </summary>
        private void ConfigurePortInterconnections(TopologyTypePortInterconnection xmlPortInterconnection)
        {
            //Cable Delay
            if (xmlPortInterconnection == null || xmlPortInterconnection.Properties.Item == null)
            {
                // Without an interconnection or cable properties the port takes the default cable
                // data for its type, overwriting the initial 600 values.
                CableData cableData = PortUtility.GetDefaultCableDataForPort(Port);
                Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtLineDelaySelection", cableData.LineDelaySelection);
                Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtLineLength", cableData.LineLength);
                Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtSignalDelayTime", cableData.SignalDelayTime);
            }
            else
            {
                if (xmlPortInterconnection.Properties.Item != null
                    && xmlPortInterconnection.Properties.Item.GetType() == typeof(CableLength))
                {
                    // Selection 0 means the delay comes from a cable length; the mapped length
                    // value is stored as both line length and signal delay time.
                    Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtLineDelaySelection", 0u);
                    CableLength cableLength = (CableLength)xmlPortInterconnection.Properties.Item;
                    PnCableLength attributeValue = AttributeUtilities.MapCableLength(cableLength);
                    Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtLineLength", (uint)attributeValue);
                    Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtSignalDelayTime", (uint)attributeValue);
                }
                else
                {
                    // Any property other than CableLength is treated as a float signal delay,
                    // multiplied by 1000 before storing, e.g. 0.6 becomes 600. If the formatted
                    // product cannot be parsed as an integer, for example because it has a
                    // fraction, TryParse leaves the value at 0, and 0 is stored.
                    Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtLineDelaySelection", 1u);
                    long outNanoValue;
                    System.Int64.TryParse((((float)xmlPortInterconnection.Properties.Item) * 1000).ToString(CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out outNanoValue);
                    Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtSignalDelayTime", (uint)outNanoValue);
                }
            }
        }

        /// <summary>
        /// Configures the <see cref="PnConfigLib.DataModel.PCLObjects.Port"/> connection related attributes for this BL instance.
        /// </summary>
        private void ConfigureConnection(PortType xmlPort)
        {
            // The transfer rate is set first so that the medium duplex attribute reflects the XML
            // choice before the autonegotiation rule below.
            ConfigureTransmissionRate(xmlPort);

            Port.AttributeAccess.SetAnyAttribute<bool>(PnAttributes.PnLinkStateDiagnosis, xmlPort.PortOptions.Monitor);
            // Setting of auto negotiation only makes sense when port is not deactivated and transfer rate is automatic and transmission medium is something else than fiber optic.
            if (xmlPort.PortOptions.TransmissionRate == TransmissionRate.Automatic
                && !xmlPort.PortOptions.EnableAutonegotiation
                && xmlPort.PortOptions.ActivateThisPortForUse
                && !PortUtility.IsFiberOptic(Port))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortWrongValueForAutoNegotiation,
                    PortUtility.GetPortName(Port));
            }
            else
            {
                // In the error case autonegotiation keeps its initial value of true instead of the
                // conflicting XML value.
                Port.AttributeAccess.SetAnyAttribute<bool>(PnAttributes.PnPortAutoNegotiation, xmlPort.PortOptions.EnableAutonegotiation);
            }
            
        }

        /// <summary>
        /// Configures the <see cref="PnConfigLib.DataModel.PCLObjects.Port"/> boundary related attributes for this BL instance.
        /// </summary>
        private void ConfigureBoundaries(PortType xmlPort, int numberOfPorts)
        {
            // If any requested boundary is not allowed, none of the three boundaries is written,
            // not even the valid ones.
            if (!CheckBoundaries(xmlPort.PortOptions, numberOfPorts))
            {
                return;
            }

            // Each boolean becomes 0 or 1, so a set flag stores 1 and an unset flag resets the
            // boundary to 0.
            Port.AttributeAccess.SetAnyAttribute<uint>("PnDCPBoundary", Convert.ToUInt32(xmlPort.PortOptions.EndOfDetectionOfAccessibleDevices, CultureInfo.InvariantCulture));
            Port.AttributeAccess.SetAnyAttribute<uint>("PnPTPBoundary", Convert.ToUInt32(xmlPort.PortOptions.EndOfTopologyDiscovery, CultureInfo.InvariantCulture));
            Port.AttributeAccess.SetAnyAttribute<uint>("PnIrtPortSyncDomainBoundary", Convert.ToUInt32(xmlPort.PortOptions.EndOfTheSyncDomain, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Checks if deactivated fields, not disabled by default device, are configured.
        /// </summary>
        /// <param name="portOptions">Port options from XML document.</param>
        /// <returns>True, if deactivated fields are configured, otherwise false.</returns>
        private bool IsDisabledFieldsConfigured(PortTypePortOptions portOptions)
        {
            return IsConnectionFieldsActivated(portOptions) || IsBoundaryFieldsActivated(portOptions);
        }

        /// <summary>
        /// Checks if monitoring is deactivated and auto negotiation is activated.
        /// </summary>
        /// <param name="portOptions">Port options from XML document.</param>
        /// <returns>True, if deactivated connection fields are configured, otherwise false.</returns>
        private bool IsConnectionFieldsActivated(PortTypePortOptions portOptions)
        {
            // Monitoring defaults to off and autonegotiation to on, so either deviation counts as
            // a configured field.
            if (portOptions.Monitor || !portOptions.EnableAutonegotiation)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if boundary fields are activated.
        /// </summary>
        /// <param name="portOptions">Port options from XML document.</param>
        /// <returns>True, if deactivated boundary fields are configured, otherwise false.</returns>
        private bool IsBoundaryFieldsActivated(PortTypePortOptions portOptions)
        {
            if (portOptions.EndOfDetectionOfAccessibleDevices
                || portOptions.EndOfTopologyDiscovery
                || portOptions.EndOfTheSyncDomain)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks <see cref="PnConfigLib.ConfigReader.Configuration.PortTypePortOptions"/> for this BL instance.
        /// </summary>
        /// <param name="portOptions">Port options from XML document.</param>
        /// <param name="numberOfPorts">Number of ports of this port's interface.</param>
        private bool CheckBoundaries(PortTypePortOptions portOptions, int numberOfPorts)
        {
            // When no boundary is requested nothing is checked and the boundaries are written as
            // all-off.
            if (!IsBoundaryFieldsActivated(portOptions))
            {
                return true;
            }

            // All checks run without stopping early, so every invalid boundary is reported in one
            // pass.
            bool boundariesOk = true;

            if (!Utility.IsPdevInterface(NavigationUtilities.GetInterfaceOfPort(Port)))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.XML_PortBoundariesSetForNonPDEVInterface, PortUtility.GetPortName(Port));
                
                boundariesOk = false;
            }
            if (!PortUtility.IsPnDCPBoundarySupported(Port) && portOptions.EndOfDetectionOfAccessibleDevices)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.XML_EndOfDetectionOfAccessibleDevicesIsNotValid, PortUtility.GetPortName(Port));
                boundariesOk = false;
            }
            if (!PortUtility.IsPnPTPBoundarySupported(Port) && portOptions.EndOfTopologyDiscovery)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.XML_EndOfTopologyDiscoveryIsNotValid,
                    PortUtility.GetPortName(Port));
                boundariesOk = false;
            }
            if (!PortUtility.IsPnIrtPortSyncDomainBoundarySupported(Port, numberOfPorts) && portOptions.EndOfTheSyncDomain)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.XML_EndOfTheSyncDomainIsNotValid, PortUtility.GetPortName(Port));
                boundariesOk = false;
            }

            return boundariesOk;
        }

        /// <summary>
        /// Configures the <see cref="PnConfigLib.DataModel.PCLObjects.Port"/> FiberOpticTypes for this BL instance.
        /// </summary>
        /// <param name="xmlPortInterconnection">Port interconnection at which fiber optic type is to be configured.</param>
        /// <param name="isLocal">True, if port should be the local port, otherwise false.</param>
        private void ConfigureFiberOpticTypes(TopologyTypePortInterconnection xmlPortInterconnection, bool isLocal)
        {
            // FiberOpticTypes need to be reset following the model, because there is no way for init _yet_
            // to know that a port is, or better, will be a "PN-port", or respectively to know when FOs are actually set.
            Enumerated attributeValue = Port.AttributeAccess.GetAnyAttribute<Enumerated>(
                PnAttributes.PnFiberOptic, new AttributeAccessCode(), null);
            // Only ports whose model offers a fibre type list are changed; the attribute is
            // removed and added again as a plain long holding the chosen value.
            if (attributeValue != null && attributeValue.List.Count > 0)
            {
                Port.AttributeAccess.RemoveAttribute(PnAttributes.PnFiberOptic);
                long defaultValue = (long)attributeValue.DefaultValue;
                if (xmlPortInterconnection != null)
                {
                    FiberOpticType cableTypeOfPort;
                    if (isLocal)
                    {
                        // The same interconnection is configured from both ends, so isLocal
                        // chooses which side's cable type belongs to this port.
                        cableTypeOfPort = xmlPortInterconnection.LocalPort.CableType;
                    }
                    else
                    {
                        cableTypeOfPort = xmlPortInterconnection.PartnerPort.CableType;
                    }

                    // An unspecified cable type, or a missing interconnection, falls back to the
                    // model's default fibre type.
                    if (cableTypeOfPort == FiberOpticType.NotSpecified)
                    {
                        Port.AttributeAccess.AddAnyAttribute<long>(PnAttributes.PnFiberOptic, defaultValue);
                    }
                    else
                    {
                        long fiberOpticType = AttributeUtilities.MapFiberOpticType(cableTypeOfPort);
                        Port.AttributeAccess.AddAnyAttribute<long>(PnAttributes.PnFiberOptic, fiberOpticType);
                    }
                }
                else
                {

                    Port.AttributeAccess.AddAnyAttribute<long>(PnAttributes.PnFiberOptic, defaultValue);
                }
            }

        }

        /// <summary>
        /// Configures the ports ethernet medium duplex.
        /// </summary>
        private void ConfigureTransmissionRate(PortType xmlPort)
        {
            TransmissionRate transferRate = xmlPort.PortOptions.TransmissionRate;
            PnTransmissionRate pnTransmissionRate = AttributeUtilities.MapTransmissionRateEnum(transferRate);

            // Transfer rates are defined in the Device Model on port level
            // and therefore not selectable for each interface\communication module line individually.
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            Enumerated pnEthernetMediumDuplex = Port.AttributeAccess.GetAnyAttribute<Enumerated>(PnAttributes.PnEthernetMediumDuplex, attributeAccessCode, null);
            // Ports whose model has no medium duplex attribute are left unchanged, and no error is
            // logged.
            if (attributeAccessCode.IsOkay)
            {
                if (pnEthernetMediumDuplex.List.Contains((uint)pnTransmissionRate))
                {
                    // The enumerated attribute is replaced by a plain uint holding only the chosen
                    // rate; after this the list of allowed rates is no longer on the port.
                    Port.AttributeAccess.RemoveAttribute(PnAttributes.PnEthernetMediumDuplex);
                    Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnEthernetMediumDuplex, (uint)pnTransmissionRate);
                }
                else
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortTransferRateNotSupported, PortUtility.GetPortName(Port));
                }
            }
        }


        #endregion

        #region init

		/// <summary>
		/// Initializes all attributes and actions for the decorated Decorator.
		/// </summary>
		public void InitBL()
		{

			// Attributes are created before actions are registered, so registered handlers and
			// consistency checks always find them present.
			InitAttributes();
			AddAttributesForAlternativePortInterconnnection(Port);
            InitActions();
        }

        /// <summary>
        /// This methode checks if the attribute is existing based on the model, in newer model it is existent, in older it is not 
        ///(it may be the case that a device is used within old configuration software)
        /// </summary>
        private void AddAttributesForAlternativePortInterconnnection(Port port)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            // Older device models lack this attribute; it is added as false so later reads behave
            // the same for every model.
            port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnIsMultipleConnectionEnabled, attributeAccessCode, false);
            if (!attributeAccessCode.IsOkay)
            {
                port.AttributeAccess.AddAnyAttribute<bool>(PnAttributes.PnIsMultipleConnectionEnabled, false);
            }
        }
        #endregion

        #region generic methods
		/// <summary>
		/// Implements the <see cref="MethodName.CreatePortInterconnection"/> method.
		/// </summary>
		/// <param name="data">The method's parameters.</param>
		private void GenericMethodCreatePortInterconnection (IMethodData data)
		{
			object argumentValue = data.Arguments["PartnerPort"];
			// A missing or non-Port argument leaves the method without effect, and RetValue and
			// ReturnValue stay unset.
			Port partnerPort = argumentValue != null ? argumentValue as Port: null;
			
			if (partnerPort != null)
			{
				Port.SetPartnerPort(partnerPort);

				// Interconnections between stations are possible/required not later than TIA 2010
				// SetAnyAttribute only works if attribute exists, consequently inconsist attributes (PnPdevModelSupportedRemoteForPortInterconnection) are not used
				Port.AttributeAccess.SetAnyAttribute<uint>(PnAttributes.PnPTPBoundary, (uint)PnPTPBoundary.None);

				// Both ends are reset to no PTP boundary; SetAnyAttribute changes nothing on a
				// port where the attribute does not exist.
				partnerPort.AttributeAccess.SetAnyAttribute<uint>(PnAttributes.PnPTPBoundary, (uint)PnPTPBoundary.None);

				data.Arguments["RetValue"] = true;
				data.ReturnValue = true;

			}
		}

		/// <summary>
		/// Implements the <see cref="MethodName.GetPortParameterBlocks"/> method.
		/// </summary>
		/// <param name="data">The method's parameters.</param>
		private void GenericMethodGetPortParameterBlocks (IMethodData data)
		{
			if (data == null)
			{
				return;
			}

			Interface itfNode = NavigationUtilities.GetInterfaceOfPort(Port);

			// if central parametrization is requested
			if (data.Arguments["central"] != null)
			{
                AttributeAccessCode accessCode = new AttributeAccessCode();
				// and the station controller parametrizes this port,  do nothing
				if (Port != null && itfNode.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPdevParametrizationDecentral, accessCode, false))
				{
					return;
				}
			}

			try
			{
				// ReturnValue starts as false and stays so for an unknown dataset number; the
				// compile helpers fill in the real result.
				data.ReturnValue = false;
				Debug.Assert(data.Arguments["SelectedDataset"] != null, "One of the Port Dataset must be set to be generated!");
				int dataset = Convert.ToInt32(data.Arguments["SelectedDataset"], CultureInfo.InvariantCulture);
				PnInterfaceType interfaceType = (PnInterfaceType)Convert.ToInt32(data.Arguments["InterfaceType"], CultureInfo.InvariantCulture);

				switch (dataset)
				{
					case 32815: // PDPortDataAdjust
						CompileUtility.GetPDPortDataAdjust(data, Port, interfaceType);
						break;
					case 32811: // PDPortDataCheck
						CompileUtility.GetPDPortDataCheck(data, Port, itfNode, interfaceType);
						break;

					case 32866: // PDPortFODataAdjust
						CompileUtility.GetPDPortFoDataAdjust(data, Port, itfNode);
						break;
					case 32865: // PDPortFODataCheck
						CompileUtility.GetPDPortFoDataCheck(data, Port);
						break;

					default:
						Debug.Assert(data.Arguments["SelectedDataset"] != null, "One of the Port Dataset must be set to be generated!");
						break;
				}
			}
			catch (Exception exc)
			{
				// Any failure, including a bad number conversion, is rethrown wrapped with the
				// method name.
				throw new PNFunctionsException("GenericMethodGetPortParameterBlocks", exc);
			}
		}

		#endregion

		#region private methods
		/// <summary>
		/// Initialize all needed attributes for port-handling.
		/// </summary>
		private void InitAttributes()
		{
			//Explicit port number
			Port.AttributeAccess.AddAnyAttribute<int>("PnPortNumber", Port.PortNumber);
			
			// Media is set implicit, because of model reasons
			Port.AttributeAccess.AddAnyAttribute<bool>(PnAttributes.PnLinkStateDiagnosis, false);
			// These defaults match what IsDisabledFieldsConfigured treats as unconfigured:
			// monitoring off, autonegotiation on, and every boundary None.
			Port.AttributeAccess.AddAnyAttribute<bool>(PnAttributes.PnPortAutoNegotiation, true);

			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnIrtPortSyncDomainBoundary, (uint)PnIrtPortSyncDomainBoundary.None);
			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnDCPBoundary, (uint)PnDCPBoundary.None);
			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnPTPBoundary, (uint)PnPTPBoundary.None);

			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnIrtLineDelaySelection, (uint)PnLineDelaySelection.Typical);
			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnIrtLineLength, 600u);
			Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.PnIrtSignalDelayTime, 600u);

            Port.AttributeAccess.AddAnyAttribute<uint>(PnAttributes.SharedIoAssignment, (uint)PnPortSharedIOAssignment.unshared);
            
            // Init AttributePnPortDeactivated
			bool pnPortDeactivationSupported = Port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortDeactivationSupported, new AttributeAccessCode(), false);
			// PnPortDeactivated is created here only when the model supports deactivation;
			// Configure adds it later for other ports.
			if (pnPortDeactivationSupported)
			{
				Port.AttributeAccess.AddAnyAttribute<bool>(PnAttributes.PnPortDeactivated, false);
			}

		}

		/// <summary>
		/// Initialize all needed actions for port-handling.
		/// </summary>
		private void InitActions()
		{
			Port.BaseActions.RegisterMethod(MethodName.GetPortParameterBlocks, GenericMethodGetPortParameterBlocks);
			Port.BaseActions.RegisterMethod(MethodName.CreatePortInterconnection, GenericMethodCreatePortInterconnection);
			// Consistency checks run later over the finished configuration, so they see partner
			// ports and attributes set after init.
			ConsistencyManager.RegisterConsistencyCheck(Port, CheckConsistency);
		}
		#endregion

		#region consistency check

		/// <summary>
		/// do an internal consistency check.
		/// </summary>
		private void CheckConsistency ()
		{
			ConsistencyCheck_PortDeactivation();
			ConsistencyCheck_PortInterconnection_MediumDifferent();
			ConsistencyCheck_PortOptions_PartnerDeactivated();
			ConsistencyCheck_PortOptions_TransferRateDifferent();
            ConsistencyCheck_PortOptions_DifferentAutonegotiation();
        }


		/// <summary>
		/// Checks the consistency between a deactivated port for use and ports, which cannot be deactivated.
		/// </summary>
		private void ConsistencyCheck_PortDeactivation()
		{
			bool isDeactivationSupported = Port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortDeactivationSupported, new AttributeAccessCode(), false);
			if (Port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortDeactivated, new AttributeAccessCode(), false)
				&& !isDeactivationSupported)
			{
				ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortDeactivationNotValid,
					PortUtility.GetPortName(Port));
			}
		}

		/// <summary>
		/// Checks the consistency between two interconnected ports considering partner ports and their medium.
		/// </summary>
		private void ConsistencyCheck_PortInterconnection_MediumDifferent()
		{
			// Only a null partner list is checked; an empty list simply yields no warnings.
			IList<Port> partners = Port.GetPartnerPorts();

			if (partners == null)
			{
				return;
			}

			foreach (Port partnerPort in partners)
			{
				if (PortUtility.CheckMediumIdentity(Port, partnerPort))
				{
				}
				else
					ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortMediumDifferent, 
						PortUtility.GetPortName(Port), PortUtility.GetPortName(partnerPort));
			}
		}


		/// <summary>
		/// Checks the consistency between this Port's PortOptions and its partner Port's PortOptions.
		/// </summary>
		private void ConsistencyCheck_PortOptions_PartnerDeactivated()
		{
			IList<Port> partners = Port.GetPartnerPorts();
			if ((partners == null) || (!partners.Any()))
			{
				return;
			}
			bool deactivated = Port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortDeactivated, 
				new AttributeAccessCode(), false);

			if (!deactivated)
			{
				return;
			}

			// One warning is logged for the port as a whole, not one per partner.
			ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.InterconnectedPortDeactivated,
			AttributeUtilities.GetName(Port));
			
		}

		/// <summary>
		/// Checks the consistency between this Port's PortOptions and its partner Port's PortOptions.
		/// </summary>
		private void ConsistencyCheck_PortOptions_TransferRateDifferent()
		{
			// Get Partner Ports
		    IList<Port> partners = Port.GetPartnerPorts();
		    AttributeAccessCode commonCode = new AttributeAccessCode();

		    bool portIsDeactivated = PortUtility.IsPortDeactivated(Port);

		    if ((partners == null) || portIsDeactivated)
		    {
                // no port interconnection, nothing to check
		        return;
		    }

		    Interface itf = Port.GetInterface();
            // A missing PnPdevModelSupportedLocal attribute counts as supported, since the default
            // is true.
            bool supported = itf.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPdevModelSupportedLocal, commonCode.GetNew(), true);
		    if (!supported)
		    {
                return; // all settings will be ignored
		    }

		    foreach (Port partnerPort in partners)
			{
			    if (PortUtility.IsPortDeactivated(partnerPort))
			    {
			        continue;
			    }

			    Interface partnerItf = partnerPort.GetInterface();
			    if (partnerItf == null)
			    {
			        continue;
			    }
                supported = partnerItf.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPdevModelSupportedLocal, commonCode.GetNew(), true);
                if (!supported)
                {
                    continue; // all settings will be ignored
                }

                // A missing duplex attribute reads as 0, so two ports lacking it compare as equal
                // and are not reported.
                uint localEthMediumDuplex = Port.AttributeAccess.GetAnyAttribute<uint>(PnAttributes.PnEthernetMediumDuplex, new AttributeAccessCode(), 0);
			    uint partnerEthMediumDuplex = partnerPort.AttributeAccess.GetAnyAttribute<uint>(PnAttributes.PnEthernetMediumDuplex, new AttributeAccessCode(), 0);
			    if (localEthMediumDuplex == partnerEthMediumDuplex)
			    {
			        continue;
			    }

			    // Despite its name the flag is true only when neither port is fibre optic;
			    // copper-to-copper mismatches are errors, while any pairing with fibre is only a
			    // warning.
			    bool isFibreOptic = !PortUtility.IsFiberOptic(Port) && !PortUtility.IsFiberOptic(partnerPort);
			    if (isFibreOptic)
			    {
			        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortTransferRateIsDifferent,
			                              PortUtility.GetPortName(Port), PortUtility.GetPortName(partnerPort));
			    }
			    else
			    {
			        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, Port, PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortTransferRateIsDifferentWarning,
			                              PortUtility.GetPortName(Port), PortUtility.GetPortName(partnerPort));
			    }
			}
		}

        private void ConsistencyCheck_PortOptions_DifferentAutonegotiation()
        {
            IList<Port> partners = Port.GetPartnerPorts();
            if ((partners == null) || (!partners.Any()) || PortUtility.IsPortDeactivated(Port))
            {
                return;
            }
            Interface interf = Port.GetInterface();
            if (!Utility.IsPdevInterface(interf))
            {
                return;
            }
            // Autonegotiation is compared only for copper ports, matching the fibre exemption in
            // ConfigureConnection.
            if (PortUtility.GetMediumTypeOfPort(Port) != PnMediumTypes.Copper)
            {
                return;
            }
            
            foreach (var partner in partners)
            {
                if (PortUtility.IsPortDeactivated(partner))
                {
                    continue;
                }
                Interface partnerInterface = partner.GetInterface();
                if (partnerInterface == null || !Utility.IsPdevInterface(partnerInterface))
                {
                    continue;
                }
                if (!Utility.IsPdevInterface(partnerInterface))
                {
                    continue;
                }

                AttributeAccessCode accessCode = new AttributeAccessCode();
                // A missing attribute reads as false on either side.
                bool localOption = Port.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortAutoNegotiation, accessCode, false);
                bool partnerOption = partner.AttributeAccess.GetAnyAttribute<bool>(PnAttributes.PnPortAutoNegotiation, accessCode, false);

                if (localOption != partnerOption)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Port, 
                        PnConfigLib.HWCNBL.Constants.ConsistencyConstants.PortDifferentAutoNegotiation, 
                        AttributeUtilities.GetName(Port), AttributeUtilities.GetName(partner));
                }
            }
        }

		#endregion
	}
}
