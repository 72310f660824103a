using System.ServiceModel;

namespace KactusDiscovery
{
	public class ServiceWrapper<T>
	{
		// valueA: servidor de aplicaciones (nombre o direccion), valueB: su puerto.
		// La direccion lleva el nombre del contrato sin la "I" inicial: IKNmMcerdWCF -> net.tcp://host:puerto/KNmMcerdWCF
		public ServiceWrapper(string valueA, string valueB)
		{
			EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name.Substring(1));
			Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), address).CreateChannel();
		}

		public T Channel { get; }
	}
}
