using System.ServiceModel;

namespace KactusDiscovery
{
	public class ServiceWrapper<T>
	{
		// servidor: servidor de aplicaciones (nombre o direccion).
		// La direccion lleva el nombre del contrato sin la "I" inicial: IKNmMcerdWCF -> net.tcp://servidor:puerto/KNmMcerdWCF
		public ServiceWrapper(string servidor, string puerto)
		{
			EndpointAddress address = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name.Substring(1));
			// Transport security must match the binding of the host at the address, or calls on
			// Channel fail.
			Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), address).CreateChannel();
		}

		public T Channel { get; }
	}
}
