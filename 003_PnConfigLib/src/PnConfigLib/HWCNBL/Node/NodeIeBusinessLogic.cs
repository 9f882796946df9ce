/*
 * Business logic for an Ethernet node. Construction seeds the node's IP attributes from its
 * "Default…" attributes, or from built-in fallbacks, and sets the flags that steer the consistency
 * checks. It then registers three generic methods and one consistency check on the node. Most
 * properties read or write node attributes directly, while support for the "via other path" modes,
 * controller or device role and address tailoring are taken from the parent interface. IP address,
 * mask and router setters go through UtilityNodeIe. CheckConsistency runs the node-level checks
 * first, then the per-subnet duplicate checks, using the ConsistencyCheckDataNodesIE that
 * ConsistencyManager stores under the subnet's id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Net;
using PnConfigLib.HWCNBL.Networks.Ethernet;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.AddressTailor;
using PnConfigLib.HWCNBL.Utilities.Network;
using AttributeValues = PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.NodeBL
{
	/// <summary>
	/// Implements the business logic for the end node of a subnet. This derived class implements the PN+ version.
	/// </summary>
	class NodeIeBusinessLogic : NodeBusinessLogic, INodeIeBusinessLogic
	{
		readonly UtilityNodeIe m_Utility;
		readonly NodeControllerIe m_NodeIeController;

		public NodeIeBusinessLogic(PnConfigLib.DataModel.PCLObjects.Node node)
			: base(node)
		{
			// Both helpers are created before Initialize, so they are already set when the
			// callbacks and the consistency check it registers are invoked.
			m_Utility = new UtilityNodeIe(this);
			m_NodeIeController = new NodeControllerIe(this);

			Initialize();
		}

		private void AddAttributes()
		{
			AttributeAccessCode ac = new AttributeAccessCode();

			string defaultIPAddress = Node.AttributeAccess.GetAnyAttribute("NodeDefaultIPAddress", ac, "192.168.0.1");
			// The same access code is reused, so it is reset before each read to hold only that
			// read's status.
			ac.Reset();
			string defaultIPSubnetMask = Node.AttributeAccess.GetAnyAttribute("DefaultIPSubnetMask", ac, "255.255.255.0");
			ac.Reset();
			string defaultIPDefaultRouterAddress = Node.AttributeAccess.GetAnyAttribute("DefaultIPDefaultRouterAddress", ac, "192.168.0.1");
			ac.Reset();
			string defaultIPConfigurationString = Node.AttributeAccess.GetAnyAttribute("DefaultIPConfiguration", ac, "0");

			Node.AttributeAccess.SetAnyAttribute("NodeIPAddress", new IPAddress(defaultIPAddress, Node).AsInt64);
			// The configuration string is parsed with the invariant culture; a non-numeric value
			// makes Convert.ToInt32 throw a FormatException.
			Node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", Convert.ToInt32(defaultIPConfigurationString, CultureInfo.InvariantCulture));
			Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddress", new IPDefaultRouterAddress(defaultIPDefaultRouterAddress, Node).AsInt64);
			Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddressUsed", false);
			ac.Reset();
			Node.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", new IPSubnetMask(defaultIPSubnetMask, Node).AsInt64);

			// To read NodeDefaultIPxxx is by intension.
			Node.AttributeAccess.AddAnyAttribute("IsAssignDeviceActivated", false);
			Node.AttributeAccess.SetAnyAttribute("NodeIPAddresseSetByUser", false);

			// set default values
			ac.Reset();

			// set some values that are used to control the consistency checks
			// no values must not be read from hierarchy objects because these values are calculated later
			Node.AttributeAccess.SetAnyAttribute("PnPnIpSuiteViaOtherPath", false);
			Node.AttributeAccess.SetAnyAttribute("PnPnNoSViaOtherPath", false);

			bool pnPnNoSAutoGenerate = true; // currently no possibility to overwrite the default
			Node.AttributeAccess.SetAnyAttribute("PnPnNoSAutoGenerate", pnPnNoSAutoGenerate);

			// True only when the parent reports Local (4); GetPnIoIpConfigModeSupported yields
			// NotSupported without a parent or on a failed read.
			bool pnIoIpSuiteViaOtherPath = GetPnIoIpConfigModeSupported() == PnIoIpConfigModeSupported.Local;
			Node.AttributeAccess.SetAnyAttribute("PnIoIpSuiteViaOtherPath", pnIoIpSuiteViaOtherPath);

			// plausibility
			if (!IsPnPnIpConfigModeSupported)
			{
				// Clears the via-other-path flags when the parent interface does not advertise the
				// matching mode.
				PnPnIpSuiteViaOtherPath = false;
			}
			if (!IsPnIoIpConfigModeSupported)
			{
				PnIoIpSuiteViaOtherPath = false;
			}

			// The backplane routing attribute is added only for nodes whose
			// NodeIPBackplaneRoutingSupported attribute is true.
			if (IsIPBackplaneRoutingSupported)
			{
				Node.AttributeAccess.AddAnyAttribute("NodeIPBackplaneRouting", false);
			}

			Node.AttributeAccess.AddAnyAttribute("NodeIPProtocolSupported", true);
		}


		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize()
		{
			// Attributes are created first so the registered methods and the consistency check
			// never run against a node lacking them.
			AddAttributes();

			Node.BaseActions.RegisterMethod("GetDeviceNameOfStationBlock", GenericMethodGetDeviceNameOfStationBlock);
			Node.BaseActions.RegisterMethod("GetNetworkParameter", GenericMethodGetNetworkParameters);
			Node.BaseActions.RegisterMethod("GenericMethodDeactivateAddressTailoring", GenericMethodDeactivateAddressTailoring);
			ConsistencyManager.RegisterConsistencyCheck(Node, CheckConsistency, -1);
		}


		#region Attribute


		private bool IsIPBackplaneRoutingSupported
		{
			get { return Node.AttributeAccess.GetAnyAttribute("NodeIPBackplaneRoutingSupported", new AttributeAccessCode(), false); }
		}


		private bool NodeIeCheckProtocolPresence
		{
			get { return Node.AttributeAccess.GetAnyAttribute("NodeIECheckProtocolPresence", new AttributeAccessCode(), false); }
		}


		/// <summary>
		/// The assertions act only in debug builds; in a release build a failed read simply returns
		/// false.
		/// </summary>
		internal bool NodeGetsAddressAutomatically
		{
			get
			{
				AttributeAccessCode ac = new AttributeAccessCode();
				bool getsAddressAutomatically = Node.AttributeAccess.GetAnyAttribute("NodeGetsAddressAutomatically", ac, false);
				Debug.Assert(ac.IsOkay, "Could not read attribute NodeGetsAddressAutomatically");
				return getsAddressAutomatically;
			}
			set
			{
				AttributeAccessCode ac = Node.AttributeAccess.SetAnyAttribute("NodeGetsAddressAutomatically", value);
				Debug.Assert(ac.IsOkay, "Could not write attribute NodeGetsAddressAutomatically");
			}
		}


		internal bool AddressTailoringEnabled
		{
			get
			{
				// Without a controller interface (see IOControllerInterface), tailoring counts as
				// disabled.
				if (IOControllerInterface == null)
				{
					return false;
				}

				return (AddressTailorUtility.IsAddressTailoringEnabledIoControllerInterfaceStartObject(IOControllerInterface));
			}
		}


		internal bool PnPnIpSuiteViaOtherPath
		{
			get
			{
				return Node.AttributeAccess.GetAnyAttribute("PnPnIpSuiteViaOtherPath", new AttributeAccessCode(), false);
			}
			set
			{
				Node.AttributeAccess.SetAnyAttribute("PnPnIpSuiteViaOtherPath", value);
			}
		}


		bool PnPnNoSViaOtherPath
		{
			get
			{
				return Node.AttributeAccess.GetAnyAttribute("PnPnNoSViaOtherPath", new AttributeAccessCode(), false);
			}
		}


		internal bool PnIoIpSuiteViaOtherPath
		{
			get
			{
				return Node.AttributeAccess.GetAnyAttribute("PnIoIpSuiteViaOtherPath", new AttributeAccessCode(), false);
			}
			set
			{
				Node.AttributeAccess.SetAnyAttribute("PnIoIpSuiteViaOtherPath", value);
			}
		}


		/// <summary>
		/// Get value: True if the IP protocol has been configured for this Ethernet interface.
		/// </summary>
		public bool IPProtocolUsed
		{
			get { return Node.AttributeAccess.GetAnyAttribute("NodeIPProtocolUsed", new AttributeAccessCode(), false); }
		}


		AttributeValues.PnIoOperatingModes PnIoOperatingModeAdjusted
		{
			get
			{
				// Reads the mode from Node.GetInterface(), unlike PnIoOperatingMode, which reads
				// it from the parent object; with no interface the mode is None.
				if (Node.GetInterface() == null)
				{
					return AttributeValues.PnIoOperatingModes.None;
				}

				return (AttributeValues.PnIoOperatingModes)Node.GetInterface().AttributeAccess.GetAnyAttribute("PnIoOperatingMode", new AttributeAccessCode(), 0U);
			}
		}


		bool IsPureIODevice
		{
			get
			{
				// True only when the mode is exactly IODevice, so a combined controller-and-device
				// interface is not treated as a pure device.
				return (PnIoOperatingModeAdjusted != AttributeValues.PnIoOperatingModes.IOControllerAndIODevice) && (PnIoOperatingModeAdjusted == AttributeValues.PnIoOperatingModes.IODevice);
			}
		}


		/// <summary>
		/// Get/set value: IP address.
		/// </summary>
		public IPAddress IPAddress
		{
			get
			{
				// Each get builds a new IPAddress from the node's attributes; nothing is cached
				// here.
				return new IPAddress(Node);
			}
			set
			{
				// An unchanged address is not rewritten; otherwise the utility stores it with its
				// second argument set to true.
				if (!value.IsEqual(Node))
				{
					m_Utility.InternalSetIPAddress(value, true);
				}
			}
		}


		/// <summary>
		/// Get/set value: IP subnet mask.
		/// </summary>
		public IPSubnetMask IPSubnetMask
		{
			get
			{
				return new IPSubnetMask(Node);
			}
			set
			{
				m_Utility.InternalSetIPSubnetMask(value, true);
			}
		}


		/// <summary>
		/// Get/set value: True if a default router address is being used.
		/// </summary>
		public bool IPDefaultRouterAddressUsed
		{
			get
			{
				// Reports false whenever the IP is not configured in the project, even if the
				// stored attribute is true.
				bool val = IsIPConfiguredInProject && Node.AttributeAccess.GetAnyAttribute("NodeIPDefaultRouterAddressUsed", new AttributeAccessCode(), false);
				return val;
			}
			set
			{
				// This assertion acts only in debug builds; release builds write the value even
				// when IP is unused.
				Debug.Assert(IPProtocolUsed);
				Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddressUsed", value);
			}
		}


		/// <summary>
		/// Get/set value: IP default router address.
		/// </summary>
		public IPDefaultRouterAddress IPDefaultRouterAddress
		{
			get
			{
				return new IPDefaultRouterAddress(Node);
			}
			set
			{
				m_Utility.InternalSetIPDefaultRouterAddress(value);
			}
		}


		/// <summary>
		/// Get/set value: IP configuration.
		/// </summary>
		public AttributeValues.NodeIPConfiguration IPConfiguration
		{
			get
			{
				// With the IP protocol unused the result is None; a missing attribute falls back
				// to -1 before the cast.
				if (IPProtocolUsed)
				{
					return (AttributeValues.NodeIPConfiguration)Node.AttributeAccess.GetAnyAttribute("NodeIPConfiguration", new AttributeAccessCode(), -1);
				}
				else
				{
					return AttributeValues.NodeIPConfiguration.None;
				}
			}
			set
			{
				Debug.Assert(IPProtocolUsed);
				Node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", (int)value);
			}
		}


		/// <summary>
		/// Get value: Supernetting capability.
		/// </summary>
		public Supernet CanSuperneting
		{
			get
			{
				// The attribute is read from the interface, not from the node. Example: a failed
				// read gives Unknown whatever the value, a successful read of true gives
				// Supported, and false gives NotSupported.
				AttributeAccessCode ac = new AttributeAccessCode();
				bool canSuperneting = Node.GetInterface().AttributeAccess.GetAnyAttribute("NodeIPSubnetMaskUnrestricted", ac, false);
				bool attributeReadOkay = ac.IsOkay;
				Supernet eCanSuperneting = canSuperneting ? Supernet.Supported : Supernet.NotSupported;
				return attributeReadOkay ? eCanSuperneting : Supernet.Unknown;
			}
		}


		internal bool IsPnPnIpConfigModeSupported
		{
			get
			{
				// Without a parent no mode can be supported; otherwise any value other than
				// NotSupported counts as supported.
				if (Node.ParentObject == null)
				{
					return false;
				}

				AttributeAccessCode ac = new AttributeAccessCode();
				int pnPnIpConfigModeSupported = Node.ParentObject.AttributeAccess.GetAnyAttribute("PnPnIpConfigModeSupported", ac, (int)PnPnIpConfigModeSupported.NotSupported);
				return (pnPnIpConfigModeSupported != (int)PnPnIpConfigModeSupported.NotSupported);
			}
		}


		internal bool IsPnIoIpConfigModeSupported
		{
			get
			{
				AttributeAccessCode ac = new AttributeAccessCode();
				int pnIoIpConfigModeSupported = (int)PnIoIpConfigModeSupported.NotSupported;
				if (Node.ParentObject != null)
				{
					pnIoIpConfigModeSupported = Node.ParentObject.AttributeAccess.GetAnyAttribute("PnIoIpConfigModeSupported", ac, (int)PnIoIpConfigModeSupported.NotSupported);
				}
				// Unlike the PnPn check, this also requires a successful read; without a parent
				// the value stays NotSupported, so the result is false.
				return ac.IsOkay && (pnIoIpConfigModeSupported != (int)PnIoIpConfigModeSupported.NotSupported);
			}
		}


		internal bool IsPnPnIpSuiteViaOtherPathActive
		{
			get
			{
				return IsPnPnIpConfigModeSupported && PnPnIpSuiteViaOtherPath;
			}
		}


		internal bool IsAddressTailoredIDevice
		{
			get
			{
				Interface iF = Node.GetInterface();
				if (iF == null)
				{
					return false;
				}
				// All four must hold: a controller node, an I-device interface, tailoring enabled
				// on the controller, and the PnPn IP suite coming via other path.
				return (IsControllerNode && AttributeUtilities.IsIDevice(iF) && AddressTailoringEnabled && IsPnPnIpSuiteViaOtherPathActive);
			}
		}



		internal bool IsPnPnNoSViaOtherPathActive
		{
			get
			{
				return IsPnPnIpConfigModeSupported && PnPnNoSViaOtherPath;
			}
		}


		internal bool IsPnIoIpSuiteViaOtherPathActive
		{
			get
			{
				// The stored flag is returned whenever either the mode is supported or tailoring
				// is enabled; only when both are absent is it forced to false.
				if (!IsPnIoIpConfigModeSupported && !AddressTailoringEnabled)
				{
					return false;
				}
				return PnIoIpSuiteViaOtherPath;
			}
		}


		internal PnIoIpConfigModeSupported GetPnIoIpConfigModeSupported()
		{
			AttributeAccessCode ac = new AttributeAccessCode();
			PnIoIpConfigModeSupported ipConfigMode = PnIoIpConfigModeSupported.NotSupported;
			if (Node.ParentObject != null)
			{
				ipConfigMode = (PnIoIpConfigModeSupported)Node.ParentObject.AttributeAccess.GetAnyAttribute("PnIoIpConfigModeSupported", ac, (int)PnIoIpConfigModeSupported.NotSupported);
			}
			// A failed read maps to NotSupported; for example, a parent value of 4 read
			// successfully gives Local.
			return ac.IsOkay ? ipConfigMode : PnIoIpConfigModeSupported.NotSupported;
		}


		internal AttributeValues.PnIoOperatingModes PnIoOperatingMode
		{
			get
			{
				// The parent object is dereferenced without a null check here.
				return (AttributeValues.PnIoOperatingModes)Node.ParentObject.AttributeAccess.GetAnyAttribute("PnIoOperatingMode", new AttributeAccessCode(), 0U);
			}
		}


		public string GetPnNameOfStation()
		{
			string pnNameOfStation;
			// The virtual name is used when auto-generation is on (AddAttributes sets it true, and
			// a missing attribute defaults to true) or when an IO-system controller has tailoring
			// enabled; otherwise the stored PnNameOfStation is returned.
			if (Node.AttributeAccess.GetAnyAttribute("PnPnNoSAutoGenerate", new AttributeAccessCode(), true) || (IsIOSystemController && AddressTailoringEnabled))
			{
				pnNameOfStation = Node.AttributeAccess.GetAnyAttribute("PnNameOfStationVirtual", new AttributeAccessCode(), string.Empty);
			}
			else
			{
				pnNameOfStation = Node.AttributeAccess.GetAnyAttribute("PnNameOfStation", new AttributeAccessCode(), string.Empty);
			}
			return pnNameOfStation;
		}


		#endregion

		#region Methods


		/// <summary>
		/// Sets the default IP addres or default PN name for that node.
		/// </summary>
		/// <param name="subnet">The subnet in which the node is contained.</param>
		/// <returns>True if the default address was successfully set.</returns>
		public override bool SetDefaultAddress(Subnet subnet)
		{
			if (subnet != null)
			{
				// A subnet whose NetBL is not a NetIeBusinessLogic fails here and returns false.
				INetIeBusinessLogic netBL = subnet.NetBL as NetIeBusinessLogic;
				if (netBL != null)
				{
					bool success = true;
					// With the IP protocol unused, nothing is set and the call reports success.
					if (IPProtocolUsed)
					{
						success &= m_Utility.SetDefaultIPAddress(netBL);
					}
					return success;
				}
				else
				{
					Debug.Fail("NetIEBL not found.");
					return false;
				}
			}
			else
			{
				Debug.Fail("Subnet not found.");
				return false;
			}
		}


		#endregion

		#region Properties


		/// <summary>
		/// Gets value indicating if this interface was set to the value "Set IP address in the project".
		/// </summary>
		public bool IsIPConfiguredInProject
		{
			// All four must hold, so the IP suite coming via either other path overrides a stored
			// IPConfiguredInProject.
			get { return IPProtocolUsed && IPConfiguration == AttributeValues.NodeIPConfiguration.IPConfiguredInProject && !PnPnIpSuiteViaOtherPath && !PnIoIpSuiteViaOtherPath; }
		}


		/// <summary>
		/// Gets value indicating if this Ethernet interface is part of a controller.
		/// </summary>
		public bool IsControllerNode
		{
			get
			{
				// A node counts as a controller only when its parent is an Interface with a PnIOC.
				Interface iF = Node.ParentObject as Interface;
				return iF != null && iF.PnIOC != null;
			}
		}


		/// <summary>
		/// Gets value indicating if this Ethernet interface is part of a device.
		/// </summary>
		public bool IsDeviceNode
		{
			get
			{
				Interface iF = Node.ParentObject as Interface;
				return iF != null && iF.PnIOD != null;
			}
		}


		bool IsIOSystemController
		{
			get
			{
				Interface iF = Node.ParentObject as Interface;
				if (iF == null)
				{
					return false;
				}

				// An I-device is a controller node that is also a device, so it is excluded here.
				return IsControllerNode && !AttributeUtilities.IsIDevice(iF);
			}
		}

		internal Interface IOControllerInterface
		{
			get
			{
				// A node that is itself the IO-system controller uses its own interface; otherwise
				// the controller assigned to its device interface is looked up.
				Interface controller = null;
				if (IsIOSystemController)
				{
					controller = Node.ParentObject as Interface;
				}
				// if IO system search was not successful ...
				return controller ?? NavigationUtilities.GetControllerOfDevice(Node.ParentObject as Interface);
			}
		}


		/// <summary>
		/// Gets value indicating if PnPn and IOController use the same parameterization for "Default router used" and "Default router address". This must be the case for IO device. 
		/// It is not allowed that IO controller uses a manually entered "Default router address" and the single standing IO device has set "Default router used".
		/// This case prevents that the address tailoring will work properly.
		/// </summary>
		public bool IPDefaultRouterIodSync
		{
			get
			{
				// Only pure IO devices are synchronized; for them a missing attribute defaults to
				// true.
				if (!IsPureIODevice)
				{
					return false;
				}
				return Node.AttributeAccess.GetAnyAttribute("NodeIPDefaultRouterIODSync", new AttributeAccessCode(), true);
			}
		}


		#endregion

		#region Generic Method Callbacks

		private void GenericMethodDeactivateAddressTailoring(Basics.IMethodData methodData)
		{
			// Nodes whose parent lacks PnPn mode support are left untouched; for the rest, the
			// configuration becomes router passing when the IP suite comes via other path,
			// otherwise IP configured in project.
			if (IsPnPnIpConfigModeSupported)
			{
				IPConfiguration = IsPnPnIpSuiteViaOtherPathActive ? AttributeValues.NodeIPConfiguration.PnRouterPassingActivated : AttributeValues.NodeIPConfiguration.IPConfiguredInProject;
			}
		}


		private void GenericMethodGetDeviceNameOfStationBlock(Basics.IMethodData methodData)
		{
			ConfigHelperIe helper = new ConfigHelperIe(this);
			helper.GetDeviceNameOfStationBlock(methodData);
		}


		private void GenericMethodGetNetworkParameters(Basics.IMethodData methodData)
		{
			ConfigHelperIe helper = new ConfigHelperIe(this);

			// Missing flags default to false, and a missing block version defaults to 256.
			bool isDecentral = methodData.Arguments["IsDecentral"] != null && Convert.ToBoolean(methodData.Arguments["IsDecentral"], CultureInfo.InvariantCulture);
			bool isControllerAlignment = methodData.Arguments["Alignment"] != null && Convert.ToBoolean(methodData.Arguments["Alignment"], CultureInfo.InvariantCulture);
			bool isControllerSupportBv0X0100 = methodData.Arguments["IsControllerSupportBv0X0100"] != null && Convert.ToBoolean(methodData.Arguments["IsControllerSupportBv0X0100"], CultureInfo.InvariantCulture);
			int blockVersion = methodData.Arguments["Blockversion"] != null ? Convert.ToInt32(methodData.Arguments["Blockversion"], CultureInfo.InvariantCulture) : 256;

			// With a SelectedDataset argument the return value is a single byte array; without it,
			// a dictionary keyed by dataset number, so callers must expect either type.
			if (methodData.Arguments["SelectedDataset"] != null)
			{
				int selectedDataset = Convert.ToInt32(methodData.Arguments["SelectedDataset"], CultureInfo.InvariantCulture);
				// The controller-support flag is passed only when the requested dataset is 4103,
				// the same dataset that receives it in the full collection below.
				methodData.ReturnValue = helper.GetNetworkParameters(isControllerAlignment, isDecentral, blockVersion, selectedDataset, selectedDataset == 4103 && isControllerSupportBv0X0100);
				return;
			}

			// take ip settings from user project
			Dictionary<uint, byte[]> NetworkSettingsDatasets = new Dictionary<uint, byte[]>();

			// dataset 3 ip suite
			byte[] networkParameters3 = helper.GetNetworkParameters(isControllerAlignment, isDecentral, blockVersion, 4099, false);
			if (networkParameters3 != null)
			{
				NetworkSettingsDatasets.Add(4099u, networkParameters3);
			}

			// dataset 0 named
			byte[] networkParameters0 = helper.GetNetworkParameters(isControllerAlignment, isDecentral, blockVersion, 4096, false);
			if (networkParameters0 != null)
			{
				NetworkSettingsDatasets.Add(4096u, networkParameters0);
			}

			// dataset 6 nosviaotherpath
			byte[] networkParameters6 = helper.GetNetworkParameters(isControllerAlignment, isDecentral, blockVersion, 4102, false);
			if (networkParameters6 != null)
			{
				NetworkSettingsDatasets.Add(4102u, networkParameters6);
			}

			// dataset 7 pniosuite
			byte[] networkParameters7 = helper.GetNetworkParameters(isControllerAlignment, isDecentral, blockVersion, 4103, isControllerSupportBv0X0100);
			if (networkParameters7 != null)
			{
				NetworkSettingsDatasets.Add(4103u, networkParameters7);
			}

			methodData.ReturnValue = NetworkSettingsDatasets;
		}
		#endregion

		private void CheckConsistency()
		{
			// Protocol and address validation run even for a node outside any subnet; only the
			// subnet-wide checks below need a subnet.
			CheckProtocolPresence();
			CheckAddressValidation();

			Subnet subnet = Node.Subnet;
			if (subnet == null)
			{
				return;
			}

			// The subnet's data is looked up by its id and fetched again before each later use.
			ConsistencyCheckDataNodesIE nodesData = ConsistencyManager.s_NodeInfos[Node.Subnet.Id];
			if (nodesData != null)
			{
				CheckAddressWithinNet(nodesData);
			}

			// This is a hard cast, so a parent that is not an Interface throws
			// InvalidCastException; isController is simply true whenever the parent exists.
			Interface node = (Interface)Node.ParentObject;
			bool isController = node != null;
			if (isController)
			{
				nodesData = ConsistencyManager.s_NodeInfos[Node.Subnet.Id];
				// The name-of-station uniqueness check is skipped when the name is supplied via
				// other path.
				if (nodesData != null && !IsPnPnNoSViaOtherPathActive)
				{
					m_Utility.CheckPnNameOfStation(nodesData);
				}
			}

			nodesData = ConsistencyManager.s_NodeInfos[Node.Subnet.Id];
			if (nodesData != null)
			{
				CheckNameOfInterfaceWithinNet(nodesData);
			}

			// The default router check applies only to an interface of a decentral device that has
			// an assigned controller.
			if (node != null && node.ParentObject is DecentralDevice && node.PnIOD?.AssignedController != null)
			{
				CheckIODeviceDefaultRouterSupported(node);
			}
		}


		/// <summary>
		/// Special case: IODevice can overtake the default router address setting from the controller. It is not allowed that IODevice as well as controller has set "default router used"        /// </summary>
		private void CheckIODeviceDefaultRouterSupported(Interface pnInterface)
		{
			// Called for a decentral device interface with an assigned controller only.
			Interface controllerInterface = pnInterface.PnIOD.AssignedController.GetInterface();
			// An error is logged only when all three hold. Example: the controller lacks
			// PnIoIODDefaultRouterSupported, the device uses a default router, and its router
			// address differs from the controller's.
			bool defaultRouterSupported = controllerInterface.AttributeAccess.GetAnyAttribute("PnIoIODDefaultRouterSupported", new AttributeAccessCode(), false);
			AttributeAccessCode ac = new AttributeAccessCode();
			long defaultRouterAddress = Node.AttributeAccess.GetAnyAttribute("NodeIPDefaultRouterAddress", ac, 0L);
			long defaultRouterAddressController = controllerInterface.Node.AttributeAccess.GetAnyAttribute("NodeIPDefaultRouterAddress", ac, 0L);

			if (!defaultRouterSupported && IPDefaultRouterAddressUsed && defaultRouterAddress != defaultRouterAddressController)
			{
				ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, pnInterface, "ErrorIE_IPRouteAddressDifferent", AttributeUtilities.GetName(controllerInterface));
			}
		}


		void CheckProtocolPresence()
		{
			// An error is logged only when the presence check is requested and the IP protocol is
			// not used.
			if (NodeIeCheckProtocolPresence == false || IPProtocolUsed)
			{
				return;
			}
			ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Node.ParentObject, "NodeIeNoProtocol", AttributeUtilities.GetName(Node.ParentObject));
		}


		void CheckAddressValidation()
		{
			// Both validation levels run only for nodes that use the IP protocol.
			if (IPProtocolUsed)
			{
				m_Utility.CheckIPProtocol();
				m_NodeIeController.SecondLevelValidation();
			}
		}


		void CheckAddressWithinNet(ConsistencyCheckDataNodesIE nodesData)
		{
			if (IPProtocolUsed)
			{
				m_Utility.CheckIPAddressWithinNet(nodesData);
			}
		}


		void CheckNameOfInterfaceWithinNet(ConsistencyCheckDataNodesIE nodesData)
		{
			// This hard cast throws InvalidCastException for a parent that is not an Interface; a
			// null parent returns early.
			Interface iF = (Interface)Node.ParentObject;
			if (Node == null || iF == null)
			{
				return;
			}

			string nameOfInterface = AttributeUtilities.GetName(iF);
			// Any entry for this interface's name counts as a conflict, and the error is logged
			// against the parent interface.
			if (!nodesData.MultipleInterfaceNames.ContainsKey(nameOfInterface))
			{
				return;
			}

			ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Node.ParentObject, "NodePnNoSNotUnique", AttributeUtilities.GetName(iF));
		}

		/// <summary>
		/// Local (4) is the value AddAttributes compares against to preset PnIoIpSuiteViaOtherPath.
		/// </summary>
		public enum PnIoIpConfigModeSupported
		{
			NotSupported = 0,
			Local = 4
		}

		/// <summary>
		/// The three values are the outcomes of CanSuperneting, with Unknown meaning the capability
		/// attribute could not be read.
		/// </summary>
		internal enum Supernet
		{
			Supported = 1,
			NotSupported = 0,
			Unknown = -1
		}
	}
}
