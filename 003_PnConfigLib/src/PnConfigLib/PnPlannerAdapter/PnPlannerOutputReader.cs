/*
 * Parses the XML output of the PnPlanner from a byte buffer and writes its results back into the
 * configuration model. Existing frame data receives the planner's frame IDs, phases and reduction
 * ratios, and DFP frames replace the frames they bundle. The shared sync domain logic's
 * PNPlannerResults receives the per-switch message, begin/end and phase blocks, line delays,
 * bandwidth per phase and a fingerprint, and switch and port objects receive bridging delays and
 * preamble flags as attributes. Read walks the document once with one forward-only reader, and
 * each section reader consumes up to its own end tag before handing the reader back to the
 * top-level loop. Section order matters: IrtSwitches uses the frames read under Frames, and
 * TxRxPeriodsByPhase derives phase usage from frame data that the Frames step has already updated.
 * ReadPnPlannerErrorXml parses a separate error document and logs each Log entry through
 * ConsistencyLogger.
 */
namespace PnConfigLib.PnPlannerAdapter
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Xml;
  using PnConfigLib.BusinessLogic.PnPlannerAdapter.DataClasses;
  using PnConfigLib.Consistency;
  using PnConfigLib.DataModel.AttributeUtilities;
  using PnConfigLib.DataModel.PCLObjects;
  using PnConfigLib.Gsd.Interpreter.Common;
  using PnConfigLib.HWCNBL;
  using PnConfigLib.HWCNBL.DomainManagement;
  using PnConfigLib.HWCNBL.Utilities;
  using PnConfigLib.PnPlannerAdapter.DataClasses;
  using System.Linq;

  /// <summary>
  /// Class to read the XML-File of the PnPlanner.
  /// </summary>
  internal class PnPlannerOutputReader
  {
    /// <summary>
    /// Value which will be set as Ethertype in all PN-Frames.
    /// </summary>
    private const int ProfinetEthertype = 0x88C2;

    /// <summary>
    /// The sync domain business logic.
    /// </summary>
    private readonly SyncDomainBusinessLogic m_SyncDomainBusinessLogic;

    /// <summary>
    /// The planner helper.
    /// </summary>
    private readonly PnPlannerHelper m_PlannerHelper;

    /// <summary>
    /// Initializes a new instance of the PnPlannerOutputReader class.
    /// </summary>
    /// <param name="syncDomainBusinessLogic">Sync Domain Businesslogic object.</param>
    /// <param name="pnPlannerHelper">Helper class for PnPlanner</param>
    public PnPlannerOutputReader(SyncDomainBusinessLogic syncDomainBusinessLogic, PnPlannerHelper pnPlannerHelper)
    {
      // Receives the sync domain results read here: RT and IRT bandwidth, possible send clock
      // factors, switch blocks, delays, bandwidth per phase and the fingerprint. UpdateDFPFrames
      // also edits its own interface frame list.
      this.m_SyncDomainBusinessLogic = syncDomainBusinessLogic;
      // Receives the IRT common values (startup mode, fast forwarding, preamble, redundancy).
      // CreateDFPFrameModifications also uses it to fill each new DFP frame from the original
      // frames.
      this.m_PlannerHelper = pnPlannerHelper;
    }

    /// <summary>
    /// Reads the buffer of output xml data.
    /// </summary>
    /// <param name="outputXmlBuffer">The output XML buffer.</param>
    /// <param name="bufferSize">The size of the buffer.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    /// <param name="interfacesOfSwitchNames">Dictionary of Interface names by switch names.</param>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "our existing code used double as variable name.")]
    public void Read(byte[] outputXmlBuffer, int bufferSize, InterfaceFrameDataList controllersWithFrames, Dictionary<string, Interface> interfacesOfSwitchNames)
    {
      // Starts empty so that an IrtSwitches section met before Frames still gets a list. Its
      // messages then find no frame to copy length, padding, phase and reduction ratio from.
      List<PnPlannerOutputFrame> outputFrames = new List<PnPlannerOutputFrame>();
      // Only the first bufferSize bytes are parsed, so the caller can pass a larger buffer whose
      // tail holds no XML.
      using (MemoryStream outputFileXmlStream = new MemoryStream(outputXmlBuffer, 0, bufferSize))
      {
        using (XmlTextReader xmlReader = new SecureXmlTextReader(outputFileXmlStream))
        {
          // In this loop each section reader below either moves the same reader to its section's
          // end tag or leaves it on the start element. The next Read here then resumes after that
          // point.
          while (xmlReader.Read())
          {
            // Dispatch is on the node name alone, not the node type, so the start tag of a section
            // triggers its reader.
            switch (xmlReader.Name)
            {
              case "Controllers":
                // Sets the send clock factor and RT bandwidth for each Controller element. This
                // section does not depend on the frames.
                this.ReadControllers(xmlReader, controllersWithFrames);
                break;
              case "Frames":
                // Frames are read and then mapped onto the existing frame data right away, so
                // IrtSwitches and TxRxPeriodsByPhase read later see planner-assigned IDs, phases
                // and reduction ratios.
                outputFrames = this.ReadFrames(xmlReader);
                this.UpdateFrameReferences(controllersWithFrames, outputFrames);
                break;
              case "IRTCommonValues":
                // Reads attributes of this element only and does not move the reader.
                this.ReadIRTCommonValues(xmlReader);
                break;
              case "IrtSwitches":
                // Uses outputFrames from the Frames section read earlier in the same pass. The
                // list is still empty if Frames has not been seen yet.
                this.ReadIrtSwitches(xmlReader, outputFrames, interfacesOfSwitchNames);
                break;
              case "TxRxPeriodsByPhase":
                // Phase usage comes from controllersWithFrames, so it reflects planner phases only
                // when the Frames section came first.
                this.ReadTxRxPeriodsByPhase(xmlReader, controllersWithFrames);
                break;
              case "OutputFingerprint":
                // Stores the fingerprint found in the Value attribute, or an empty string.
                this.ReadOutputFingerPrint(xmlReader);
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads the xml error output of PN Planner.
    /// </summary>
    /// <param name="errorXmlBuffer">XML error buffer.</param>
    /// <param name="bufferSize">The size of the buffer.</param>
    /// <returns>True, if errors occured.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "our existing code used double as variable name.")]
    public bool ReadPnPlannerErrorXml(byte[] errorXmlBuffer, int bufferSize)
    {
      // Starts true and only turns false, so a buffer with no Log element, or with only non-error
      // entries, yields true.
      bool ret = true;
      using (MemoryStream outputFileXmlStream = new MemoryStream(errorXmlBuffer, 0, bufferSize))
      {
        using (XmlTextReader xmlReader = new SecureXmlTextReader(outputFileXmlStream))
        {
          while (xmlReader.Read())
          {
            // Only start tags count. ReadLog consumes up to the matching end tag, so that end tag
            // never reaches this check.
            if (xmlReader.Name == "Log" && xmlReader.NodeType == XmlNodeType.Element)
            {
              // ReadLog returns false for an entry of Error severity. One such entry makes this
              // method return false, but later entries are still read and logged.
              if (!ReadLog(xmlReader))
              {
                ret = false;
              }
            }
          }
        }
      }

      return ret;
    }

    #region Controllers
    #region ReadControllers
    /// <summary>
    /// Reads the controllers.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    private void ReadControllers(XmlTextReader xmlReader, InterfaceFrameDataList controllersWithFrames)
    {
      // Consumes children until the Controllers end tag. ReadController works from attributes only
      // and leaves the reader on the Controller start tag.
      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Controller")
        {
          this.ReadController(xmlReader, controllersWithFrames);
        }

        // Returning leaves the reader on the end tag, and the next Read in the caller moves past
        // it.
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Controllers")
        {
          return;
        }
      }
    }
    #endregion ReadControllers

    #region ReadController
    /// <summary>
    /// Reads the controller.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    private void ReadController(XmlTextReader xmlReader, InterfaceFrameDataList controllersWithFrames)
    {
      // Name of the controller which belongs to this controller node
      string name = xmlReader.GetAttribute("ControllerName");

      // Get the interface by its name
      Interface controllerInterface = this.FindController(name, controllersWithFrames);

      // Set the attribute PnSendClockFactor
      string sendClockFactorString = xmlReader.GetAttribute("SendclockFactor");
      // SendclockFactor is optional. When present it is stored on the interface that
      // FindController returned for ControllerName.
      if (sendClockFactorString != null)
      {
        // The value is parsed with the invariant culture, so non-numeric text throws and aborts
        // the whole Read.
        long sendClockFactor = long.Parse(sendClockFactorString, CultureInfo.InvariantCulture);
        AttributeUtilities.SetTransientPnSendClockFactor(controllerInterface, sendClockFactor);
      }

      // Read calculated part rt in PNController objects
      string calculatedPartRtString = xmlReader.GetAttribute("RTBandwidth");
      // Without RTBandwidth the possible send clock factors of this controller are not read
      // either, even when that attribute is present.
      if (calculatedPartRtString == null)
      {
        return;
      }

      long calculatedPartRt = long.Parse(calculatedPartRtString, CultureInfo.InvariantCulture);
      // Stored on the shared results, not per controller, so with several Controller elements the
      // last one carrying RTBandwidth wins.
      this.m_SyncDomainBusinessLogic.PNPlannerResults.CalculatedPartRt = calculatedPartRt;

      // Set possible send clock factors
      string possibleSendClockFactorsString = xmlReader.GetAttribute("PossibleSendclockFactors");

      // Can be null at higher SendClockFactors
      if (possibleSendClockFactorsString != null)
      {
        // The list is space-separated: "8 16 32" becomes 8, 16 and 32 in the order given.
        string[] possibleSendClockFactors = possibleSendClockFactorsString.Split(' ');

        // ilist can't be sorted, so we have to use a list
        List<long> possibleSendClockFactorsList = new List<long>();

        foreach (string possibleSc in possibleSendClockFactors)
        {
          // Each piece must be a whole number. An empty piece, as from two spaces in a row, makes
          // Convert.ToInt64 throw FormatException.
          possibleSendClockFactorsList.Add(Convert.ToInt64(possibleSc, CultureInfo.InvariantCulture));
        }

        // The list is keyed by the controller interface found above.
        this.m_SyncDomainBusinessLogic.PossibleSendClockFactors.Add(controllerInterface, possibleSendClockFactorsList);
      }
    }
    #endregion ReadController
    #endregion Controllers

    #region Frames
    #region ReadFrames

    /// <summary>
    /// Reads the frames.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <returns>The output frames.</returns>
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Used XmlTextReader to gain performance and for consistency.")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private List<PnPlannerOutputFrame> ReadFrames(XmlTextReader xmlReader)
    {
      // The first Frame with a given FrameId is kept. Later duplicates are still read in full,
      // subframes included, but dropped.
      List<PnPlannerOutputFrame> outputFrames = new List<PnPlannerOutputFrame>();
      HashSet<int> addedFrameIds = new HashSet<int>();
      // Runs until the Frames end tag. Whitespace, end tags and elements other than Frame are
      // skipped.
      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Frames")
        {
          break;
        }

        if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.Name != "Frame")
        {
          continue;
        }

        // ReadFrame leaves the reader on the Frame's end tag, or on the element or its attributes
        // when the element is empty. This loop then continues with the next sibling.
        PnPlannerOutputFrame outputFrame = this.ReadFrame(xmlReader);

        // With two frames of FrameId 120, only the first is added and later mapped onto the frame
        // data.
        if (addedFrameIds.Contains(outputFrame.FrameID))
        {
          continue;
        }

        addedFrameIds.Add(outputFrame.FrameID);
        outputFrames.Add(outputFrame);
      }

      return outputFrames;
    }

    /// <summary>
    /// Reads the frame.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <returns>PNPlanner Output frame.</returns>
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Used XmlTextReader to gain performance and for consistency.")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private PnPlannerOutputFrame ReadFrame(XmlTextReader xmlReader)
    {
      PnPlannerOutputFrame outputFrame = new PnPlannerOutputFrame();
      // Must be read before the attribute loop moves the reader onto attribute nodes, where
      // IsEmptyElement no longer describes the element.
      bool hasSubFrameElements = !xmlReader.IsEmptyElement;

      // Attributes are handled in document order, and unknown names are ignored. Each known
      // numeric one is parsed with the invariant culture, so malformed text throws.
      while (xmlReader.MoveToNextAttribute())
      {
        // read attributes
        switch (xmlReader.Name)
        {
          case "FrameId":
            outputFrame.FrameID = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "InputMsgId":
          // Both InputMsgId and InputFrameId fill OriginalFrameID, the key
          // UpdateFrameReferenceForController matches against the existing frame data. If both
          // appear, the later one in document order wins.
          case "InputFrameId":
            outputFrame.OriginalFrameID = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "RedundantFrameId":
            outputFrame.RedundantFrameID = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "ControllerLocalReductionRatio":
            outputFrame.ControllerLocalReductionRatio = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "DeviceLocalReductionRatio":
            outputFrame.DeviceLocalReductionRatio = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "ControllerLocalPhase":
            outputFrame.ControllerLocalPhase = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);

            // Phase number in all PnController objects has to be set
            outputFrame.Phase = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "DeviceLocalPhase":
            outputFrame.DeviceLocalPhase = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "Length":
            outputFrame.Length = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "Padding":
            outputFrame.Padding = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "PossibleReductionRatios":
            string possibleReductionRatios = xmlReader.Value;
            // Appends the space-separated ratios to the frame's PossibleReductionRatios.
            SetPossibleReductionRatios(possibleReductionRatios, outputFrame);
            break;
          case "SendclockFactor":
            outputFrame.SendclockFactor = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
            break;
          case "SFCRC16":
            // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
            outputFrame.SfCrc16 = bool.Parse(xmlReader.Value);
            break;
        }
      }

      // An empty Frame element has no end tag, so reading further would run into the next sibling
      // frame.
      if (!hasSubFrameElements)
      {
        return outputFrame;
      }

      // Reads children up to the Frame end tag, and only DfpSubFrame elements count.
      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Frame")
        {
          break;
        }

        if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.Name != "DfpSubFrame")
        {
          continue;
        }

        IPnPlannerOutputSubframe dfpFrame = ReadDfpFrame(xmlReader);

        // Subframes stays null for frames without DfpSubFrame children.
        // CreateDFPFrameModifications and SetOtherFrameAttributes treat that null as a plain
        // frame.
        if (outputFrame.Subframes == null)
        {
          outputFrame.Subframes = new List<IPnPlannerOutputSubframe>();
        }

        outputFrame.Subframes.Add(dfpFrame);
      }

      return outputFrame;
    }

    /// <summary>
    /// Sets the IList[int].
    /// </summary>
    /// <param name="possibleReductionRatios">PossibleReductionRatios as string.</param>
    /// <param name="outputFrame">The output frame.</param>
    private static void SetPossibleReductionRatios(string possibleReductionRatios, IPnPlannerOutputFrame outputFrame)
    {
      // A null or empty string leaves the list untouched.
      if (string.IsNullOrEmpty(possibleReductionRatios))
      {
        return;
      }

      string[] possibleReductionRatiosString = possibleReductionRatios.Split(' ');

      if (possibleReductionRatios == string.Empty)
      {
        return;
      }

      // "1 2 4" appends 1, 2 and 4. Values are added to what the list already holds, and
      // long.Parse throws on an empty piece.
      foreach (string s in possibleReductionRatiosString)
      {
        outputFrame.PossibleReductionRatios.Add(long.Parse(s, CultureInfo.InvariantCulture));
      }
    }

    /// <summary>
    /// Reads DFP frame.
    /// </summary>
    /// <param name="xmlReader">The XML reader.</param>
    /// <returns>PnPlannerOutputSubframe.</returns>
    private static PnPlannerOutputSubframe ReadDfpFrame(XmlReader xmlReader)
    {
      // Reads five required attributes. The asserts fire only in debug builds, and in any build a
      // missing attribute makes int.Parse throw ArgumentNullException.
      PnPlannerOutputSubframe returnVal = new PnPlannerOutputSubframe();
      string attribute = xmlReader.GetAttribute("SFId");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(attribute), "DfpFrame SFId cannot be retrieved");
      returnVal.SubframeId = int.Parse(attribute, CultureInfo.InvariantCulture);
      attribute = xmlReader.GetAttribute("PackSize");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(attribute), "DfpFrame Length cannot be retrieved");
      returnVal.Length = int.Parse(attribute, CultureInfo.InvariantCulture);
      attribute = xmlReader.GetAttribute("SFLength");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(attribute), "DfpFrame SFLength cannot be retrieved");
      returnVal.SFLength = int.Parse(attribute, CultureInfo.InvariantCulture);
      attribute = xmlReader.GetAttribute("InputMsgId");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(attribute), "DfpFrame InputMsgId cannot be retrieved");
      // MsgId is the planner input ID of the frame this subframe carries.
      // CreateDFPFrameModifications and GetIODeviceCoreIdList use it to look up that frame's data.
      returnVal.MsgId = int.Parse(attribute, CultureInfo.InvariantCulture);
      attribute = xmlReader.GetAttribute("Padding");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(attribute), "DfpFrame Padding cannot be retrieved");
      returnVal.Padding = int.Parse(attribute, CultureInfo.InvariantCulture);
      return returnVal;
    }
    #endregion ReadFrames
    #endregion Frames

    #region IRTCommonValues
    /// <summary>
    /// Reads the IRT common values.
    /// </summary>
    /// <param name="xmlReader">The XML reader.</param>
    private void ReadIRTCommonValues(XmlTextReader xmlReader)
    {
      // Reads the attributes of the current element only, without advancing the reader.
      this.m_PlannerHelper.StartupMode = xmlReader.GetAttribute("IrtStartupMode");
      if (string.IsNullOrEmpty(this.m_PlannerHelper.StartupMode))
      {
        System.Diagnostics.Debug.Fail("IRT Startup mode cannot be retrieved from PnPlanner");
      }

      string successString = xmlReader.GetAttribute("FastForwarding");
      // On failure TryParse writes false or 0 into the helper's field, so a missing value resets
      // it rather than keeping an older one. Only debug builds report the failure.
      if (!bool.TryParse(successString, out this.m_PlannerHelper.FastForwarding))
      {
        System.Diagnostics.Debug.Fail("Calculated value for FastForwarding cannot be retrieved.");
      }

      successString = xmlReader.GetAttribute("FramePreamble");
      // FramePreamble is parsed as an unsigned integer, so negative text counts as a failure.
      if (!uint.TryParse(successString, NumberStyles.Integer, CultureInfo.InvariantCulture, out this.m_PlannerHelper.FramePreamble))
      {
        System.Diagnostics.Debug.Fail("Calculated value for FastForwarding cannot be retrieved.");
      }

      successString = xmlReader.GetAttribute("RedundancyExists");
      if (!bool.TryParse(successString, out this.m_PlannerHelper.RedundancyExists))
      {
        System.Diagnostics.Debug.Fail("Calculated value for RedundancyExists cannot be retrieved.");
      }

      // Read calculated part irt in PNController objects
      successString = xmlReader.GetAttribute("IRTBandwidth");
      long calculatedPartIrt;
      // On failure calculatedPartIrt is 0, and that 0 is still stored below.
      if (!long.TryParse(successString, NumberStyles.Integer, CultureInfo.InvariantCulture, out calculatedPartIrt))
      {
        System.Diagnostics.Debug.Fail("Calculated value for IRTBandwidth cannot be retrieved.");
      }

      this.m_SyncDomainBusinessLogic.PNPlannerResults.CalculatedPartIrt = calculatedPartIrt;
    }
    #endregion IRTCommonValues

    #region IrtSwitches
    /// <summary>
    /// Reads the IRT switches.
    /// </summary>
    /// <param name="xmlReader">The XML reader.</param>
    /// <param name="outputFrames">The output frames.</param>
    /// <param name="interfacesOfSwitchNames">Dictionary of Interface names by switch name.</param>
    private void ReadIrtSwitches(XmlTextReader xmlReader, List<PnPlannerOutputFrame> outputFrames, Dictionary<string, Interface> interfacesOfSwitchNames)
    {
      // Scans up to the IrtSwitches end tag, and each switch gets its own fresh set of port
      // elements.
      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "IrtSwitches")
        {
          return;
        }

        // Nodes that pass this test go to ReadIrtSwitch. It returns null unless the node has a
        // Name attribute found in interfacesOfSwitchNames, and such nodes are skipped below.
        if (xmlReader.NodeType != XmlNodeType.Element && xmlReader.Name != "IrtSwitch")
        {
          continue;
        }

        HashSet<PortElement> irtTopPortsOfInterface = new HashSet<PortElement>();
        Interface irtSwitch = this.ReadIrtSwitch(xmlReader, outputFrames, interfacesOfSwitchNames, irtTopPortsOfInterface);
        // Switches without any Port element get no preamble attributes and no entry in
        // AllIrtTopPorts.
        if (irtSwitch == null || irtTopPortsOfInterface.Count <= 0)
        {
          continue;
        }

        foreach (PortElement pe in irtTopPortsOfInterface)
        {
          // Port element numbers were already shifted by one in ReadIrtSwitch, so UniquePortNumber
          // + 1 is compared. XML Nr 1 gives pe.Nr 2 and matches the port whose UniquePortNumber is
          // 1. Ports not found on the switch are skipped.
          Port port = NavigationUtilities.GetPortModules(irtSwitch).FirstOrDefault(p => p.AttributeAccess.GetAnyAttribute<int>("UniquePortNumber", new AttributeAccessCode(), 0) + 1 == pe.Nr);
          if (port == null)
          {
            continue;
          }

          // Writes the short preamble flag onto the matching port module. A PortElement whose flag
          // was missing or unparsable carries the value it was constructed with.
          port.AttributeAccess.SetAnyAttribute<bool>("PnIrtUsingShortPreamble", pe.UsingShortPreamble);
        }

        // The port set is stored under the hash code of the switch interface.
        this.m_SyncDomainBusinessLogic.PNPlannerResults.AllIrtTopPorts.Add(irtSwitch.GetHashCode(), irtTopPortsOfInterface);
      }
    }

    /// <summary>
    /// Reads a IRT switch.
    /// </summary>
    /// <param name="xmlReader">XML Reader.</param>
    /// <param name="outputFrames">Dictionary of outputFrames with frame ids as keys.</param>
    /// <param name="interfacesOfSwitchNames">Dictionary of Interface names by switch name.</param>
    /// <param name="irtTopPortsOfInterface">The hash set in which the IRT top port numbers will be added.</param>
    /// <returns>The corresbondend <see cref="Interface"/>.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private Interface ReadIrtSwitch(XmlTextReader xmlReader, List<PnPlannerOutputFrame> outputFrames, Dictionary<string, Interface> interfacesOfSwitchNames, HashSet<PortElement> irtTopPortsOfInterface)
    {
      // Collects LineRxDelay values per port. They are stored only when the IrtSwitch end tag is
      // reached.
      Dictionary<int, int> lineRxDelaysOfPorts = new Dictionary<int, int>();

      // Get switch name and store it
      string switchName = xmlReader.GetAttribute("Name");
      // For an unknown or unnamed switch, null is returned and its children are not read here. The
      // caller's loop then continues scanning from the next node.
      if (string.IsNullOrEmpty(switchName) || !interfacesOfSwitchNames.ContainsKey(switchName))
      {
        return null;
      }

      Interface irtSwitch = interfacesOfSwitchNames[switchName];
      int usedBridgingDelay;

      // Write attribute PnIRTSwitchBrindgingDelay
      string calculatedBridgeDelayString = xmlReader.GetAttribute("CalculatedBridgeDelay");
      if (string.IsNullOrEmpty(calculatedBridgeDelayString))
      {
        // Without a planner value, the configured PnIrtSwitchBridgingDelay is used instead, or 0
        // when unset.
        usedBridgingDelay = irtSwitch.AttributeAccess.GetAnyAttribute<int>("PnIrtSwitchBridgingDelay", new AttributeAccessCode(), 0);
      }
      else
      {
        usedBridgingDelay = int.Parse(calculatedBridgeDelayString, CultureInfo.InvariantCulture);
      }

      // Either way the delay in use is written back as the actual bridging delay, cast to uint.
      irtSwitch.AttributeAccess.SetAnyAttribute<uint>("PnIrtSwitchActualBridgingDelay", (uint)usedBridgingDelay);

      // Set up FrameDictionary
      Dictionary<int, PnPlannerOutputFrame> frameDictionary = this.FormFrameDictionary(outputFrames);

      // Initialise MsgBlocks (RxPortGroups) Structure
      this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008FramesBlocks[switchName] = new List<IPnPlannerOutputFrame>();

      // Initialise BeginEndBlocks (RxPortGroups) Structure
      this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008BeginEndAssigmentBlocks[switchName] =
        new Dictionary<int, List<IPnPlannerOutputBeginEndAssignment>>();

      // Initialise PhaseBlocks (TxRxPeriodGroups) Structure
      this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008PhaseAssigmentBlocks[switchName] =
        new Dictionary<int, List<IPnPlannerOutputPhaseAssignment>>();

      // Holds the Nr of the most recent RxPort element, so RxPortMsg and LineRxDelay elements
      // after it belong to that port. It is 0 before any RxPort appears.
      int rxPortNumber = 0;
      while (xmlReader.Read())
      {
        // Max line delays are registered only on this regular end. The early returns below skip
        // it, as does an unknown switch.
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "IrtSwitch")
        {
          this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008MaxLineRxDelays.Add(switchName, lineRxDelaysOfPorts);
          break;
        }

        if (xmlReader.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        switch (xmlReader.Name)
        {
          case "Port":
            string nrString = xmlReader.GetAttribute("Nr");
            if (string.IsNullOrEmpty(nrString))
            {
              // A Port without Nr ends this switch early, leaving the reader inside it. The
              // caller's loop continues scanning from that point.
              return irtSwitch;
            }

            // XML port numbers start at 0, so Nr 0 becomes PortElement 1.
            PortElement pe = new PortElement(int.Parse(nrString, CultureInfo.InvariantCulture) + 1);

            // Write whether using short preamble (IRT-Top) or not
            string usingShortPreambleString = xmlReader.GetAttribute("UsingShortPreamble");
            // Empty or unparsable text leaves UsingShortPreamble as constructed. "True" in any
            // letter case sets it.
            if (!string.IsNullOrEmpty(usingShortPreambleString))
            {
              bool usingShortPreamble;
              if (bool.TryParse(usingShortPreambleString, out usingShortPreamble))
              {
                pe.UsingShortPreamble = usingShortPreamble;
              }
            }

            // Added to a HashSet, so PortElement equality decides whether a repeated Nr adds a
            // second entry.
            irtTopPortsOfInterface.Add(pe);
            break;
          case "RxPort":
            string successString = xmlReader.GetAttribute("Nr");
            // An unparsable RxPort Nr ends the switch early, as for Port.
            if (!int.TryParse(successString, NumberStyles.Integer, CultureInfo.InvariantCulture, out rxPortNumber))
            {
              return irtSwitch;
            }

            break;
          case "RxPortMsg":
            // A message received on the current Rx port.
            this.ReadMsg(xmlReader, switchName, rxPortNumber, frameDictionary);
            break;
          case "TxLocalMsg":
            // Locally sent messages pass -1, which ReadMsg turns into RxPort 0.
            this.ReadMsg(xmlReader, switchName, -1, frameDictionary);
            break;
          case "RedBeginEndGroup":
            this.ReadRedBeginEndAssignment(xmlReader, switchName);
            break;
          case "LineRxDelay":
            string delayString = xmlReader.GetAttribute("Delay");
            int delay;
            // A Delay that does not parse ends the switch early, and its delays are then not
            // stored. Delays are keyed by rxPortNumber + 1, so one after RxPort Nr 2 lands at key
            // 3. A second delay for the same port makes Dictionary.Add throw.
            if (!int.TryParse(delayString, NumberStyles.Integer, CultureInfo.InvariantCulture, out delay))
            {
              return irtSwitch;
            }

            // Save delay at key [rxPortNumber+1], because remote ports at port tables are not zero indexed in xml files
            lineRxDelaysOfPorts.Add(rxPortNumber + 1, delay);
            break;
          case "LocalRTC3Period":
            string localRxEndString = xmlReader.GetAttribute("End");
            long localRxEnd;
            // The End value of the local RTC3 period is stored keyed by the switch interface.
            if (!long.TryParse(localRxEndString, NumberStyles.Integer, CultureInfo.InvariantCulture, out localRxEnd))
            {
              return irtSwitch;
            }

            this.m_SyncDomainBusinessLogic.PNPlannerResults.LocalRxPeriodNoSyncValues.Add(irtSwitch, localRxEnd);
            break;
        }
      }

      return irtSwitch;
    }

    /// <summary>
    /// Forms the frame dictionary.
    /// </summary>
    /// <param name="outputFrames">The output frames.</param>
    /// <returns>Dictioary with frame ids as key and the corresponding PnPlanner Output Frame as values.</returns>
    private Dictionary<int, PnPlannerOutputFrame> FormFrameDictionary(List<PnPlannerOutputFrame> outputFrames)
    {
      // Rebuilt for each switch from the same list. ReadFrames has already dropped duplicate
      // FrameIDs, so the check only guards the Add.
      Dictionary<int, PnPlannerOutputFrame> frameDictionary = new Dictionary<int, PnPlannerOutputFrame>();
      foreach (PnPlannerOutputFrame outputFrame in outputFrames)
      {
        if (!frameDictionary.ContainsKey(outputFrame.FrameID))
        {
          frameDictionary.Add(outputFrame.FrameID, outputFrame);
        }
      }

      return frameDictionary;
    }

    /// <summary>
    /// Reads a message.
    /// </summary>
    /// <param name="pnPlannerReader">The PnPlanner reader.</param>
    /// <param name="switchName">Name of the switch.</param>
    /// <param name="rxPortNumber">The Rx port number.</param>
    /// <param name="messages">The messages.</param>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private void ReadMsg(XmlReader pnPlannerReader, string switchName, int rxPortNumber, IDictionary<int, PnPlannerOutputFrame> messages)
    {
      // id stays 0 when FrameId is missing, and the lookup below then tries key 0.
      int id = 0;
      PnPlannerOutputFrame outputFrame = new PnPlannerOutputFrame();

      string stringInt;

      // Write Parameters of Message
      stringInt = pnPlannerReader.GetAttribute("FrameId");
      if (!string.IsNullOrEmpty(stringInt))
      {
        id = int.Parse(stringInt, CultureInfo.InvariantCulture);
        outputFrame.FrameID = id;
      }

      // sfId 0 means the message refers to the whole frame rather than one of its DFP subframes.
      int sfId = 0;
      stringInt = pnPlannerReader.GetAttribute("SFId");
      if (!string.IsNullOrEmpty(stringInt))
      {
        sfId = int.Parse(stringInt, CultureInfo.InvariantCulture);
      }

      stringInt = pnPlannerReader.GetAttribute("Time");
      if (!string.IsNullOrEmpty(stringInt))
      {
        // Time becomes FrameSendOffset. uint.Parse rejects negative text.
        outputFrame.FrameSendOffset = uint.Parse(stringInt, CultureInfo.InvariantCulture);
      }

      // Local true or false?
      stringInt = pnPlannerReader.GetAttribute("Local");
      // Local becomes 1 only for "true" in any letter case, and otherwise keeps its default. Text
      // other than true or false throws.
      if (!string.IsNullOrEmpty(stringInt) && bool.Parse(stringInt))
      {
        outputFrame.Local = 1;
      }

      // Get end port number and save it
      stringInt = pnPlannerReader.GetAttribute("TxPorts");
      if (!string.IsNullOrEmpty(stringInt))
      {
        // TxPorts "0,2" yields ports 1 and 3, since XML ports are zero-based.
        IEnumerable<int> portList = GetIntList(stringInt);

        foreach (int txPort in portList)
        {
          // Increment port number by one because ports are zero indexed in xml files
          outputFrame.Ports.Add(txPort + 1);
        }
      }

      // EtherType should be 0x88C2
      outputFrame.EtherType = ProfinetEthertype;

      // Increment port number by one because ports are zero indexed in xml files
      outputFrame.RxPort = rxPortNumber + 1;

      // Only messages whose FrameId matches a frame read under Frames get length, padding, phase,
      // reduction ratio and redundancy values. Others are still added, with only their own
      // attributes.
      if (messages.ContainsKey(id))
      {
        SetOtherFrameAttributes(messages, id, sfId, outputFrame);
      }

      // Write to block
      this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008FramesBlocks[switchName].Add(outputFrame);
    }

    /// <summary>
    /// Sets the other frame attributes.
    /// </summary>
    /// <param name="messages">The messages.</param>
    /// <param name="frameId">The frame id.</param>
    /// <param name="sfId">The sf id.</param>
    /// <param name="outputFrame">The output frame.</param>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private static void SetOtherFrameAttributes(IDictionary<int, PnPlannerOutputFrame> messages, int frameId, int sfId, PnPlannerOutputFrame outputFrame)
    {
      // The caller has checked that frameId is a key, so this lookup cannot miss.
      PnPlannerOutputFrame originalFrame = messages[frameId];
      // With subframes and a nonzero SFId, length and padding come from the matching DfpSubFrame:
      // SFId 3 takes PackSize and Padding of subframe 3. Otherwise, or if no subframe matches, the
      // whole frame's values are used.
      if (originalFrame.Subframes != null && sfId != 0)
      {
        bool found = false;
        foreach (IPnPlannerOutputSubframe subframe in originalFrame.Subframes)
        {
          if (subframe.SubframeId != sfId)
          {
            continue;
          }

          found = true;
          outputFrame.Length = subframe.Length;
          outputFrame.Padding = subframe.Padding;
          break;
        }

        if (!found)
        {
          System.Diagnostics.Debug.Fail("Original subframe cannot be retrieved.");
          outputFrame.Length = originalFrame.Length;
          outputFrame.Padding = originalFrame.Padding;
        }
      }
      else
      {
        outputFrame.Length = originalFrame.Length;
        outputFrame.Padding = originalFrame.Padding;
      }

      outputFrame.Phase = originalFrame.Phase;
      // The message's ReductionRatio is the controller-local one of the frame.
      outputFrame.ReductionRatio = originalFrame.ControllerLocalReductionRatio;
      // SyncFrame is copied as it stands on the frame from ReadFrame, which reads no SyncFrame
      // attribute from the XML.
      outputFrame.SyncFrame = originalFrame.SyncFrame;
      outputFrame.RedundantFrameID = originalFrame.RedundantFrameID;
    }

    /// <summary>
    /// Gets a int[] by int list string.
    /// </summary>
    /// <param name="intListString">The int list string.</param>
    /// <returns>Returns a IEnumerable of int.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Variable int, no problem.")]
    private static IEnumerable<int> GetIntList(string intListString)
    {
      // Splits on commas only. int.Parse tolerates spaces around a number, but an empty piece, as
      // in "1,,2", throws.
      List<int> ret = new List<int>(16);

      string[] intsAsStrings = intListString.Split(',');

      foreach (string intAsString in intsAsStrings)
      {
        ret.Add(int.Parse(intAsString, CultureInfo.InvariantCulture));
      }

      return ret;
    }

    /// <summary>
    /// Get the number RedBeginEndAssignments and PhaseAssignments per port for a IRT Switch from PnPlanner output file.
    /// Assignments are saved to structure.
    /// </summary>
    /// <param name="pnPlannerReader">The PN planner reader.</param>
    /// <param name="deviceName">Name of the device.</param>
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Used XmlTextReader to gain performance and for consistency.")]
    private void ReadRedBeginEndAssignment(XmlTextReader pnPlannerReader, string deviceName)
    {
      // Collects, per port, begin/end assignments keyed by group Nr and phase assignments keyed by
      // phase number, for this one RedBeginEndGroup.
      BeginEndAssignments beginEndAssignments = new BeginEndAssignments(new Dictionary<int, Dictionary<int, IPnPlannerOutputBeginEndAssignment>>());
      PhaseAssignments phaseAssignments = new PhaseAssignments(new Dictionary<int, Dictionary<int, IPnPlannerOutputPhaseAssignment>>());

      // Holds the Nr of the latest Port element. Period groups read before any Port go to port 0.
      int portNumber = 0;
      while (pnPlannerReader.Read())
      {
        if (pnPlannerReader.NodeType == XmlNodeType.EndElement && pnPlannerReader.Name == "RedBeginEndGroup")
        {
          break;
        }

        if (pnPlannerReader.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        switch (pnPlannerReader.Name)
        {
          case "Port":
            string successString = pnPlannerReader.GetAttribute("Nr");
            // An unparsable Port Nr drops the whole group, and nothing collected so far is saved.
            if (!int.TryParse(successString, NumberStyles.Integer, CultureInfo.InvariantCulture, out portNumber))
            {
              return;
            }

            break;
          case "RxPeriodGroup":
            // Rx and Tx groups share the same reader code. The flag decides which half of the
            // assignments is filled.
            ReadPeriodGroup(false, pnPlannerReader, beginEndAssignments, portNumber, phaseAssignments);
            break;
          case "TxPeriodGroup":
            ReadPeriodGroup(true, pnPlannerReader, beginEndAssignments, portNumber, phaseAssignments);
            break;
        }
      }

      // Save beginEndAssignments to PnPlannerResults
      foreach (KeyValuePair<int, Dictionary<int, IPnPlannerOutputBeginEndAssignment>> beginEndByPort in beginEndAssignments.BeginEndAssignmentsOfAllPorts)
      {
        // Port keys are shifted by one, so XML port 0 becomes 1. Add throws when the switch
        // already has an entry for that port, so a port may appear in only one RedBeginEndGroup
        // per switch.
        this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008BeginEndAssigmentBlocks[deviceName].Add(beginEndByPort.Key + 1, new List<IPnPlannerOutputBeginEndAssignment>());
        foreach (IPnPlannerOutputBeginEndAssignment beginEndAssignment in beginEndByPort.Value.Values)
        {
          // Add 1 to port number as port numbers are zero indexed in xml file
          this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008BeginEndAssigmentBlocks[deviceName][beginEndByPort.Key + 1].Add(beginEndAssignment);
        }
      }

      // Fills in dummy phase entries before the phase assignments are saved below.
      ReferenceDummyAssignments(new PhaseAssignments(phaseAssignments.PhaseAssignmentsOfAllPorts));

      // Save phaseAssignments to PnPlannerResults
      foreach (KeyValuePair<int, Dictionary<int, IPnPlannerOutputPhaseAssignment>> phaseAssignmentByPort in phaseAssignments.PhaseAssignmentsOfAllPorts)
      {
        // Uses the same +1 shift and the same one-group-per-port rule as the begin/end blocks
        // above.
        this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008PhaseAssigmentBlocks[deviceName].Add(phaseAssignmentByPort.Key + 1, new List<IPnPlannerOutputPhaseAssignment>());
        foreach (IPnPlannerOutputPhaseAssignment phaseAssignment in phaseAssignmentByPort.Value.Values)
        {
          this.m_SyncDomainBusinessLogic.PNPlannerResults.Config2008PhaseAssigmentBlocks[deviceName][phaseAssignmentByPort.Key + 1].Add(phaseAssignment);
        }
      }
    }

    /// <summary>
    /// Reads the period group.
    /// </summary>
    /// <param name="isTxPeriod">if set to <c>true</c> if its a tx period.</param>
    /// <param name="pnPlannerReader">The PN planner reader.</param>
    /// <param name="beginEndAssignments">All begin end assignments structure.</param>
    /// <param name="portNumber">The port number.</param>
    /// <param name="phaseAssignments">All phase assignments structure.</param>
    private static void ReadPeriodGroup(bool isTxPeriod, XmlTextReader pnPlannerReader, BeginEndAssignments beginEndAssignments, int portNumber, PhaseAssignments phaseAssignments)
    {
      Dictionary<int, IPnPlannerOutputBeginEndAssignment> beginEndAssignmentsOfPort;
      Dictionary<int, IPnPlannerOutputPhaseAssignment> phaseAssignmentsOfPort;
      // Both per-port dictionaries are created together, so a port present in one is present in
      // the other.
      if (beginEndAssignments.BeginEndAssignmentsOfAllPorts.ContainsKey(portNumber))
      {
        beginEndAssignmentsOfPort = beginEndAssignments.BeginEndAssignmentsOfAllPorts[portNumber];
        phaseAssignmentsOfPort = phaseAssignments.PhaseAssignmentsOfAllPorts[portNumber];
      }
      else
      {
        beginEndAssignmentsOfPort = new Dictionary<int, IPnPlannerOutputBeginEndAssignment>();
        beginEndAssignments.BeginEndAssignmentsOfAllPorts.Add(portNumber, beginEndAssignmentsOfPort);
        phaseAssignmentsOfPort = new Dictionary<int, IPnPlannerOutputPhaseAssignment>();
        phaseAssignments.PhaseAssignmentsOfAllPorts.Add(portNumber, phaseAssignmentsOfPort);
      }

      string numberAttribute = pnPlannerReader.GetAttribute("Nr");
      System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(numberAttribute), "PnPlanner assignment number cannot be retrieved");
      // Nr identifies the begin/end assignment. An Rx and a Tx group with the same Nr on the same
      // port share one object, filling its RX and TX halves.
      int assignmentNumber = int.Parse(numberAttribute, CultureInfo.InvariantCulture);
      PnPlannerOutputBeginEndAssignment beginEndAssignment;
      if (!beginEndAssignmentsOfPort.ContainsKey(assignmentNumber))
      {
        beginEndAssignment = new PnPlannerOutputBeginEndAssignment();
        beginEndAssignmentsOfPort.Add(assignmentNumber, beginEndAssignment);
      }
      else
      {
        beginEndAssignment = beginEndAssignmentsOfPort[assignmentNumber] as PnPlannerOutputBeginEndAssignment;
      }

      System.Diagnostics.Debug.Assert(beginEndAssignment != null, "BeginEndAssignment cannot be retrieved");

      numberAttribute = pnPlannerReader.GetAttribute("Start");
      // Start sets the red period begin of the chosen direction.
      if (!string.IsNullOrEmpty(numberAttribute))
      {
        uint red = uint.Parse(numberAttribute, CultureInfo.InvariantCulture);
        if (isTxPeriod)
        {
          beginEndAssignment.TX_RedPeriodBegin = red;
        }
        else
        {
          beginEndAssignment.RX_RedPeriodBegin = red;
        }
      }

      numberAttribute = pnPlannerReader.GetAttribute("End");
      // End is written both as the orange period begin and as the red-orange period end, so End
      // 5000 sets both to 5000.
      if (!string.IsNullOrEmpty(numberAttribute))
      {
        uint orange = uint.Parse(numberAttribute, CultureInfo.InvariantCulture);
        if (isTxPeriod)
        {
          beginEndAssignment.TX_OrangePeriodBegin = orange;
          beginEndAssignment.TX_RedOrangePeriodEnd = orange;
        }
        else
        {
          beginEndAssignment.RX_OrangePeriodBegin = orange;
          beginEndAssignment.RX_RedOrangePeriodEnd = orange;
        }
      }

      numberAttribute = pnPlannerReader.GetAttribute("Phase");
      // Without a Phase list, only the begin/end values are recorded.
      if (string.IsNullOrEmpty(numberAttribute))
      {
        return;
      }

      // Phase "1,3" with Nr 2 in an Rx group sets RX_OrangeBegin, RX_ReservedBegin and
      // RX_ReservedEnd to 2 for phases 1 and 3. A later group listing the same phase overwrites
      // these values.
      IEnumerable<int> phases = GetIntList(numberAttribute);
      foreach (int phase in phases)
      {
        PnPlannerOutputPhaseAssignment phaseAssignment;
        if (!phaseAssignmentsOfPort.ContainsKey(phase))
        {
          phaseAssignment = new PnPlannerOutputPhaseAssignment();
          phaseAssignment.Phase = phase;
          phaseAssignmentsOfPort.Add(phase, phaseAssignment);
        }
        else
        {
          phaseAssignment = phaseAssignmentsOfPort[phase] as PnPlannerOutputPhaseAssignment;
        }

        System.Diagnostics.Debug.Assert(phaseAssignment != null, "Phase assignment cannot be retrieved");
        if (isTxPeriod)
        {
          phaseAssignment.TX_OrangeBegin = assignmentNumber;
          phaseAssignment.TX_ReservedBegin = assignmentNumber;
          phaseAssignment.TX_ReservedEnd = assignmentNumber;
        }
        else
        {
          phaseAssignment.RX_OrangeBegin = assignmentNumber;
          phaseAssignment.RX_ReservedBegin = assignmentNumber;
          phaseAssignment.RX_ReservedEnd = assignmentNumber;
        }
      }
    }

    /// <summary>
    /// References the dummy assignments.
    /// </summary>
    /// <param name="phaseAssignments">The phase assignments.</param>
    private static void ReferenceDummyAssignments(PhaseAssignments phaseAssignments)
    {
      // For each port, phases whose RX or TX orange begin is -1 are treated as dummies. They get
      // the number after the highest value found on that port.
      foreach (KeyValuePair<int, Dictionary<int, IPnPlannerOutputPhaseAssignment>> port in phaseAssignments.PhaseAssignmentsOfAllPorts)
      {
        int lastRx = -1;
        int lastTx = -1;
        List<int> rxDummyKeys = new List<int>();
        List<int> txDummyKeys = new List<int>();

        foreach (KeyValuePair<int, IPnPlannerOutputPhaseAssignment> pair in port.Value)
        {
          int key = pair.Key;
          IPnPlannerOutputPhaseAssignment assignment = pair.Value;

          // Tracks the highest RX and TX values over all phases of the port. A dummy's -1 never
          // raises them.
          if (assignment.RX_OrangeBegin > lastRx)
          {
            lastRx = assignment.RX_OrangeBegin;
          }

          if (assignment.TX_OrangeBegin > lastTx)
          {
            lastTx = assignment.TX_OrangeBegin;
          }

          if (assignment.RX_OrangeBegin == -1)
          {
            rxDummyKeys.Add(key);
          }

          if (assignment.TX_OrangeBegin == -1)
          {
            txDummyKeys.Add(key);
          }
        }

        // With RX values 0, 2 and -1, lastRx is 2, becomes 3, and the -1 phase gets 3. If every
        // phase is -1, the dummies get 0.
        lastTx++;
        lastRx++;

        for (int i = 0; i < rxDummyKeys.Count; i++)
        {
          // Casts to the concrete class to write the fields. ReadPeriodGroup stores only instances
          // of that class.
          PnPlannerOutputPhaseAssignment dummyAssignment = (PnPlannerOutputPhaseAssignment)port.Value[rxDummyKeys[i]];
          dummyAssignment.RX_OrangeBegin = lastRx;
          dummyAssignment.RX_ReservedBegin = lastRx;
          dummyAssignment.RX_ReservedEnd = lastRx;
        }

        for (int i = 0; i < txDummyKeys.Count; i++)
        {
          PnPlannerOutputPhaseAssignment dummyAssignment = (PnPlannerOutputPhaseAssignment)port.Value[txDummyKeys[i]];
          dummyAssignment.TX_OrangeBegin = lastTx;
          dummyAssignment.TX_ReservedBegin = lastTx;
          dummyAssignment.TX_ReservedEnd = lastTx;
        }
      }
    }
    #endregion IrtSwitches

    #region OutputFingerPrint
    /// <summary>
    /// Reads the output finger print.
    /// </summary>
    /// <param name="xmlReader">The XML reader.</param>
    private void ReadOutputFingerPrint(XmlReader xmlReader)
    {
      // Stays empty when the element has no Value attribute. The result replaces any earlier
      // fingerprint.
      string fp = string.Empty;
      // Other attributes of the element are ignored.
      while (xmlReader.MoveToNextAttribute())
      {
        switch (xmlReader.Name)
        {
          case "Value":
            fp = xmlReader.Value;
            break;
        }
      }

      this.m_SyncDomainBusinessLogic.PNPlannerResults.PnPlannerOutputFingerprint = fp;
    }
    #endregion OutputFingerPrint

    #region TxRxPeriodsByPhase

    /// <summary>
    /// Reads the period and bandwidth informations by phase.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    private void ReadTxRxPeriodsByPhase(XmlTextReader xmlReader, InterfaceFrameDataList controllersWithFrames)
    {
      // A single list that every controller submodule below receives.
      List<IPnPlannerOutputBandwidthsForPhases> phasesToBandwidths = new List<IPnPlannerOutputBandwidthsForPhases>();
      PnPlannerOutputBandwidthsForPhases bandwidthForPhase = null;

      HashSet<long> inputFramePhases, outputFramePhases;
      // The phases in use are computed from the current frame data before this section's XML is
      // read.
      this.GetUsedPhases(controllersWithFrames, out inputFramePhases, out outputFramePhases);

      while (xmlReader.Read())
      {
        if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "TxRxPeriodsByPhase")
        {
          break;
        }

        if (xmlReader.NodeType != XmlNodeType.Element)
        {
          continue;
        }

        if (xmlReader.Name != "TxRxPeriod")
        {
          continue;
        }

        // Attributes are read in document order. Phase starts a new entry and MaxPortActivity
        // fills the latest one, so MaxPortActivity before the first Phase is skipped.
        while (xmlReader.MoveToNextAttribute())
        {
          switch (xmlReader.Name)
          {
            case "Phase":
              bandwidthForPhase = new PnPlannerOutputBandwidthsForPhases { Phase = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture) };
              phasesToBandwidths.Add(bandwidthForPhase);
              break;
            case "MaxPortActivity":
              if (bandwidthForPhase == null)
              {
                // This continue moves to the next attribute, not the next element.
                continue;
              }

              int maxPortActivity = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);

              // For phase 3 with MaxPortActivity 40, input bandwidth is 40 if an Rx frame occupies
              // phase 3, else 0. Output bandwidth works the same way for Tx frames.
              bandwidthForPhase.InputBandwidth = inputFramePhases.Contains(bandwidthForPhase.Phase) ? maxPortActivity : 0;
              bandwidthForPhase.OutputBandwidth = outputFramePhases.Contains(bandwidthForPhase.Phase) ? maxPortActivity : 0;
              break;
          }
        }
      }

      if (controllersWithFrames == null)
      {
        return;
      }

      // One per shared device
      foreach (Interface controller in controllersWithFrames.AllPnFrames.Keys)
      {
        // Only PROFINET controller interface submodules get an entry.
        if (!Utility.IsProfinetControllerInterfaceSubmodule(controller))
        {
          continue;
        }

        // Entries are keyed by submodule name with container and station, and all of them refer to
        // the same phasesToBandwidths list.
        string submoduleWithPath = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(controller);

        // One per S0
        this.m_SyncDomainBusinessLogic.PNPlannerResults.BandwidthsForPhases[submoduleWithPath] = phasesToBandwidths;
      }
    }

    /// <summary>
    /// Gets the used phases.
    /// </summary>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    /// <param name="inputFramePhases">The input frame phases.</param>
    /// <param name="outputFramePhases">The output frame phases.</param>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "2# Used output for lazy initialisation.")]
    private void GetUsedPhases(InterfaceFrameDataList controllersWithFrames, out HashSet<long> inputFramePhases, out HashSet<long> outputFramePhases)
    {
      // Framedictionary von PnPlanner ist nach Ausführung nicht mehr gefüllt.
      Dictionary<long, IPnFrameData> frameDictionary = new Dictionary<long, IPnFrameData>();

      // Flattens the frames of all controllers by FrameID. Dictionary.Add throws if two frames
      // share an ID.
      foreach (KeyValuePair<Interface, List<IPnFrameData>> frames in controllersWithFrames.AllPnFrames)
      {
        if (frames.Value == null)
        {
          continue;
        }

        foreach (IPnFrameData frameData in frames.Value)
        {
          frameDictionary.Add(frameData.FrameID, frameData);
        }
      }

      // Both maxima start at 1 and only grow to the largest DeviceLocalReductionRatio per
      // direction.
      long maxInputRR = 1;
      long maxOutputRR = 1;

      foreach (KeyValuePair<long, IPnFrameData> frameKeyValue in frameDictionary)
      {
        IPnFrameData frame = frameKeyValue.Value;

        // Dont count redundant frames twice
        if (frame.RedundantFrameID != 0 && frame.FrameID % 2 == 1)
        {
          // Of a redundant pair only the member with an even FrameID is counted, so frame 101 with
          // a RedundantFrameID set is skipped.
          continue;
        }

        // Frames with a direction other than Rx or Tx add nothing.
        switch (frame.FrameDirection)
        {
          case FrameDirectionEnumProperty.RxFrame:
            if (maxInputRR < frame.DeviceLocalReductionRatio)
            {
              maxInputRR = frame.DeviceLocalReductionRatio;
            }

            break;
          case FrameDirectionEnumProperty.TxFrame:
            if (maxOutputRR < frame.DeviceLocalReductionRatio)
            {
              maxOutputRR = frame.DeviceLocalReductionRatio;
            }

            break;
        }
      }

      // In this second pass, each counted frame adds its phase and the phase's repeats, up to the
      // largest reduction ratio of its direction.
      inputFramePhases = new HashSet<long>();
      outputFramePhases = new HashSet<long>();

      foreach (KeyValuePair<long, IPnFrameData> frameKeyValue in frameDictionary)
      {
        IPnFrameData frame = frameKeyValue.Value;
        if (frame.RedundantFrameID != 0 && frame.FrameID % 2 == 1)
        {
          continue;
        }

        switch (frame.FrameDirection)
        {
          case FrameDirectionEnumProperty.RxFrame:
            FillPhasesOfFrame(inputFramePhases, frame, maxInputRR);
            break;
          case FrameDirectionEnumProperty.TxFrame:
            FillPhasesOfFrame(outputFramePhases, frame, maxOutputRR);
            break;
        }
      }
    }

    /// <summary>
    /// Fills the phases of frame.
    /// </summary>
    /// <param name="framePhases">The frame phases.</param>
    /// <param name="frameData">The frame data.</param>
    /// <param name="maxRR">The maximum RR.</param>
    private static void FillPhasesOfFrame(HashSet<long> framePhases, IPnFrameData frameData, long maxRR)
    {
      // With DeviceLocalPhase 1, DeviceLocalReductionRatio 2 and maxRR 8, this adds 1, 3, 5 and 7,
      // and stops at 9. The phase itself is added even when it exceeds maxRR.
      framePhases.Add(frameData.DeviceLocalPhase);

      long next = frameData.DeviceLocalPhase + frameData.DeviceLocalReductionRatio;

      while (next <= maxRR)
      {
        framePhases.Add(next);
        next += frameData.DeviceLocalReductionRatio;
      }
    }

    #endregion TxRxPeriodsByPhase

    #region ReadLog
    /// <summary>
    /// Reads and prints a log.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <returns>True, if it was an error.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Internal variable.")]
    private static bool ReadLog(XmlTextReader xmlReader)
    {
      // logType stays Unknown when the Log has no Type, and such an entry does not count as an
      // error.
      LogSeverity logType = LogSeverity.Unknown;
      PNPlannerException pnPlannerException = new PNPlannerException();
      bool ret = true;
      // Reads children until the Log end tag. For No, Type and Message, the inner Read moves onto
      // the text node whose Value holds the content.
      while (xmlReader.Read())
      {
        if (xmlReader.Name == "Log" && xmlReader.NodeType == XmlNodeType.EndElement)
        {
          break;
        }

        if (xmlReader.Name == "No" && xmlReader.NodeType == XmlNodeType.Element)
        {
          xmlReader.Read();
          pnPlannerException.No = int.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
        }

        if (xmlReader.Name == "Type" && xmlReader.NodeType == XmlNodeType.Element)
        {
          xmlReader.Read();
          pnPlannerException.Type = xmlReader.Value;
          // Parsed into LogSeverity ignoring letter case, so "error" becomes LogSeverity.Error. A
          // name that matches no member throws ArgumentException.
          logType = (LogSeverity)Enum.Parse(typeof(LogSeverity), xmlReader.Value, true);
        }

        if (xmlReader.Name == "Message" && xmlReader.NodeType == XmlNodeType.Element)
        {
          xmlReader.Read();
          pnPlannerException.Message = xmlReader.Value;
        }

        if (xmlReader.Name == "AdditionalInfo" && xmlReader.NodeType == XmlNodeType.Element)
        {
          // Reads the attributes of the AdditionalInfo start tag.
          AppendAdditionalInfo(xmlReader, pnPlannerException);
        }
      }

      // Only Error severity makes the result false. Entries of other severities are logged and
      // return true.
      if (logType == LogSeverity.Error)
      {
        ret = false;
      }

      // Logs the message with any "Error: " removed, so "Error: No path" becomes "PNPlanner: No
      // path.".
      ConsistencyLogger.Log(ConsistencyType.PN, logType, "Schedule Algortihm", string.Format(CultureInfo.InvariantCulture, "PNPlanner: {0}.", pnPlannerException.Message.Replace("Error: ", string.Empty)));

      return ret;
    }
    #endregion ReadLog

    /// <summary>
    /// Finds the controller by name.
    /// </summary>
    /// <param name="controllerName">Name of the controller.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    /// <returns>The interface with the right controller name.</returns>
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Can not declare as static since using non-static method.")]
    private Interface FindController(string controllerName, InterfaceFrameDataList controllersWithFrames)
    {
      AttributeAccessCode accessCode = new AttributeAccessCode();
      foreach (Interface controllerInterface in controllersWithFrames.AllPnFrames.Keys)
      {
        // Compares ControllerName with each interface's switch name from PnPlannerHelper. The
        // first match wins, and null is returned when none matches.
        string switchName = PnPlannerHelper.GetSwitchName(controllerInterface);
        // Interfaces without a switch name are skipped.
        if (!accessCode.IsOkay || string.IsNullOrEmpty(switchName))
        {
          // No exception because all interfaces without PROFINET controllers are also in AllPnFrames list with
          // empty sub device expert frame list.
          continue;
        }

        if (controllerName == switchName)
        {
          return controllerInterface;
        }
      }

      return null;
    }

    /// <summary>
    /// Updates the frame references on all controllers and frame elements.
    /// </summary>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    /// <param name="outputFrames">The output frames.</param>
    private void UpdateFrameReferences(InterfaceFrameDataList controllersWithFrames, List<PnPlannerOutputFrame> outputFrames)
    {
      // Each output frame is offered to every controller's frame list. A frame data entry is
      // renamed by at most one output frame, since FrameIdSet blocks later matches.
      foreach (PnPlannerOutputFrame outputFrame in outputFrames)
      {
        foreach (KeyValuePair<Interface, List<IPnFrameData>> frames in controllersWithFrames.AllPnFrames)
        {
          this.UpdateFrameReferenceForController(frames.Value, outputFrame);
        }
      }

      // Handle DFP-Frame modifications
      List<DfpFrameModification> dfpFrameModifications = this.CreateDFPFrameModifications(outputFrames, controllersWithFrames);
      // DFP frames are built after the renaming, so FrameID lookups in CreateDFPFrameModifications
      // see the updated IDs.
      this.UpdateDFPFrames(dfpFrameModifications, controllersWithFrames);
    }

    /// <summary>
    /// Converts and replaces original PN frames with new calculated according to PN planner output.
    /// </summary>
    /// <param name="dfpFrameModifications">List of created DFP frames.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    private void UpdateDFPFrames(List<DfpFrameModification> dfpFrameModifications, InterfaceFrameDataList controllersWithFrames)
    {
      // A null list means there are no DFP changes to apply.
      if (dfpFrameModifications == null)
      {
        return;
      }

      foreach (DfpFrameModification modification in dfpFrameModifications)
      {
        IPnDfpFrameData newDfpFrame = modification.DfpFrame;
        List<IPnFrameData> removedOriginalFrames = modification.OriginalFrames;

        // Iterates the sync domain's own interface frame list, not controllersWithFrames. The
        // latter is updated for the same interfaces further down.
        foreach (KeyValuePair<Interface, List<IPnFrameData>> pair in this.m_SyncDomainBusinessLogic.m_InterfaceFrameDataList.AllPnFrames)
        {
          Interface anInterface = pair.Key;
          List<IPnFrameData> frames = pair.Value;

          // An interface qualifies when its list holds the first original frame. All original
          // frames of the modification are then removed and the DFP frame is added once.
          if (!frames.Contains(removedOriginalFrames[0]))
          {
            // List of frames of interface does not contain sequence of frames
            continue;
          }

          // Remove the removed original frames
          foreach (IPnFrameData removedFrame in removedOriginalFrames)
          {
            frames.Remove(removedFrame);
          }

          // Add the newDfpFrame
          frames.Add(newDfpFrame);

          // The indexer throws KeyNotFoundException if the interface is missing from
          // controllersWithFrames.
          List<IPnFrameData> allFrames = controllersWithFrames.AllPnFrames[anInterface];

          // Remove the removed original frames
          foreach (IPnFrameData removedFrame in removedOriginalFrames)
          {
            allFrames.Remove(removedFrame);
          }

          // Add the newDfpFrame
          allFrames.Add(newDfpFrame);
        }
      }
    }

    /// <summary>
    /// Creates the DFP frame modifications.
    /// </summary>
    /// <param name="outputFrames">The output frames.</param>
    /// <param name="controllersWithFrames">The controllers with frames.</param>
    /// <returns>List of DFP frames</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private List<DfpFrameModification> CreateDFPFrameModifications(List<PnPlannerOutputFrame> outputFrames, InterfaceFrameDataList controllersWithFrames)
    {
      List<DfpFrameModification> modifications = new List<DfpFrameModification>();

      // controller interface equals first IO controller
      Interface controllerInterface = controllersWithFrames.AllPnFrames.FirstOrDefault(p => p.Key.PnIOC != null).Key;

      // Only output frames with at least one DfpSubFrame produce a modification.
      foreach (PnPlannerOutputFrame outputFrame in outputFrames)
      {
        if (outputFrame.Subframes == null)
        {
          continue;
        }

        if (outputFrame.Subframes.Count <= 0)
        {
          continue;
        }

        // Get CoreIDs of IO Devices of all sub frames
        List<int> subframeCoreIdList = this.GetIODeviceCoreIdList(controllersWithFrames, controllerInterface, outputFrame);
        // The core IDs from GetIODeviceCoreIdList are passed to the DFP frame's constructor.
        PnDfpFrameData dfpFrame = new PnDfpFrameData(subframeCoreIdList);
        dfpFrame.FrameID = outputFrame.FrameID;
        dfpFrame.FrameIdSet = true;
        dfpFrame.SfCrc16 = outputFrame.SfCrc16;
        // The restart factor is read from PnIrtRestartFactorForDistributedWD of the first IO
        // controller interface, or 0 when unset.
        uint restartFactorDistributedWatch = controllerInterface.AttributeAccess.GetAnyAttribute<uint>("PnIrtRestartFactorForDistributedWD", new AttributeAccessCode(), 0u);
        dfpFrame.DistributedRestartFactor = restartFactorDistributedWatch;
        dfpFrame.ControllerLocalReductionRatio = outputFrame.ControllerLocalReductionRatio;
        dfpFrame.DeviceLocalPhase = outputFrame.DeviceLocalPhase;
        dfpFrame.FrameClass = 3;
        // DataLength is Length minus Padding, only when the class matches; Length 40 and Padding
        // 12 give 28.
        if (dfpFrame.FrameClass == FrameClassEnumProperty.RedGreenOrangeIrtT3OrangeReservedUnsynchronized)
        {
          dfpFrame.DataLength = outputFrame.Length - outputFrame.Padding;
        }

        dfpFrame.SetPossibleReductionRatios(outputFrame.PossibleReductionRatios);

        // Rebuilt for every DFP output frame from the current frame data. Duplicate FrameIDs
        // across controllers make Add throw.
        Dictionary<long, IPnFrameData> frameDataOfOutputFrames = new Dictionary<long, IPnFrameData>();
        foreach (KeyValuePair<Interface, List<IPnFrameData>> frameDataOfControllers in controllersWithFrames.AllPnFrames)
        {
          if (frameDataOfControllers.Value == null)
          {
            continue;
          }

          foreach (IPnFrameData frameData in frameDataOfControllers.Value)
          {
            frameDataOfOutputFrames.Add(frameData.FrameID, frameData);
          }
        }

        foreach (IPnPlannerOutputSubframe subframe in outputFrame.Subframes)
        {
          int originalFrameId = subframe.MsgId;
          // Each subframe's MsgId must exist as a FrameID in the current frame data, or the
          // indexer throws. The subframe takes that frame's first core ID.
          IPnFrameData originalFrameData = frameDataOfOutputFrames[originalFrameId];
          PnSubframeData subframeData = new PnSubframeData(originalFrameData.CoreIds[0]);
          subframeData.OriginalFrameId = subframe.MsgId;
          subframeData.SubframeId = subframe.SubframeId;
          subframeData.SubframeLength = subframe.SFLength;
          dfpFrame.Subframes.Add(subframeData.SubframeId, subframeData);
          if (originalFrameData.HasNotAssignedSubmodule)
          {
            // Fill not assigned submodule information from original frame data.
            dfpFrame.HasNotAssignedSubmodule = originalFrameData.HasNotAssignedSubmodule;
            // These shared-device values are copied only for frames that have a not assigned
            // submodule.
            subframeData.SharedDataLength = originalFrameData.SharedDataLength;
            subframeData.NumberOfARs = originalFrameData.NumberOfARs;
            subframeData.StationNumber = originalFrameData.StationNumber;
          }
        }

      // Fill Dfp frame with Dfs Frames.
        List<IPnFrameData> originalFrames = this.m_PlannerHelper.FillDfPFrame(dfpFrame, frameDataOfOutputFrames);
        // The helper returns the original frames it folded into the DFP frame. UpdateDFPFrames
        // later swaps them for the DFP frame.
        DfpFrameModification modification = new DfpFrameModification(originalFrames, dfpFrame);
        modifications.Add(modification);
      }

      return modifications;
    }

    /// <summary>
    /// Gets the core ID list which belongs to all IO devices of all frames in subframe list.
    /// </summary>
    /// <param name="controllersWithFrames">The controller with frames.</param>
    /// <param name="controllerInterface">Controller interface.</param>
    /// <param name="outputFrame">The output frame.</param>
    /// <returns>List of Core IDs</returns>
    private List<int> GetIODeviceCoreIdList(InterfaceFrameDataList controllersWithFrames, Interface controllerInterface, PnPlannerOutputFrame outputFrame)
    {
      List<int> subframeCoreIdList = new List<int>();

      foreach (IPnPlannerOutputSubframe subframe in outputFrame.Subframes)
      {
        // The frame is looked up in the first IO controller's list by the subframe's MsgId.
        IPnFrameData subFrame = controllersWithFrames.AllPnFrames.FirstOrDefault(p => p.Key.PnIOC != null).Value.FirstOrDefault(p => p.FrameID == subframe.MsgId);
        // The mapping is rebuilt for every subframe from all participants of the sync domain.
        Dictionary<int, int> netPathToCleanCoreIdMap = PnPlannerHelper.BuildInterfaceAndIODeviceMapping(this.m_SyncDomainBusinessLogic.AllParticipants.ToList<Interface>());
        Interface senderInterface = PnPlannerHelper.GetSenderOfFrame(subFrame, this.m_SyncDomainBusinessLogic, controllerInterface, netPathToCleanCoreIdMap);
        List<Interface> receiverInterfaces = PnPlannerHelper.GetReceiversOfFrame(subFrame, this.m_SyncDomainBusinessLogic, controllerInterface, netPathToCleanCoreIdMap);

        // Rx frames add the hash of the sending device. Tx frames add one hash per receiving
        // device, and other directions add nothing.
        if (subFrame.FrameDirection == FrameDirectionEnumProperty.RxFrame)
        {
          subframeCoreIdList.Add(senderInterface.PnIOD.GetHashCode());
        }
        else if (subFrame.FrameDirection == FrameDirectionEnumProperty.TxFrame)
        {
          foreach (Interface rx in receiverInterfaces)
          {
            subframeCoreIdList.Add(rx.PnIOD.GetHashCode());
          }
        }
      }

      return subframeCoreIdList;
    }

    /// <summary>
    /// Updates the frame reference for controller.
    /// </summary>
    /// <param name="originalFrames">The original frame data list.</param>
    /// <param name="outputFrame">The output frame.</param>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Internal variable, no problem.")]
    private void UpdateFrameReferenceForController(List<IPnFrameData> originalFrames, PnPlannerOutputFrame outputFrame)
    {
      // Interfaces without frames carry a null list, which is skipped.
      if (originalFrames == null)
      {
        return;
      }

      foreach (IPnFrameData originalFrame in originalFrames)
      {
        // Already renamed frame data is skipped. If the planner maps 5 to 7 and 7 to 9, the frame
        // renamed from 5 to 7 is not renamed again to 9.
        if (originalFrame.FrameIdSet)
        {
          continue;
        }

        // Matches on the planner's input ID, as read from InputMsgId or InputFrameId.
        if (outputFrame.OriginalFrameID != originalFrame.FrameID)
        {
          continue;
        }

        originalFrame.FrameID = outputFrame.FrameID;
        originalFrame.FrameIdSet = true;
        originalFrame.RedundantFrameID = outputFrame.RedundantFrameID;
        originalFrame.DeviceLocalReductionRatio = outputFrame.DeviceLocalReductionRatio;
        originalFrame.ControllerLocalReductionRatio = outputFrame.ControllerLocalReductionRatio;
        originalFrame.SendClockFactor = outputFrame.SendclockFactor;
        originalFrame.DeviceLocalPhase = outputFrame.DeviceLocalPhase;
        originalFrame.ControllerLocalPhase = outputFrame.ControllerLocalPhase;

        // Only for this frame class does the data length follow the planner, as Length minus
        // Padding.
        if (originalFrame.FrameClass == FrameClassEnumProperty.RedGreenOrangeIrtT3OrangeReservedUnsynchronized)
        {
          originalFrame.DataLength = outputFrame.Length - outputFrame.Padding;
        }

        // FixedPhaseNumber takes Phase, which ReadFrame filled from ControllerLocalPhase.
        originalFrame.FixedPhaseNumber = outputFrame.Phase;
        originalFrame.SetPossibleReductionRatios(outputFrame.PossibleReductionRatios);
      }
    }
    #region PNPlanner Exception

    /// <summary>
    /// Appends RTPlanner info.
    /// </summary>
    /// <param name="xmlReader">The XmlReader.</param>
    /// <param name="pnPlannerException">The PnPlannerException.</param>
    private static void AppendAdditionalInfo(XmlReader xmlReader, PNPlannerException pnPlannerException)
    {
      if (xmlReader.Name == "AdditionalInfo" && xmlReader.NodeType == XmlNodeType.EndElement)
      {
        return;
      }

      // ReadLog calls this on the start tag, so these are the AdditionalInfo attributes. Missing
      // numeric ones default to 0 and missing text ones to "0".
      pnPlannerException.FrameId = int.Parse(xmlReader.GetAttribute("FrameID") ?? "0", CultureInfo.InvariantCulture);
      pnPlannerException.StationNo = int.Parse(xmlReader.GetAttribute("StationNo") ?? "0", CultureInfo.InvariantCulture);
      pnPlannerException.SlotNo = xmlReader.GetAttribute("SlotNo") ?? "0";
      pnPlannerException.SubSlotNo = xmlReader.GetAttribute("SubSlotNo") ?? "0";
      pnPlannerException.AddInfo = xmlReader.GetAttribute("AddInfo") ?? "0";
    }

    /// <summary>
    /// PNPlanner exception.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "long MessageFrameId will be replaced with long FrameId in PnPlanner2")]
    private class PNPlannerException
    {
      /// <summary>
      /// The Frame ID.
      /// </summary>
      private long m_FrameId;

      /// <summary>
      /// The station number.
      /// </summary>
      private long m_StationNo;

      /// <summary>
      /// The slot number.
      /// </summary>
      private string m_SlotNo;

      /// <summary>
      /// The sub slot number.
      /// </summary>
      private string m_SubSlotNo;

      /// <summary>
      /// The additional info.
      /// </summary>
      private string m_AddInfo;

      /// <summary>
      /// The number.
      /// </summary>
      private long m_No;

      /// <summary>
      /// The Type.
      /// </summary>
      private string m_Type;

      /// <summary>
      /// The message.
      /// </summary>
      private string m_Message;

      /// <summary>
      /// Gets or sets the number.
      /// </summary>
      /// <value>The number.</value>
      public long No
      {
        get
        {
          return this.m_No;
        }

        set
        {
          this.m_No = value;
        }
      }

      /// <summary>
      /// Gets or sets the type.
      /// </summary>
      /// <value>The type.</value>
      public string Type
      {
        get
        {
          return this.m_Type;
        }

        set
        {
          this.m_Type = value;
        }
      }

      /// <summary>
      /// Gets or sets the frame id.
      /// </summary>
      /// <value>The frame id.</value>
      public long FrameId
      {
        get
        {
          return this.m_FrameId;
        }

        set
        {
          this.m_FrameId = value;
        }
      }

      /// <summary>
      /// Gets or sets the station no.
      /// </summary>
      /// <value>The station no.</value>
      public long StationNo
      {
        get
        {
          return this.m_StationNo;
        }

        set
        {
          this.m_StationNo = value;
        }
      }

      /// <summary>
      /// Gets or sets the slotno.
      /// </summary>
      /// <value>The slotno.</value>
      public string SlotNo
      {
        get
        {
          return this.m_SlotNo;
        }

        set
        {
          this.m_SlotNo = value;
        }
      }

      /// <summary>
      /// Gets or sets the sub slot no.
      /// </summary>
      /// <value>The sub slot no.</value>
      public string SubSlotNo
      {
        get
        {
          return this.m_SubSlotNo;
        }

        set
        {
          this.m_SubSlotNo = value;
        }
      }

      /// <summary>
      /// Gets or sets the add info.
      /// </summary>
      /// <value>The add info.</value>
      public string AddInfo
      {
        get
        {
          return this.m_AddInfo;
        }

        set
        {
          this.m_AddInfo = value;
        }
      }

      /// <summary>
      /// Gets or sets the message.
      /// </summary>
      /// <value>The message.</value>
      public string Message
      {
        get
        {
          return this.m_Message;
        }

        set
        {
          this.m_Message = value;
        }
      }

      #region Methodes

      #region ToString()

      /// <summary>
      /// Returns a <see cref="System.String" /> that represents this instance.
      /// </summary>
      /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
      public override string ToString()
      {
        // Removes the "Error: " prefix from Message, as ReadLog does, before joining all fields.
        string str = string.Format(CultureInfo.InvariantCulture, "PNPlanner: {0}. No: {1}. SlotNo: {2}. StationNo: {3}. SubSlotNo: {4}. Type: {5}. FrameId: {6}. AddInfo: {7}", this.Message.Replace("Error: ", string.Empty), this.No, this.SlotNo, this.StationNo, this.SubSlotNo, this.Type, this.FrameId, this.AddInfo);
        return str;
      }

      #endregion ToString()

      #endregion Methodes
    }
    #endregion PNPlanner Exception
  }
}
