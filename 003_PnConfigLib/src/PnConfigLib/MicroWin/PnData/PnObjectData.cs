/*
 * Base for the records of the binary PROFINET data stream. Each instance carries a class ID, a
 * frame header with API, slot, subslot, transfer sequence and number, and a map of keyed frame
 * data. Serialize writes the header, then the body, then the children, and subclasses override
 * SerializeChildren to append nested records.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.Compiler.DataTypes.Variable;

namespace PnConfigLib.MicroWin.PnData
{
    internal abstract class PnObjectData : IPnObjectSerialization
    {
        /// <summary>
        /// The property setters write straight into this header, so values must be set before
        /// Serialize to appear in the output.
        /// </summary>
        private readonly PnFrameDataHeader _frameDataHeader;
        private readonly Dictionary<uint, PnFrameData> _keyFrameDataMap;

        private CompilerConstants.ClassRid ClassRid { get; }

        public uint ApiNumber
        {
            get { return _frameDataHeader.ApiNumber; }
            set { _frameDataHeader.ApiNumber = value; }
        }

        public uint SlotNumber
        {
            get { return _frameDataHeader.SlotNumber; }
            set { _frameDataHeader.SlotNumber = value; }
        }

        public uint SubSlotNumber
        {
            get { return _frameDataHeader.SubSlotNumber; }
            set { _frameDataHeader.SubSlotNumber = value; }
        }

        public uint TransferSequence
        {
            get { return _frameDataHeader.TransferSequence; }
            set { _frameDataHeader.TransferSequence = value; }
        }

        public uint Number
        {
            get { return _frameDataHeader.Number; }
            set { _frameDataHeader.Number = value; }
        }

        public Dictionary<uint, PnFrameData> KeyFrameDataMap
        {
            get { return _keyFrameDataMap; }
        }

        public PnObjectData(CompilerConstants.ClassRid classRid)
        {
            _frameDataHeader = new PnFrameDataHeader();
            _keyFrameDataMap = new Dictionary<uint, PnFrameData>();
            ClassRid = classRid;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that was never added.
        /// </summary>
        public PnFrameData GetData(uint index)
        {
            return _keyFrameDataMap[index];
        }

        /// <summary>
        /// Adding a key twice throws ArgumentException; AddCompositeVariableData follows the same
        /// rule for each field key.
        /// </summary>
        public void AddData(uint index, PnFrameData frameData)
        {
            _keyFrameDataMap.Add(index, frameData);
        }

        /// <summary>
        /// Counts only payload lengths, not the key and length fields that SerializeBody writes per
        /// entry, so entries of 4 and 2 give 6; the uint sum wraps on overflow unless checked
        /// arithmetic is enabled.
        /// </summary>
        public uint GetDataLen()
        {
            uint len = 0;
            foreach (var item in _keyFrameDataMap)
            {
                len += (uint)item.Value.DataLen;
            }

            return len;
        }

        public void AddCompositeVariableData(CompositeVariable compositeVariable)
        {
            foreach (var field in compositeVariable.Fields)
            {
                _keyFrameDataMap.Add(field.Key, new PnFrameData(field.Value, field.Length));
            }
        }

        /// <summary>
        /// The header comes first because it carries the class ID and the body length that precede
        /// the body; children come last.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter binaryWriter)
        {
            SerializeHeader(binaryWriter);
            SerializeBody(binaryWriter);
            SerializeChildren(binaryWriter);

        }

        public void SerializeBody(System.IO.BinaryWriter binaryWriter)
        {
            // Each entry is written as key, length, then data, in the dictionary's enumeration
            // order.
            foreach (var keyValuePair in _keyFrameDataMap)
            {
                binaryWriter.Write(keyValuePair.Key);
                binaryWriter.Write(keyValuePair.Value.DataLen);
                binaryWriter.Write(keyValuePair.Value.Data);
            }
        }

        public void SerializeHeader(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write((uint)ClassRid);
            _frameDataHeader.Serialize(binaryWriter);
            binaryWriter.Write(GetDataLen());
        }

        public virtual void SerializeChildren(System.IO.BinaryWriter binaryWriter)
        {

        }

    }
}
