/*
 * Writes each outgoing WCF request and each incoming reply to the debug log through log4net, under
 * a label that names the stage.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using log4net;

namespace R75Viewer.Client
{
    public class MyClientMessageInspector : IClientMessageInspector
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MyClientMessageInspector));

        /// <summary>
        /// Returns at once unless debug logging is on, so the message text is built only when it
        /// will be written. Failures while logging are caught and logged as fatal, so the service
        /// call itself goes on.
        /// </summary>
        private static void LogMessage(ref Message requestOrReply, string state)
        {
            if (!Log.IsDebugEnabled)
            {
                return;
            }

            try
            {
                Log.Debug(state);

                string message = requestOrReply.ToString();
                Log.Debug(message);
            }
            catch (Exception ex)
            {
                Log.Fatal("EXCEPTION: " + state);
                Log.Fatal(ex);
            }
        }

        /// <summary>
        /// Returns null as correlation state, and AfterReceiveReply does not read it.
        /// </summary>
        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            LogMessage(ref request, "BeforeSendRequest ");
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            LogMessage(ref reply, "AfterReceiveReply");
        }
    }
}
