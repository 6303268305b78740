/*
 * Endpoint behavior that plugs the logging message inspector into a WCF client; once it is added
 * to an endpoint's behaviors, every call through that client passes the inspector.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace R75Viewer.Client
{
    public class MyEndpointBehavior : IEndpointBehavior
    {
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>
        /// Only the client hook does any work: a new inspector is added to the runtime for each
        /// endpoint the behavior is applied to.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            var inspector = new MyClientMessageInspector();
            clientRuntime.MessageInspectors.Add(inspector);
        }
    }
}
