/*
 * Adds MRP behaviour to a wrapped port. At construction it registers a named method,
 * "GetPortMrpParameterBlocks", on the port's action table and a consistency callback with the
 * ConsistencyManager. The named method reads the interface's MRP attributes and asks ConfigUtility
 * for the port's MRP adjust record. It hands that record back either raw or wrapped in a dataset,
 * through the IMethodData the caller passes in. The consistency callback runs only for interfaces
 * that support MRP and have a ring role. It asks the interface for its selected ring ports, then
 * either checks the setup of an unselected port or runs a fixed series of partner, rate, boundary
 * and deactivation checks on a selected one. Problems found by these checks go to
 * ConsistencyLogger as errors rather than being thrown.
 */
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.MultipleMrp;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Tailor.MachineTailoring.Options;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace PnConfigLib.HWCNBL.PortBL
{




/// <summary>
/// This class handles all MRP specific actions for a port. It derives from the PortDecorator
/// to make sure all PortDecorator specific actions are available as well.
/// </summary>
   internal class PNMrpPortBL : PortDecorator
   {
      /// <summary>
      /// The base class keeps the decorated port, and InitBL then registers the MRP method and
      /// consistency check. Every PNMrpPortBL instance therefore hooks into the port as soon as it
      /// is created.
      /// </summary>
      public PNMrpPortBL
      (
         IPortBL decoratedPort
      )
         : base(decoratedPort)
      {
         this.InitBL();
      }

      /// <summary>
      /// Initializes the BL of the port
      /// </summary>
      public override void InitBL()
      {
         this.InitActions();
      }

      /// <summary>
      /// Both registrations bind callbacks to this instance, so later calls through the port's
      /// BaseActions or the ConsistencyManager reach this object's methods.
      /// </summary>
      private void InitActions()
      {
         // Special methods for MRP
         this.Port.BaseActions.RegisterMethod( "GetPortMrpParameterBlocks", new MethodCallback( GenericMethodGetPortMrpParameterBlocks ) );
         // The -1 argument is passed through unchanged to ConsistencyManager;
         // MethodConsistencyCheck runs whenever the manager invokes its registered checks.
         ConsistencyManager.RegisterConsistencyCheck( this.Port, new MethodConsistencyCallback( MethodConsistencyCheck ), -1 );
      }


      /// <summary>
      /// Callers choose the output form by passing an argument named "isRecordwithoutHeader"; the
      /// match is case-sensitive and only the key's presence matters, not its value.
      /// </summary>
      private void GenericMethodGetPortMrpParameterBlocks( IMethodData methodData )
      {
         if( methodData == null )
         {
            return;
         }

         Boolean isRecordWithoutHeader = false;
         // The loop scans every key and does not stop at the first match, which gives the same
         // result because the flag is only ever set to true.
         for( Int32 index = 0; index < methodData.Arguments.Count; index++ )
         {
            if( methodData.Arguments.AllKeys[index] == "isRecordwithoutHeader" )
            {
               isRecordWithoutHeader = true;
            }
         }

         try
         {
            // These defaults are what callers see on every early return: false in dataset mode and
            // null in raw mode, meaning nothing was produced.
            methodData.ReturnValue = false;
            if( isRecordWithoutHeader )
            {
               methodData.ReturnValue = null;
            }

            PnConfigLib.DataModel.PCLObjects.Interface portInterface = NavigationUtilities.GetInterfaceOfPort( this.Port );

            AttributeAccessCode accessCode = new AttributeAccessCode();

            // Check basic conditions first
            if( !portInterface.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpSupported", accessCode, false ) )
            {
               return;
            }


            // A NotInRing role ends the method only when multiple MRP instances are inactive. With
            // multiple instances active, the record is still built even though the interface-level
            // role reads NotInRing.
            if( ( portInterface.AttributeAccess.GetAnyAttribute<UInt32>( "PnMrpRole", accessCode.GetNew(), 0 ) == (Int32)PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing )
                && ( !MultipleMrpUtilities.IsMultipleInstancesActive( portInterface ) ) )
            {
               return;
            }

            Boolean success;
            // The success flag from ConfigUtility decides the outcome. A failed build in raw mode
            // overwrites the null default with false, so raw-mode callers can receive null, false
            // or a byte array.
            Byte[] mrpDataBlockEntry = ConfigUtility.GetPDPortMrpDataAdjust( this.Port, out success );

            // In dataset mode this true or false is the final return value, and the bytes travel
            // back in the Arguments collection instead.
            methodData.ReturnValue = success;

            if( success )
            {
               if( isRecordWithoutHeader )
               {
                  methodData.ReturnValue = mrpDataBlockEntry;
               }
               else
               {
                  // The record is wrapped as the single parameter block of a dataset numbered
                  // 0x8053 with identifier 0, and the serialized bytes are stored under
                  // "PDPortMrpDataBlockEntry".
                  ParameterDatasetStruct mrpDataset = new ParameterDatasetStruct();
                  mrpDataset.ParaDSNumber = 0x8053;
                  mrpDataset.ParaDSIdentifier = 0;
                  mrpDataset.AddParaBlock( mrpDataBlockEntry );

                  methodData.Arguments["PDPortMrpDataBlockEntry"] = mrpDataset.ToByteArray;
               }
            }
         }
         catch( System.Exception exc )
         {
            // Any failure inside the try block, including a null interface from
            // NavigationUtilities, surfaces as a PNFunctionsException tagged with this method's
            // name.
            throw new PNFunctionsException( "GenericMethodGetPortMrpParameterBlocks", exc );
         }
      }

      /// <summary>
      /// Invoked by the ConsistencyManager; a null interface or an interface without MRP support or
      /// ring role produces no messages at all.
      /// </summary>
      private void MethodConsistencyCheck()
      {
         PnConfigLib.DataModel.PCLObjects.Interface portInterface = this.Port.GetInterface();
         if( portInterface != null )
         {
            AttributeAccessCode access = new AttributeAccessCode();

            if( !portInterface.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpSupported", access, false ) )
            {
               return;
            }

            // Unlike GetPortMrpParameterBlocks, this test does not consider multiple MRP
            // instances, so a NotInRing interface role skips all checks.
            if( ( portInterface.AttributeAccess.GetAnyAttribute<UInt32>( "PnMrpRole", access.GetNew(), 0 ) == (UInt32)PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing ) )
            {
               return;
            }

            // Check if selected ring ports are configured properly
            IMethodData methodData = new MethodData();
            methodData.Name = "GetSelectedRingPorts";
            portInterface.BaseActions.CallMethod( methodData );
            // This relies on the interface's "GetSelectedRingPorts" method filling
            // "SelectedRingPorts" with a List of ports; the cast and the Count below assume that
            // entry is present.
            List<PnConfigLib.DataModel.PCLObjects.Port> selectedRingPorts = (List<PnConfigLib.DataModel.PCLObjects.Port>)methodData.Arguments["SelectedRingPorts"];

            if( selectedRingPorts.Count == 0 )
            {
               // Without any port there is nothing to check
               return;
            }

            // Check settings of default ring ports (if one is selected of course)
            if( !selectedRingPorts.Contains( this.Port ) )
            {
               // A port outside the selection only needs to confirm it is not a default ring port
               // that ought to have been selected.
               CheckRingPortConfig();
            }
            else
            {
               // port is selected as MRP ring port, so do the full set of tests

               // The partners won't change while checking port connected to itself
               // using an loopback module, so no re-evaluation needed
               var partnerPorts = this.Port.GetPartnerPorts();

               // Partners are read once and shared by the two partner checks; the subnet check
               // reports every mismatching partner, while the non-ring check stops at the first
               // faulty one.
               CheckSubnetBoundary( partnerPorts );

               CheckNonRingPorts( partnerPorts );

               CheckTransferRate();

               CheckTopologyDiscovery();

               CheckRingPortSetting();

               // The programmable peer role check runs last and receives only the port, not the
               // partner list.
               ProgrammablePeerConsistencyChecker.CheckProgrammablePeerDeviceMrpRole( this.Port );
            }
         }
      }

      /// <summary>
      /// Check if the partner ports are really located in the subnet of the ring port itself
      /// </summary>
      /// <param name="partnerPorts"></param>
      private void CheckSubnetBoundary( IEnumerable<PnConfigLib.DataModel.PCLObjects.Port> partnerPorts )
      {
         // A null partner list means nothing is connected, so no message is raised.
         if( partnerPorts == null )
         {
            return;
         }

         var sortedInterface = this.Port.GetInterface();

         // Check if all connected ports are located in the same subnet as the ring port
         foreach( PnConfigLib.DataModel.PCLObjects.Port partnerPort in partnerPorts )
         {
            var partnerInterface = partnerPort.GetInterface();
            // A partner without an interface, node or subnet counts as being outside the ring
            // port's subnet. For example, a partner whose node has no subnet is reported just like
            // one on another subnet, and each such partner gets its own error.
            if( ( partnerInterface == null ) ||
                ( partnerInterface.Node == null ) ||
                ( partnerInterface.Node.Subnet == null ) ||
                ( sortedInterface.Node.Subnet.Id != partnerInterface.Node.Subnet.Id ) )
            {
               ConsistencyLogger.Log(
                  ConsistencyType.PN,
                  LogSeverity.Error,
                  this.Port,
                  "MrpPortInterconnDifferentSubnet",
                  this.Port.GetNameWithContainer(),
                  partnerPort.GetNameWithContainer() );
            }
         }
      } // PNMrpPortBL.CheckSubnetBoundary()

      /// <summary>
      /// Check if the ring port has partner ports which are configured as end points
      /// of the ring topology (not configured as MRP master, member or auto)
      /// </summary>
      /// <param name="partnerPorts"></param>
      private void CheckNonRingPorts( IEnumerable<PnConfigLib.DataModel.PCLObjects.Port> partnerPorts )
      {
         // When multiple connections are enabled on this port, partner ring roles are not checked
         // at all.
         AttributeAccessCode access = new AttributeAccessCode();
         if( this.Port.AttributeAccess.GetAnyAttribute<Boolean>( "PnIsMultipleConnectionEnabled", access, false ) )
         {
            return;
         }

         if( partnerPorts == null )
         {
            return;
         }

         var sortedInterface = this.Port.GetInterface();

         foreach( PnConfigLib.DataModel.PCLObjects.Port partnerPort in partnerPorts )
         {
            var partnerInterface = partnerPort.GetInterface();
            // Partners missing subnet information on either side are skipped here;
            // CheckSubnetBoundary already reports them.
            if(
               ( partnerInterface != null ) &&
               ( partnerInterface.Node != null ) &&
               ( partnerInterface.Node.Subnet != null ) &&
               ( sortedInterface != null ) &&
               ( sortedInterface.Node != null ) &&
               ( sortedInterface.Node.Subnet != null ) )
            {
               // Only partners on the same subnet are judged; partners on a foreign subnet are
               // left to the subnet check.
               if( partnerInterface.Node.Subnet.Id == sortedInterface.Node.Subnet.Id )
               {
                  if( !partnerInterface.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpSupported", access, false ) )
                  {
                     ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        this.Port,
                        "MrpPortInterconnNonRingPort",
                        this.Port.GetNameWithContainer(),
                        partnerPort.GetNameWithContainer() );

                     // Each error in this loop ends the method, so at most one
                     // MrpPortInterconnNonRingPort message is logged per check run and later
                     // partners go unchecked.
                     return;
                  }

                  #region Check MRP role of the partner port

                  PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole partnerRole;
                  if( MultipleMrpUtilities.IsMultipleInstancesActive( partnerInterface ) )
                  {
                     Int32 partnerInstance = MultipleMrpUtilities.GetInstanceOfPort( partnerPort );
                     // With multiple instances active, a partner port not assigned to any instance
                     // (instance 0 or below) is treated as NotInRing.
                     partnerRole = partnerInstance > 0 ? MultipleMrpUtilities.GetMultipleRole( partnerInterface, partnerInstance ) : PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing;
                  }
                  else
                  {
                     partnerRole = (PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole)partnerInterface.AttributeAccess.GetAnyAttribute<UInt32>( "PnMrpRole", access.GetNew(), 0 );
                  }

                  if( partnerRole == PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing )
                  {
                     ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        this.Port,
                        "MrpPortInterconnNonRingPort",
                        this.Port.GetNameWithContainer(),
                        partnerPort.GetNameWithContainer() );

                     return;
                  }

                  #endregion

                  #region Check ring port setting of partner port

                  // The non-short-circuit | reads both attributes; the partner qualifies if it is
                  // either a default ring port or supports ring configuration.
                  Boolean isPartnerDefaultRingPort = partnerPort.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpIsDefaultRingPort", access, false ) |
                                                     partnerPort.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpSupportsRingConfig", access, false );

                  IMethodData methodData = new MethodData();
                  methodData.Name = "GetSelectedRingPorts";
                  partnerInterface.BaseActions.CallMethod( methodData );
                  List<PnConfigLib.DataModel.PCLObjects.Port> partnerRingPorts = (List<PnConfigLib.DataModel.PCLObjects.Port>)methodData.Arguments["SelectedRingPorts"];

                  // A partner interface with no selected ring ports cannot close the ring, so the
                  // link counts as going to a non-ring port.
                  if( ( partnerRingPorts == null ) || ( partnerRingPorts.Count == 0 ) )
                  {
                     ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        this.Port,
                        "MrpPortInterconnNonRingPort",
                        this.Port.GetNameWithContainer(),
                        partnerPort.GetNameWithContainer() );

                     return;
                  }

                  // if the interface has multiple MRP instances, all ports can be considered as ring ports
                  Boolean isPartnerSelectedRingPort = MultipleMrpUtilities.IsMultipleInstancesActive( partnerInterface ) || partnerRingPorts.Contains( partnerPort );

                  // Both conditions must hold: a partner that is a default ring port but not
                  // selected, or selected but neither default nor ring-configurable, is reported.
                  if( !isPartnerDefaultRingPort || !isPartnerSelectedRingPort )
                  {
                     ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        this.Port,
                        "MrpPortInterconnNonRingPort",
                        this.Port.GetNameWithContainer(),
                        partnerPort.GetNameWithContainer() );
                     return;
                  }

                  #endregion
               }
            }
         }
      } // PNMrpPortBL.CheckNonRingPorts()

      private void CheckTransferRate()
      {
         // A missing attribute yields 0, which is then tested against the defined duplex values.
         UInt32 transferRate = this.Port.AttributeAccess.GetAnyAttribute<UInt32>( "PnEthernetMediumDuplex", new AttributeAccessCode(), 0 );
         Boolean isTransferRateDefined = Enum.IsDefined( typeof( PnConfigLib.HWCNBL.Constants.AttributeValues.PnEthernetMediumDuplex ), transferRate );
         if( isTransferRateDefined == true )
         {
            PnConfigLib.HWCNBL.Constants.AttributeValues.PnEthernetMediumDuplex duplex = (PnConfigLib.HWCNBL.Constants.AttributeValues.PnEthernetMediumDuplex)transferRate;
            // Only automatic negotiation or 100 Mbit full duplex are accepted on a ring port; any
            // other defined setting is an error.
            if( duplex != PnConfigLib.HWCNBL.Constants.AttributeValues.PnEthernetMediumDuplex.Automatic
            && duplex != PnConfigLib.HWCNBL.Constants.AttributeValues.PnEthernetMediumDuplex.Fullduplex100Mbit )
            {
               ConsistencyLogger.Log( ConsistencyType.PN,
                    LogSeverity.Error,
                    this.Port,
                    "MrpPortTransferRateNotAllowed",
                    this.Port.GetNameWithContainer() );

            }
         }

         // An undefined rate produces no consistency message; the debug assertion flags it unless
         // the port is deactivated.
         Debug.Assert( this.Port.AttributeAccess.GetAnyAttribute<Boolean>( "PnPortDeactivated", new AttributeAccessCode(), false ) ||
                       isTransferRateDefined,
                       "Transfer Rate is not defined for the port" );
      }

      private void CheckTopologyDiscovery()
      {
         var access = new AttributeAccessCode();

         PnConfigLib.DataModel.PCLObjects.Interface sortedInterface = this.Port.GetInterface();
         PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole currentMrpRole = (PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole)sortedInterface.AttributeAccess.GetAnyAttribute<UInt32>( "PnMrpRole", access, 0 );
         // Clients and ports not in a ring are exempt from the topology discovery check.
         if( currentMrpRole == PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing || currentMrpRole == PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.Client )
         {
            return;
         }

         // The error needs both interface support for PTP boundaries and the port's PnPTPBoundary
         // set to 1; a port value of 1 on an interface without that support passes.
         if(
            ( sortedInterface.AttributeAccess.GetAnyAttribute<Boolean>( "PnPTPBoundarySupported", access.GetNew(), false ) ) &&
            ( this.Port.AttributeAccess.GetAnyAttribute<UInt32>( "PnPTPBoundary", access.GetNew(), 0 ) == 1 ) )
         {
            ConsistencyLogger.Log( ConsistencyType.PN,
                    LogSeverity.Error,
                    this.Port,
                    "MrpPortEndOfTopologyDiscovery",
                    this.Port.GetNameWithContainer() );
         }
      } // PNMrpPortBL.CheckTopologyDiscovery()

      private void CheckRingPortSetting()
      {
         AttributeAccessCode access = new AttributeAccessCode();

         // port configured as deactivated
         Boolean isDeactivated = this.Port.AttributeAccess.GetAnyAttribute<Boolean>( "PnPortDeactivated", access, false );
         // Only a deactivated port can trigger the DisabledPortUsed error; active ports leave at
         // once.
         if( !isDeactivated )
         {
            // all following checks are unnecessary
            return;
         }

         PnConfigLib.DataModel.PCLObjects.Interface sortedInterface = this.Port.GetInterface();
         // no ring port
         if( sortedInterface.AttributeAccess.GetAnyAttribute<UInt32>( "PnMrpRole", access.GetNew(), 0 ) == (UInt32)PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing )
         {
            return;
         }

         ConsistencyLogger.Log( ConsistencyType.PN,
                    LogSeverity.Error,
                    this.Port,
                    "DisabledPortUsed" );

      } // PNMrpPortBL.CheckRingPortSetting()

      /// <summary>
      /// Checks if ring port of MRP, which supports more than 2 Ring port - only one is selected
      /// </summary>
      private void CheckRingPortConfig()
      {
         // Reached only for ports outside the selected ring ports. A port that supports ring
         // configuration may legitimately stay unselected, so only plain default ring ports are
         // reported.
         AttributeAccessCode access = new AttributeAccessCode();

         if( this.Port.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpSupportsRingConfig", access, false ) )
         {
            // port configured as Ring port
            return;
         }
         if( !this.Port.AttributeAccess.GetAnyAttribute<Boolean>( "PnMrpIsDefaultRingPort", access.GetNew(), false ) )
         {
            // No MRP ring port -> nothing to do
            return;
         }

         // For example, a default ring port without ring-configuration support that the interface
         // did not select produces MrpPortShouldBeSelected.
         ConsistencyLogger.Log( ConsistencyType.PN,
                    LogSeverity.Error,
                    this.Port,
                    "MrpPortShouldBeSelected",
                    this.Port.GetNameWithContainer() );
      }
   }
}
