/*
 * Holds one telegram layout: main and supplementary telegram numbers, TRA and REC offsets, and a
 * six-entry slot-length list for each of TRA and REC. CalculateLength fills these from a telegram
 * type and the 999, 700 and 750 options. GenerateXML writes them under a root element, as a header
 * plus a list of labelled value entries. GetTelegramConfigFromXML reads that layout back into this
 * same instance, using TLGFinder to find each scalar by its label. The writer and reader must use
 * the same Messages labels, because every value is located by its label text.
 */
namespace OMSPlus.Enums
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class TelegramConfig
    {
        private string _Version;
        private string _FormatVersion;
        private string _DOClass;
        /// <summary>
        /// The main and supplementary numbers are whole telegram numbers. CalculateLength sets
        /// 32766 in any supplementary position that it does not use.
        /// </summary>
        private int _TLG_MAIN_EXTENDED;
        private int _TLG_MAIN_SIMPLE;
        private int _TLG_SUPP_ONE;
        private int _TLG_SUPP_TWO;
        private int _TLG_SUPPOFF_TRA;
        private int _TLG_SUPPOFF_REC;
        /// <summary>
        /// Each slot list is indexed by position. CalculateLength writes index 1 from the telegram
        /// type, index 3 for the 999 option, and indices 4 and 5 for the 700 and 750 options.
        /// </summary>
        private List<int> _TLG_SLOTLEN_TRA;
        private List<int> _TLG_SLOTLEN_REC;

        public string Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                this._Version = value;
            }
        }

        public string FormatVersion
        {
            get
            {
                return this._FormatVersion;
            }
            set
            {
                this._FormatVersion = value;
            }
        }

        public string DOClass
        {
            get
            {
                return this._DOClass;
            }
            set
            {
                this._DOClass = value;
            }
        }

        public int TLG_MAIN_EXTENDED
        {
            get
            {
                return this._TLG_MAIN_EXTENDED;
            }
            set
            {
                this._TLG_MAIN_EXTENDED = value;
            }
        }

        public int TLG_MAIN_SIMPLE
        {
            get
            {
                return this._TLG_MAIN_SIMPLE;
            }
            set
            {
                this._TLG_MAIN_SIMPLE = value;
            }
        }

        public int TLG_SUPP_ONE
        {
            get
            {
                return this._TLG_SUPP_ONE;
            }
            set
            {
                this._TLG_SUPP_ONE = value;
            }
        }

        public int TLG_SUPP_TWO
        {
            get
            {
                return this._TLG_SUPP_TWO;
            }
            set
            {
                this._TLG_SUPP_TWO = value;
            }
        }

        public int TLG_SUPPOFF_TRA
        {
            get
            {
                return this._TLG_SUPPOFF_TRA;
            }
            set
            {
                this._TLG_SUPPOFF_TRA = value;
            }
        }

        public int TLG_SUPPOFF_REC
        {
            get
            {
                return this._TLG_SUPPOFF_REC;
            }
            set
            {
                this._TLG_SUPPOFF_REC = value;
            }
        }

        public List<int> TLG_SLOTLEN_TRA
        {
            get
            {
                return this._TLG_SLOTLEN_TRA;
            }
            set
            {
                this._TLG_SLOTLEN_TRA = value;
            }
        }

        public List<int> TLG_SLOTLEN_REC
        {
            get
            {
                return this._TLG_SLOTLEN_REC;
            }
            set
            {
                this._TLG_SLOTLEN_REC = value;
            }
        }

        public TelegramConfig()
        {
            // Both lists start with six zeros. This keeps the index 3 to 5 writes in
            // CalculateLength in range even when the telegram type matches no switch case.
            TLG_SLOTLEN_TRA = new List<int> { 0, 0, 0, 0, 0, 0 };
            TLG_SLOTLEN_REC = new List<int> { 0, 0, 0, 0, 0, 0 };
        }

        public XDocument GenerateXML()
        {
            // In the header, Version, FormatVersion and DOClass come from the properties, and the
            // file type and PPO entries are fixed values from Messages. The timestamp uses
            // DateTime.Now at call time, so two calls give different documents.
            XElement mainElement = new XElement(Messages.Generate_Header(),
                new XElement(Messages.Generate_Version(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V1()),
                    this.Version),
                new XElement(Messages.Generate_FormatVersion(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V1()),
                    this.FormatVersion),
                new XElement(Messages.Generate_Filetype(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                    Messages.Generate_CFG()),
                new XElement(Messages.Generate_Timestamp(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                    DateTime.Now.ToString(Messages.Generate_dd_MM_yyyy_hh_mm_ss())),
                new XElement(Messages.Generate_DOClass(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V1()),
                    this.DOClass),
                new XElement(Messages.Generate_PPOVersion(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                    Messages.Generate_PPO())
                );
            // Each setting becomes a ValueList that pairs an Enum label with a Value. The reader
            // finds entries by that label, not by position. A slot list writes its NumberOfSlots
            // count followed by one Value per entry. A null list writes count 0 and no Values,
            // because XElement skips null content. The final TLGADDDATCTRWORD entry is always 0
            // and is not read back.
            XElement secondElement = new XElement(Messages.Generate_TelegramConfig(),
                new XElement(Messages.Generate_Version(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V1()),
                    1000000),
                new XElement(Messages.Generate_Enum(),
                    new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                    Messages.Generate_ConfigId()),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGMAINSIMPLE()),
                    new XElement(Messages.Value(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()),
                        this.TLG_MAIN_SIMPLE)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGMAINEXTENDED()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V2()), 
                        this.TLG_MAIN_EXTENDED)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSUPPOFFREC()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Hex()),
                        this.TLG_SUPPOFF_REC)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSUPPOFFTRA()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Hex()), 
                        this.TLG_SUPPOFF_TRA)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSUPPONE()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), 
                        this.TLG_SUPP_ONE)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSUPPTWO()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), 
                        this.TLG_SUPP_TWO)),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSLOTLENREC()), 
                    new XElement(Messages.Generate_NumberOfSlots(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), 
                        this.TLG_SLOTLEN_REC?.Count ?? 0),
                        this.TLG_SLOTLEN_REC?.Select(v => new XElement(Messages.Value(), 
                            new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), v))),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGSLOTLENTRA()),
                    new XElement(Messages.Generate_NumberOfSlots(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), 
                        this.TLG_SLOTLEN_TRA?.Count ?? 0),
                        this.TLG_SLOTLEN_TRA?.Select(v => new XElement(Messages.Value(), 
                            new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), v))),
                new XElement(Messages.Generate_ValueList(),
                    new XElement(Messages.Generate_Enum(),
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_BaudRate()),
                        Messages.Generate_TLGADDDATCTRWORD()),
                    new XElement(Messages.Value(), 
                        new XAttribute(Messages.ValueAttributeName(), Messages.Generate_V3()), 
                        0))
                );

            // The header and TelegramConfig elements sit directly under the root, which is where
            // GetTelegramConfigFromXML looks for them with Element.
            XDocument xdoc = new XDocument(new XElement(Messages.Anybus(), mainElement, secondElement));
            return xdoc;
        }

        /// <summary>
        /// Sets both main numbers to the enum's numeric value. The switch then sets each offset and
        /// the matching slot-list index 1 to the same length. Types not listed in the switch leave
        /// the offsets and lists as they were. The 999 step may then replace TLG_MAIN_SIMPLE, while
        /// TLG_MAIN_EXTENDED keeps the telegram number.
        /// </summary>
        public void CalculateLength(TelegramTypes telegram, bool enable750, bool enable700, bool enable999, int length999)
        {
            this._TLG_MAIN_SIMPLE = (int)telegram;
            this._TLG_MAIN_EXTENDED = (int)telegram;

            // Each case replaces both lists with new six-entry lists. Any earlier index 3 to 5
            // values, or shorter lists read from XML, are discarded for these types.
            switch (telegram)
            {
                case TelegramTypes.Telegram_1:
                    this.TLG_SUPPOFF_REC = 2;
                    this.TLG_SUPPOFF_TRA = 2;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 2, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 2, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_2:
                    this.TLG_SUPPOFF_REC = 4;
                    this.TLG_SUPPOFF_TRA = 4;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 4, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 4, 0, 0, 0, 0 };
                    break;
                // The REC and TRA lengths can differ. Telegram_3 gives a REC offset of 5 and a TRA
                // offset of 9, with slot lists {0,5,...} and {0,9,...}.
                case TelegramTypes.Telegram_3:
                    this.TLG_SUPPOFF_REC = 5;
                    this.TLG_SUPPOFF_TRA = 9;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 5, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 9, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_5:
                    this.TLG_SUPPOFF_REC = 9;
                    this.TLG_SUPPOFF_TRA = 9;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 9, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 9, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_7:
                    this.TLG_SUPPOFF_REC = 2;
                    this.TLG_SUPPOFF_TRA = 2;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 2, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 2, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_9:
                    this.TLG_SUPPOFF_REC = 10;
                    this.TLG_SUPPOFF_TRA = 5;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 10, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 5, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_102:
                    this.TLG_SUPPOFF_REC = 6;
                    this.TLG_SUPPOFF_TRA = 10;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 6, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 10, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_105:
                    this.TLG_SUPPOFF_REC = 10;
                    this.TLG_SUPPOFF_TRA = 10;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 10, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 10, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_111:
                    this.TLG_SUPPOFF_REC = 12;
                    this.TLG_SUPPOFF_TRA = 12;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 12, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 12, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_112:
                    this.TLG_SUPPOFF_REC = 17;
                    this.TLG_SUPPOFF_TRA = 12;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 17, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 12, 0, 0, 0, 0 };
                    break;
                case TelegramTypes.Telegram_113:
                    this.TLG_SUPPOFF_REC = 21;
                    this.TLG_SUPPOFF_TRA = 14;
                    this.TLG_SLOTLEN_REC = new List<int> { 0, 21, 0, 0, 0, 0 };
                    this.TLG_SLOTLEN_TRA = new List<int> { 0, 14, 0, 0, 0, 0 };
                    break;
            }

            // Only the TRA side grows. For example, Telegram_3 with length999 = 4 gives
            // TLG_SUPPOFF_TRA 9 + 4 = 13, TLG_SLOTLEN_TRA {0,9,0,4,0,0} and TLG_MAIN_SIMPLE 999.
            // This edits the list in place, so the list needs at least four entries.
            if (enable999)
            {
                this.TLG_MAIN_SIMPLE = 999;
                this.TLG_SUPPOFF_TRA += length999;
                this.TLG_SLOTLEN_TRA[3] = length999;
            }

            // 700 always takes TLG_SUPP_ONE. 750 takes TLG_SUPP_TWO when 700 is also on, and
            // otherwise TLG_SUPP_ONE. Slots 4 and 5 follow the order the supplements are placed
            // in. The offsets are not changed here.
            if (enable700)
            {
                this.TLG_SUPP_ONE = 700;

                // With both options on: slot 4 is REC 0 and TRA 3 for 700, and slot 5 is REC 3 and
                // TRA 1 for 750.
                if (enable750)
                {
                    this.TLG_SUPP_TWO = 750;
                    this.TLG_SLOTLEN_REC[4] = 0;
                    this.TLG_SLOTLEN_TRA[4] = 3;
                    this.TLG_SLOTLEN_REC[5] = 3;
                    this.TLG_SLOTLEN_TRA[5] = 1;
                }
                else
                {
                    // With 700 alone, slot 5 is cleared so that no 750 lengths remain from an
                    // earlier call.
                    this.TLG_SUPP_TWO = 32766;
                    this.TLG_SLOTLEN_REC[4] = 0;
                    this.TLG_SLOTLEN_TRA[4] = 3;
                    this.TLG_SLOTLEN_REC[5] = 0;
                    this.TLG_SLOTLEN_TRA[5] = 0;
                }
            }
            else if (enable750)
            {
                // With 750 alone, its REC 3 and TRA 1 lengths move into slot 4, and slot 5 is
                // zeroed.
                this.TLG_SUPP_ONE = 750;
                this.TLG_SUPP_TWO = 32766;
                this.TLG_SLOTLEN_REC[4] = 3;
                this.TLG_SLOTLEN_TRA[4] = 1;
                this.TLG_SLOTLEN_REC[5] = 0;
                this.TLG_SLOTLEN_TRA[5] = 0;
            }
            else
            {
                // With neither option on, both supplementary numbers become 32766. Slots 4 and 5
                // keep whatever the switch or earlier calls left in them.
                this.TLG_SUPP_ONE = 32766;
                this.TLG_SUPP_TWO = 32766;
            }
        }

        /// <summary>
        /// Fills and returns this instance rather than a new object, so the caller's object
        /// changes. The document needs a root element and a TelegramConfig child under it, because
        /// both are dereferenced directly.
        /// </summary>
        public TelegramConfig GetTelegramConfigFromXML(XDocument xmlDoc)
        {
            // This is an alias of this, so every assignment below changes the current object.
            TelegramConfig telegramConfig = this;

            XElement rootElement = xmlDoc.Root;
            // If the header is missing, Version, FormatVersion and DOClass keep their previous
            // values. If a single header child is missing, only that property becomes null.
            XElement headerElement = rootElement.Element(Messages.Generate_Header());

            // İlk elementi kontrol edelim ve uygun özellikleri doldurulalım.
            if (headerElement != null)
            {
                telegramConfig.Version = headerElement.Element(Messages.Generate_Version())?.Value;
                telegramConfig.FormatVersion = headerElement.Element(Messages.Generate_FormatVersion())?.Value;
                telegramConfig.DOClass = headerElement.Element(Messages.Generate_DOClass())?.Value;
            }

            // İkinci element üzerinden parametreleri bulalım.
            XElement telegramConfigElement = rootElement.Element(Messages.Generate_TelegramConfig());

            // A label with no matching ValueList gives 0, because TLGFinder returns 0 when it
            // finds no text.
            telegramConfig.TLG_MAIN_EXTENDED = TLGFinder(telegramConfigElement, Messages.Generate_TLGMAINEXTENDED());
            telegramConfig.TLG_MAIN_SIMPLE = TLGFinder(telegramConfigElement, Messages.Generate_TLGMAINSIMPLE());
            telegramConfig.TLG_SUPP_ONE = TLGFinder(telegramConfigElement, Messages.Generate_TLGSUPPONE());
            telegramConfig.TLG_SUPP_TWO = TLGFinder(telegramConfigElement, Messages.Generate_TLGSUPPTWO());
            telegramConfig.TLG_SUPPOFF_REC = TLGFinder(telegramConfigElement, Messages.Generate_TLGSUPPOFFREC());
            telegramConfig.TLG_SUPPOFF_TRA = TLGFinder(telegramConfigElement, Messages.Generate_TLGSUPPOFFTRA());

            // TLG_SLOTLEN_TRA ve TLG_SLOTLEN_REC için listeleri güncelleyelim.
            telegramConfig.TLG_SLOTLEN_TRA = new List<int>();
            // The list is replaced before searching, so a missing TLGSLOTLENTRA entry leaves an
            // empty list. A list with fewer than six entries makes CalculateLength's index writes
            // out of range unless its switch replaces the list first.
            XElement traElement = telegramConfigElement.Elements(Messages.Generate_ValueList())
                .FirstOrDefault(v => (string)v.Element(Messages.Generate_Enum()) == Messages.Generate_TLGSLOTLENTRA());
            if (traElement != null)
            {
                // Once the label is found, a NumberOfSlots child is required, because its Value is
                // read without a null check.
                int slotCount = Convert.ToInt32(traElement.Element(Messages.Generate_NumberOfSlots()).Value);
                List<XElement> slots = traElement.Elements(Messages.Value()).ToList();
                // The count is the smaller of NumberOfSlots and the number of Value elements. For
                // example, NumberOfSlots 6 with four Values gives four entries.
                for (int i = 0; i < slotCount && i < slots.Count; i++)
                {
                    telegramConfig.TLG_SLOTLEN_TRA.Add(Convert.ToInt32(slots[i].Value));
                }
            }

            // Same steps as the TRA list above, applied to the TLGSLOTLENREC entry.
            telegramConfig.TLG_SLOTLEN_REC = new List<int>();
            XElement recElement = telegramConfigElement.Elements(Messages.Generate_ValueList())
                .FirstOrDefault(v => (string)v.Element(Messages.Generate_Enum()) == Messages.Generate_TLGSLOTLENREC());
            if (recElement != null)
            {
                int slotCount = Convert.ToInt32(recElement.Element(Messages.Generate_NumberOfSlots()).Value);
                List<XElement> slots = recElement.Elements(Messages.Value()).ToList();
                for (int i = 0; i < slotCount && i < slots.Count; i++)
                {
                    telegramConfig.TLG_SLOTLEN_REC.Add(Convert.ToInt32(slots[i].Value));
                }
            }

            return telegramConfig;
        }

        /// <summary>
        /// Finds the first ValueList whose Enum child text equals the label. The string cast turns
        /// a missing Enum into null, so such lists never match. An Index of -1 reads the first
        /// Value, and a non-negative Index reads the Value at that position. Callers in this file
        /// never pass Index.
        /// </summary>
        private int TLGFinder(XElement telegramConfigElement, string Enum, int Index = -1)
        {
            XElement valueListElement = telegramConfigElement.Elements(Messages.Generate_ValueList())
                .FirstOrDefault(v => (string)v.Element(Messages.Generate_Enum()) == Enum);

            string telegram = string.Empty;
            if (valueListElement != null)
            {
                if (Index > -1)
                {
                    // Throws ArgumentOutOfRangeException if Index is at or beyond the number of
                    // Value elements.
                    telegram = valueListElement.Elements(Messages.Value()).ToList()[Index].Value;
                }
                else
                {
                    // Throws NullReferenceException if the matching ValueList has no Value child.
                    telegram = valueListElement.Element(Messages.Value()).Value;
                }
            }

            // Missing or empty text gives 0, for example when no entry has that label. Text such
            // as "12" gives 12. Non-numeric text makes Convert.ToInt32 throw FormatException.
            return !string.IsNullOrEmpty(telegram) ? Convert.ToInt32(telegram) : 0;
        }
    }
}
