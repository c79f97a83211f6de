namespace Ixdalin.States.Api.Application.Services.Events
{
    /// <summary>
    /// Keys used to read fields out of event payloads; the values must match the incoming field
    /// names exactly, including case.
    /// </summary>
    internal static class AcsEventConstants
    {
        #region Public Fields

        /// <summary>
        /// Field name representing global area id.
        /// </summary>
        public const string AreaIdFieldName = "areas.areaid";

        /// <summary>
        /// Field name representing area divisionId.
        /// </summary>
        public const string AreaDivisionIdFieldName = "areas.clientid";

        /// <summary>
        /// Field name representing device group id.
        /// </summary>
        public const string DeviceGroupIdFieldName = "devicegroups.devgroupid";

        /// <summary>
        /// Field name representing devices divisionId.
        /// </summary>
        public const string DeviceDivisionIdFieldName = "devices.clientid";

        /// <summary>
        /// Field name representing threat level number.
        /// </summary>
        public const string ThreatLevelNumberFieldName = "tlthreatlevels.number";

        /// <summary>
        /// Field name representing the devId as seen in the mac.
        /// </summary>
        public const string MacDeviceIdFieldName = "macdevid";

        /// <summary>
        /// Field name representing the clientId as seen in the mac.
        /// </summary>
        public const string MacDeviceClientIdFieldName = "macdevclientid";

        /// <summary>
        /// Field name representing area counts.
        /// </summary>
        public const string AreaCountPrefixFieldName = "AREA_COUNT_";

        #endregion
    }
}
