using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using PnConfigLib;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.GSDImport;

namespace PnConfigLib.GSDImport.ComponentConverters
{
    /// <summary>
    /// Converts one virtual submodule into a SubmoduleCatalog with IO ranges, type names,
    /// isochronous timing and parameter record order.
    /// </summary>
    internal sealed class SubmoduleConverter
    {
        private SubmoduleCatalog m_Submodule;

        private VirtualSubmodule m_SubmoduleItem;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="submoduleItem">the submodule item is of type VirtualSubmodule, because this is the only submodule for GSDI with a PlugData part</param>
        public SubmoduleConverter(VirtualSubmodule submoduleItem)
        {
            this.m_SubmoduleItem = submoduleItem;
        }

        public SubmoduleCatalog Convert(string fileName)
        {
            this.m_Submodule = new SubmoduleCatalog();

            this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("GSDFileName", fileName);

            this.AddAttributes();
            // Runs after AddAttributes and reads ParameterRecordData directly from the source, so
            // it does not depend on the list assigned below.
            this.AddDataRecordTransferSequenceAttribute();

            this.m_Submodule.ParameterRecordDataList = this.m_SubmoduleItem.ParameterRecordData;
            this.m_Submodule.IOData = this.m_SubmoduleItem.IOData;

            return this.m_Submodule;
        }

        #region Helper

        /// <summary>
        /// Turns a bit count into whole bytes, rounding up; 0 stays 0, 40 gives 5 and 41 gives 6.
        /// </summary>
        private static uint SizeInByte(uint value)
        {
            uint result = value;

            if (result == 0)
            {
                return (value);
            }

            if (result % 8 != 0) // byte in normal case
            {
                result += (8 - result % 8);
            }

            return result / 8;
        }

        private void AddDataRecordTransferSequenceAttribute()
        {
            bool datarecordTransferSequenceAttributePresent = false;

            // PnIoPrmListTable:
            IList<ParameterRecordData> parameterRecordDataList = null;

            if (this.m_SubmoduleItem.ParameterRecordData != null)
            {
                parameterRecordDataList = new List<ParameterRecordData>();

                foreach (ParameterRecordData para in this.m_SubmoduleItem.ParameterRecordData)
                {
                    parameterRecordDataList.Add(para);
                }
            }

            // is PnIoPrmListTable defined?
            if (parameterRecordDataList != null)
            {
                // Only the first record's sequence decides whether an order is written; if it is
                // 0, later records with a sequence are ignored. An empty but non-null list fails
                // here.
                if (parameterRecordDataList[0].TransferSequence != 0)
                {
                    datarecordTransferSequenceAttributePresent = true;
                }
            }
            else if (this.m_SubmoduleItem.IFParameterRecordData != null)
            {
                if (this.m_SubmoduleItem.IFParameterRecordData.TransferSequence != 0)
                {
                    datarecordTransferSequenceAttributePresent = true;
                }
            }

            if (datarecordTransferSequenceAttributePresent)
            {
                // set DataRecordTransferSequence when the transfer sequence is different from the index
                StringBuilder value = new StringBuilder(50);
                // When only the interface record is present, null is passed and
                // GetPrmTransferSequence returns an empty collection, so no attribute is written.
                ICollection<int> datarecordTransferSequence = this.GetPrmTransferSequence(parameterRecordDataList);

                // A single record gives no order to keep, so the attribute is written only for two
                // or more.
                if (datarecordTransferSequence.Count > 1) // there arn't this attribute with 1 record
                {
                    // Values come out sorted by transfer sequence and each is a record index;
                    // sequences 2 and 1 for indexes 100 and 200 give "200;100".
                    foreach (int i in datarecordTransferSequence)
                    {
                        value.Append(System.Convert.ToString(i, CultureInfo.InvariantCulture));
                        value.Append(";");
                    }

                    if (value.Length > 0)
                    {
                        value.Remove(value.Length - 1, 1); //remove last ';'
                    }

                    this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("DataRecordTransferSequence", value.ToString());
                }
            }
        }

        /// <summary>
        /// AddAttributes
        /// </summary>
        private void AddAttributes()
        {
            this.AddGsdIdAttribute();
            this.AddAlternativeTypeIdAttribute();
            this.AddPnSubmoduleIdentNumberAttribute();
            this.AddModelNameAttribute();
            this.AddIoTypeAttribute();
            this.AddSignalTypeAttribute();
            this.AddInAddressRangeAttribute();
            this.AddOutAddressRangeAttribute();
            this.AddPnApiAttribute();
            this.AddCatalogInfoVariables();
            this.ConvertIsochroneAttributes();
        }

        private void ConvertIsochroneAttributes()
        {
            // the mode must exist for the PNIO catalog
            if (this.m_SubmoduleItem.IsochroneMode != null)
            {
                // The isochronous attributes are written only as a group, and only when the mode
                // exists.
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_IO_BASE", this.m_SubmoduleItem.IsochroneMode.T_IO_Base);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_DC_BASE", this.m_SubmoduleItem.IsochroneMode.T_DC_Base);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_DC_MAX", this.m_SubmoduleItem.IsochroneMode.T_DC_Max);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_DC_MIN", this.m_SubmoduleItem.IsochroneMode.T_DC_Min);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_IO_InputMin", this.m_SubmoduleItem.IsochroneMode.T_IO_InputMin);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnIsoT_IO_OutputMin", this.m_SubmoduleItem.IsochroneMode.T_IO_OutputMin);

                this.m_Submodule.AttributeAccess.AddAnyAttribute<bool>("PnIsochroneModeRequired", this.m_SubmoduleItem.IsochroneMode.IsIsochroneModeRequired);

                // obsolete with V2.3
                this.m_Submodule.AttributeAccess.AddAnyAttribute<bool>("ClockSyncMode", this.m_SubmoduleItem.IsochroneMode.IsIsochroneModeRequired);
            }
        }

        private void AddCatalogInfoVariables()
        {
            string name = string.Empty;
            // When no name text exists this falls back to the order number and then to the GsdID,
            // so it is never left empty.
            string invariantTypeName = string.Empty; // a new InvariantTypeName is created if nameTextID is not available

            if (this.m_SubmoduleItem.Info != null)
            {
                string description = Converter.GetTextFromTextId(this.m_SubmoduleItem.Info.InfoTextID);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("Description", description);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("OrderNumber", this.m_SubmoduleItem.Info.OrderNumber);

                string value = this.m_SubmoduleItem.Info.SoftwareRelease;
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("FwVersion", value);
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("HwVersion", this.m_SubmoduleItem.Info.HardwareRelease);

                name = Converter.GetTextFromTextId(this.m_SubmoduleItem.Info.NameTextID);
                if (string.IsNullOrEmpty(name))
                {
                    // use OrderNumber if name not available
                    name = this.m_SubmoduleItem.Info.OrderNumber;
                }

                if (!string.IsNullOrEmpty(name))
                {
                    this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("TypeName", name);
                }

                //Info.NameTextID or Info.OrderNumber AND the GsdId must be enough to create a unique hash value
                invariantTypeName = name;
            }

            // When no name was found, the GsdID is used as TypeName.
            if (string.IsNullOrEmpty(name))
            {
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("TypeName", this.m_SubmoduleItem.GsdID);
            }

            // invariantTypeName should never be empty

            if (string.IsNullOrEmpty(invariantTypeName))
            {
                invariantTypeName = this.m_SubmoduleItem.GsdID;
            }

            this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("InvariantTypeName", invariantTypeName);
        }

        /// <summary>
        /// AddPnApiAttribute
        /// </summary>
        private void AddPnApiAttribute()
        {
            this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnAPI", this.m_SubmoduleItem.API);
        }

        /// <summary>
        /// used to add the post evaluation attribute "OutAddressRange"
        /// </summary>
        private void AddOutAddressRangeAttribute()
        {
            // Unit is Byte
            //
            // the OutputLength defined in the GSDML is a bit length and
            // is converted to the number of bytes here
            // (e.g. OutputLength = 40 bits gives 5 bytes)

            uint byteLength = this.m_SubmoduleItem.IOData.OutputLength;
            int outAddressRange = (int)SizeInByte(byteLength);

            // With PROFIsafe support the range is written even when it is 0.
            if (outAddressRange > 0 || this.m_SubmoduleItem.IsProfIsafeSupported)
            {
                this.m_Submodule.AttributeAccess.AddAnyAttribute<int>("OutAddressRange", outAddressRange);
            }
        }

        /// <summary>
        /// used to add the post evaluation attribute "InAddressRange"
        /// </summary>
        private void AddInAddressRangeAttribute()
        {
            // Unit is Byte
            //
            // the InputLength defined in the GSDML is a bit length and
            // is converted to the number of bytes here
            // (e.g. InputLength = 40 bits gives 5 bytes)

            uint byteLength = this.m_SubmoduleItem.IOData.InputLength;
            int inAddressRange = (int)SizeInByte(byteLength);

            if (inAddressRange > 0 || this.m_SubmoduleItem.IsProfIsafeSupported)
            {
                this.m_Submodule.AttributeAccess.AddAnyAttribute<int>("InAddressRange", inAddressRange);
            }
        }

        /// <summary>
        /// AddSignalTypeAttribute if exists
        /// </summary>
        private void AddSignalTypeAttribute()
        {
            // Defaults to 2; it becomes 1 only when the first item of the direction checked uses
            // bits. Input is checked first, so output items matter only when there is no input.
            int signalType = 2;

            if (this.m_SubmoduleItem.IOData.InputLength != 0)
            {
                if (this.m_SubmoduleItem.IOData.InputDataItems.Length > 0)
                {
                    DataItem item = (DataItem)this.m_SubmoduleItem.IOData.InputDataItems.GetValue(0);

                    if (item.UseAsBits)
                    {
                        signalType = 1;
                    }
                }
            }
            else if (this.m_SubmoduleItem.IOData.OutputLength != 0)
            {
                if (this.m_SubmoduleItem.IOData.OutputDataItems.Length > 0)
                {
                    DataItem item = (DataItem)this.m_SubmoduleItem.IOData.OutputDataItems.GetValue(0);

                    if (item.UseAsBits)
                    {
                        signalType = 1;
                    }
                }
            }


            this.m_Submodule.AttributeAccess.AddAnyAttribute<int>("SignalType", signalType);
        }

        /// <summary>
        /// AddIoTypeAttribute if exists
        /// </summary>
        private void AddIoTypeAttribute()
        {
            uint input = this.m_SubmoduleItem.IOData.InputLength;
            uint output = this.m_SubmoduleItem.IOData.OutputLength;

            // Bit flags: 1 for input, 2 for output, 3 for both, and 64 when there is neither.
            int ioType = 0;

            if (input != 0)
            {
                ioType |= 1; // input
            }

            if (output != 0)
            {
                ioType |= 2; // output
            }

            // if there is no I/O set, you should ignore the slot
            // for the nameing but it is still in the engineering
            // see PNIO-3510
            if (ioType == 0)
            {
                ioType = 64; // none
            }

            this.m_Submodule.AttributeAccess.AddAnyAttribute<int>("IoType", ioType);
        }

        /// <summary>
        /// AddModelNameAttribute
        /// </summary>
        private void AddModelNameAttribute()
        {
            if (this.m_SubmoduleItem.Info != null)
            {
                if (!string.IsNullOrEmpty(this.m_SubmoduleItem.Info.OrderNumber))
                {
                    this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("ModelName", this.m_SubmoduleItem.Info.OrderNumber);
                }
            }
        }

        /// <summary>
        /// AddPnSubmoduleIdentNumberAttribute
        /// </summary>
        private void AddPnSubmoduleIdentNumberAttribute()
        {
            this.m_Submodule.AttributeAccess.AddAnyAttribute<uint>("PnSubmoduleIdentNumber", this.m_SubmoduleItem.IdentNumber);
        }

        /// <summary>
        /// AddGsdIdAttribute
        /// </summary>
        private void AddGsdIdAttribute()
        {
            this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("GsdId", this.m_SubmoduleItem.GsdID);
        }

        /// <summary>
        ///  AddAlternativeTypeIdAttribute
        /// </summary>
        private void AddAlternativeTypeIdAttribute()
        {
            // build the alternative type id, e.g. "Submodule_D435"
            string altTypeId = string.Format(CultureInfo.InvariantCulture, "Submodule_{0}", this.m_SubmoduleItem.GsdID);

            // add the name of the xml file where the device was loaded from
            string gsdfilename = System.IO.Path.GetFileName(Converter.XmlFilePath);

            // GetFileName returns null only for a null path, so the attribute is then left out.
            if (gsdfilename != null)
            {
                // In a verbatim string each \\ stays two backslash characters, so the result is
                // like GSD\\FILE.XML\\Submodule_X with the file name in upper case.
                string alternativeTypeId = string.Format(CultureInfo.InvariantCulture, @"GSD\\{0}\\{1}", gsdfilename.ToUpperInvariant(), altTypeId);
                
                this.m_Submodule.AttributeAccess.AddAnyAttribute<string>("AlternativeTypeId", alternativeTypeId);
            }
        }

        /// <summary>
        /// builds a list of unique prm-Transfer-Sequence's
        /// </summary>
        /// <param name="parameterRecordDataList"></param>
        private ICollection<int> GetPrmTransferSequence(IList<ParameterRecordData> parameterRecordDataList)
        {
            // Keys are transfer sequences, so Values come back in sequence order. A duplicate key,
            // for example a record whose index equals another record's stated sequence, makes Add
            // throw.
            SortedList<int, int> idxList = new SortedList<int, int>();

            if (parameterRecordDataList == null)
            {
                return (idxList.Values);
            }

            foreach (ParameterRecordData rec in parameterRecordDataList)
            {
                if (rec.TransferSequence == 0)
                {
                    // if undefined then insert the default value == data record number (idx)
                    idxList.Add((int)rec.Index, (int)rec.Index);
                }
                else
                {
                    idxList.Add((int)rec.TransferSequence, (int)rec.Index);
                }
            }

            // The interface record is added to the same sequence-ordered list as the parameter
            // records.
            if (this.m_SubmoduleItem.IFParameterRecordData != null)
            {
                if (this.m_SubmoduleItem.IFParameterRecordData.TransferSequence == 0)
                {
                    // if undefined then insert the default value == data record number (idx)
                    idxList.Add((int)this.m_SubmoduleItem.IFParameterRecordData.Index, (int)this.m_SubmoduleItem.IFParameterRecordData.Index);
                }
                else
                {
                    idxList.Add((int)this.m_SubmoduleItem.IFParameterRecordData.TransferSequence, (int)this.m_SubmoduleItem.IFParameterRecordData.Index);
                }
            }

            return (idxList.Values);
        }
        #endregion
    }
}
