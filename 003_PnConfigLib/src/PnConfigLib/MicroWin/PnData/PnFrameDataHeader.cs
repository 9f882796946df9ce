/*
 * Header with five uint32 fields and a bit mask that records which of them were assigned through a
 * property. The slot, subslot and number start at UInt32.MaxValue, while the API and transfer
 * sequence start at 0, so the mask is what tells an assigned value apart from its default.
 * Serialize writes the mask followed by the five fields, 24 bytes in all, in the little-endian
 * form BinaryWriter uses. For example, setting only SlotNumber and Number gives a mask of
 * (1<<1)|(1<<4) = 0x12.
 */
using System;
using System.IO;

namespace PnConfigLib.MicroWin.PnData
{
    public class PnFrameDataHeader
    {
        UInt32 _pnFrameDataBitMask;

        UInt32 _apiNumber;
        UInt32 _slotNumber;
        UInt32 _subSlotNumber;
        UInt32 _transferSequence;
        UInt32 _number;

        /// <summary>
        /// Each value is the bit position of one field in the mask, in the same order as the fields
        /// are written; the last member equals 5, the count of fields.
        /// </summary>
        enum PnFrameHeaderBitIndex
        {
            ApiNumberBitIndex = 0,
            SlotNumberBitIndex,
            SubSlotNumberBitIndex,
            TransferSequenceBitIndex,
            NumberBitIndex,

            PnFrameHeaderMaxBitIndex
        };

        public PnFrameDataHeader()
        {
            _apiNumber = 0;
            _slotNumber = UInt32.MaxValue;
            _subSlotNumber = UInt32.MaxValue;
            _transferSequence = 0;
            _number = UInt32.MaxValue;
            _pnFrameDataBitMask = 0;
        }

        public UInt32 ApiNumber
        {
            get { return _apiNumber; }
            set
            {
                _apiNumber = value;
                // A bit is only ever set, never cleared. Assigning a value equal to its default
                // still marks the field as set.
                _pnFrameDataBitMask |= (1 << (int) PnFrameHeaderBitIndex.ApiNumberBitIndex);
            }
        }

        public UInt32 SlotNumber
        {
            get { return _slotNumber; }
            set
            {
                _slotNumber = value;
                _pnFrameDataBitMask |= (1 << (int)PnFrameHeaderBitIndex.SlotNumberBitIndex);
            }
        }

        public UInt32 SubSlotNumber
        {
            get { return _subSlotNumber; }
            set
            {
                _subSlotNumber = value;
                _pnFrameDataBitMask |= (1 << (int)PnFrameHeaderBitIndex.SubSlotNumberBitIndex);
            }
        }

        public UInt32 TransferSequence
        {
            get { return _transferSequence; }
            set
            {
                _transferSequence = value;
                _pnFrameDataBitMask |= (1 << (int)PnFrameHeaderBitIndex.TransferSequenceBitIndex);
            }
        }

        public UInt32 Number
        {
            get { return _number; }
            set
            {
                _number = value;
                _pnFrameDataBitMask |= (1 << (int)PnFrameHeaderBitIndex.NumberBitIndex);
            }
        }

        public UInt32 PnFrameDataBitMask
        {
            get { return _pnFrameDataBitMask; }
        }

        public void Serialize(BinaryWriter binaryWriter)
        {
            // The mask goes first, followed by the fields in enum bit order; changing this order
            // changes the file layout.
            binaryWriter.Write(_pnFrameDataBitMask);
            binaryWriter.Write(_apiNumber);
            binaryWriter.Write(_slotNumber);
            binaryWriter.Write(_subSlotNumber);
            binaryWriter.Write(_transferSequence);
            binaryWriter.Write(_number);
        }
    }
}
