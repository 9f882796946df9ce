namespace OMSPlus.Models
{
    using System;
    using OMSPlus.Enums;

    /// <summary>
    /// Represents the DriveDataAddress and DataValues structure.
    /// </summary>
    public class DriveDataAddressStructure
    {
        /// <summary>
        /// Gets or sets the DO number.
        /// </summary>
        public int? DONumber { get; set; }

        /// <summary>
        /// Gets or sets the parameter number.
        /// </summary>
        public int? ParameterNumber { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int? Index { get; set; }

        /// <summary>
        /// Gets or sets the bit number.
        /// </summary>
        public int? BitNumber { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public ParamDataTypes? DataType { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Validates the address properties.
        /// </summary>
        public void ValidateAddress()
        {
            // Collects the name of every missing address part into one message, instead of
            // reporting only the first.
            if (this.DONumber is null || this.ParameterNumber is null || this.Index is null || this.BitNumber is null)
            {
                string output = Messages.The_Address_of_();
                if (this.DONumber is null)
                {
                    output += Messages.DONumber_();
                }

                if (this.ParameterNumber is null)
                {
                    output += Messages.ParameterNumber_();
                }

                if (this.Index is null)
                {
                    output += Messages.Index_();
                }

                if (this.BitNumber is null)
                {
                    output += Messages.BitNumber_();
                }

                output += Messages._property_is_not_sent_();

                throw new ArgumentException(output);
            }

            // DataType is checked only after the four address parts are all present.
            if (this.DataType is null)
            {
                throw new ArgumentException(Messages.Data_Type_of_Parameter_is_not_sent_(), Messages.DataType());
            }
        }

        /// <summary>
        /// Validates the value properties.
        /// </summary>
        public void ValidateValue()
        {
            // Value is checked separately from the address, so an address can be valid without a
            // value.
            if (this.Value is null)
            {
                throw new ArgumentException(Messages.The_Value_cannot_be_null_(), Messages.Value());
            }
        }
    }
}
