/*
 * Carries the current user's identity, environment, certificate and licence settings, plus a
 * maximum received message size that is set from text.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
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

        /// <summary>
        /// Stays 0 until SetMaxReceivedMessageSize is called.
        /// </summary>
        public int MaxReceivedMessageSize { get; private set; }

        public string CprNummer { get; set; }

        public string SeNummer { get; set; }

        public int Year { get; set; }

        public bool UseProductionEnvironment { get; set; }

        public X509Certificate2 UserCertificate { get; set; }

        public bool AnvendLicens { get; set; }

        public string LicensType { get; set; }
        
        public void SetMaxReceivedMessageSize(string maxReceivedMessageSize)
        {
            try
            {
                // A null string converts to 0. Text that is not a number, or that exceeds Int32
                // range, is logged and replaced by 4194304, so "abc" gives 4194304.
                MaxReceivedMessageSize = Convert.ToInt32(maxReceivedMessageSize);
                return;
            }
            catch (FormatException ex)
            {
                Log.Error(ex);
            }
            catch (OverflowException ex)
            {
                Log.Error(ex);
            }
            MaxReceivedMessageSize = 4194304;
        }
    }
}
