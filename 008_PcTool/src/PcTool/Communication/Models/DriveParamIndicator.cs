namespace PcTool.Communication.Models
{
    /// <summary>
    /// Kapselt die 3 für die URC Dienste erforderlichen Kennzeichnungen zur ersten Identifizierung eines Parameters im Antrieb
    /// </summary>
    public struct DriveParamIndicator
    {
        /// <summary>
        /// DriveObject
        /// </summary>
        public int DriveObject { readonly get; set; }

        /// <summary>
        /// Parameter ID
        /// </summary>
        public int ParamId { readonly get; set; }

        /// <summary>
        /// Parameter Index
        /// </summary>
        public int ParamIndex { readonly get; set; }

        /// <summary>
        /// Instanziiert eine neue Instanz und initialisiert Sie mit uebergebenem Wert ( Leere Instanzen werden durch den Standard Konstruktor angelegt.)
        /// </summary>
        /// <param name="DO">Modul indikator des Antriebsparameters</param>
        /// <param name="id">Parameter ID des Antriebsparameters</param>
        /// <param name="index">Parameter Index des Antriebsparameters</param>
        public DriveParamIndicator(int DO = -1, int id = -1, int index = -1)
        {
            // Each value defaults to -1, and -1 in all three fields is the state that IsNull
            // reports as true.
            DriveObject = DO;
            ParamId = id;
            ParamIndex = index;
        }

        /// <summary>
        /// Prueft ob der Indikator is mit '-1' initilisiert ist
        /// </summary>
        /// <param name="indicator">Der zu prüfende Indikator.</param>
        /// <returns>TRUE wenn der Indikator mit '-1' initilisert ist, ansonsten FALSE.</returns>
        public static bool IsNull(DriveParamIndicator indicator) => !(0 < indicator.DriveObject || 0 < indicator.ParamId || 0 < indicator.ParamIndex);

        /// <summary>
        /// Setzt den Indikator statisch auf null ('-1')
        /// </summary>
        /// <param name="indicator">Der zu setzende Indikator</param>
        public static void SetNull(ref DriveParamIndicator indicator)
        {
            indicator.DriveObject = -1;
            indicator.ParamId = -1;
            indicator.ParamIndex = -1;
        }

        /// <summary>
        /// Setzt die Werte des Antriebsparameter Indikators
        /// </summary>
        /// <param name="DO">Modul indikator des Antriebsparameters</param>
        /// <param name="id">Parameter ID des Antriebsparameters</param>
        /// <param name="index">Parameter Index des Antriebsparameters</param>
        /// <param name="indicator">Der zu setzende Indikator.</param>
        public static void SetParamIndicator(int DO, int id, int index, ref DriveParamIndicator indicator)
        {
            // The order of the three calls does not matter, since each one sets a separate field
            // and always succeeds.
            indicator.SetParamId(id);

            indicator.SetParamIndex(index);

            indicator.SetDriveObject(DO);
        }

        /// <summary>
        /// Setzt den Parameter ID Wert des Parameter Indikators, gibt immer TRUE zurueck
        /// </summary>
        /// <param name="newID">Der zu setzende ParameterID Wert.</param>
        /// <returns>Immmer TRUE</returns>
        public bool SetParamId(int newID)
        {
            ParamId = newID;

            return true;
        }

        /// <summary>
        /// Setzt den Parameter Index des Parameter Indikators, gibt immer TRUE zurueck
        /// </summary>
        /// <param name="newIndex">Der zu setzende Parameterindex Wert.</param>
        /// <returns>Immmer TRUE</returns>
        public bool SetParamIndex(int newIndex)
        {
            ParamIndex = newIndex;

            return true;
        }

        /// <summary>
        /// Setzt den Drive Objekt Wert des Parameter Indikators, gibt immer TRUE zurueck
        /// </summary>
        /// <param name="newDO">Der zu setzende DO Wert.</param>
        /// <returns>Immmer TRUE</returns>
        public bool SetDriveObject(int newDO)
        {
            DriveObject = newDO;

            return true;
        }
    }
}
