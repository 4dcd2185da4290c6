using System.ServiceModel;
namespace KactusDiscovery
{
	// Abre el canal net.tcp (con sesion) hacia el servidor de aplicaciones: valueA es el host, valueB el puerto
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string valueA, string valueB)
		{
			// The path is T's simple name, so the server's endpoint must end with it, as in
			// /IKEdFactoWCF.
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport),
				"net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name);
			Channel = factory.CreateChannel();
		}
	}
}
