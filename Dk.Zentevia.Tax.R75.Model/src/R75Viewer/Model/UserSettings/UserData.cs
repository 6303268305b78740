/*
 * Carries the user's session settings: identity numbers, year, environment choice, certificate and
 * license. It also holds a message size limit parsed from text, with a fallback when parsing
 * fails.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace R75Viewer.Model.UserSettings
{
    public class UserData
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(UserData));
        public const string VaerdipapirLicensTypeText = "V";

        public UserData()
        {
            SeNummer = "";
            UseProductionEnvironment = false;
        }

        public int MaxReceivedMessageSize { get; private set; }

        public string CprNummer { get; set; }

        public string SeNummer { get; set; }

        public int Year { get; set; }

        public bool UseProductionEnvironment { get; set; }

        public X509Certificate2 UserCertificate { get; set; }

        public bool AnvendLicens { get; set; }

        public string LicensType { get; set; }

        /// <summary>
        /// Text that is not a number, or lies outside the Int32 range such as "3000000000", is
        /// logged and replaced by 4*1024*1024 = 4194304. A null string gives 0 without an
        /// exception, and other exceptions are not caught.
        /// </summary>
        public void SetMaxReceivedMessageSize(string maxReceivedMessageSize)
        {
            try
            {
                MaxReceivedMessageSize = Convert.ToInt32(maxReceivedMessageSize);
            }
            catch (FormatException e)
            {
                Log.Error(e);
                MaxReceivedMessageSize = 4*1024*1024;
            }
            catch (OverflowException e)
            {
                Log.Error(e);
                MaxReceivedMessageSize = 4*1024*1024;
            }
        }
    }
}
